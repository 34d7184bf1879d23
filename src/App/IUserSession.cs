/*
 * Contract for the signed-in user's session: identity and tokens, account flags, region and
 * locale, a location pair, attempt counters, and a score with a threshold. Login, Logout and
 * RenewToken act on it, and CreateTokenAsync asynchronously returns a string from a value, with a
 * force flag.
 */
using System.Threading.Tasks;

namespace App
{
    public interface IUserSession
    {
        string UserId { get; }
        string AccessToken { get; }
        string RefreshToken { get; }
        int RetryCount { get; }
        bool IsGuest { get; }
        bool IsLinked { get; }
        string DisplayName { get; }
        bool IsVerified { get; }
        bool IsMockLocationEnabled { get; }
        double Latitude { get; }
        double Longitude { get; }
        bool IsRegistered { get; }
        bool IsLoggedIn { get; }
        string Region { get; }
        bool IsTrial { get; }
        string Locale { get; }
        int AttemptCount { get; }
        int MaxAttempts { get; }
        double SessionScore { get; }
        double Threshold { get; }

        void Login(string id);
        void Logout();
        void RenewToken();
        Task<string> CreateTokenAsync(string value, bool force);
        bool IsActive { get; }
    }
}
