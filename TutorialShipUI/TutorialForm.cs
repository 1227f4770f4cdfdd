/*
 * Tutorial screen built from a prefab under a named parent, holding one tip panel. DrawTips opens
 * the panel in task or info mode and yields every frame until the panel reports it is closed.
 * CloseTips starts the closing tween that ends that wait.
 */
using System.Collections;
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using Helpers.Logger;

namespace TutorialShip.UI
{
    /// <summary>
    /// Форма туториала
    /// </summary>
    public class TutorialForm : Form
    {
        private TipsNote tipsNote;
        public TutorialSettings Binding { get; private set; }

        public TutorialForm(GameObject prefab, string parent = "Canvas") : base(prefab, parent)
        {
            Binding = gameObject.GetComponent<TutorialSettings>();
            gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
            gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            tipsNote = new TipsNote(gameObject.GetComponentInChildren<TipsNoteSettings>());
            // Hidden at once so IsOpen starts false and the panel stays invisible until a tip is
            // drawn.
            tipsNote.Hide();
        }

        public IEnumerator DrawTips(TipData tipData, System.Action skip, System.Action next, System.Action make)
        {
            // With make set, the skip and make callbacks go to the skip and use buttons; otherwise
            // only next is wired.
            if (tipData.make)
            {
                tipsNote.OpenTask(tipData,skip,make);
            }
            else
            {
                tipsNote.OpenInfo(tipData, next);
            }
            while (tipsNote.IsOpen)
            {
                yield return null;
            }
        }

        public void CloseTips()
        {
            tipsNote.Close();
        }

        public override void Show()
        {
            Log.ShowScreen(this.gameObject.name.Replace("(Clone)", ""));
            base.Show();
        }

        public override void Hide()
        {
            Log.HideScreen(this.gameObject.name.Replace("(Clone)", ""));
            base.Hide();
        }


    }
}
