using System;
using UnityEngine.UI;

namespace UISystem {
    public class TextExtended : Text {
        private string format;
        private string[] values = new string[0];

        public void AddValue(string value, bool localize = false) {
            Set(localize, value);
        }

        public void AddValue(string value1, string value2, bool localize = false) {
            Set(localize, value1, value2);
        }

        public void AddValue(string value1, string value2, string value3, bool localize = false) {
            Set(localize, value1, value2, value3);
        }

        /// <summary>
        /// The values shown are read as keys from now on.
        /// </summary>
        public void Localize() {
            Set(true, values);
        }

        /// <summary>
        /// The format is the text found at the first call; an empty one shows the first value.
        /// </summary>
        private void Set(bool localize, params string[] args) {
            var localization = Localization.instance;
            if (format == null) {
                format = string.IsNullOrEmpty(text) ? "{0}" : text;
            }
            values = args;
            text = string.Format(localization.Get(format), Array.ConvertAll(values, x => (object)(localize ? localization.Get(x) : x)));
        }
    }
}
