/*
 * Response that returns a codename together with its temporary password.
 */
namespace Zennorio.Client.Models.Svc
{
    public class LostCodenameResponse : ResponseBase
    {
        public string Codename { get; set; }
        public string TempPassword { get; set; }
    }
}
