/*
 * Holds the product list and owns the ShopRender, which Open builds on first use and afterwards
 * only shows again. A purchase made in the render is routed by the product's Currency: "free" goes
 * through the server and a daily deals box, "adsvideo" through a rewarded video, and anything else
 * through in-app purchasing followed by a gold reward screen. A background task checks every five
 * seconds whether rewarded ads can be shown and locks or unlocks each ad-paid item. LoadProducts
 * must run before Open, since Open and the purchase handlers read Products without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Battleships.Shops
{
    using System.Linq;
    using GameStates;
    using static GameStates.Store;

    using CommanderData;

    public class Shop
    {
        public ShopRender render;

        public Action onBuyProduct;
        public Action<string, int> onUpdateResource;

        private TaskManager.Task adsProductUpdateTask;
        private Game game;

        public List<Product> Products { get; private set; }

        public Shop(Game game)
        {
            this.game = game;
            // The task idles until both Products and render exist, then acts every five seconds.
            this.adsProductUpdateTask = new TaskManager.Task(AdsProductUpdate(), true);
        }

        public void LoadProducts(List<Product> products)
        {
            this.Products = products;
        }

        /// <summary>
        /// Only the currency string is copied, and products with no entry keep theirs. Because
        /// Currency also chooses the purchase path in Open, a price whose currency is "free" or
        /// "adsvideo" changes how that product is bought.
        /// </summary>
        public void SetLocalPrices(Dictionary<string, Price> prices)
        {
            Products.ForEach(x =>
            {
                Price p;
                prices.TryGetValue(x.ID, out p);
                if (p != null)
                {
                    x.Currency = p.currency;
                }
            });
        }

        public IEnumerator AdsProductUpdate()
        {
            while (true)
            {
                if (Products != null && Products.Count > 0 && render != null)
                {
                    // lockProducts is false when ads are available, so the same loop also unlocks
                    // items that were locked earlier.
                    bool lockProducts = !game.Advertisement.IsCanShow("REWARD");
                    var listProductsAds = Products.FindAll(x => x.Currency == "adsvideo");
                    if (listProductsAds.Count != 0)
                    {
                        foreach (var p in listProductsAds)
                        {
                            render.LockItem(p.ID, lockProducts);
                        }
                    }
                }
                yield return new UnityEngine.WaitForSeconds(5);
            }
        }

        public void Open()
        {
            if (render == null)
            {
                game.User.OpenShop++;
                render = new ShopRender(game.Store.screens.FirstOrDefault(x => x.name == "Shop").prefab, Products);
                // Closing only hides the render, so the next Open reuses it and takes the else
                // branch.
                render.onClose = () => render.Hide();
                AudioController.Play("shop_bell");

                // Unlike the background task, this locks only the first ad-paid product.
                if(!game.Advertisement.IsCanShow("REWARD"))
                {
                    var prodA = Products.FirstOrDefault(x => x.Currency == "adsvideo");
                    if (prodA != null)
                    {
                        render.LockItem(prodA.ID, true);
                    }
                }

                render.onBuyItem = s =>
                {
                    // Free path: the purchase is saved on the server first; only a true result
                    // loads the box, and a failed save is only logged.
                    if (s.Currency == "free")
                    {
                        game.Server.SavePurchasing(game.User.Info.Value.ID, s.ID, "").OnError(result =>
                        {
                            Helpers.Logger.Log.AddAction("Shop", "Fail", "Save_Server_Purchasing");
                        }).OnOk(result =>
                        {
                            if (result == true)
                            {
                                game.Server.LoadDalyDealsBox(game.User.Info.Value.ID, s.ID).OnError(er =>
                                {
                                    this.render.FailBuyProduct();

                                }).OnOk(reward =>
                                {
                                    // The reward screen and the item removal run only when the box
                                    // holds ship parts, and onBuyProduct waits until that screen's
                                    // task finishes.
                                    this.render.CompleteBuyProduct(s.ID, x =>
                                    {
                                        if (reward.shipParts != null && reward.shipParts.Count > 0)
                                        {
                                            var onBought = new TaskManager.Task(
                                                Advertisement.RewardMaster.ShowShipPart(
                                                    game.Store.screens.FirstOrDefault(screen => screen.name == "RewardBox").prefab,
                                                    reward.shipParts
                                                ), true);
                                            onBought.Finished += (manual) =>
                                            {
                                                this.onBuyProduct?.Invoke();
                                            };

                                            // HideItem runs before Remove because the render looks
                                            // views up through the same list instance, so after
                                            // removal it could no longer find the product.
                                            render.HideItem(s.ID);
                                            this.Products.Remove(s);
                                        }
                                    });
                                }).Run();
                            }
                        }).Run();
                    }
                    else if (s.Currency == "adsvideo")
                    {
                        if(game.RewardVideo == null)
                            game.RewardVideo = new Advertisement.RewardVideo(game);

                        // Ads may have become unavailable since the last check, so the item is
                        // locked and the processing overlay is failed.
                        if (!game.Advertisement.IsCanShow("REWARD"))
                        {
                            render.LockItem(s.ID, true);
                            render.FailBuyProduct();
                            return;
                        }

                        // The first callback fails the purchase unless its flag says not to close;
                        // the second grants the item only when typeResource is null or empty.
                        game.RewardVideo.Show("Shop", s.ID, (dontclose) =>
                        {
                            if (!dontclose)
                                render.FailBuyProduct();
                        }, (typeResource, reward) =>
                        {
                            if(string.IsNullOrEmpty(typeResource))
                            {
                                render.CompleteBuyProduct(s.ID, x =>
                                {
                                    this.onBuyProduct?.Invoke();
                                    render.HideItem(s.ID);
                                    this.Products.Remove(s);
                                    UnityEngine.Debug.Log("Recieved reward box for ads dealy");
                                });
                            }
                        });
                    }
                    else
                    {
                        // Store purchase path: the failure callback fails the overlay; on success
                        // the gold screen shows s.Amount and reports it through onUpdateResource.
                        game.Purchasing.BuyProductID(s.ID, x =>
                        {
                            Helpers.Logger.Log.AddEvent("shop", "purchased", new Dictionary<string, string>() { { "ProductID", s.ID } });
                            render.CompleteBuyProduct(s.ID, i =>
                            {
                                var onBought = new TaskManager.Task(
                                    Advertisement.RewardMaster.ShowGold(
                                        game.Store.screens.FirstOrDefault(screen => screen.name == "RewardGoldAds").prefab,
                                        s.Amount, () => { this.onUpdateResource?.Invoke("gold", s.Amount); }
                                    ), true);
                                onBought.Finished += (manual) =>
                                {
                                    this.onBuyProduct?.Invoke();
                                };
                                // Only products whose Place contains "deal" are removed after
                                // buying; the others stay for sale.
                                if (s.Place.Contains("deal"))
                                {
                                    render.HideItem(s.ID);
                                    this.Products.Remove(s);
                                }
                            });
                        }, x => render.FailBuyProduct());
                    }
                };
            }
            else
            {
                // An already open shop is left as it is, so the open counter and the sound are not
                // repeated.
                if(render.IsOpen) return;
                game.User.OpenShop++;
                AudioController.Play("shop_bell");
                render.Show();
                // Applies the ad lock in both directions for the first ad-paid product, since ad
                // availability may have changed while the shop was hidden.
                var prodA = Products.FirstOrDefault(x => x.Currency == "adsvideo");
                if (!game.Advertisement.IsCanShow("REWARD"))
                {
                    if(prodA != null)
                    {
                        render.LockItem(prodA.ID, true);
                    }
                } else
                {
                    if (prodA != null)
                    {
                        render.LockItem(prodA.ID, false);
                    }
                }
            }
        }

        public void Close()
        {
            render?.Hide();
        }

        /// <summary>
        /// Local price entry keyed by product ID in SetLocalPrices; only currency is read there.
        /// </summary>
        public class Price
        {
            public decimal amount;
            public string currency;
        }
    }
}
