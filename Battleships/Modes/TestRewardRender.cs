/*
 * Test harness for reward popups combined with the top menu. After one second it opens a gold
 * reward whose spawned resources go to the gold hoover, then sets top-menu gold to 100. When Ok is
 * pressed and the close finishes, that render is hidden, destroyed and replaced by a flags reward
 * routed to the flag hoover, and flags are set to 100.
 */
using System.Collections;
using Battleships.Resources;
using UnityEngine;

namespace Battleships.Modes
{
    public class TestRewardRender : MonoBehaviour
    {
        public GameObject prefab;
        public GameObject topMenuPrefab;
        public int amountGold;
        public int amountFlags;

        RewardRender render;

        IEnumerator Start()
        {
            var topMenu = new TopMenuRender(topMenuPrefab);
            yield return new WaitForSeconds(1f);

            render = new RewardRender(prefab);
            render.onSpawnedResource = (d) => topMenu.HoowerGold.AddResource(d);
            render.Show();
            // Raising the top menu to a higher sibling index draws it above the popup that was
            // just shown, so the collected resources can be seen arriving.
            topMenu.UpdateSibling();
            render.OpenGold(amountGold);
            topMenu.SetGold(100);
            render.Ok.AddListener(() => 
            {
                render.Close(() =>
                {
                    render.Hide();
                    render.Destroy();
                    render = new RewardRender(prefab);
                    render.Show();
                    render.OpenFlags(amountFlags);
                    render.onSpawnedResource = (d) => topMenu.HoowerFlag.AddResource(d);
                    topMenu.UpdateSibling();
                    topMenu.SetFlags(100);
                    render.Ok.AddListener(() => 
                    {
                        render.Close(null);
                    });
                });
            });
        }
    }
}
