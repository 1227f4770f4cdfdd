/*
 * Lays out several full-width screens side by side inside one horizontal ScrollRect and moves
 * between them from the bottom menu's toggles. SetPositionScreen reparents a screen into the
 * scroll content and shifts it by widthScreen times its slot index. BindDownMenu handles the base,
 * leaderboard and ship-upgrade toggles: turning one on tweens horizontalNormalizedPosition to 1,
 * 0.5 or 0 over 0.3 seconds and logs the screen, and each toggle also fires its matching callback.
 * Finally it switches the leaderboard toggle on.
 */
using System;
using DG.Tweening;
using Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class ScrollerScreens
    {
        private ScrollRect scrollRect;
        private float widthScreen;
        public Action onOpenBaza;
        public Action onOpenUpShip;
        public Action onOpenLeaderboad;
        public ScrollerScreens(GameObject prefab, float widthScreen)
        {
            this.widthScreen = widthScreen;
            scrollRect = UISystem.Form.Create(prefab, "Canvas").GetComponent<ScrollRect>();
            // Index 0 puts the scroller first among its siblings, so it draws behind other UI
            // under the same parent.
            scrollRect.gameObject.GetComponent<RectTransform>().SetSiblingIndex(0);
        }

        public void Destroy()
        {
            UnityEngine.Object.Destroy(scrollRect.gameObject);
        }

        public void SetPositionScreen(int position, RectTransform transform)
        {
            transform.SetParent(scrollRect.content);
            // The shift adds to the existing x: with widthScreen 1080, slot 2 moves a screen at x
            // 0 to 2160.
            transform.localPosition = new Vector3(transform.localPosition.x + widthScreen * position, transform.localPosition.y, transform.localPosition.z);
        }

        public void BindDownMenu(DownmenuRender downmenuRender)
        {
            // The object is looked up by its instantiated name once, at bind time, so it must
            // already exist when BindDownMenu is called.
            var bazaUpgradeRoot = GameObject.Find("BazaUpgrade(Clone)");
            downmenuRender.OpenBaza.onValueChanged.AddListener((x) =>
            {
                if (x)
                {
                    DOTween.To(() => scrollRect.horizontalNormalizedPosition, (t) => scrollRect.horizontalNormalizedPosition = t, 1, 0.3f)
                        .Play()
                        .OnComplete(() =>
                        {
                            Helpers.Logger.Log.ShowScreen("bazaup_opened");
                            onOpenBaza?.Invoke();
                        });
                    // The BazaUpgrade object slides to x 0 when the base toggle turns on and to x
                    // 10 when it turns off.
                    bazaUpgradeRoot.GetComponent<RectTransform>().DOLocalMoveX(0, 0.3f);
                }
                else
                {
                    bazaUpgradeRoot.GetComponent<RectTransform>().DOLocalMoveX(10, 0.3f);
                }
            });

            downmenuRender.OpenShipUpgrader.onValueChanged.AddListener((x) =>
            {
                // onOpenUpShip fires on every change, on or off, whereas onOpenBaza fires only
                // after the scroll to 1 completes.
                onOpenUpShip?.Invoke();

                if (x)
                    DOTween.To(() => scrollRect.horizontalNormalizedPosition, (t) => scrollRect.horizontalNormalizedPosition = t, 0, 0.3f)
                        .Play()
                        .OnComplete(() => Helpers.Logger.Log.ShowScreen("shipsup_opened"));
            });


            downmenuRender.OpenLeaderboad.onValueChanged.AddListener((x) =>
            {
                onOpenLeaderboad?.Invoke();
                if (x)
                    DOTween.To(() => scrollRect.horizontalNormalizedPosition, (t) => scrollRect.horizontalNormalizedPosition = t, 0.5f, 0.3f)
                        .Play()
                        .OnComplete(() => Helpers.Logger.Log.ShowScreen("lb_opened"));
            });

            // If the toggle was off, switching it on here runs its listener, which scrolls to the
            // middle at bind time.
            downmenuRender.OpenLeaderboad.isOn = true;
        }
    }
}
