/*
 * Manual ad test panel drawn with immediate-mode GUI. Start creates the AdmobWrapper that OnGUI
 * and Update both use, so both rely on Start having run first. While no "REWARD" ad is loading or
 * ready, OnGUI offers loading either a "TEST" or a "REWARD" ad. Once a "REWARD" ad can be shown,
 * it offers Show, and otherwise it shows Loading. Update pumps the wrapper every frame, and the
 * status label records which show callbacks fired.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;
using Battleships.Shops;
using Helpers;

namespace Assets.Scripts
{
    public class TestAds : MonoBehaviour
    {
        public Button btn;

        AdmobWrapper ads;
        public string statusRewardFinish = string.Empty;

        public void Start()
        {
            ads = new AdmobWrapper();
        }

        public void OnGUI()
        {
            if (!ads.IsLoading("REWARD") && !ads.IsCanShow("REWARD"))
            {
                if (GUILayout.Button("Load Test ads", GUILayout.Width(200), GUILayout.Height(100)))
                {
                    ads.Load("UpgradeBaza", "TEST");
                }
                if (GUILayout.Button("Load Real ads", GUILayout.Width(200), GUILayout.Height(100)))
                {
                    ads.Load("UpgradeBaza", "REWARD");
                }
            }
            else if (ads.IsCanShow("REWARD"))
            {
                if (GUILayout.Button("Show", GUILayout.Width(200), GUILayout.Height(100)))
                {
                    // Reset on each Show so the label lists only this show's callbacks, e.g.
                    // "Waite Award!!! Close" when both run.
                    statusRewardFinish = "Waite";
                    ads.Show("UpgradeShip", "REWARD", () =>
                    {
                        statusRewardFinish += " Award!!!";
                        Debug.Log("close");
                    }, () =>
                    {
                        statusRewardFinish += " Close";
                        Debug.Log("complete");
                    });
                }
            }
            else 
            {
                GUILayout.Label("Loading");
            }
            GUILayout.Label(statusRewardFinish, GUILayout.Height(80), GUILayout.Width(1000));
        }

        public void Update()
        {
            ads.Update();
        }
    }
}
