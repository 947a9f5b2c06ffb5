/*
 * Four plain data classes, each an integer ID with one or two values and no behaviour.
 */
namespace Mobile.Models
{
    // Sample items of MockDataStore.
    public class TipGame
    {
        public int ID { get; set; }
        public string Tip { get; set; }
        /// <summary>
        /// Amount is a double, unlike the decimal money fields of the ticket models.
        /// </summary>
        public double Amount { get; set; }
    }

    public class PrematchMatchDetail
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class Promotions
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class Tiket
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
