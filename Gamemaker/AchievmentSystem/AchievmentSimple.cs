using System;

namespace Gamemaker.AchievmentSystem
{
	public class AchievmentSimple
	{
		/// <summary>
		/// How the achievement is set up: id on the social platform, name the game updates it by, score to reach.
		/// </summary>
		[Serializable]
		public class AchievmentSimpleData
		{
			public string id;
			public string name;
			public int score;
		}

		/// <summary>
		/// How far the player got.
		/// </summary>
		[Serializable]
		public class AchievmentSimpleState
		{
			public string id;
			public int currentScore;
			public bool isCompleted;
		}

		private readonly AchievmentSimpleData data;
		private readonly Action<AchievmentSimple> onCompleted;

		public AchievmentSimpleState StateData { get; private set; }
		public string ID => data.id;
		public string Name => data.name;

		public AchievmentSimple(AchievmentSimpleState state, AchievmentSimpleData data, Action<AchievmentSimple> onCompleted)
		{
			StateData = state;
			this.data = data;
			this.onCompleted = onCompleted;
		}

		/// <summary>
		/// Takes the current score; the first time it reaches the target the achievement completes and onCompleted runs.
		/// </summary>
		public void Update(int score)
		{
			if (StateData.isCompleted)
			{
				return;
			}
			StateData.currentScore = score;
			if (score >= data.score)
			{
				StateData.isCompleted = true;
				onCompleted?.Invoke(this);
			}
		}
	}
}
