/*
 * Fort-deletion reply carrying the player's forts as a PlayerFortsResponse.
 */
namespace Zennorio.Client.Models.Svc
{
    public class DeleteFortResponse : ResponseBase
    {
        public PlayerFortsResponse PlayerForts { get; set; }
    }
}
