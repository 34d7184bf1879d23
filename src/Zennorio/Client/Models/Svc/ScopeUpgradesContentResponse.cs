/*
 * Content record for one scope upgrade. It holds the upgrade's identity, family and category,
 * links to a prerequisite and a next upgrade, a level requirement, and prices in Qredits, cubes
 * and coins.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ScopeUpgradesContentResponse
    {
        public int UpgradeId { get; set; }

        public int UpgradeFamilyId { get; set; }
    
        public int UpgradePrereq { get; set; }
    
        public int NextUpgradeId { get; set; }
    
        public string Name { get; set; }
    
        /// <summary>
        /// Level is text, unlike the integer LevelRequired, so it cannot be compared numerically
        /// without parsing.
        /// </summary>
        public string Level { get; set; }
    
        public int CategoryId { get; set; }
    
        public int LevelRequired { get; set; }
    
        public int QreditPrice { get; set; }
    
        public int CubePrice { get; set; }
    
        public string HelpUrl { get; set; }
    
        public int CoinPrice { get; set; }
    }
}
