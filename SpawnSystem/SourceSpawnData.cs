using System;

namespace SpawnSystem
{
	[Serializable]
	public class SourceSpawnData
	{
		/// <summary>
		/// How many of its objects a source keeps in the scene at once.
		/// </summary>
		public int limitCurrentObjectSpawn;
	}
}
