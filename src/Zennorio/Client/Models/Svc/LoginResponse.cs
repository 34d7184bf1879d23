using Zennorio.Client.Models;

namespace Zennorio.Client.Models.Svc
{
    /// <summary>
    /// The seed constructor copies the shared response fields through the base class.
    /// </summary>
    public class LoginResponse : ResponseBase, IResponseBase
    {
        public LoginResponse() { 
        
        }
        public LoginResponse(IResponseBase seed)
            : base(seed)
        {
            
        }

        public Content GameContent { get; set; }
        public PlayerScopeUpgradesResponse PlayerUpgrades { get; set; }
        public PlayerInventoryResponse PlayerInventory { get; set; }
        public string LogToken { get; set; }

        // If the player has made a purchase latly, this will be true
        //   (this can include a new mission)
        public bool RecentPruchaseMade { get; set; }
        public bool DisableGoogleMapsOnIos { get; set; }

        //ie: default to new mission button flashing
        public int DailyMissionAction { get; set; }
        public int PrimaryMissionAction { get; set; }
        public int SecondaryMissionAction { get; set; }

        public string LastMessageDateUtc { get; set; }

        /// <summary>
        /// The token and its expiry are kept as strings; nothing here parses them.
        /// </summary>
        public string Jwt { get; set; }
        public string JwtExpiresUtc { get; set; }
    }
}
