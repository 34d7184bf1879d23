// Stand-in for Play Integrity (Xamarin.Google.Android.Play.Integrity):
// Xamarin.Google.Android.Play.Core.Integrity. This device cannot vouch for itself: every integrity
// token request fails (no token). Only the members the app calls.
namespace Xamarin.Google.Android.Play.Core.Integrity
{
    public interface IIntegrityManager
    {
        /// <summary>The request fails: the task carries an ApiException.</summary>
        global::Android.Gms.Tasks.Task RequestIntegrityToken(IntegrityTokenRequest request);
    }

    public static class IntegrityManagerFactory
    {
        public static IIntegrityManager Create(global::Android.Content.Context context) => new IntegrityManager();

        private sealed class IntegrityManager : Java.Lang.Object, IIntegrityManager
        {
            /// <summary>-1: the Integrity API is not available on this device.</summary>
            public global::Android.Gms.Tasks.Task RequestIntegrityToken(IntegrityTokenRequest request) =>
                global::Android.Gms.Tasks.Task.FromException(
                    new global::Android.Gms.Common.Apis.ApiException(-1, "The Integrity API is not available on this device."));
        }
    }

    public abstract class IntegrityTokenResponse : Java.Lang.Object
    {
        public abstract string Token();
    }

    public sealed class IntegrityTokenRequest : Java.Lang.Object
    {
        private IntegrityTokenRequest(string nonce)
        {
            Nonce = nonce;
        }

        public string Nonce { get; }

        public static Builder InvokeBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            private string nonce;

            public IntegrityTokenRequest Build() => new IntegrityTokenRequest(nonce);

            public Builder SetNonce(string nonce)
            {
                this.nonce = nonce;
                return this;
            }
        }
    }
}
