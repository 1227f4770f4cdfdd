/*
 * Wraps a plain animated form. The constructor creates it from the prefab, wires a Button on the
 * root, if there is one, to close the form and then destroy it, and moves it to sibling index 15.
 * Close fires the close trigger and calls onFinish through Timer.In after 1 second, at most once
 * per instance.
 */
using System;
using Helpers;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class SimpleFormRender
    {
        private Animator anim;
        private Timer close = null;
        private UnityEngine.UI.Button btnClose;
        public SimpleFormRender(GameObject prefab)
        {
            anim = Form.Create(prefab, "Canvas").gameObject.GetComponent<Animator>();
            btnClose = anim.gameObject.GetComponent<UnityEngine.UI.Button>();
            // Clicking the root button plays the close animation and destroys the form when the
            // timer fires.
            btnClose?.onClick.AddListener(()=>Close(() => Destroy()));
            SetSiblingIndex(15);
        }

        public void Destroy()
        {
            if (anim != null)
            {
                UnityEngine.Object.Destroy(anim.gameObject);
            }
            close?.Cancel();
            close = null;

        }

        public void Open()
        {
            anim.SetTrigger("Open");
        }

        public void Close(System.Action onFinish = null)
        {
            // Once the animator is gone, Close returns without animating and onFinish is not
            // called.
            if (anim == null) return;

            anim.SetTrigger("Close");
            if (onFinish != null && close == null)
                close = Timer.In(1, () =>
                {
                    onFinish?.Invoke();
                });
        }

        public void Show()
        {
            anim.gameObject.SetActive(true);
        }

        public void Hide()
        {
            anim.gameObject.SetActive(false);
        }

        public void SetSiblingIndex(int index = 50)
        {
            anim.gameObject.GetComponent<RectTransform>().SetSiblingIndex(index);
        }

    
    }
}
