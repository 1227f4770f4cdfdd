/*
 * Keeps a serialized list of property names that are marked as used. Names can be added, removed
 * and queried one at a time, or the whole set can be read or replaced as an array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameData.DomainObjects.StateSettings
{
    [Serializable]
    public class PropertyUseFlags
    {
        #region SerializeVariables

        [SerializeField]
        private List<string> properties = new List<string>();

        #endregion

        #region Public methods

        public void SetPropertyUse(string propName, bool set)
        {
            if (set)
            {
                // Checking first keeps each name in the list at most once when it is added through
                // this method.
                if (!IsPropertyUsed(propName))
                {
                    properties.Add(propName);
                }
            }
            else
            {
                // List.Remove takes out the first match only, and a name that is not present is
                // ignored.
                properties.Remove(propName);
            }
        }

        public bool IsPropertyUsed(string propName)
        {
            // Linear search with default string equality, so lookups are case sensitive and their
            // cost grows with the list.
            return properties.IndexOf(propName) >= 0;
        }

        #endregion

        #region Properties

        public string[] UsedProperties
        {
            get
            {
                // Returns a new array, so changes made to it do not reach the list.
                return properties.ToArray();
            }
            set
            {
                properties.Clear();
                // Unlike SetPropertyUse, the setter copies the array exactly as given, duplicates
                // included.
                properties.AddRange(value);
            }
        }

        #endregion
    }
}
