/*
 * Wraps one instantiated shop item view. ID comes from its ItemRenderSettings and ShopRender
 * matches it against Product.IDview, while the methods set the amount label, toggle the button's
 * interactable state, and show, hide or destroy the view.
 */
using Battleships.Advertisement;
using CommanderData;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Shops
{
    public class ProductRender
    {
        ItemRenderSettings settings;
        public string ID {
            get {
                return settings.id;
            }
        }
        public Button Btn {
            get
            {
                return settings.buttonItem;
            }
        }

        public ProductRender(GameObject renderGo)
        {
            settings = renderGo.GetComponent<ItemRenderSettings>();
        }

        public void Destroy()
        {
            // Nothing is destroyed when the view had no ItemRenderSettings component.
            if (settings != null)
            {
                GameObject.Destroy(settings.gameObject);
            }
        }

        public void Amount(int amount)
        {
            settings.amount.AddValue(amount.ToString());
        }

        public void Lock(bool locking)
        {
            if (locking)
            {
                // The interactable state is written only when it differs from the current one.
                if (Btn.interactable != false)
                {
                    Btn.interactable = false;
                }
            }
            else
            {
                if (Btn.interactable != true)
                {
                    Btn.interactable = true;
                }
            }
        }

        public void Show()
        {
            settings.gameObject.SetActive(true);
        }

        public void Hide()
        {
            settings.gameObject.SetActive(false);
        }
    }
}
