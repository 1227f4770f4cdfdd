/*
 * Builds the shop screen and keeps one ProductRender per product, found by mapping the product ID
 * to Product.IDview and then to ItemRenderSettings.id. A click starts a purchase only while no
 * other purchase is processing: it creates the processing overlay and passes the product to
 * onBuyItem. The caller must then end with CompleteBuyProduct or FailBuyProduct, whose timers
 * clear the flag and destroy the overlay. UpdateProducts compares the new list against the current
 * views, removes views that no product uses, and instantiates missing ones from templates into
 * their place slots.
 */
using Battleships.Advertisement;
using CommanderData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battleships.Shops
{
    using Helpers;
    using UISystem;
    using UnityEngine.UI;

    public class ShopRender
    {
        public Action<Product> onBuyItem;
        public Action onClose;
        ShopRenderSettings settings;
        private List<ProductRender> items = new List<ProductRender>();
        private List<Product> products = new List<Product>();
        bool isProcessing;
        Animator processing;

        public bool IsOpen { get; private set; }

        public ShopRender(GameObject prefab, List<Product> products)
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<ShopRenderSettings>();
            // Index 10 among the Canvas's children; Show applies it again on reopening.
            settings.gameObject.GetComponent<RectTransform>().SetSiblingIndex(10);
            IsOpen = true;
            UpdateProducts(products);
            settings.close1.onClick.AddListener(() =>
            {
                onClose?.Invoke();
            });
        }

        void CreateProcessing()
        {
            isProcessing = true;
            var go = Form.Create(settings.processingPrefab, "Canvas");
            processing = go.GetComponent<Animator>();
        }

        public void CompleteBuyProduct(string idProduct, Action<Product> onRecieve)
        {
            // Without an overlay, onRecieve is never called, so the caller's follow-up steps are
            // skipped.
            if (processing == null)
                return;
            processing.SetTrigger("Complete");
            // The 1.2 s delay lets the Complete animation play. The product is looked up when the
            // delay ends, so it is null if it has already left the list.
            Helpers.Timer.In(1.2f, () =>
            {
                isProcessing = false;
                onRecieve?.Invoke(products.FirstOrDefault(x => x.ID == idProduct));
                DestroyProcessing();
            });
        }
        public void FailBuyProduct()
        {
            if (processing == null)
                return;
            processing.SetTrigger("Fail");
            // Waits 1 s, then frees the click guard without running any callback.
            Helpers.Timer.In(1.0f, () =>
            {
                isProcessing = false;
                DestroyProcessing();
            });
        }
        private void DestroyProcessing()
        {
            if (processing != null)
            {
                UnityEngine.Object.Destroy(processing?.gameObject);
            };
        }

        public void ShowItem(string id)
        {
            // ShowItem, HideItem and LockItem first map the product ID to its IDview, so unknown
            // IDs are ignored.
            var pr = products.FirstOrDefault(x => x.ID == id);
            if(pr == null)
            {
                return;
            }
            var re = items.FirstOrDefault(x => x.ID == pr.IDview);
            re?.Show();
        }
        public void HideItem(string id)
        {
            var pr = products.FirstOrDefault(x => x.ID == id);
            if (pr == null)
            {
                return;
            }
            var re = items.FirstOrDefault(x => x.ID == pr.IDview);
            re?.Hide();
        }

        public void LockItem(string id, bool enable)
        {
            var pr = products.FirstOrDefault(x => x.ID == id);
            if (pr == null)
            {
                return;
            }
            var re = items.FirstOrDefault(x => x.ID == pr.IDview);
            re?.Lock(enable);
        }

        public void Destroy()
        {
            items.ForEach(x => {
                if(x.Btn.gameObject != null)
                    GameObject.Destroy(x.Btn.gameObject);
            });
            DestroyProcessing();
            if (settings != null)
            {
                GameObject.Destroy(settings.gameObject);
            }
        }

        public void Show()
        {
            IsOpen = true;
            settings?.gameObject.SetActive(true);
            settings.gameObject.GetComponent<RectTransform>().SetSiblingIndex(10);
        }

        public void Hide()
        {
            IsOpen = false;
            settings?.gameObject.SetActive(false);
        }
        public void UpdateProducts(List<Product> products)
        {
            settings?.textNextDeals.gameObject.SetActive(true);
            // Time left until midnight as hours and minutes: at 14:20 this gives 9 and 40, and at
            // 23:50 it gives 0 and 10.
            settings?.textNextDeals.AddValue(Mathf.Max(0, 24 - DateTime.Now.Hour - 1).ToString(), (60 - DateTime.Now.Minute).ToString());
            (this.products)?.ForEach((x) =>
            {
                // Views whose IDview is used by no product in the new list are removed and
                // destroyed.
                if (!products.Exists((i) => i.IDview == x.IDview))
                {
                    var re = items.FirstOrDefault((item) => item.ID == x.IDview);
                    items.Remove(re);
                    re?.Destroy();
                }
            });
            // The list is stored by reference, so later changes the caller makes to it show up in
            // the lookups here.
            this.products = products;

            products.ForEach((x) =>
            {
                if (!items.Exists(i => i.ID == x.IDview))
                {
                    // Products without a matching template are skipped; the view is placed under
                    // the slot whose numberPlace equals Product.Place.
                    var res = settings.items.FirstOrDefault(i => i.id == x.IDview);
                    if (res == null)
                        return;
                    var r = settings.places.FirstOrDefault(p => p.numberPlace == x.Place);
                    var newItem = GameObject.Instantiate(res.gameObject, r.transform);
                    var iren = new ProductRender(newItem);

                    if(iren.Btn.gameObject == null)
                        return;
                    items.Add(iren);

                    // Reset to zero so the item sits at its slot's origin.
                    newItem.GetComponent<RectTransform>().localPosition = Vector3.zero;
                    iren?.Btn.onClick.AddListener(() =>
                    {
                        // The guard blocks double purchases: a second click while the overlay is
                        // up is ignored.
                        if (!isProcessing)
                        {
                            CreateProcessing();
                            onBuyItem?.Invoke(x);
                        }
                    });
                    iren.Amount(x.Amount);
                    // The slot's price label shows the currency text.
                    r.price.AddValue(x.Currency);
                }
            });
        }
        string GetCurrencySimbol(string currencyName)
        {
            return "$";
        }
    }
}
