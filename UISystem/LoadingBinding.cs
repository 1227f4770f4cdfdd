using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UISystem {
    public class LoadingBinding : MonoBehaviour {
        public Image picture;
        /// <summary>
        /// The pictures SetPicture chooses from, by sprite name.
        /// </summary>
        public List<Sprite> pictures = new List<Sprite>();
        public Image progress;
        public Text version;
        public Text message;
    }
}
