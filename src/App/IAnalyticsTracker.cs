/*
 * Contract for analytics: named events, purchases with price and currency as strings, session
 * bounds, identification, opt-out and opt-in, and flushing.
 */
namespace App
{
    public interface IAnalyticsTracker
    {
        void TrackEvent(string name);
        void Flush();
        void TrackPurchase(string productId, string price, string currency);
        void StartSession();
        void EndSession();
        void Identify();
        void OptOut();
        void OptIn();
    }
}
