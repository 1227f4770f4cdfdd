/*
 * Defines the show/hide contract for forms, exposing their lifecycle state and a change event.
 */
using System;

namespace UISystem {

    public enum ScreenState {
        None = 0,
        Shown,
        Opening,
        Hidden,
        Closing,
        Loading
    }

    public interface IForm {

        void Show();
        void Hide();
        ScreenState State { get; }
        event Action<IForm> OnScreenStateChanged;
    }
}
