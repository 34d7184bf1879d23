using Zennorio.Client.Models.Svc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace App
{
    internal abstract class ApiClientBase
    {
        protected static readonly string ConstantString12;

        protected static readonly string ConstantString13;

        protected static readonly string ConstantString14;

        protected static readonly string ConstantString15;

        protected static readonly string ConstantString16;

        protected static readonly string ConstantString17;

        protected static readonly string ConstantString18;

        protected static readonly string ConstantString19;

        protected static readonly string ConstantString20;

        protected static readonly string SystemSignatureHeader;

        protected static readonly string ClientTokenHeader;

        protected static readonly string IdiomHeader;

        protected static readonly string CultureHeader;

        protected static readonly string DeviceIdHeader;

        protected static readonly string AppVersionHeader;

        protected static readonly string RetryCountHeader;

        protected static readonly string TimestampHashHeader;

        protected static readonly string PlatformAccountHeader;

        protected static readonly string CodenameHeader;

        protected static readonly string PasswordHeader;

        protected static readonly string LatitudeHeader;

        protected static readonly string LongitudeHeader;

        protected static readonly string AccuracyHeader;

        internal const int OptionOne = 1;

        internal const int OptionTwo = 2;

        internal const int OptionThree = 3;

        private ILocationTracker config;

        private StoredSession context;

        private static int requestCount;

        private static string[] hosts;

        private static string fallbackHost;

        private static int hostIndex;

        private static int tlsLevel;

        static ApiClientBase()
        {
            CultureHeader = StringTable.GetString(1089215);
            DeviceIdHeader = StringTable.GetString(1089450);
            AppVersionHeader = StringTable.GetString(1089302);
            RetryCountHeader = StringTable.GetString(1089288);
            TimestampHashHeader = StringTable.GetString(1089231);
            PlatformAccountHeader = StringTable.GetString(1089344);
            CodenameHeader = StringTable.GetString(1089406);
            PasswordHeader = StringTable.GetString(1089311);
            LatitudeHeader = StringTable.GetString(1089251);
            LongitudeHeader = StringTable.GetString(1089380);
            AccuracyHeader = StringTable.GetString(1089233);
            ConstantString12 = StringTable.GetString(1089285);
            ConstantString13 = StringTable.GetString(1089373);
            ConstantString14 = StringTable.GetString(1089337);
            ConstantString15 = StringTable.GetString(1089417);
            ConstantString16 = StringTable.GetString(1089264);
            ConstantString17 = StringTable.GetString(1089470);
            ConstantString18 = StringTable.GetString(1089431);
            ConstantString19 = StringTable.GetString(1089364);
            ConstantString20 = StringTable.GetString(1089410);
            SystemSignatureHeader = StringTable.GetString(1089328);
            ClientTokenHeader = StringTable.GetString(1089445);
            IdiomHeader = StringTable.GetString(1089274);
            tlsLevel = -1;
        }

        internal StoredSession Context
        {
            get => context;
            set => context = value;
        }

        internal ILocationTracker Config
        {
            get => config;
            set => config = value;
        }

        internal static int RequestCount
        {
            get => requestCount;
            set => requestCount = value;
        }

        internal ApiClientBase()
        {
            Context = new StoredSession();
            ConfigureTls();
        }

        ~ApiClientBase()
        {
            global::App.AppContext.Services.Logger.Release(this);
        }

        internal void ApplyRequestState(string token, string refreshToken, string deviceId, DateTime? expiresAt)
        {
            Context.Token = token;
            Context.RefreshToken = refreshToken;
            if (string.IsNullOrEmpty(deviceId) || !expiresAt.HasValue)
            {
                return;
            }
            global::App.AppContext.Services.Chat.SetSessionInfo(deviceId, expiresAt.Value);
            global::App.AppContext.Services.SyncLock.SetSession(deviceId, expiresAt.Value);
            Context.DeviceId = deviceId;
            Context.ExpiresAt = expiresAt.Value;
        }

        internal bool HasCredentials => !string.IsNullOrEmpty(Context.Token);

        internal abstract IResponseHandler SendRequest(string url, List<NamePair> parameters = null, bool isPost = false, bool includeReserved = false, RequestBase request = null);

        internal static int TlsLevel
        {
            get
            {
                int current = tlsLevel;
                int unset = 0;
                if (current <= unset)
                {
                    tlsLevel = 1;
                }
                return tlsLevel;
            }
            set
            {
                string[] cleared = null;
                tlsLevel = value;
                hosts = cleared;
                ConfigureTls();
            }
        }

        protected static void ConfigureTls()
        {
            if (TlsLevel == 3)
            {
                hosts = new string[]
                {
                    StringTable.GetString(1087955)
                };
                fallbackHost = StringTable.GetString(1087955);
                ServicePointManager.ServerCertificateValidationCallback = AcceptCertificate;
                return;
            }
            if (TlsLevel == 2)
            {
                hosts = new string[]
                {
                    StringTable.GetString(1087989)
                };
                fallbackHost = StringTable.GetString(1087989);
                return;
            }
            hosts = new string[]
            {
                StringTable.GetString(1089053)
            };
            fallbackHost = StringTable.GetString(1089053);
        }

        private static bool AcceptCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }
            var request = sender as HttpWebRequest;
            return tlsLevel == 3
                && request != null
                && request.RequestUri != null
                && !string.IsNullOrEmpty(fallbackHost)
                && request.RequestUri.AbsoluteUri.StartsWith(fallbackHost, StringComparison.OrdinalIgnoreCase);
        }

        internal static void RotateHost()
        {
            hostIndex++;
            string host = CurrentHost;
        }

        public static int HostIndex => hostIndex;

        public static string CurrentHost
        {
            get
            {
                if (hosts == null || hosts.Length == 0)
                {
                    ConfigureTls();
                }
                if (hostIndex > hosts.Length - 1)
                {
                    hostIndex = 0;
                }
                return hosts[hostIndex];
            }
        }

        public static string CurrentHostNormalized => CurrentHost.Replace(StringTable.GetString(1089058), StringTable.GetString(1089073));

        public static string FallbackHost
        {
            get
            {
                if (string.IsNullOrEmpty(fallbackHost))
                {
                    ConfigureTls();
                }
                return fallbackHost;
            }
        }

        protected HttpWebRequest CreateRequest(string path, List<NamePair> parameters, bool isPost, bool includeReserved, string authToken)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string url = ResolveUrl(path);
            if (parameters == null)
            {
                parameters = new List<NamePair>();
            }
            parameters.Add(new NamePair(StringTable.GetString(1089089), authToken));
            bool first = true;
            foreach (NamePair current in parameters)
            {
                if (current.First == null)
                {
                    continue;
                }
                bool reserved = current.First.Equals(StringTable.GetString(1089104), StringComparison.OrdinalIgnoreCase)
                    || current.First.Equals(StringTable.GetString(1089113), StringComparison.OrdinalIgnoreCase);
                if (reserved && !includeReserved)
                {
                    continue;
                }
                if (first)
                {
                    first = false;
                }
                else
                {
                    stringBuilder.Append(StringTable.GetString(1089131));
                }
                stringBuilder.Append(Uri.EscapeUriString(current.First) + StringTable.GetString(1089133) + Uri.EscapeUriString(current.Second ?? string.Empty));
            }
            url = url + StringTable.GetString(1089135) + stringBuilder.ToString();
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            if (isPost)
            {
                httpWebRequest.Method = StringTable.GetString(1089121);
            }
            else
            {
                httpWebRequest.Method = StringTable.GetString(1089124);
            }
            return httpWebRequest;
        }

        protected string GetPrimaryParameter(List<NamePair> parameters)
        {
            return FindParameter(StringTable.GetString(1089144), parameters);
        }

        protected string GetSecondaryParameter(List<NamePair> parameters)
        {
            return FindParameter(StringTable.GetString(1089139), parameters);
        }

        private string FindParameter(string name, List<NamePair> parameters)
        {
            if (parameters == null)
            {
                return null;
            }
            foreach (NamePair current in parameters)
            {
                if (current.First == null)
                {
                    continue;
                }
                if (current.First.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return current.Second;
                }
            }
            return null;
        }

        protected string ResolveUrl(string path)
        {
            if (path.Substring(0, 1) == StringTable.GetString(1089162))
            {
                path = path.Substring(1);
            }
            string host = CurrentHost;
            return host + path;
        }

        protected string GetTimestamp()
        {
            return DateTime.UtcNow.ToString(StringTable.GetString(1089164), CultureInfo.InvariantCulture);
        }

        public static string EscapeXml(string text)
        {
            if (text == null)
            {
                return null;
            }
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                switch (c)
                {
                    case '"':
                        stringBuilder.Append(StringTable.GetString(1089197));
                        break;
                    case '&':
                        stringBuilder.Append(StringTable.GetString(1089181));
                        break;
                    case '>':
                        stringBuilder.Append(StringTable.GetString(1089171));
                        break;
                    case '<':
                        stringBuilder.Append(StringTable.GetString(1089174));
                        break;
                    default:
                        if (c > '\u009f')
                        {
                            stringBuilder.Append(StringTable.GetString(1089186));
                            stringBuilder.Append(((int)c).ToString(CultureInfo.InvariantCulture));
                            stringBuilder.Append(StringTable.GetString(1089191));
                        }
                        else
                        {
                            stringBuilder.Append(c);
                        }
                        break;
                }
            }
            return stringBuilder.ToString();
        }

        public static string FormatNumber(double value)
        {
            CultureInfo cultureInfo = new CultureInfo(StringTable.GetString(1089209));
            return value.ToString(cultureInfo);
        }
    }
}
