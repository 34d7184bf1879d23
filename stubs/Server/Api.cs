// Stand-in for the game server's REST front: reads a request as the client builds it (route token,
// then the query start token and name/value pairs, all in the path), signs the player in, runs the
// route under the world's lock and answers with the ResponseBase envelope (HUD, CurrentZone,
// ResponseStatuses). A bad or missing login is a 401, as ServiceHandlerBase expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Logging;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed class Api
    {
        private readonly World world;

        private readonly string basePath;

        private readonly ILogger logger;

        private readonly List<Route> routes = Routes.All();

        internal Api(World world, string basePath, ILogger logger)
        {
            this.world = world;
            this.basePath = basePath;
            this.logger = logger;
        }

        internal async Task HandleAsync(HttpContext context)
        {
            // The client puts everything in the path; a '?' or other character that
            // Uri.EscapeUriString leaves alone may still split it, so the raw target is read whole.
            string target = context.Features.Get<IHttpRequestFeature>()?.RawTarget ?? (context.Request.PathBase + context.Request.Path + context.Request.QueryString);
            if (target.StartsWith(basePath, StringComparison.Ordinal))
            {
                target = target.Substring(basePath.Length);
            }

            Route route = null;
            Match match = null;
            foreach (Route candidate in routes)
            {
                match = candidate.Pattern.Match(target);
                if (match.Success)
                {
                    route = candidate;
                    break;
                }
            }
            if (route == null)
            {
                logger.LogWarning("No route for {Method} {Target}", context.Request.Method, target);
                await WriteAsync(context, 404, new ResponseBase().Fail(ResultCodes.FeatureDisabled, "Unknown route."));
                return;
            }
            if (context.Request.Method != (route.Post ? Tokens.Post : Tokens.Get))
            {
                await WriteAsync(context, 405, new ResponseBase().Fail(ResultCodes.FeatureDisabled, "Wrong method for this route."));
                return;
            }

            var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Group queryGroup = match.Groups["query"];
            if (queryGroup.Success && queryGroup.Length > 0)
            {
                foreach (string pair in queryGroup.Value.Split(Tokens.PairSeparator))
                {
                    int separator = pair.IndexOf(Tokens.NameValueSeparator, StringComparison.Ordinal);
                    string name = separator < 0 ? pair : pair.Substring(0, separator);
                    string value = separator < 0 ? string.Empty : pair.Substring(separator + Tokens.NameValueSeparator.Length);
                    query[Uri.UnescapeDataString(name)] = Uri.UnescapeDataString(value);
                }
            }
            Group argGroup = match.Groups["arg"];
            string arg = argGroup.Success && argGroup.Length > 0 ? Uri.UnescapeDataString(argGroup.Value) : null;

            string body = null;
            if (context.Request.ContentLength > 0 || context.Request.Headers.TransferEncoding.Count > 0)
            {
                using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
                {
                    body = await reader.ReadToEndAsync();
                }
            }

            IHeaderDictionary headers = context.Request.Headers;
            var call = new Call(query, arg, body, name => headers.TryGetValue(name, out var values) ? values.ToString() : null);
            ResponseBase response;
            lock (world.Sync)
            {
                Account player = world.Authenticate(call.Header);
                if (player != null && player.Banned)
                {
                    call.StatusCode = 401;
                    response = new ResponseBase { AuthorizationFailed = true }.Fail(ResultCodes.BannedUserOrDevice, World.Banned);
                }
                else if (route.Login && player == null)
                {
                    call.StatusCode = 401;
                    response = new ResponseBase { AuthorizationFailed = true }.Fail(ResultCodes.UsernamePasswordFailure, "Sign in again.");
                }
                else
                {
                    call.Player = player;
                    try
                    {
                        response = route.Handle(world, call);
                    }
                    catch (Exception ex)
                    {
                        logger.LogError(ex, "Route {Route} failed", route.Template);
                        call.StatusCode = 500;
                        response = new ResponseBase().Fail(ResultCodes.UnknownServerException, "The server failed.");
                    }
                    if (call.StatusCode != 401)
                    {
                        if (call.Player != null)
                        {
                            response.HUD ??= world.Hud(call.Player);
                        }
                        WorldZone here = world.ZoneAt(call.Latitude, call.Longitude);
                        if (response.CurrentZone == null && here != null)
                        {
                            response.CurrentZone = world.ZoneModel(here);
                        }
                    }
                }
            }
            logger.LogInformation("{Method} {Route} {Status} {Player}", route.Post ? "POST" : "GET", route.Template, call.StatusCode, call.Player?.Codename);
            await WriteAsync(context, call.StatusCode, response);
        }

        /// <summary>JSON, or BSON when the client's Accept names the BSON content type.</summary>
        internal static async Task WriteAsync(HttpContext context, int status, object response)
        {
            string accept = context.Request.Headers.Accept.ToString();
            bool bson = !string.IsNullOrEmpty(accept) && accept.Contains(Tokens.BsonContentType, StringComparison.OrdinalIgnoreCase);
            byte[] bytes = Wire.Encode(response, bson, out string contentType);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength = bytes.Length;
            await context.Response.Body.WriteAsync(bytes);
        }
    }
}
