/*
 * Resolves a server config entry whose value is "test" into one variant picked at random from the
 * static configs table, saves that pick in PlayerPrefs, and on later runs reapplies the saved
 * pick. ConvertToDictionary builds the dictionary that InitTests and LoadTests take. Both of those
 * edit the passed dictionary in place and return it. configs must be filled before InitTests runs,
 * or no entry is replaced.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battleships.ServerAPI
{
    public class ABTest
    {
        /// <summary>
        /// Maps a config key to its possible variant values. InitTests picks one of these at
        /// random.
        /// </summary>
        public static Dictionary<string, List<string>> configs = new Dictionary<string, List<string>>() { };
        public static bool IsTest { get; private set; }
        public static string KeyTest { get; private set; }

        public static Dictionary<string, string> InitTests(Dictionary<string, string> source)
        {
            // When no entry matches, FirstOrDefault gives a default pair with a null value, which
            // is why the check below tests Value rather than the pair. Only the first "test" entry
            // is handled.
            var test = source.FirstOrDefault(x => x.Value == "test");
            if (test.Value != "test")
                return source;
            var config = configs.FirstOrDefault(x => x.Key == test.Key);
            if (string.IsNullOrEmpty(config.Key))
                return source;
            // The integer overload excludes the upper bound, so the index falls in 0 to Count-1.
            int indValue = UnityEngine.Random.Range(0, config.Value.Count);
            var value = config.Value[indValue];
            // Removing first keeps Add from throwing on the existing key.
            source.Remove(test.Key);
            source.Add(config.Key, value);
            var save = new ListConfig() { fields = new string[] { config.Key, value } };
            PlayerPrefs.SetString("ABTest", JsonUtility.ToJson(save));
            
            // For key "speed" and value "b" this gives "speed_b".
            KeyTest = $"{config.Key}_{value}";
            IsTest = true;
            return source;
        }

        public static Dictionary<string, string> LoadTests(Dictionary<string, string> source)
        {
            if (!PlayerPrefs.HasKey("ABTest"))
                return source;
            var save = JsonUtility.FromJson<ListConfig>(PlayerPrefs.GetString("ABTest"));
            // fields[0] holds the key and fields[1] the chosen value.
            var config = source.FirstOrDefault(x => x.Key == save.fields[0]);
            if (string.IsNullOrEmpty(config.Key))
                return source;
            // The saved pick is only reapplied while the server still marks that key "test".
            // Otherwise the server value stands.
            if (config.Value == "test")
            {
                KeyTest = $"{save.fields[0]}_{save.fields[1]}";
                IsTest = true;
                source.Remove(config.Key);
                source.Add(save.fields[0], save.fields[1]);
            }
            return source;
        }

        public static Dictionary<string, string> ConvertToDictionary(string[][] data)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (data != null)
                foreach (string[] fields in data)
                {
                    // Rows that are not exactly a key and a value are skipped. For duplicate keys,
                    // the first row wins.
                    if (fields.Length != 2)
                        continue;
                    if (!result.ContainsKey(fields[0]))
                        result.Add(fields[0], fields[1]);
                }
            return result;
        }

        [System.Serializable]
        public class ListConfig
        {
            public string[] fields;
        }
    }
}
