/*
 * A MonoBehaviour that only holds game configuration set in the Inspector: base, upgrade, mode and
 * grid data, named screen prefabs, posts, achievements and loading-screen tips.
 */
using System.Collections.Generic;
using static Platforms.Post;
using UnityEngine;
using System;
using UnityEngine.UI;
using Platforms;
using UISystem;
using Gamemaker;
using System.Xml.Serialization;
using Gamemaker.AchievmentSystem;
using Helpers;
using static Gamemaker.AchievmentSystem.AchievmentSimple;
using Battleships.Baza;
using Battleships.Modes;
using SteamBattleData;
using CommanderData;
using Battleships.ServerAPI;
using static Battleships.Baza.BazaUpgrade;

namespace GameStates
{
    public class Store : MonoBehaviour
    {
		[CopyDeep]
		public Baza.BazaData bazaData;
		[CopyDeep]
		public BazaSpawnData buildingsId;
		[CopyDeep]
        public BazaUpgradeData bazaUpgradeData;
        [CopyDeep]
        public BattleShipsMode.BattleShipsModeData modeData;
        [CopyDeep]
        public GridLevel gridLevel;

		[Serializable]
		public class ScreenData
		{
			public string name;
            public GameObject prefab;
		}

		/// <summary>
		/// Screen prefabs, each with a name, and unlike the data fields here this list has no
		/// CopyDeep attribute.
		/// </summary>
		public List<ScreenData> screens = new List<ScreenData>();

		[CopyDeep]
		public List<PostData> post = new List<PostData>();

		[CopyDeep]
		public List<AchievmentSimpleData> achievments = new List<AchievmentSimpleData>();

		/// <summary>
		/// Each entry gives text and image keys and an experience range, and LoadTipRender picks
		/// one at random whose range contains the player's experience.
		/// </summary>
		[CopyDeep]
		public List<Battleships.LoadTipRender.LoadTipRenderData> loadingTips = new List<Battleships.LoadTipRender.LoadTipRenderData>();
		
	}
}
