/*
 * Shows a pre-attack panel on the Canvas with both player names, and runs the attack callback 1.5
 * seconds after Open unless Destroy cancels that timer first. The cancel button runs the caller's
 * cancel action and then triggers the panel's Close animation.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Battleships.Modes
{
    using UISystem;

    public class AttackRender
    {
        AttackRenderSettings settings;
        Action cancel;
        Helpers.Timer onDelayShow;

        public AttackRender(GameObject prefab)
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<AttackRenderSettings>();
            // Moved to the last sibling so the panel draws over the Canvas's other children.
            settings.gameObject.GetComponent<RectTransform>().SetAsLastSibling();
        }

        public void Destroy()
        {
            GameObject.Destroy(settings.gameObject);
            onDelayShow?.Cancel();
            cancel = null;
            settings = null;
            onDelayShow = null;
        }

        public void Open(Action cancel, Action attack, string name1, string name2)
        {
            settings.cancel.onClick.AddListener(() => { cancel?.Invoke(); Close(); });
            settings.namePlayer1.AddValue(name1);
            settings.namePlayer2.AddValue(name2);
            // The handle is kept so Destroy can cancel an attack that is still pending.
            onDelayShow = Helpers.Timer.In(1.5f, () => attack());
        }
        public void Close()
        {
            cancel = null;
            settings.GetComponent<Animator>().SetTrigger("Close");
        }

        public void Show()
        {
            settings.gameObject.SetActive(true);
        }

        public void Hide()
        {
            settings.gameObject.SetActive(false);
        }
    }
    public class AttackRenderSettings: MonoBehaviour
    {
        public TextExtended namePlayer1;
        public TextExtended namePlayer2;
        public Button cancel;
    }
}
