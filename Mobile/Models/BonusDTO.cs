/*
 * Data shape for a bonus: config and trigger ids, name, image path, description key and a flag for
 * every deposit.
 */
namespace Mobile.Models
{
    public class BonusDTO
    {
        public int ConfigId { get; set; }
        public int TriggerId { get; set; }
        public string Name { get; set; }
        public string ImagePath { get; set; }
        public string DescriptionKey { get; set; }
        public bool OnEveryDeposit { get; set; }
    }
}
