/*
 * Wraps the in-battle pause overlay. It exposes the pause toggle and the continue and capitulation
 * button events for callers to bind, and drives the menu through the OpenMenu and CloseMenu
 * animator triggers. The constructor creates the overlay under "CanvasUnscale" and fires Hide at
 * once, so it starts hidden.
 */
using System;
using Battleships.Resources;
using Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class PauseBattleRenderSetiings : MonoBehaviour
    {
        public Toggle pause;
        public Button continuesPlay;
        public Button capitulation;
    }

    public class PauseBattleRender
    {
        private PauseBattleRenderSetiings settings;
        private Animator anim;
        public Toggle t;

        public Toggle OpenToggle => settings.pause;
        public Button.ButtonClickedEvent OnContinue => settings.continuesPlay.onClick;
        public Button.ButtonClickedEvent OnCapitulation => settings.capitulation.onClick;

        public PauseBattleRender(GameObject prefab)
        {
            settings = UISystem.Form.Create(prefab, "CanvasUnscale").GetComponent<PauseBattleRenderSetiings>();
            anim = settings.gameObject.GetComponent<Animator>();
            anim.SetTrigger("Hide");
        }

        public void Destroy()
        {
            // Destroys the Animator's gameObject, which is the same object the settings component
            // sits on.
            if (anim != null)
            {
                UnityEngine.Object.Destroy(anim.gameObject);
            }
        }

        public void OpenMenu()
        {
            anim.SetTrigger("OpenMenu");
        }

        public void CloseMenu()
        {
            anim.SetTrigger("CloseMenu");
        }

        public void Show()
        {
            settings.gameObject.SetActive(true);
            // Show re-fires Hide, so a re-shown overlay comes back in the same state the
            // constructor sets.
            anim.SetTrigger("Hide");
        }

        public void Hide()
        {
            settings.gameObject.SetActive(false);
            anim.SetTrigger("Hide");
        }
    }
}
