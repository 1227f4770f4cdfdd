using Gamemaker.Patterns.FSM;
using UnityEngine;
using Platforms;
using UISystem;
using Battleships.ServerAPI;
using Battleships.Users;
using Battleships;
using Gamemaker.Advertisement;
using Gamemaker;
using UnityEngine.UI;
using Gamemaker.Environment3D;
using Gamemaker.Patterns.GameEntities;
using Gamemaker.BattleLogic.Elements;
using CommanderData;
using SoundSystem;
using Gamemaker.AchievmentSystem;
using Gamemaker.AssetsProvider.World3d;
using Battleships.User;
using Gamemaker.BattleLogic.UnitsDamageModel;
using Gamemaker.BattleLogic;
using Gamemaker.AssetsProvider;
using Gamemaker.Tools;
using MainPlayerData.SanctionSystem;
using Gamemaker.Misc;
using UniRx;
using RTS;
using Battleships.ServerAPI.CommanderRequests;
using Battleships.ServerAPI.StateForRequests;
using Gamemaker.SGTools;
using Gamemaker.AchievmentSystem.StatPlayer;
using Battleships.Shops;
using Gamemaker.Logic;
using UISystem.AuctionSystem;
using InventorySystem;
using Gamemaker.Logic._Tools;
using UISystem.NavyMenu;
using ExternalPropertyAttributes;
using Gamemaker.FuncTemplates;
using UnityEngine.EventSystems;
using UISystem.CommanderMenuSystem;
using UISystem.BarterSystem;
using UISystem.UserProfile;
using MainPlayerData;
using System.Reactive.Disposables;
using CommanderData.Structures;
using StatisticHoover;

namespace GameStates
{
	/// <summary>
	/// Empty subclass of StateBase; it adds nothing, so every behavior of the state comes from
	/// StateBase.
	/// </summary>
	public class StateBaseInput : StateBase
	{
	    /// <summary>
	    /// Only forwards to the parameterless StateBase constructor.
	    /// </summary>
	    public StateBaseInput() : base()
	    {
	      
	    }
	 
	}
}
