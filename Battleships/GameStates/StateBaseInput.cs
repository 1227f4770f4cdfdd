/*
 * StateBaseInput derives from StateBase without adding members or overrides; its parameterless
 * constructor only chains to the base constructor, so it behaves exactly like StateBase.
 */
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
using CommanderData;
using SoundSystem;
using Gamemaker.AchievmentSystem;
using Battleships.User;
using Gamemaker.Misc;
using UniRx;
using RTS;
using Battleships.Shops;
using UnityEngine.EventSystems;
using MainPlayerData;
using System.Reactive.Disposables;
using StatisticHoover;

namespace GameStates
{
	public class StateBaseInput : StateBase
	{
	    public StateBaseInput() : base()
	    {
	      
	    }
	 
	}
}
