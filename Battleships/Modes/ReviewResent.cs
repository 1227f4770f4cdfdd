/*
 * Runs a two-step review prompt after a high-scoring result. Review uses the score and the Review1
 * and Review2 keys in PlayerPrefs to decide whether to create a ReviewRender. The user starts the
 * questions by pressing the render's open button, which calls onOpen. The first answer is stored
 * as Review1, and a yes leads on to the second question, whose yes, no and already answers store
 * Review2 as 1, 0 or 2 and close the screen, destroying it one second later. TestReviewRender is
 * an OnGUI harness that opens either question directly with logging callbacks.
 */
using Helpers;
using UISystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class Review
    {
        private ReviewRender render;
        private GameObject prefab;
        public Review(GameObject prefab)
        {
            this.prefab = prefab;
        }

        public void Destroy()
        {
            render?.Destroy();
        }

        /// <summary>
        /// Scores below 500 are ignored. A Review instance creates at most one render, because
        /// later calls find render already set.
        /// </summary>
        public void ScoreUser(int amount)
        {
            if (amount < 500) return;

            // A missing Review1 key means the first question has never been answered.
            if (!PlayerPrefs.HasKey("Review1"))
            {

                if (render == null)
                {
                    render = new ReviewRender(prefab);

                    render.onOpen += () =>
                    {
                        render.OpenNiceGame((s) =>
                        {
                            PlayerPrefs.SetInt("Review1", s ? 1 : 0);
                            if (s)
                            {
                                OpenQuest2();
                            }
                            else
                            {
                                // Close starts the close animation and shows the open button
                                // again; Destroy(1f) removes the object one second later.
                                render.Close();
                                render.Destroy(1f);
                            }
                        });
                    };
                }
            }
            else
            {
                // A stored no (0) on the first question ends the flow for good. A Review2 of 1 or
                // 2 also ends it, while a Review2 of 0 lets the second question be offered again.
                if (PlayerPrefs.GetInt("Review1") == 0) return;
                if (PlayerPrefs.HasKey("Review2") && PlayerPrefs.GetInt("Review2") != 0) return;
                if (render == null)
                {
                    render = new ReviewRender(prefab);
                    // Returning players skip the first question and go straight to the second when
                    // they press open.
                    render.onOpen += () => { OpenQuest2(); };
                }



            }


        }

        private void OpenQuest2()
        {
            render.OpenVoiceGame((s) =>
            {
                if (s)
                {
                    PlayerPrefs.SetInt("Review2",1);
                    // A yes records 1 and opens an external URL before closing.
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZalvoVel.Battleships");
                    render.Close();
                    render.Destroy(1f);
                }
                else
                {
                    PlayerPrefs.SetInt("Review2",0);
                    render.Close();
                    render.Destroy(1f);
                }
            }, () =>
            {
                // The already callback records 2, which, like 1, stops ScoreUser from offering the
                // question again.
                PlayerPrefs.SetInt("Review2",2);
                render.Close();
                render.Destroy(1f);
            });
        }
    }

    public class TestReviewRender : MonoBehaviour
    {
        public GameObject prefab;
        private ReviewRender screen;

        private void Start()
        {
            screen = new ReviewRender(prefab);
        }

        private void OnGUI()
        {
            if (GUILayout.Button("Quest1"))
            {
                screen.OpenNiceGame((b) =>
                {
                    Debug.Log(b);
                    screen.OpenVoiceGame((s) => Debug.Log(s), () => Debug.Log("alredy"));
                });
            }
            if (GUILayout.Button("Quest2"))
            {
                screen.OpenVoiceGame((b) => Debug.Log(b), () => Debug.Log("alredy"));
            }
        }
    }


    public class ReviewRenderSettings : MonoBehaviour
    {
        public TextExtended text;
        public Button yes;
        public Button no;
        public Button alredy;
        public Button open;
        public Button close;
    }

    /// <summary>
    /// Screen shared by both questions. The second question clears the first one's yes/no
    /// listeners before adding its own.
    /// </summary>
    public class ReviewRender
    {
        private ReviewRenderSettings settings;
        private Animator animator;
        /// <summary>
        /// Invoked when the open button is pressed; the button then hides itself until Close shows
        /// it again.
        /// </summary>
        public System.Action onOpen;

        public ReviewRender(GameObject prefab)
        {
            settings = UISystem.Form.Create(prefab, "Canvas").GetComponent<ReviewRenderSettings>();
            animator = settings.gameObject.GetComponent<Animator>();
            // The close button only plays the close animation; it neither destroys the object nor
            // writes PlayerPrefs.
            settings.close.onClick.AddListener(Close);
            settings.open.onClick.AddListener(() =>
            {
                onOpen?.Invoke();
                settings.open.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// time is the delay in seconds passed to Object.Destroy; 0 removes the object at the end
        /// of the current frame.
        /// </summary>
        public void Destroy(float time = 0f)
        {
            if (settings != null)
            {
                UnityEngine.Object.Destroy(settings.gameObject, time);
            }
        }

        public void OpenNiceGame(System.Action<bool> onNiceGame)
        {
            settings.text.AddValue("Review.Quest1", true);
            animator.SetTrigger("Open");
            settings.yes.onClick.AddListener(() => { onNiceGame?.Invoke(true); });
            settings.no.onClick.AddListener(() => { onNiceGame?.Invoke(false); });
            settings.alredy.gameObject.SetActive(false);
        }
        public void OpenVoiceGame(System.Action<bool> onVoiceGame, System.Action onAlredyVoice)
        {
            settings.text.AddValue("Review.Quest2", true);
            animator.SetTrigger("Open");
            settings.yes.onClick.RemoveAllListeners();
            settings.no.onClick.RemoveAllListeners();
            settings.yes.onClick.AddListener(() => { onVoiceGame?.Invoke(true); });
            settings.no.onClick.AddListener(() => { onVoiceGame?.Invoke(false); });
            settings.alredy.onClick.AddListener(() => { onAlredyVoice?.Invoke();  });
            settings.alredy.gameObject.SetActive(true);
        }

        /// <summary>
        /// Re-enabling the open button lets the user start the questions again, as long as the
        /// object has not been destroyed.
        /// </summary>
        public void Close()
        {
            animator.SetTrigger("Close");
            settings.open.gameObject.SetActive(true);
        }
    }
}
