// Stand-in for the game server (NetModel.Serverurl) and the tracking server (CpsSdkModel.url).
// One in-process Kestrel host on 127.0.0.1 answers every path src/NetControl.cs and src/CpsKey.cs call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class ServerApp
    {
        static readonly object events_lock = new object();
        static readonly List<Dictionary<string, string>> events = new List<Dictionary<string, string>>();
        static GameState latest;

        /// <summary>
        /// The state of the server started last: players by token or device id.
        /// </summary>
        public static GameState State
        {
            get { return latest; }
        }

        /// <summary>
        /// Every tracking request whose sign checked out, oldest first, as its fields plus "path"
        /// ("OpenApi/event" or "OpenApi/log"). A copy, from all servers of this process.
        /// </summary>
        public static IReadOnlyList<Dictionary<string, string>> Events
        {
            get
            {
                lock (events_lock)
                {
                    return events.Select(e => new Dictionary<string, string>(e)).ToList();
                }
            }
        }

        internal static void AddEvent(Dictionary<string, string> e)
        {
            lock (events_lock)
            {
                events.Add(e);
            }
        }

        /// <summary>
        /// Starts the server on http://127.0.0.1:port (0 picks a free port). seedPath defaults to
        /// seed.json beside the binary; savePath, when given, keeps the players between starts.
        /// </summary>
        public static Handle Start(int port = 0, string seedPath = null, string savePath = null)
        {
            GameState state = GameState.Load(seedPath, savePath);

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
                Args = new string[0],
            });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);

            var app = builder.Build();
            // Collapse doubled slashes before routing: changeName asks for "//wddjw/rename".
            app.Use(async (context, next) =>
            {
                string path = context.Request.Path.Value ?? "/";
                while (path.Contains("//"))
                {
                    path = path.Replace("//", "/");
                }
                context.Request.Path = new PathString(path);
                await next();
            });
            app.UseRouting();
            app.MapMethods("/{**path}", new[] { "GET", "POST" }, (HttpContext context) => Dispatch(context, state));

            app.StartAsync().GetAwaiter().GetResult();
            string url = app.Urls.First();
            if (!url.EndsWith("/"))
            {
                url += "/";
            }
            latest = state;
            return new Handle(app, url, state);
        }

        static async Task Dispatch(HttpContext context, GameState state)
        {
            string path = (context.Request.Path.Value ?? "").Trim('/');
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in context.Request.Query)
            {
                fields[kv.Key] = kv.Value.ToString();
            }
            string body = "";
            if (HttpMethods.IsPost(context.Request.Method))
            {
                if (context.Request.HasFormContentType)
                {
                    var form = await context.Request.ReadFormAsync();
                    foreach (var kv in form)
                    {
                        fields[kv.Key] = kv.Value.ToString();
                    }
                }
                else
                {
                    using (var reader = new StreamReader(context.Request.Body))
                    {
                        body = await reader.ReadToEndAsync();
                    }
                }
            }

            JObject reply;
            if (path.Equals("OpenApi/event", StringComparison.OrdinalIgnoreCase) || path.Equals("OpenApi/log", StringComparison.OrdinalIgnoreCase))
            {
                reply = Tracking.Receive(path.Equals("OpenApi/event", StringComparison.OrdinalIgnoreCase) ? "OpenApi/event" : "OpenApi/log", body, fields);
            }
            else
            {
                reply = state.Handle(path, fields);
                state.Save();
            }
            if (reply == null)
            {
                context.Response.StatusCode = 404;
                reply = GameState.Fail("unknown path: " + path);
            }
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.WriteAsync(reply.ToString(Formatting.None));
        }

        public static void Main(string[] args)
        {
            int port = 5080;
            string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (!string.IsNullOrEmpty(env))
            {
                port = int.Parse(env);
            }
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    port = int.Parse(args[++i]);
                }
                else if (int.TryParse(args[i], out int p))
                {
                    port = p;
                }
            }
            string save = Environment.GetEnvironmentVariable("GAME_SERVER_SAVE");
            using (Handle handle = Start(port, null, string.IsNullOrEmpty(save) ? null : save))
            {
                Console.WriteLine("listening on " + handle.Url);
                Console.Out.Flush();
                handle.WaitForShutdown();
            }
        }
    }

    /// <summary>
    /// A running server. Dispose stops it.
    /// </summary>
    public sealed class Handle : IDisposable
    {
        readonly WebApplication app;
        bool disposed;

        internal Handle(WebApplication app, string url, GameState state)
        {
            this.app = app;
            Url = url;
            State = state;
        }

        /// <summary>
        /// Base address ending in "/", e.g. "http://127.0.0.1:5123/".
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// This server's players (ServerApp.State is the one of the server started last).
        /// </summary>
        public GameState State { get; }

        internal void WaitForShutdown()
        {
            var stopping = app.Services.GetService(typeof(IHostApplicationLifetime)) as IHostApplicationLifetime;
            stopping.ApplicationStopping.WaitHandle.WaitOne();
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }
    }
}
