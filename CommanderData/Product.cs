/*
 * Plain store product record: id, displayed price, amount and currency, display id, place,
 * required experience and a payments count.
 */
namespace CommanderData
{
    public class Product
    {
        public string ID { get; set; }
        public float Viewprice { get; set; }
        public int Amount { get; set; }
        public string Currency { get; set; }

        public string IDview { get; set; }

        public string Place { get; set; }

        public int Exprequire { get; set; }

        public int Payments { get; set; }
    }
}
