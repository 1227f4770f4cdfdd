/*
 * Test harness for the bottom menu. Start builds a DownmenuRender from the prefab and hooks its
 * three toggles. Switching one on tweens the scroll view's horizontal normalized position over 0.3
 * seconds: base to 1, leaderboard to 0.5, ship upgrader to 0. The "BazaUpgrade" object also slides
 * to local X 0 when its toggle turns on and back to X 10 when it turns off. OnGUI adds debug
 * buttons that show or hide the base marker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Battleships.Modes
{
    public class TestDownMenu : MonoBehaviour
    {
        public ScrollRect scroll;
        public GameObject prefab;

        DownmenuRender render;

        void Start()
        {
            // Looked up once here and captured by the toggle callback, so the object must exist
            // when Start runs.
            var bazaUpgradeRoot = GameObject.Find("BazaUpgrade");
            render = new DownmenuRender(prefab);
            render.OpenBaza.onValueChanged.AddListener((x) =>
            {
                if (x)
                {
                    // Only a true value moves the scroll view. Turning the toggle off moves just
                    // the upgrade panel.
                    DOTween.To(() => scroll.horizontalNormalizedPosition, t => scroll.horizontalNormalizedPosition = t, 1, 0.3f).Play();
                    bazaUpgradeRoot.GetComponent<Transform>().DOLocalMoveX(0, 0.3f);
                }
                else
                    bazaUpgradeRoot.GetComponent<Transform>().DOLocalMoveX(10, 0.3f);
            });

            render.OpenShipUpgrader.onValueChanged.AddListener((x) =>
            {
                if (x)
                DOTween.To(() => scroll.horizontalNormalizedPosition, t => scroll.horizontalNormalizedPosition = t, 0, 0.3f).Play();
            });

            render.OpenLeaderboad.onValueChanged.AddListener((x) =>
            {
                if (x)
                DOTween.To(() => scroll.horizontalNormalizedPosition, t => scroll.horizontalNormalizedPosition = t, 0.5f, 0.3f).Play();
            });
        }

        void OnGUI()
        {
            if (GUILayout.Button("Show marker"))
            {
                render.MarkerOpenBaza(true);
            }

            if (GUILayout.Button("Hide marker"))
            {
                render.MarkerOpenBaza(false);
            }
        }
    }
}
