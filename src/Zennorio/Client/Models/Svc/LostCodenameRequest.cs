/*
 * Request that sends a temporary password in order to recover a lost codename.
 */
namespace Zennorio.Client.Models.Svc
{
    public class LostCodenameRequest : RequestBase
    {
        public string TempPassword { get; set; }
    }
}
