/*
 * Builds a sample fleet and part inventory on Start and wires them into UpgradeShipRender so the
 * upgrade view can be driven by hand, while OnGUI buttons log reward box part counts. Start
 * creates four player units with every slot at count 2 and rank 2, hands them to the renderer with
 * a longer list holding three more bare units, then sets part counts and draws each unit's slots.
 * Two handlers then act on the kind the renderer currently shows: onSetupPart spends gold to raise
 * a slot rank through PartShipUtils, and the dock's onUsePart applies a part from the inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battleships.UpgraderShips
{
    public class TestUpgradeShipRender : MonoBehaviour
    {
        public GameObject prefab;
        private UpgradeShipRender upgradeShipRender;
        private UpgraderShip upgraderShip;

        /// <summary>
        /// Spent by onSetupPart at 200 per setup; with the default of 200 one setup goes through,
        /// gold reaches 0 and the next attempt opens the no-money screen.
        /// </summary>
        public int amountGold = 200;

        public void Start()
        {
            DG.Tweening.DOTween.Init();

            var units = new List<CommanderData.GroupUnitInfo.Unit>();
            // Each full unit differs only in id and expUnblock (0, 50, 1, 1000), so slot rendering
            // starts from the same baseline.
            units.Add(new CommanderData.GroupUnitInfo.Unit
            {
                id = "shun",
                expUnblock = 0,
                attackSide = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                speed = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                rotate = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                capture = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                defence = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2}
            });

            units.Add(new CommanderData.GroupUnitInfo.Unit
            {
                id = "frig",
                expUnblock = 50,
                attackSide = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                speed = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                rotate = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                capture = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                defence = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2}
            });

            units.Add(new CommanderData.GroupUnitInfo.Unit
            {
                id = "kamikaze",
                expUnblock = 1,
                attackSide = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                speed = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                rotate = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                capture = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                defence = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2}
            });

            units.Add(new CommanderData.GroupUnitInfo.Unit
            {
                id = "linkor",
                expUnblock = 1000,
                attackSide = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                speed = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                rotate = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                capture = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2},
                defence = new CommanderData.GroupUnitInfo.Slot {countDetails = 2, currentRank = 2}
            });

            // Holds the four units above plus pyro, occupier and remtoksmall, which set only id
            // and expUnblock and carry no slot data; the handlers below search only the first
            // list.
            var unitsTmp=new List<CommanderData.GroupUnitInfo.Unit>();
            unitsTmp.AddRange(units);
            unitsTmp.Add(new CommanderData.GroupUnitInfo.Unit
            {
                id = "pyro",
                expUnblock = 2000
            });

            unitsTmp.Add(new CommanderData.GroupUnitInfo.Unit
            {
                id = "occupier",
                expUnblock = 4000
            });

            unitsTmp.Add(new CommanderData.GroupUnitInfo.Unit
            {
                id = "remtoksmall",
                expUnblock = 6000
            });

            upgraderShip = UpgraderShip.Instance;
            upgradeShipRender = new UpgradeShipRender(prefab, units,unitsTmp);

            // Part inventory keyed by ID; onUsePart searches these same objects and redraws the
            // dock from them after each successful use.
            var listParts = new List<CommanderData.PartShipData>();
            listParts.Add(new CommanderData.PartShipData{Count = 1, ID = "attack"});
            listParts.Add(new CommanderData.PartShipData{Count = 10, ID = "defence"});
            listParts.Add(new CommanderData.PartShipData{Count = 10, ID = "rotate"});
            listParts.Add(new CommanderData.PartShipData{Count = 10, ID = "speed"});
            listParts.Add(new CommanderData.PartShipData{Count = 4, ID = "captured"});
            listParts.Add(new CommanderData.PartShipData{Count = 4, ID = "explosion"});

            upgradeShipRender.UpdateParts(listParts);
            
            // Slot state is drawn for the four full units only; the three extra units in unitsTmp
            // get no call here.
            units.ForEach(x=>upgradeShipRender.UpgradeSlots(x));

            upgradeShipRender.onSetupPart +=
                (shipId, detailTag) =>
                {
                    // Exactly zero gold stops the setup before any rank changes; otherwise gold is
                    // taken only after the rank and slots have been updated.
                    if (amountGold == 0)
                    {
                        upgradeShipRender.NoMoneyScreen.Open(false,600,null);
                        return;
                    }

                    // Matched by lowercased id against the renderer's current kind, so only the
                    // four units in units can be selected.
                    var unitSelected = units.FirstOrDefault(x =>
                        x.id.ToLower() == upgradeShipRender.GetCurrentKindShip.ToLower());

                    var rank = CommanderData.PartShipUtils.Instance.UpRank(unitSelected, detailTag);
                    upgradeShipRender.SetupDetailToShip(shipId, detailTag,rank,  CommanderData
                        .PartShipUtils.Instance
                        .MaxRankForSlot(shipId, detailTag));
                    upgradeShipRender.UpgradeSlots(unitSelected);
                    
                    amountGold -= 200;
                };

            upgradeShipRender.partDockRender.onUsePart += s =>
            {
                // An ID absent from listParts yields null, which is passed to SetupPart unchanged.
                var partShipData = listParts.FirstOrDefault(x => x.ID == s);
                var unitSelected = units.FirstOrDefault(x =>
                    x.id.ToLower() == upgradeShipRender.GetCurrentKindShip.ToLower());

                // Only a true result animates the part at its rect and redraws slots and dock;
                // false changes nothing on screen.
                if (CommanderData.PartShipUtils.Instance.SetupPart(partShipData, unitSelected, null))
                {
                    upgradeShipRender.partDockRender.RenderUsePart(s, upgradeShipRender.GetUsePartRect(s));
                    upgradeShipRender.UpgradeSlots(unitSelected);
                    upgradeShipRender.UpdateParts(listParts);
                }
            };
        }
        

        public void Update()
        {

        }

        public void OnGUI()
        {
            // Each button builds a RewardBox with first argument 0 or 1 and second argument 1, and
            // logs the summed Count of its parts.
            if (GUILayout.Button("RewardBox Rank 0"))
            {
                var rewardParts = new CommanderData.RewardBox(0, 1);
                Debug.Log(rewardParts.parts.Sum(x=>x.Count));
            }

            if (GUILayout.Button("RewardBox Rank 1"))
            {
                var rewardParts = new CommanderData.RewardBox(1, 1);
                Debug.Log(rewardParts.parts.Sum(x=>x.Count));
            }
        }
    }
}
