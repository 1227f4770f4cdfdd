/*
 * Plays a sequence of tips when the scene starts. It builds one tutorial form from the prefab,
 * then for each configured tip waits two seconds, shows the tip and waits until it has closed.
 * Every button callback just closes the tip, so the sequence moves on whenever any shown button is
 * pressed.
 */
using System.Collections;
using System.Collections.Generic;
using Helpers;
using TutorialShip.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine.SceneManagement;
using TaskManager;
namespace TutorialShip.UI
{
    public class TestTipsNoteUI : MonoBehaviour
    {
        public GameObject prefabTutorialUi;
        public TipData[] datas;

        private TutorialForm tutorialForm;

        public IEnumerator Start()
        {
            tutorialForm = new TutorialForm(prefabTutorialUi);
            foreach (var data in datas)
            {
                yield return new WaitForSeconds(2f);

                // The next tip cannot start until this coroutine ends, which happens only after
                // the close tween has hidden the note.
                yield return new Task(tutorialForm.DrawTips(data, () =>
                {
                    tutorialForm.CloseTips();
                }, () =>
                {
                    tutorialForm.CloseTips();
                }, () =>
                {
                    tutorialForm.CloseTips();
                }), true).Coroutine;
            }
        }
    }
    [System.Serializable]
    public class TipData
    {
        public Sprite image;
        public string description;
        public PlaceScreen pointDraw;
        public bool skip;
        public bool make;
    }
}
