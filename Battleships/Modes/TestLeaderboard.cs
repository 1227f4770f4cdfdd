/*
 * Test harness for the leaderboard and attack screens. Start shows a LeaderboardRender under
 * "Canvas". The OnGUI buttons pass the inspector rows and player to SetRows with 0 or 7 as the
 * third argument and 5 as the fourth, or create and open a new AttackRender whose cancel and
 * attack callbacks only log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Modes
{
    public class TestLeaderboard : MonoBehaviour
    {
        public GameObject prefab;
        public GameObject prefabAttackScreen;

        public LeaderboardRender.Row player;
        public List<LeaderboardRender.Row> rowsTest;

        LeaderboardRender render;
        AttackRender renderAttack;

        void Start()
        {
            render = new LeaderboardRender(prefab, "Canvas");
            render.Show();
        }

        public void OnGUI()
        {
            if (GUILayout.Button("Leaderboad"))
            {
                render.SetRows(rowsTest, player, 0, 5);
            }

            if (GUILayout.Button("Show Attack"))
            {
                renderAttack = new AttackRender(prefabAttackScreen);
                renderAttack.Show();
                renderAttack.Open(() => Debug.Log("cancel"), () => Debug.Log("attack"), "Name1", "Name2");
            }

            if (GUILayout.Button("Changed Position"))
            {
                render.SetRows(rowsTest, player, 7, 5);
            }
        }
    }
}
