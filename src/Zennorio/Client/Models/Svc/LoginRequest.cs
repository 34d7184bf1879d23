/*
 * Login payloads: LoginRequest sends the account and device details, and LoginJwtRequest adds a
 * codename and password to those same fields.
 */
namespace Zennorio.Client.Models.Svc
{
    public class LoginJwtRequest : LoginRequest
    {
        public string Codename { get; set; }
        public string Password { get; set; }
    }

    public class LoginRequest : RequestBase
    {
        public string AccountId { get; set; }
        public string AccountName { get; set; }
        public string LastContentSynchDateTime { get; set; }
        public string DeviceInfo { get; set; }
    }
}
