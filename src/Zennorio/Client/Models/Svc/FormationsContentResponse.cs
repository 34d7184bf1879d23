/*
 * Content record for one formation. It holds the formation's identity and family placement, unlock
 * requirements by level, upgrade family and consumable, its range and help link, and its bot and
 * energy costs and damage and shield values.
 */
namespace Zennorio.Client.Models.Svc
{
    public class FormationsContentResponse
    {
        public int Id { get; set; }
    
        public string Name { get; set; }
    
        public string Description { get; set; }
    
        public int FamilyOrder { get; set; }
    
        public int Family { get; set; }
    
        public int LevelRequired { get; set; }
    
        public int UpgradeFamRequired { get; set; }
    
        public int ConsumableRequired { get; set; }
    
        public int Range { get; set; }
    
        public string HelpUrl { get; set; }
    
        public int BotCost { get; set; }
    
        public int EnergyCost { get; set; }
    
        public int Damage { get; set; }
    
        public int Shield { get; set; }
    }
}
