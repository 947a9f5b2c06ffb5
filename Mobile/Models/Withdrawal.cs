/*
 * Holds an integer ID and a Name as plain settable properties.
 */
namespace Mobile.Models
{
    public class Withdrawal
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
