/*
 * Request carrying a single referral code to be verified.
 */
namespace Zennorio.Client.Models.Svc
{
    public class VerifyReferralCodeRequest : RequestBase
    {
        public string ReferralCode { get; set; }
    }
}
