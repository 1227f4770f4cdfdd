/*
 * Scene harness for the attack-ship screen. A local 100-point budget and a three-second delay take
 * the place of the server.
 */
using System.Collections;
using System.Linq;
using Battleships.UpgraderShips;
using CommanderData;
using TaskManager;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class TestPreBattleAttackShips : MonoBehaviour
    {
        public GameObject prefab;

        public string[] shipsP1;
        public string[] shipsP2;

        public void Start()
        {
            shipsP1 = FleetData.RandomShips(shipsP1.ToList()).ToArray();

            // The enemy icons come from a second RandomShips result, while a change copies from
            // the inspector's shipsP2 array.
            var screen = new PreBattleAttackShipsRender(prefab, shipsP1, FleetData.RandomShips(shipsP1.ToList()).ToArray());
            screen.onPressChange += (numPlace, idship) =>
            {
                if (money < 50)
                {
                    return;
                }
                
                money -= 50;
                // Each paid press starts a delayed swap. With 100 points, two presses can be paid,
                // after which NoMoney is shown.
                new TaskManager.Task(Change(numPlace, screen), true);
                screen.EnableButtonChange(numPlace, false);
            };
            screen.Open();
        }

        IEnumerator Change(int numPlace, PreBattleAttackShipsRender screen)
        {
            yield return new WaitForSeconds(3);
            
            // numPlace is 1-based, so slot 1 takes shipsP2[0].
            shipsP1[numPlace - 1] = shipsP2[numPlace - 1];
            screen.Change(shipsP1);

            if (money < 50)
            {
                screen.NoMoney();
            }
            else
            {
                screen.EnableButtonChange(numPlace, true);
            }
        }

        private int money = 100;
    }
}
