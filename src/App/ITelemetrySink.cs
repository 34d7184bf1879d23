using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Models;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// Mixes event tracking, user properties and monetary records in one sink.
    /// </summary>
    public interface ITelemetrySink
    {
        void Notify(string name, bool value);
        void Flush();
        void Log(LogSeverityEnum severity, string message, Exception exception);
        void Track(string eventName);
        /// <summary>
        /// Reports that the app became active: resumed is false when the map page first starts and
        /// true when it is refreshed on resume.
        /// </summary>
        void Open(Application app, bool resumed);
        void SetLocation(LatLong location);
        void RecordDeployment(int formationId, string formationName, DateTime? timestamp, string zoneName, string detail);
        void SetFlags(bool first, bool second);
        void RecordSpend(InGameCurrencyEnum currency, string itemName, int amount);
        void SetLevel(int level);
        void SetName(int id, string name);
        void SetCounts(int first, int second);
        /// <summary>
        /// Price is a double; currency gives the in-game unit, quantity the count bought.
        /// </summary>
        void RecordPurchase(double price, string sku, InGameCurrencyEnum currency, int quantity);
        void SetBalance(double balance);
        void RecordAmount(double amount, string currencyCode);
    }
}
