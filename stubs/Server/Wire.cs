// Stand-in for the game server's wire format: how a request from the client's ApiClientBase /
// WebRequestFactory / HttpRequestHandler is read, and how an answer goes back. Route strings,
// HTTP methods, query separators and header names are hidden strings on the client, so they are
// the string stand-in's tokens here too; nothing maps a token to text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Serialization;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    /// <summary>The tokens the client uses on the wire, taken from the same string stand-in.</summary>
    internal static class Tokens
    {
        internal static string Of(int id) => global::App.StringTable.GetString(id);

        /// <summary>ApiClientBase.CreateRequest: method of a request sent with isPost.</summary>
        internal static string Post => Of(1089121);

        /// <summary>ApiClientBase.CreateRequest: method of every other request.</summary>
        internal static string Get => Of(1089124);

        /// <summary>Between the route and the name/value pairs.</summary>
        internal static string QueryStart => Of(1089135);

        /// <summary>Between two name/value pairs.</summary>
        internal static string PairSeparator => Of(1089131);

        /// <summary>Between a name and its value.</summary>
        internal static string NameValueSeparator => Of(1089133);

        /// <summary>WebRequestFactory.ApplyAuthHeaders: codename (ApiClientBase.CodenameHeader).</summary>
        internal static string CodenameHeader => Of(1089406);

        /// <summary>WebRequestFactory.ApplyAuthHeaders: password (ApiClientBase.PasswordHeader).</summary>
        internal static string PasswordHeader => Of(1089311);

        /// <summary>WebRequestFactory.ApplyAuthHeaders: the bearer header's name and value prefix.</summary>
        internal static string AuthorizationHeader => Of(1167777);

        internal static string BearerPrefix => Of(1167807);

        /// <summary>Position headers (ApiClientBase.LatitudeHeader, LongitudeHeader), sent when a position is known.</summary>
        internal static string LatitudeHeader => Of(1089251);

        internal static string LongitudeHeader => Of(1089380);

        /// <summary>Device id header (ApiClientBase.DeviceIdHeader).</summary>
        internal static string DeviceIdHeader => Of(1089450);

        /// <summary>HttpRequestHandler: a response whose content type holds this is read as BSON.</summary>
        internal static string BsonContentType => Of(1167691);
    }

    /// <summary>One request as the route handlers see it.</summary>
    internal sealed class Call
    {
        private readonly Dictionary<string, string> query;

        private readonly string body;

        internal Call(Dictionary<string, string> query, string arg, string body, Func<string, string> header)
        {
            this.query = query;
            Arg = arg;
            this.body = body;
            Header = header;
            Latitude = ParseNumber(header(Tokens.LatitudeHeader));
            Longitude = ParseNumber(header(Tokens.LongitudeHeader));
            DeviceId = header(Tokens.DeviceIdHeader);
        }

        /// <summary>The value that filled the route's "{0}", or null when the route carried none.</summary>
        internal string Arg { get; }

        internal Func<string, string> Header { get; }

        /// <summary>The signed-in player; null on the routes that need no login.</summary>
        internal Account Player { get; set; }

        internal double? Latitude { get; }

        internal double? Longitude { get; }

        internal bool HasPosition => Latitude.HasValue && Longitude.HasValue;

        internal string DeviceId { get; }

        /// <summary>HTTP status of the answer; 200 unless a handler says otherwise.</summary>
        internal int StatusCode { get; set; } = 200;

        /// <summary>The query value whose name is the token of the given id.</summary>
        internal string Query(int nameId) => query.TryGetValue(Tokens.Of(nameId), out string value) ? value : null;

        internal int? QueryInt(int nameId) => int.TryParse(Query(nameId), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : null;

        internal double? QueryNumber(int nameId) => ParseNumber(Query(nameId));

        internal int? ArgInt => int.TryParse(Arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : null;

        /// <summary>The JSON body as the request model, or null when none came.</summary>
        internal T Body<T>() where T : class
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(body);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>Numbers come formatted by ApiClientBase.FormatNumber; a comma decimal is read too.</summary>
        internal static double? ParseNumber(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value)
                || double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return null;
        }
    }

    /// <summary>Writes answers the way the client reads them (JsonHelper: Newtonsoft, default settings).</summary>
    internal static class Wire
    {
        /// <summary>
        /// Only the models' data goes out: auto-properties with a setter and public fields. The
        /// computed members (display texts, getters that reach the app's services) are the
        /// client's own and are left out, as are setters with side effects.
        /// </summary>
        private sealed class DataOnlyResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (member is PropertyInfo info)
                {
                    MethodInfo setter = info.GetSetMethod();
                    if (setter == null || !setter.IsDefined(typeof(CompilerGeneratedAttribute), false))
                    {
                        property.Ignored = true;
                    }
                }
                return property;
            }
        }

        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new DataOnlyResolver(),
        };

        internal static string ToJson(object value) => JsonConvert.SerializeObject(value, Settings);

        internal static byte[] ToBson(object value)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new BsonDataWriter(stream))
                {
                    JsonSerializer.Create(Settings).Serialize(writer, value);
                }
                return stream.ToArray();
            }
        }

        internal static byte[] Encode(object value, bool bson, out string contentType)
        {
            if (bson)
            {
                contentType = Tokens.BsonContentType;
                return ToBson(value);
            }
            contentType = "application/json; charset=utf-8";
            return Encoding.UTF8.GetBytes(ToJson(value));
        }

        /// <summary>Dates go out as round-trip UTC text, which the client reads with DateTime.TryParse.</summary>
        internal static string Utc(DateTime value) => value.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);

        internal static string Utc(DateTime? value) => value.HasValue ? Utc(value.Value) : null;
    }

    /// <summary>Statuses of the ResponseBase envelope.</summary>
    internal static class Status
    {
        internal static CommandResult Of(ResultCodes code, MessageTypes type, string message) => new CommandResult
        {
            CodeType = code,
            MessageType = type,
            Message = message,
        };

        internal static T Fail<T>(this T response, ResultCodes code, string message) where T : ResponseBase
        {
            response.ResponseStatuses.Add(Of(code, MessageTypes.Failure, message));
            return response;
        }

        internal static T Info<T>(this T response, ResultCodes code, string message) where T : ResponseBase
        {
            response.ResponseStatuses.Add(Of(code, MessageTypes.Information, message));
            return response;
        }

        internal static T Award<T>(this T response, ResultCodes code, string message) where T : ResponseBase
        {
            response.ResponseStatuses.Add(Of(code, MessageTypes.Award, message));
            return response;
        }
    }
}
