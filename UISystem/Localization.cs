namespace UISystem {
    public class Localization {
        public static readonly Localization instance = new Localization();

        public string currentLanguage = "English";

        /// <summary>
        /// The texts of the languages are not in the project: a key stands for itself.
        /// </summary>
        public string Get(string key) {
            return key;
        }
    }
}
