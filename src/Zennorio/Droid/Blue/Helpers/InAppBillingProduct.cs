namespace Zennorio.Droid.Blue.Helpers
{
    /// <summary>
    /// A product as the Play store lists it: its store id and its price as text in the currency of
    /// the player's Google account.
    /// </summary>
    public class InAppBillingProduct
    {
        public string ProductId { get; set; }

        public string LocalizedPrice { get; set; }
    }
}
