/*
 * Wraps a prefab copy placed under a named canvas as a screen that Show and Hide switch on and
 * off, recording the new ScreenState and raising OnScreenStateChanged after each switch. The
 * constructor looks the canvas up by name and builds the copy through Create, so when no object of
 * that name holds a Canvas, canvas stays null and the copy sits at the scene root.
 */
using System;
using UnityEngine;

namespace UISystem {
    public class Form : IForm {
        public GameObject gameObject { get; protected set; }
        protected Canvas canvas;

        public ScreenState State { get; private set; }
        public event Action<IForm> OnScreenStateChanged;

        public Form(GameObject prefab, string parent = "Canvas") {
            canvas = CanvasUtility.Get(parent);
            gameObject = Create(prefab, parent);
        }

        public virtual void Show() {
            gameObject.SetActive(true);
            SetState(ScreenState.Shown);
        }

        public virtual void Hide() {
            gameObject.SetActive(false);
            SetState(ScreenState.Hidden);
        }

        private void SetState(ScreenState state) {
            State = state;
            OnScreenStateChanged?.Invoke(this);
        }

        /// <summary>
        /// A copy of prefab under the canvas object of that name, or at the root when there is none.
        /// </summary>
        public static GameObject Create(GameObject prefab, string canvasName) {
            var canvas = CanvasUtility.Get(canvasName);
            return UnityEngine.Object.Instantiate(prefab, canvas != null ? canvas.transform : null);
        }

        public static void Destroy(GameObject form) {
            if (form != null) {
                UnityEngine.Object.Destroy(form);
            }
        }
    }
}
