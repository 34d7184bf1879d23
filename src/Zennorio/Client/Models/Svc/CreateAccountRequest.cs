/*
 * Request body for creating an account. It carries credentials, profile details, the chosen
 * faction id, EULA and age confirmations, and referral, account and device data, on top of the
 * RequestBase fields.
 */
namespace Zennorio.Client.Models.Svc
{
    public class CreateAccountRequest : RequestBase
    {
        public string Codename { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Kept as plain text; no date format is checked or enforced here.
        /// </summary>
        public string BirthDate { get; set; }
        public string Gender { get; set; }
        public int FactionId { get; set; }
        public bool AcceptedEULA { get; set; }
        public bool ConfirmedOldEnough { get; set; }
        public string ReferralCode { get; set; }
        public string AccountId { get; set; }
        public string AccountName { get; set; }
        public string DeviceInfo { get; set; }
    }
}
