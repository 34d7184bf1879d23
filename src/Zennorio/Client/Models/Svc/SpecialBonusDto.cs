/*
 * Pairs an item id with a quantity for one bonus item.
 */
namespace Zennorio.Client.Models.Svc
{
    public class SpecialBonusDto
    {
        public int ItemId { get; set; }
        public int Qty { get; set; }
    }
}
