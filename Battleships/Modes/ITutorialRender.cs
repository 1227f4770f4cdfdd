/*
 * View contract for a tutorial: show, hide and destroy it, and create or remove a tip by key, with
 * a callback after removal.
 */
using System;

namespace Battleships.Modes
{
    public interface ITutorialRender
    {
        void Destroy();
        void Show();
        void Hide();
        void CreateTip(string key);
        void DestroyTip(Action onDestroy);
    }
}
