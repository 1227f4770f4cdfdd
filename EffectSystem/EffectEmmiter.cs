/*
 * On every enable with start set, creates one effect from each entry of effectsRun and executes it
 * directly, without EffectManager or pooling.
 */
using UnityEngine;

namespace EffectSystem
{
    public class EffectEmmiter : MonoBehaviour
    {
        public bool start;
        public EffectCompoundSettings[] effectsRun;

        public void OnEnable()
        {
            if (start)
            {
                foreach (var item in effectsRun)
                {
                    item.CreateEffect().Execute();
                }
            }
        }
    }
}
