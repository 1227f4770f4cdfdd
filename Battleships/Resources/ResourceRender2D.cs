/*
 * Wraps one UI object, created from a prefab under the canvas, as a poolable resource. Show and
 * Hide toggle the object's active state, Destroy removes it, and Release raises onRelease for
 * whoever owns the object.
 */
using System;
using EntityRenderSystem;
using Gamemaker.Patterns.Pool;
using UnityEngine;
using UnityEngine.UI;
using UISystem;

namespace Battleships.Resources
{
    public class ResourceRender2D : IPoolObject, Gamemaker.Misc.IDestroy, IRectTransform
    {
        public event Action onRelease;
        public string Tag { get; private set; }
        public RectTransform Transform { get; private set; }
        private GameObject model;

        public ResourceRender2D(GameObject prefab, string tag)
        {                                                                
            this.Tag = tag;
            model = Form.Create(prefab, "Canvas");
            this.Transform = model.GetComponent<RectTransform>();
        }

        public void Show()
        {
            // Unity's overloaded bool check is false for a destroyed object, so Show and Hide do
            // nothing once the model is gone.
            if(model) model?.SetActive(true);
        }

        public void Hide()
        {
            if(model) model?.SetActive(false);
        }

        public void Take() { }
        
        public void Destroy()
        {
            if (this.model != null)
            {
                UnityEngine.Object.Destroy(this.model);
            }
        }

        /// <summary>
        /// Release only raises onRelease; hiding the object is left to the caller.
        /// </summary>
        public void Release()
        {
            this.onRelease?.Invoke();                
        }
    }
}
