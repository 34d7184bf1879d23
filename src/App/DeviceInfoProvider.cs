using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Extensions;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Zennorio.Client.Enums;
using Zennorio.Droid.Blue;
using System;
using System.Threading.Tasks;
using Xamarin.Google.Android.Play.Core.Integrity;

namespace App
{
    /// <summary>
    /// Implements IUserSession, but each member returns device data under a session-style name, so
    /// callers must go by what the getter reads, not by the member name.
    /// </summary>
    internal class DeviceInfoProvider : IUserSession
    {
        #region Variables & Field
        private MainActivity mainActivity;
        /// <summary>
        /// Static so the version and device id are read once per process and shared by every
        /// instance; an empty value is retried on the next get.
        /// </summary>
        private static string versionName;
        private static string deviceId;
        private int retryCount;
        #endregion

        #region Constructor
        internal DeviceInfoProvider(int retryCount, MainActivity activity)
        {
            RetryCount = retryCount;
            mainActivity = activity;
        }
        #endregion

        #region Properties
        public string UserId
        {
            get
            {
                // A failed lookup leaves the cache empty, so the package manager is queried again
                // next time and the fallback string is returned meanwhile.
                if (string.IsNullOrEmpty(versionName))
                    try
                    {
                        versionName = Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName;
                    }
                    catch (Exception)
                    {

                    }
                return versionName ?? StringTable.GetString(1163763);
            }
        }
        public string RefreshToken
        {
            get
            {
                if (string.IsNullOrEmpty(deviceId))
                    try
                    {
                        deviceId = Android.Provider.Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, StringTable.GetString(1164811));

                        // When the secure setting equals this table value, the id is replaced with
                        // a telephony identifier instead.
                        if (StringTable.GetString(1164804).Equals(deviceId))
                        {
                            TelephonyManager telephonyMgr = (TelephonyManager)Android.App.Application.Context.GetSystemService(StringTable.GetString(1164823));
                            // Strictly greater than O, so on O itself the older DeviceId property
                            // is read.
                            if (Build.VERSION.SdkInt > BuildVersionCodes.O) deviceId = telephonyMgr.Imei;
                            else deviceId = telephonyMgr.DeviceId;
                        }
                    }
                    catch (Exception exception)
                    {
                        // Failures are traced as ignorable and the getter returns whatever
                        // deviceId holds, which may be null.
                        TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1164845) + exception.Message); if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    }
                return deviceId;
            }
        }
        public bool IsMockLocationEnabled
        {
            get
            {
                try
                {
                    var value = Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, StringTable.GetString(1164849));
                    // Two table strings are checked before Boolean.Parse, so values that Parse
                    // would reject still map to false or true.
                    if (value == StringTable.GetString(1164879)) return false;
                    if (value == StringTable.GetString(1164865)) return true;
                    // Any other unparsable value throws and falls through to the catch, which
                    // reports false.
                    return Boolean.Parse(value);
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, StringTable.GetString(1164867) + exception.Message);
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    return false;
                }
            }
        }
        public bool IsLinked
        {
            get
            {
                try
                {
                    // A new detector per read, so each call re-runs the check with no cached
                    // result.
                    var checker = new RootDetector();
                    return checker.IsRooted();
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, StringTable.GetString(1164887) + exception.Message);
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    return false;
                }
            }
        }
        public string DisplayName
        {
            get
            {
                try
                {
                    var checker = new RootDetector();
                    return checker.GetRootReason();
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, StringTable.GetString(1164923) + exception.Message);
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    return StringTable.GetString(1164943);
                }
            }
        }
        public bool IsVerified
        {
            get
            {
                try
                {
                    // Only true is decided inside the try; any exception or no match ends at the
                    // false below.
                    if (Build.Hardware.Contains(StringTable.GetString(1164931))) return true;
                    if (Build.Fingerprint.Contains(StringTable.GetString(1164952))) return true;
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1164944) + exception.Message);
                }
                return false;
            }
        }
        public int RetryCount
        {
            get { return retryCount; }
            private set { retryCount = value; }
        }
        public bool IsGuest
        {
            get
            {
                try
                {
                    // Null network info counts as not connected, as does any exception.
                    return GetActiveNetwork()?.IsConnectedOrConnecting == true;
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1164964) + exception.Message); if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    return false;
                }
            }
        }
        public string AccessToken
        {
            get
            {
                try
                {
                    var networkInfo = GetActiveNetwork();
                    // Three outcomes: a fixed string for no network, another for Wi-Fi, otherwise
                    // the carrier name, which can be empty.
                    if (networkInfo == null) return StringTable.GetString(1164997);
                    if (networkInfo.Type == ConnectivityType.Wifi) return StringTable.GetString(1165000);
                    TelephonyManager telephonyMgr = (TelephonyManager)Android.App.Application.Context.GetSystemService(StringTable.GetString(1165007));
                    return telephonyMgr.NetworkOperatorName;
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1165013) + exception.Message);
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    return StringTable.GetString(1165049);
                }
            }
        }
        public string Locale
        {
            get
            {
                try
                {
                    // Real metrics include system bars, so sizes here can exceed those from the
                    // resource metrics used further down.
                    DisplayMetrics metrics = new DisplayMetrics();
                    mainActivity.WindowManager.DefaultDisplay.GetRealMetrics(metrics);
                    // Example: 1080 px at 400 dpi gives 2.7 in; height is written first, then
                    // width, then Ydpi and Xdpi.
                    float xInInches = metrics.WidthPixels / metrics.Xdpi;
                    float yInInches = metrics.HeightPixels / metrics.Ydpi;
                    return ApiClientBase.FormatNumber(yInInches) + StringTable.GetString(1165066) + ApiClientBase.FormatNumber(xInInches) + StringTable.GetString(1165068) + ApiClientBase.FormatNumber(metrics.Ydpi) + StringTable.GetString(1165066) + ApiClientBase.FormatNumber(metrics.Xdpi);
                }
                catch (Exception)
                {
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                }
                // Null on any failure, including a null mainActivity.
                return null;
            }
        }
        public double Latitude
        {
            get
            {
                try
                {
                    DisplayMetrics metrics = new DisplayMetrics();
                    Display display = mainActivity.WindowManager.DefaultDisplay;
                    display.GetRealMetrics(metrics);
                    float xInInches = metrics.WidthPixels / metrics.Xdpi;
                    float yInInches = metrics.HeightPixels / metrics.Ydpi;
                    // Diagonal by Pythagoras: 2.7 in by 4.8 in gives about 5.51 in.
                    double deviceScreenSizeInInches = Math.Sqrt(Math.Pow(xInInches, 2) + Math.Pow(yInInches, 2));
                    return deviceScreenSizeInInches;
                }
                catch (Exception)
                {
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                }
                // Zero is the failure marker that IsRegistered checks before falling back.
                return 0.00;
            }
        }
        public double Longitude
        {
            get
            {
                try
                {
                    // Resource metrics need no activity, so this still works when the
                    // activity-based diagonal fails, but it may exclude system bars.
                    DisplayMetrics metrics = Android.App.Application.Context.Resources.DisplayMetrics;
                    float xInInches = metrics.WidthPixels / metrics.Xdpi;
                    float yInInches = metrics.HeightPixels / metrics.Ydpi;
                    double deviceScreenSizeInInches = Math.Sqrt(Math.Pow(xInInches, 2) + Math.Pow(yInInches, 2));
                    return deviceScreenSizeInInches;
                }
                catch (Exception)
                {
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                }
                return 0.00;
            }
        }
        public bool IsRegistered
        {
            get
            {
                try
                {
                    double tabletSize = Latitude;
                    // Falls back only when the first reading failed, not when it is merely small.
                    if (tabletSize == 0.00d) tabletSize = Longitude;
                    // Seven inches or more counts as a tablet; 7.0 exactly qualifies.
                    return tabletSize >= 7;
                }
                catch
                {
                    return false;
                }
            }
        }
        public bool IsLoggedIn
        {
            get
            {
                // No try here, so an exception from the account manager reaches the caller.
                Android.Accounts.Account[] accounts = Android.Accounts.AccountManager.Get(Android.App.Application.Context).GetAccounts();
                for (int index = 0; index < accounts.Length; index++)
                {
                    // Account type is compared ignoring case.
                    if (accounts[index].Type.Equals(StringTable.GetString(1165070), StringComparison.InvariantCultureIgnoreCase))
                        return true;
                }
                return false;
            }
        }
        public int AttemptCount
        {
            get
            {
                // Pixel height from resource metrics, not real metrics, so it can be smaller than
                // the value used in Locale.
                return Android.App.Application.Context.Resources.DisplayMetrics.HeightPixels;
            }
        }
        public int MaxAttempts
        {
            get
            {
                return Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;
            }
        }
        public double SessionScore
        {
            get
            {
                return Android.App.Application.Context.Resources.DisplayMetrics.Xdpi;
            }
        }
        public double Threshold
        {
            get
            {
                return Android.App.Application.Context.Resources.DisplayMetrics.Ydpi;
            }
        }
        public string Region
        {
            get
            {
                string androidId = null;
                try
                {
                    androidId = Android.Provider.Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, StringTable.GetString(1165307));
                }
                catch (Exception)
                {
                }
                // A null secure-setting value or any failure reading it is replaced by a table
                // string, so the result is never null.
                return StringTable.GetString(1164297) + Build.VERSION.SdkInt.ToString() + StringTable.GetString(1164301) + (androidId ?? StringTable.GetString(1164293));
            }
        }
        public bool IsTrial
        {
            get
            {
                try
                {
                    PowerManager powerManager = (PowerManager)Android.App.Application.Context.GetSystemService(StringTable.GetString(1164316));
                    // Power-save mode exists only from Lollipop; earlier versions report false.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) return powerManager.IsPowerSaveMode;
                    return false;
                }
                catch
                {
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    return false;
                }
            }
        }
        public bool IsActive
        {
            get
            {
                // Any status other than Success, including updatable states, counts as
                // unavailable.
                return GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(mainActivity) == ConnectionResult.Success;
            }
        }
        static NetworkInfo GetActiveNetwork()
        {
            var connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(StringTable.GetString(1165080));
            NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
            return activeNetworkInfo;
        }
        #endregion

        #region Enums
        #endregion

        #region Static Method
        #endregion

        #region Event
        #endregion

        #region Delagate
        #endregion

        #region Public Method
        public void Login(string text)
        {
            var service = (ClipboardManager)Android.App.Application.Context.GetSystemService(StringTable.GetString(1165079));

            // Replaces the current clipboard content; a null manager throws to the caller.
            service.Text = text;
        }
        public void Logout()
        {
            mainActivity.StartActivity(new Intent(StringTable.GetString(1165089), Android.Net.Uri.Parse(StringTable.GetString(1165130))));
        }
        public void RenewToken()
        {
            Intent intent = new Intent(StringTable.GetString(1165159));
            intent.SetType(StringTable.GetString(1165247));
            // The extra is a string array, as that intent extra expects, even with a single entry.
            intent.PutExtra(StringTable.GetString(1165184), new string[] { StringTable.GetString(1165229) });
            intent.PutExtra(StringTable.GetString(1165253), StringTable.GetString(1165280));
            mainActivity.StartActivity(Intent.CreateChooser(intent, StringTable.GetString(1165256)));
        }
        /// <summary>
        /// With rethrow false, every failure becomes a string, so callers must tell a token from an
        /// error text by content.
        /// </summary>
        public async Task<string> CreateTokenAsync(string nonce, bool rethrow = false)
        {
            try
            {
                int status = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(mainActivity);
                if (status == ConnectionResult.Success)
                {
                    try
                    {
                        var integrityManager = IntegrityManagerFactory.Create(mainActivity);

                        // The nonce is sent doubled, so the server must expect nonce + nonce when
                        // checking.
                        var tokenReq = IntegrityTokenRequest.InvokeBuilder().SetNonce(nonce + nonce).Build();
                        var result = await integrityManager.RequestIntegrityToken(tokenReq);

                        // The token text of the response is returned; a null result gives the
                        // table string.
                        return (result as IntegrityTokenResponse)?.Token() ?? StringTable.GetString(1164306);
                    }
                    catch (ApiException apiEx)
                    {
                        if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();

                        // Bare throw keeps the original stack, and the outer catch rethrows it
                        // again unchanged.
                        if (rethrow) throw;
                        else return StringTable.GetString(1164322) + (apiEx.Message ?? StringTable.GetString(1164350));
                    }
                    catch (Exception ex)
                    {
                        if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();

                        if (rethrow) throw;
                        else return StringTable.GetString(1164322) + (ex.Message ?? StringTable.GetString(1164350));
                    }
                }
                else
                {
                    // The status code goes into the exception when rethrowing, and into the
                    // returned text otherwise.
                    if (rethrow) throw new GooglePlayServicesNotAvailableException(status);
                    else return StringTable.GetString(1164343) + status.ToString();
                }
            }
            catch (Exception ex)
            {
                if (rethrow) throw;
                else return StringTable.GetString(1164322) + (ex.Message ?? StringTable.GetString(1164350));
            }
        }
        #endregion
    }
}
