/*
 * Builds modifiers for an agent from data nodes found under an RTS path. Subclasses do the
 * per-type construction through CreateModifier.
 */
using Common.Data.Items;
using IModifier = MainPlayerData.Items.IModifier;
using IModifierAgent = MainPlayerData.Items.IModifierAgent;
using IModifierFactory = MainPlayerData.Items.IModifierFactory;
using RTS;
using UnityEngine;

namespace DorriRo.Modifiers
{
    public abstract class ModifierFactory<TData> : IModifierFactory
        where TData : ModifierData
    {
        public IModifier[] CreateModifiers(string rtsPath, IModifierAgent agent)
        {
            // Keeps only the part after the last slash, so "a/b/c" becomes "c". A path whose only
            // slash is at index 0 is left unchanged.
            if (rtsPath.LastIndexOf('/') > 0)
            {
                rtsPath = rtsPath.Substring(rtsPath.LastIndexOf('/') + 1);
            }

            TData[] rtsDatas = RtsManagerData.FindNodeChilds<TData>(rtsPath);
            if (rtsDatas != null)
            {
                System.Collections.Generic.List<IModifier> modifiers = new System.Collections.Generic.List<IModifier>();

                foreach (TData rtsData in rtsDatas)
                {
                    IModifier modifier = this.CreateModifier(rtsData, agent);
                    if (modifier != null)
                    {
                        modifiers.Add(modifier);
                    }
                    else
                    {
                        // Data with no modifier implementation is logged and skipped, so the
                        // result can be shorter than the node list.
                        Debug.LogWarning("Dont implement modificator " + rtsData.name);
                    }
                }

                return modifiers.ToArray();
            }

            // Null is returned when the lookup gives null, whereas an empty lookup gives an empty
            // array.
            return null;
        }

        public abstract IModifier CreateModifier(TData data, IModifierAgent agent);
    }
}
