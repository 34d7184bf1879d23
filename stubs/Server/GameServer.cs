// Stand-in for the game's server: the one entry other programs use (the device start and the tests
// start it in their own process). It listens on 127.0.0.1 at the port of the given address, the
// address the string stand-in hands the client (ZENNORIO_SERVER, default http://127.0.0.1:5080/).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Zennorio.Server
{
    public static class GameServer
    {
        /// <summary>The world of the server started last in this process (the tests read its state).</summary>
        internal static World Current { get; private set; }

        /// <summary>
        /// Starts a server with a freshly seeded world at the given address (its path, if any, is
        /// the base of every route); disposing the result stops it.
        /// </summary>
        public static async Task<IAsyncDisposable> StartAsync(string url)
        {
            HubAuth.CheckTokens();
            var address = new Uri(url);
            string basePath = address.AbsolutePath.EndsWith("/", StringComparison.Ordinal) ? address.AbsolutePath : address.AbsolutePath + "/";
            var world = new World(address.GetLeftPart(UriPartial.Authority) + basePath);
            Current = world;

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(GameServer).Assembly.GetName().Name,
                ContentRootPath = System.AppContext.BaseDirectory,
            });
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, address.Port));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            // The host process (the device start, a test, or Program) owns Ctrl+C and SIGTERM; the
            // console lifetime would take them over and keep that process from ending.
            builder.Services.AddSingleton<IHostLifetime, HostOwnedLifetime>();
            builder.Services.AddSingleton(world);
            builder.Services.AddSingleton(services => new SyncLockGames(world, services.GetRequiredService<IHubContext<SyncLockHub>>()));
            builder.Services.AddSignalR().AddJsonProtocol(options =>
                options.PayloadSerializerOptions.TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { DataOnly } });

            WebApplication app = builder.Build();
            var api = new Api(world, basePath, app.Logger);
            app.UseWebSockets();
            app.UseRouting();
            // Everything that is not a hub or a picture is a REST route, whatever its method token.
            app.Use(async (context, next) =>
            {
                if (context.GetEndpoint() == null)
                {
                    await api.HandleAsync(context);
                    return;
                }
                // A hub connection (negotiation included) needs the player's JWT.
                if (context.Request.Path.StartsWithSegments(basePath.TrimEnd('/') + "/" + ChatHub.Path)
                    || context.Request.Path.StartsWithSegments(basePath.TrimEnd('/') + "/" + ChatHub.LongPollingPath)
                    || context.Request.Path.StartsWithSegments(basePath.TrimEnd('/') + "/" + SyncLockHub.Path))
                {
                    if (HubAuth.Player(world, context) == null)
                    {
                        context.Response.StatusCode = 401;
                        return;
                    }
                }
                await next(context);
            });
            app.MapHub<ChatHub>(basePath + ChatHub.Path);
            app.MapHub<ChatHub>(basePath + ChatHub.LongPollingPath);
            app.MapHub<SyncLockHub>(basePath + SyncLockHub.Path);
            app.MapGet(basePath + "humancheck/{colour}.png", (string colour) =>
            {
                var known = World.CheckColours.FirstOrDefault(c => c.Name == colour);
                return known.Name == null ? Results.NotFound() : Results.Bytes(SolidPng(known.R, known.G, known.B), "image/png");
            });

            await app.StartAsync();
            return new Running(app);
        }

        private sealed class HostOwnedLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

            public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }

        private sealed class Running : IAsyncDisposable
        {
            private readonly WebApplication app;

            internal Running(WebApplication app)
            {
                this.app = app;
            }

            public async ValueTask DisposeAsync()
            {
                await app.StopAsync();
                await app.DisposeAsync();
            }
        }

        /// <summary>Hub payloads carry the models' data only, as the REST answers do (Wire.DataOnlyResolver).</summary>
        private static void DataOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            foreach (JsonPropertyInfo property in info.Properties.ToList())
            {
                if (property.AttributeProvider is PropertyInfo member)
                {
                    MethodInfo setter = member.GetSetMethod();
                    if (setter == null || !setter.IsDefined(typeof(CompilerGeneratedAttribute), false))
                    {
                        info.Properties.Remove(property);
                    }
                }
            }
        }

        /// <summary>A 16 by 16 PNG of one colour, for the launch human check's pictures.</summary>
        private static byte[] SolidPng(byte r, byte g, byte b)
        {
            const int size = 16;
            var raw = new MemoryStream();
            for (int y = 0; y < size; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < size; x++)
                {
                    raw.WriteByte(r);
                    raw.WriteByte(g);
                    raw.WriteByte(b);
                }
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(zlib);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = { 0, 0, 0, size, 0, 0, 0, size, 8, 2, 0, 0, 0 };
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            WriteBigEndian(png, (uint)data.Length);
            png.Write(typeBytes);
            png.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte value in typeBytes.Concat(data))
            {
                crc ^= value;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            WriteBigEndian(png, crc ^ 0xFFFFFFFF);
        }

        private static void WriteBigEndian(Stream stream, uint value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }
    }
}
