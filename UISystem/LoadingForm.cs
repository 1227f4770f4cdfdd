using System.Collections;
using UnityEngine;

namespace UISystem {
    public class LoadingForm : Form {
        public LoadingBinding Binding { get; private set; }
        private TaskManager.Task filling;

        public LoadingForm(GameObject prefab, string canvasName) : base(prefab, canvasName) {
            Binding = gameObject.GetComponent<LoadingBinding>();
            if (Binding == null) {
                Debug.LogWarning("Screen LoadingForm dont found binding component !");
            }
        }

        /// <summary>
        /// Brings the screen over the game between two screens; as Show.
        /// </summary>
        public void Open() {
            Show();
        }

        public void Close() {
            Hide();
        }

        public void SetPicture(string name) {
            Binding.picture.sprite = Binding.pictures.Find(x => x.name == name);
        }

        public void SetVersion(string version) {
            Binding.version.text = version;
        }

        public void ShowMessage(string text) {
            Binding.message.text = text;
            Binding.message.gameObject.SetActive(true);
        }

        public void HideMessage() {
            Binding.message.gameObject.SetActive(false);
        }

        /// <summary>
        /// The bar at value (0..1) at once.
        /// </summary>
        public void Progress(float value) {
            filling?.Stop();
            Binding.progress.fillAmount = value;
        }

        /// <summary>
        /// The bar at from, filling on to to within a second, for a loading step that spans from..to; the next call
        /// takes over.
        /// </summary>
        public void Progress(float from, float to) {
            Progress(from);
            filling = new TaskManager.Task(Fill(from, to));
        }

        private IEnumerator Fill(float from, float to) {
            for (float t = 0; t < 1; t += Time.deltaTime) {
                Binding.progress.fillAmount = Mathf.Lerp(from, to, t);
                yield return null;
            }
            Binding.progress.fillAmount = to;
        }
    }
}
