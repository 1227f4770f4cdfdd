using Battleships.People;
using UnityEngine;

namespace Battleships.Ships
{
	/// <summary>
	/// Read by SourceShips from the spawn model; without it SpawnResource throws on renderSettings.
	/// </summary>
	public class SourceShipsRenderSettings : MonoBehaviour
	{
        /// <summary>
        /// Render settings for people resource
        /// </summary>
        public PeopleResourceSettings peopleResourceSettings;
	}
}
