// Stand-in of the game's score server and exit-ad server, HTTP on 127.0.0.1. The game's URLs stay
// as they are: http_proxy points the game at this server, so a request's Host names the server it
// was meant for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class Server
{
    /// <summary>A blank 320x50 PNG.</summary>
    static readonly byte[] Banner = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAUAAAAAyCAYAAAAtDQLUAAAAVUlEQVR42u3BMQEAAADCoPVPbQhfoAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAXgP6MgABR/jK8wAAAABJRU5ErkJggg==");

    /// <summary>Starts the server on 127.0.0.1 at port; stop it with StopAsync.</summary>
    public static WebApplication Start(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        app.Urls.Add("http://127.0.0.1:" + port);
        Dictionary<string, long> totals = new Dictionary<string, long>();

        // Adds gamescore to that game's total and answers its rank: 0 while the total is 0, else 1 + the games above it.
        app.MapPost("/Breaker/PSbreaker.asp", async context =>
        {
            IFormCollection form = await context.Request.ReadFormAsync();
            long total, rank;
            lock (totals)
            {
                string game = form["gamekey"];
                totals.TryGetValue(game, out total);
                totals[game] = total += long.Parse(form["gamescore"]);
                rank = total == 0 ? 0 : 1 + totals.Values.Count(t => t > total);
            }
            await context.Response.WriteAsync("[{\"Rank\":" + rank + ",\"CouponOn\":\"N\",\"Score\":" + total + "}]");
        });
        app.MapGet("/breaker/Exit_AD.asp", context =>
        {
            string host = "http://" + context.Request.Host;
            return context.Response.WriteAsync("{\"URL\":\"" + host + "/breaker/ad\",\"img\":\"" + host + "/breaker/banner.png\"}");
        });
        app.MapGet("/breaker/banner.png", context =>
        {
            context.Response.ContentType = "image/png";
            return context.Response.Body.WriteAsync(Banner, 0, Banner.Length);
        });
        app.StartAsync().Wait();
        return app;
    }

    /// <summary>The port is the first argument, else the PORT setting, else 8765.</summary>
    public static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PORT") ?? "8765";
        Start(int.Parse(port)).WaitForShutdown();
    }
}
