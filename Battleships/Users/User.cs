/*
 * Holds the current user's state: commander info in a reactive property, friends, ships, the last
 * fight result and some counters.
 */
using System;
using System.Collections.Generic;
using CommanderData;
using Battleships.Modes;

namespace Battleships.Users
{
    public class User
    {
        public User()
        {
            // Info starts with a fresh CommanderInfo, so Info.Value is set from construction on.
            Info = new UniRx.ReactiveProperty<CommanderInfo>(new CommanderInfo());

        }


        public List<FriendData> friends = new List<FriendData>();

        public System.Action<CommanderInfo> onChangedInfo;

        public bool isConnectSocialPlatform;

        public UniRx.ReactiveProperty<CommanderInfo> Info { get; private set; }

        public bool IsPaying
        {
            get
            {
                // A user counts as paying when Payments in the current info is above zero.
                return Info.Value.Payments > 0;
            }
        }

        public int OpenShop { get; set; }
        public int BuildShips { get; set; }

        public List<GroupUnitInfo.Unit> allships = new List<GroupUnitInfo.Unit>();

        public ResultBattle lastFight;
    }
}
