/*
 * Serializable shop item that adds nothing to CommanderData.Product.
 */
namespace Battleships.Shops
{
    using System;

    [Serializable]
    public class Item : CommanderData.Product
    {
    }
}
