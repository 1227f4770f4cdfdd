/*
 * Connects a purchasing component to a shop UI for testing. Start adds a Purchaser, builds a
 * ShopRender from every item, and routes each buy request by its currency. Items marked "free" or
 * "adsvideo" complete straight in the render. Any other item goes through the Purchaser, which
 * then tells the render whether the purchase succeeded or failed.
 */
using System.Collections.Generic;
using System.Linq;
using Battleships.Shops;
using CommanderData;
using Helpers;
using UnityEngine;

namespace Assets.Scripts {
    public class TestIAP : MonoBehaviour {
        public GameObject shopPrefab;
        [CopyDeep]
        public List<Item> items = new List<Item>();
        
        private ShopRender render;
        
        private void Start() {
            var p = gameObject.AddComponent<Purchaser>();
            // Only items priced in "USD" with a Viewprice above zero are registered, by ID; the
            // server-save handler just logs and always calls back true.
            p.InitializePurchasing(items.FindAll(x => x.Currency == "USD" && x.Viewprice > 0).ConvertAll(x => x.ID).ToList(), (idProduct, token, callback) => {
                Debug.Log("Save data on server");
                callback(true);
            });
            render = new ShopRender(shopPrefab, items.ConvertAll<Product>(x => x));
            render.onBuyItem += s => {
                if (s.Currency == "free") {
                    render.CompleteBuyProduct(s.ID, x => {
                        Debug.Log("Recieve free box");
                    });
                } else if (s.Currency == "adsvideo") {
                    render.CompleteBuyProduct(s.ID, x => {
                        Debug.Log("Recieve reward box for ads dealy");
                    });
                } else {
                    // On success the render shows the received product; on failure it gets
                    // FailBuyProduct instead.
                    p.BuyProductID(s.ID, x => {
                        Debug.Log("Complete buy " + s.ID);
                        render.CompleteBuyProduct(s.ID, i => {
                            Debug.Log("Render recieve screen product");
                        });
                    }, x => {
                        Debug.Log("Fail buy " + s.ID);
                        render.FailBuyProduct();
                    });
                }
            };
            render.onClose += () => {
                render.Hide();
            };
        }
    }
}
