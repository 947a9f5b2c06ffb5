/*
 * Pairs an integer id with a string value and holds no logic.
 */
namespace Mobile.Models
{
    public class DepositKeyValue
    {
        public int Id { get; set; }
        public string Value { get; set; }
    }
}
