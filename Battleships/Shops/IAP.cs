/*
 * Declares the purchasing contract: initialization takes product ids and a save callback that gets
 * two strings and a result callback, prices are read from a string-keyed dictionary, and purchases
 * report through success or failure callbacks.
 */
using System;
using System.Collections.Generic;
using static Battleships.Shops.Shop;

namespace Battleships.Shops
{
    /// <summary>Инициализатор и обработчик внутриигровых покупок.</summary>
    public interface IAP
    {
        /// <summary>Загружает товары, осуществляет инициализацию покупок.</summary>
        void InitializePurchasing(List<string> idProducts, Action<string, string, Action<bool>> onSaveProductServer);

        Dictionary<string, Price> Prices { get; }

        bool IsProcessing { get; }

        void BuyProductID(string idProduct, Action<string> onComplete, Action<string> onFail);
    }
}
