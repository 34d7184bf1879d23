/*
 * Builds authenticated HTTP web requests for the API client. SendRequest gets a request from the
 * base class, adds credential, position, device, culture and version headers, and wraps it with
 * the optional request body in an HttpRequestHandler. When there is a body, or signing is asked
 * for, the body gets a channel from the shared request count, a size from reflection over the
 * detector, and two derived strings from ComputeSignalLog and ComputeThumbprint. Those strings and
 * the timestamp header all come from a SHA-1 digest of some text plus the device id, with the
 * device id bytes appended before Base64 encoding. Device id, user agent and network name are read
 * again from Android services on every access, and errors there become fallback values.
 */
namespace App;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Request factory for the Android client. Its state is a signature string, a lazily created
/// detector and a static first-request flag.
/// </summary>
internal class WebRequestFactory : ApiClientBase
{
    /// <summary>
    /// When this is null or empty, SendRequest skips the signature header and ComputeThumbprint
    /// returns an empty string.
    /// </summary>
    private string systemSignature;
    private RootDetector rootDetector;
    private DateTime lastRequestTime = DateTime.MinValue;
    /// <summary>
    /// Static, so every factory instance shares it. SendRequest clears it only after CreateRequest
    /// returns, so a throwing CreateRequest leaves it true.
    /// </summary>
    private static bool isFirstRequest = true;

    internal WebRequestFactory()
    {
    }

    /// <summary>
    /// Creates the request and adds headers. The RequestBase body is filled in only when one is
    /// passed or signRequest is true. Any exception is traced, breaks into an attached debugger,
    /// and is rethrown with its stack intact.
    /// </summary>
    internal override IResponseHandler SendRequest(
        string path,
        List<NamePair> parameters = null,
        bool signRequest = false,
        bool skipCredentials = false,
        global::Zennorio.Client.Models.Svc.RequestBase request = null
    )
    {
        try
        {
            // One timestamp is read here and used both by CreateRequest and by the timestamp hash
            // header below, so the two always carry the same value.
            string text = this.GetTimestamp();
            System.Net.HttpWebRequest httpWebRequest = this.CreateRequest(path, parameters, signRequest, skipCredentials, text);
            isFirstRequest = false;
            // With no Config, latitude and longitude are 0 and accuracy is 2000; the 0s keep the position
            // headers off in ApplyAuthHeaders, but the 2000 still goes into the signal log.
            double latitude = base.Config?.Latitude ?? 0.0;
            double longitude = base.Config?.Longitude ?? 0.0;
            double accuracy = base.Config?.AccuracyMeters ?? 2000.0;
            if (!string.IsNullOrEmpty(this.systemSignature))
            {
                // Escaped with Uri.EscapeDataString because the signature may hold characters that
                // are not valid in a header value.
                httpWebRequest.Headers[ApiClientBase.SystemSignatureHeader] = Uri.EscapeDataString(this.systemSignature);
            }

            this.ApplyAuthHeaders(parameters, skipCredentials, httpWebRequest, latitude, longitude, accuracy);
            // Signing with no body still needs somewhere to put the signal log and thumbprint, so
            // an empty body is created.
            if (request == null && signRequest)
            {
                request = new global::Zennorio.Client.Models.Svc.RequestBase();
            }

            if (request != null)
            {
                // The same refresh token goes into the header and the signal log. When it is null,
                // the log uses an empty string in its place.
                string clientToken = global::App.AppContext.Services.Session.RefreshToken;
                if (!string.IsNullOrEmpty(clientToken))
                {
                    httpWebRequest.Headers[ApiClientBase.ClientTokenHeader] = clientToken;
                }

                // The Xamarin.Forms idiom enum is sent as its integer value, not its name.
                httpWebRequest.Headers[ApiClientBase.IdiomHeader] = ((int)global::Xamarin.Forms.Device.Idiom).ToString();
                // The channel picks which two fields ComputeThumbprint and ComputeSignalLog swap.
                // It must be set before those calls, because they read it from the body.
                request.Channel = ApiClientBase.RequestCount;
                // Counts the methods that reflection reports for the detector's runtime type.
                // Type.GetMethods returns public instance and static methods, inherited ones
                // included. Reading Detector creates the detector on first use.
                request.Size = Detector.GetType().GetMethods().Count();
                request.SystemSignature = this.systemSignature;
                request.NetworkSignalLog = this.ComputeSignalLog(request.Size, request.Channel, latitude, longitude, accuracy, clientToken);
                request.SystemThumbprint = this.ComputeThumbprint(request.Channel, this.systemSignature);
            }

            httpWebRequest.UserAgent = UserAgent;
            string selectedCulture = global::App.AppContext.Services.Profile.Settings.SelectedCulture;
            if (!string.IsNullOrEmpty(selectedCulture))
            {
                httpWebRequest.Headers[ApiClientBase.CultureHeader] = selectedCulture;
            }

            httpWebRequest.Headers[ApiClientBase.DeviceIdHeader] = DeviceId;
            httpWebRequest.Headers[ApiClientBase.AppVersionHeader] = AppVersion;
            httpWebRequest.Headers[ApiClientBase.RetryCountHeader] = global::App.AppContext.Services.Session.RetryCount.ToString();
            // Hashes the same timestamp that CreateRequest received. A null or empty result leaves
            // the header out.
            string text2 = this.ComputeTimestampHash(text);
            if (!string.IsNullOrEmpty(text2))
            {
                httpWebRequest.Headers[ApiClientBase.TimestampHashHeader] = Uri.EscapeDataString(text2);
            }

            string platformAccountId = global::App.AppContext.Services.Profile.Settings.PlatformAccountId;
            if (!string.IsNullOrEmpty(platformAccountId))
            {
                httpWebRequest.Headers[ApiClientBase.PlatformAccountHeader] = Uri.EscapeDataString(platformAccountId);
            }

            IResponseHandler result = new HttpRequestHandler(httpWebRequest, request);
            return result;
        }
        catch (Exception ex)
        {
            TraceWriter.WriteTrace(
                global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore,
                StringTable.GetString(1167773) + ex.Message
            );
            if (global::System.Diagnostics.Debugger.IsAttached)
            {
                global::System.Diagnostics.Debugger.Break();
            }

            throw;
        }

    }

    /// <summary>
    /// Reads the whole response body into a string. The nested finally blocks dispose the stream
    /// even when the reader cannot be built, and dispose the reader even when reading fails.
    /// </summary>
    private static string ReadResponse(global::System.Net.HttpWebResponse response)
    {
        System.IO.Stream responseStream = response.GetResponseStream();
        try
        {
            System.IO.StreamReader streamReader = new System.IO.StreamReader(responseStream);
            try
            {
                return streamReader.ReadToEnd();
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Dispose();
                }
            }
        }
        finally
        {
            if (responseStream != null)
            {
                responseStream.Dispose();
            }
        }
    }

    /// <summary>
    /// Uses one of three credential sources. With skipCredentials, only the primary parameter is
    /// sent. Otherwise the explicit parameter pair is tried first, then the token pair stored in
    /// Context.
    /// </summary>
    private void ApplyAuthHeaders(
        List<NamePair> parameters,
        bool skipCredentials,
        System.Net.HttpWebRequest request,
        double latitude,
        double longitude,
        double accuracy
    )
    {
        // Both values come from the parameter list; SendRequest passes it on unchanged, and it may
        // be null.
        string text = this.GetPrimaryParameter(parameters);
        string text2 = this.GetSecondaryParameter(parameters);
        if (skipCredentials)
        {
            if (!string.IsNullOrEmpty(text))
            {
                request.Headers[ApiClientBase.CodenameHeader] = text;
            }
        }
        else
        {
            // A stored session counts as valid only if it expires more than one minute from now.
            // Example: ExpiresAt 30 seconds ahead gives false, so the password header is sent
            // instead of the device header.
            bool flag = base.Context.DeviceId != null
                && base.Context.ExpiresAt > DateTime.UtcNow.AddMinutes(1.0);
            // Explicit parameters win over stored Context tokens, but only when both the primary
            // and the secondary value are present.
            if (
                !string.IsNullOrEmpty(text)
                && !string.IsNullOrEmpty(text2)
            )
            {
                request.Headers[ApiClientBase.CodenameHeader] = text;
                if (flag)
                {
                    request.PreAuthenticate = true;
                    // Headers.Add appends to any value already stored under this name instead of
                    // replacing it.
                    request.Headers.Add(
                        StringTable.GetString(1167777),
                        StringTable.GetString(1167807) + base.Context.DeviceId
                    );
                }
                else
                {
                    // The password is sent only when there is no valid session. A valid session
                    // sends the device header in its place.
                    request.Headers[ApiClientBase.PasswordHeader] = text2;
                }
            }
            else if (
                base.Context.Token != null
                && base.Context.RefreshToken != null
            )
            {
                // With stored tokens, the password header is always sent, and the device header is
                // added as well when the session is valid.
                request.Headers[ApiClientBase.CodenameHeader] = base.Context.Token;
                request.Headers[ApiClientBase.PasswordHeader] = base.Context.RefreshToken;
                if (flag)
                {
                    request.PreAuthenticate = true;
                    request.Headers.Add(
                        StringTable.GetString(1167777),
                        StringTable.GetString(1167807) + base.Context.DeviceId
                    );
                }
            }
        }

        // Position headers are sent only when latitude and longitude are both nonzero; a zero in either
        // counts as no position, and accuracy is then left out too.
        if (!(
            latitude == 0.0
            || longitude == 0.0
        ))
        {
            request.Headers[ApiClientBase.LatitudeHeader] = ApiClientBase.FormatNumber(latitude);
            request.Headers[ApiClientBase.LongitudeHeader] = ApiClientBase.FormatNumber(longitude);
            request.Headers[ApiClientBase.AccuracyHeader] = ApiClientBase.FormatNumber(accuracy);
        }

    }

    /// <summary>
    /// Cuts the signature into six pieces, reverses one piece and swaps it with another chosen by
    /// channel, then hashes the result with the device id. Returns empty when the signature or the
    /// device id is empty.
    /// </summary>
    private string ComputeThumbprint(int channel, string signature)
    {
        if (string.IsNullOrEmpty(signature))
        {
            return string.Empty;
        }

        string[] array = new string[6]
        {
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty
        };
        // Five pieces are num characters long and the last takes the rest. Example: length 20
        // gives num 3, pieces starting at 0, 3, 6, 9 and 12, and a last piece of 5 characters. A
        // signature under 6 characters gives num 0, so only the last piece is non-empty.
        int num = signature.Length / 6;
        array[2] = signature.Substring(2 * num, num);
        array[0] = signature.Substring(0, num);
        array[1] = signature.Substring(num, num);
        array[3] = signature.Substring(3 * num, num);
        array[4] = signature.Substring(4 * num, num);
        array[5] = signature.Substring(5 * num);
        int num2;
        int num3;
        // Channels 1 to 9 each pick a pair of slots, and any other channel uses slots 0 and 1.
        switch (channel)
        {
            default:
                num2 = 0;
                num3 = 1;
                break;
            case 1:
                num2 = 1;
                num3 = 2;
                break;
            case 2:
                num2 = 0;
                num3 = 4;
                break;
            case 3:
                num2 = 3;
                num3 = 5;
                break;
            case 4:
                num2 = 1;
                num3 = 4;
                break;
            case 5:
                num2 = 2;
                num3 = 5;
                break;
            case 6:
                num2 = 3;
                num3 = 4;
                break;
            case 7:
                num2 = 0;
                num3 = 3;
                break;
            case 8:
                num2 = 0;
                num3 = 5;
                break;
            case 9:
                num2 = 4;
                num3 = 5;
                break;
        }

        // Piece num2 is reversed and moved to slot num3, and piece num3 moves to slot num2.
        // Example: channel 3 with pieces "abc" and "xy" in slots 3 and 5 ends with "xy" in slot 3
        // and "cba" in slot 5.
        char[] array2 = array[num2].ToCharArray();
        Array.Reverse(array2);
        string text = new string(array2);
        array[num2] = array[num3];
        array[num3] = text;
        string text2 = array[0] + array[1] + array[2] + array[3] + array[4] + array[5];
        string text3 = DeviceId;
        if (string.IsNullOrEmpty(text2))
        {
            return string.Empty;
        }

        if (string.IsNullOrEmpty(text3))
        {
            return string.Empty;
        }

        // The UTF-8 bytes of the rearranged text are followed by the device id bytes to form the
        // hash input.
        byte[] bytes = Encoding.UTF8.GetBytes(text2);
        byte[] bytes2 = Encoding.UTF8.GetBytes(text3);
        byte[] array3 = new byte[bytes.Length + bytes2.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            array3[i] = bytes[i];
        }

        for (int j = 0; j < bytes2.Length; j++)
        {
            array3[bytes.Length + j] = bytes2[j];
        }

        // SHA-1 gives a 20-byte digest. The device id bytes are appended to the digest as well,
        // not just hashed with the text.
        HashAlgorithm hashAlgorithm = new SHA1Managed();
        byte[] array4 = hashAlgorithm.ComputeHash(array3);
        byte[] array5 = new byte[array4.Length + bytes2.Length];
        for (int k = 0; k < array4.Length; k++)
        {
            array5[k] = array4[k];
        }

        for (int l = 0; l < bytes2.Length; l++)
        {
            array5[array4.Length + l] = bytes2[l];
        }

        string text4 = Convert.ToBase64String(array5);
        // The last two Base64 characters are dropped whatever they are. Example: a 20-byte digest
        // plus 16 device-id bytes makes 36 bytes, a 48-character string with no padding, so two
        // data characters are cut.
        text4 = text4.Substring(0, text4.Length - 2);
        return text4;
    }

    /// <summary>
    /// Builds six fields, swaps two as in ComputeThumbprint and hashes them with the device id.
    /// Latitude and longitude use a fixed culture and format so the text does not change with the phone's
    /// locale.
    /// </summary>
    private string ComputeSignalLog(int size, int channel, double latitude, double longitude, double accuracy, string clientToken)
    {
        // This always gives the fixed name of DayOfWeek.Saturday, so the first field never changes
        // and the joined text is never empty.
        string name = Enum.GetName(typeof(DayOfWeek), DayOfWeek.Saturday);
        CultureInfo culture = new CultureInfo(StringTable.GetString(1167799));
        string[] array = new string[6]
        {
        name,
        size.ToString(),
        latitude.ToString(StringTable.GetString(1167821), culture),
        longitude.ToString(StringTable.GetString(1167821), culture),
        Convert.ToInt32(accuracy).ToString(),
        UserAgent + (clientToken ?? string.Empty)
        };
        int num;
        int num2;
        // Subtracting 1 makes case 0 mean channel 1. The resulting pairs match ComputeThumbprint's
        // table channel for channel, and channels outside 1 to 9 again use slots 0 and 1.
        switch (channel - 1)
        {
            default:
                num = 0;
                num2 = 1;
                break;
            case 0:
                num = 1;
                num2 = 2;
                break;
            case 1:
                num = 0;
                num2 = 4;
                break;
            case 2:
                num = 3;
                num2 = 5;
                break;
            case 3:
                num = 1;
                num2 = 4;
                break;
            case 4:
                num = 2;
                num2 = 5;
                break;
            case 5:
                num = 3;
                num2 = 4;
                break;
            case 6:
                num = 0;
                num2 = 3;
                break;
            case 7:
                num = 0;
                num2 = 5;
                break;
            case 8:
                num = 4;
                num2 = 5;
                break;
        }

        char[] array2 = array[num].ToCharArray();
        Array.Reverse(array2);
        string text = new string(array2);
        array[num] = array[num2];
        array[num2] = text;
        string text2 = array[0] + array[1] + array[2] + array[3] + array[4] + array[5];
        string text3 = DeviceId;
        if (string.IsNullOrEmpty(text2))
        {
            return string.Empty;
        }

        // Because the first field is never empty, an empty device id is the only way this returns
        // an empty string.
        if (string.IsNullOrEmpty(text3))
        {
            return string.Empty;
        }

        byte[] bytes = Encoding.UTF8.GetBytes(text2);
        byte[] bytes2 = Encoding.UTF8.GetBytes(text3);
        byte[] array3 = new byte[bytes.Length + bytes2.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            array3[i] = bytes[i];
        }

        for (int j = 0; j < bytes2.Length; j++)
        {
            array3[bytes.Length + j] = bytes2[j];
        }

        HashAlgorithm hashAlgorithm = new SHA1Managed();
        byte[] array4 = hashAlgorithm.ComputeHash(array3);
        byte[] array5 = new byte[array4.Length + bytes2.Length];
        for (int k = 0; k < array4.Length; k++)
        {
            array5[k] = array4[k];
        }

        for (int l = 0; l < bytes2.Length; l++)
        {
            array5[array4.Length + l] = bytes2[l];
        }

        string text4 = Convert.ToBase64String(array5);
        // As in ComputeThumbprint, the final two Base64 characters are removed.
        text4 = text4.Substring(0, text4.Length - 2);
        return text4;
    }

    /// <summary>
    /// Hashes the reversed timestamp with the app version and the device id. A null timestamp gives
    /// null and an empty device id gives an empty string; SendRequest skips the header in both
    /// cases.
    /// </summary>
    private string ComputeTimestampHash(string timestamp)
    {
        if (timestamp == null)
        {
            return null;
        }

        // Reversal example: "12345" becomes "54321".
        char[] array = timestamp.ToCharArray();
        Array.Reverse(array);
        string @string = new string(array);
        // The timestamp is reversed and appended to the app version after one substring is removed
        // from it.
        string text = AppVersion.Replace(StringTable.GetString(1167815), string.Empty) + @string;
        string text2 = DeviceId;
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        if (string.IsNullOrEmpty(text2))
        {
            return string.Empty;
        }

        byte[] bytes = Encoding.UTF8.GetBytes(text);
        byte[] bytes2 = Encoding.UTF8.GetBytes(text2);
        byte[] array2 = new byte[bytes.Length + bytes2.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            array2[i] = bytes[i];
        }

        for (int j = 0; j < bytes2.Length; j++)
        {
            array2[bytes.Length + j] = bytes2[j];
        }

        HashAlgorithm hashAlgorithm = new SHA1Managed();
        byte[] array3 = hashAlgorithm.ComputeHash(array2);
        byte[] array4 = new byte[array3.Length + bytes2.Length];
        for (int k = 0; k < array3.Length; k++)
        {
            array4[k] = array3[k];
        }

        for (int l = 0; l < bytes2.Length; l++)
        {
            array4[array3.Length + l] = bytes2[l];
        }

        // Unlike the other two hashes, the full Base64 text is kept with any padding. SendRequest
        // escapes it because '+', '/' and '=' can appear.
        return Convert.ToBase64String(array4);
    }

    /// <summary>
    /// Read fresh on every access, so each hash and header calls into Android again.
    /// </summary>
    private string DeviceId
    {
        get
        {
            string result = null;
            try
            {
                // First reads a secure setting. The telephony fallback is used only when that
                // value equals one particular string-table entry.
                result = global::Android.Provider.Settings.Secure.GetString(
                    global::Android.App.Application.Context.ContentResolver,
                    StringTable.GetString(1167833)
                );
                if (StringTable.GetString(1167826).Equals(result))
                {
                    global::Android.Telephony.TelephonyManager telephonyManager =
                        (global::Android.Telephony.TelephonyManager)
                        global::Android.App.Application.Context.GetSystemService(
                            StringTable.GetString(1167845));
                    // Uses TelephonyManager.DeviceId up to Android O and TelephonyManager.Imei on
                    // later versions.
                    if (global::Android.OS.Build.VERSION.SdkInt <= global::Android.OS.BuildVersionCodes.O)
                    {
                        result = telephonyManager.DeviceId;
                    }
                    else
                    {
                        result = telephonyManager.Imei;
                    }
                }
            }
            catch (Exception ex)
            {
                // After an error, result keeps what was assigned before the throw. That may be
                // null or the secure-setting value from the first step.
                TraceWriter.WriteTrace(
                    global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore,
                    StringTable.GetString(1167867) + ex.Message
                );
                if (global::System.Diagnostics.Debugger.IsAttached)
                {
                    global::System.Diagnostics.Debugger.Break();
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Joins the app version, OS release, manufacturer, model, network name and another value with
    /// string-table separators. Any error makes the whole user agent an empty string, which then
    /// also goes into the header and the signal log.
    /// </summary>
    private string UserAgent
    {
        get
        {
            try
            {
                string manufacturer = global::Android.OS.Build.Manufacturer;
                string model = global::Android.OS.Build.Model;
                string release = global::Android.OS.Build.VERSION.Release;
                string text = NetworkName;
                string text2 = ApiClientBase.ConstantString12;
                try
                {
                    text2 = ApiClientBase.ConstantString13;
                }
                catch (Exception)
                {
                }

                return ApiClientBase.ConstantString15
                    + StringTable.GetString(1168911)
                    + AppVersion
                    + StringTable.GetString(1168897)
                    + ApiClientBase.ConstantString16
                    + StringTable.GetString(1168898)
                    + release
                    + StringTable.GetString(1168900)
                    + manufacturer
                    + StringTable.GetString(1168898)
                    + model
                    + StringTable.GetString(1168900)
                    + (text ?? ApiClientBase.ConstantString17)
                    + StringTable.GetString(1168900)
                    + text2
                    + StringTable.GetString(1168921);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Used by the user agent, the version header and the timestamp hash, so all three carry the
    /// same version text.
    /// </summary>
    private string AppVersion => App2.VersionText;

    /// <summary>
    /// Created on first use and then reused for the life of this factory instance.
    /// </summary>
    private RootDetector Detector => rootDetector ?? (rootDetector = new RootDetector());

    /// <summary>
    /// Returns one constant when there is no active network and another for Wi-Fi. Otherwise it
    /// returns the mobile operator name, and any error gives a fourth constant.
    /// </summary>
    private string NetworkName
    {
        get
        {
            try
            {
                global::Android.Net.NetworkInfo networkInfo = GetActiveNetworkInfo();
                if (networkInfo == null)
                {
                    return ApiClientBase.ConstantString19;
                }

                return (networkInfo.Type == global::Android.Net.ConnectivityType.Wifi)
                    ? ApiClientBase.ConstantString18
                    : ((global::Android.Telephony.TelephonyManager)
                      global::Android.App.Application.Context.GetSystemService(
                          StringTable.GetString(1168923))).NetworkOperatorName;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(
                    global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore,
                    StringTable.GetString(1168913) + ex.Message
                );
                if (global::System.Diagnostics.Debugger.IsAttached)
                {
                    global::System.Diagnostics.Debugger.Break();
                }

                return ApiClientBase.ConstantString20;
            }
        }
    }

    /// <summary>
    /// The system service is cast directly. If the lookup fails, the exception is caught and traced
    /// by NetworkName, not here.
    /// </summary>
    private static global::Android.Net.NetworkInfo GetActiveNetworkInfo()
    {
        global::Android.Net.ConnectivityManager connectivityManager =
            (global::Android.Net.ConnectivityManager)
            global::Android.App.Application.Context.GetSystemService(StringTable.GetString(1168933));
        return connectivityManager.ActiveNetworkInfo;
    }
}
