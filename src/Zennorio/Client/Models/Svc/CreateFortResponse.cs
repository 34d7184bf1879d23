/*
 * Fort-creation reply carrying the player's forts as a PlayerFortsResponse.
 */
namespace Zennorio.Client.Models.Svc
{
    public class CreateFortResponse : ResponseBase
    {
        public PlayerFortsResponse PlayerForts { get; set; }
    }
}
