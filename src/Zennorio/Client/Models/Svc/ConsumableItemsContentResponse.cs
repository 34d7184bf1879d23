/*
 * Holds one consumable as the service describes it. ConsumableItem inherits it and derives type,
 * sort order and purchasability from these fields.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ConsumableItemsContentResponse
    {
        public int ConsumableItemId { get; set; }
            
        public string Name { get; set; }

        public int PrereqUpgradeFamilyId { get; set; }    
    
        public int LevelRequired { get; set; }
    
        /// <summary>
        /// int.MaxValue here makes CanPurchaseForQredits false. CubePrice follows the same rule.
        /// </summary>
        public int QreditPrice { get; set; }
    
        public int CubePrice { get; set; }
    
        public string HelpUrl { get; set; }
    }
}
