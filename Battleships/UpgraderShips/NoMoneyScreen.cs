/*
 * Wraps the out-of-gold dialog. Either constructor takes existing settings or builds them from a
 * prefab with Form.Create. Both start the dialog hidden, with its ads panel off and the close
 * button wired to Close. Open shows the dialog, optionally reveals the ads panel whose two buttons
 * run the caller's action, and fires the "Open" animator trigger. Close fires onClose and plays
 * "Close".
 */
using System;
using Helpers.Logger;
using UnityEngine;
using UnityEngine.UI;
using UISystem;

namespace Battleships.UpgraderShips
{
    public class NoMoneyScreenSettings : MonoBehaviour
    {
        public GameObject adsRoot;
        public Button ads;
        public Button ads2;
        public Button close;
        public TextExtended amountGoldReward;
    }

    public class NoMoneyScreen
    {
        private NoMoneyScreenSettings settings;

        public NoMoneyScreen(NoMoneyScreenSettings setting)
        {
            settings = setting;
            settings.gameObject.SetActive(false);
            settings.adsRoot.gameObject.SetActive(false);
            settings.close.onClick.AddListener(Close);
        }

        public Action onShowAds;
        public Action onClose;

        public NoMoneyScreen(UnityEngine.GameObject prefab)
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<NoMoneyScreenSettings>();
            settings.gameObject.SetActive(false);
            settings.adsRoot.gameObject.SetActive(false);
            settings.close.onClick.AddListener(Close);
        }

        public void Destroy()
        {
            if (settings != null)
            {
                UnityEngine.Object.Destroy(settings.gameObject);
            }
        }

        public void Open(bool adsShow, int amountGold, Action onClick)
        {
            AudioController.Play("singleCoinDrop");
            settings.gameObject.SetActive(true);
            // With adsShow false, the ads panel stays hidden from construction or from the last
            // Close.
            if (adsShow)
            {
                Log.AddAction("UpgradeShip", "Open", "NoMoney_WithAds");
                // The wrapper keeps a null onClick harmless when an ad button is pressed.
                ShowButtonAds(amountGold, () =>
                {
                    onClick?.Invoke();
                });
            }
            else
            {
                Log.AddAction("UpgradeShip", "Open", "NoMoney_NoAds");
            }

            settings.gameObject.GetComponent<Animator>().SetTrigger("Open");
        }

        public void Close()
        {
            onClose?.Invoke();
            settings.adsRoot.gameObject.SetActive(false);
            // Only the ads panel and the animator trigger change here; the root object stays
            // active.
            settings.gameObject.GetComponent<Animator>().SetTrigger("Close");
        }

        private void ShowButtonAds(int amountGold, Action onClick)
        {
            settings.adsRoot.gameObject.SetActive(true);

            settings.amountGoldReward?.AddValue(amountGold.ToString());

            // Listeners are cleared first so repeated Open calls do not stack handlers. Both ad
            // buttons log and run the same action.
            settings.ads.onClick.RemoveAllListeners();
            settings.ads.onClick.AddListener(() =>
            {
                Log.AddAction("UpgradeShip", "Open", "Ads");
                onClick?.Invoke();
            });

            settings.ads2.onClick.RemoveAllListeners();
            settings.ads2.onClick.AddListener(() =>
            {
                Log.AddAction("UpgradeShip", "Open", "Ads");
                onClick?.Invoke();
            });
        }
    }
}
