/*
 * Builds four effects from its settings in Start and plays them from mouse events: pressing
 * executes the press effect, entering executes the over effect and leaving stops it.
 */
using UnityEngine;

namespace EffectSystem
{
    public class Button : MonoBehaviour
    {
        public EffectCompoundSettings normal;
        public EffectCompoundSettings over;
        public EffectCompoundSettings press;
        public EffectCompoundSettings disable;

        private IEffect normalEffect;
        private IEffect overEffect;
        private IEffect pressEffect;
        private IEffect disableEffect;
        
        public void Start()
        {
            // All four settings fields must be assigned, because each one creates an effect here.
            normalEffect = normal.CreateEffect();
            overEffect = over.CreateEffect();
            pressEffect = press.CreateEffect();
            disableEffect = disable.CreateEffect();
        }

        public void OnMouseDown()
        {
            pressEffect.Execute();
        }

        public void OnMouseEnter()
        {
            overEffect.Execute();
        }

        public void OnMouseExit()
        {
            overEffect.Stop();
        }
    }
}
