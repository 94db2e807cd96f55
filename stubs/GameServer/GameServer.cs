// Stand-in for the game's server (server/db.php), which is not on these machines: ASP.NET Core's
// own server on 127.0.0.1, port GAME_SERVER_PORT (default 8080). It logs each post, keeps each
// uid's name (create), level (levelUp) and summed score (finish), and answers rating with the ten
// best scores as {"Items":[{"Name","Level","Score"}...]}. Runs reach it through http_proxy.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class GameServer
{
    class Player
    {
        public string Name = string.Empty;
        public int Level, Score;
    }

    public static void Main() => Build(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080").Run();

    public static WebApplication Build(string port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        Console.WriteLine("game server stand-in on http://127.0.0.1:" + port);
        var app = builder.Build();
        var players = new ConcurrentDictionary<string, Player>();
        app.MapPost("/server/db.php", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            Console.WriteLine("post " + string.Join("&", form.Select(f => f.Key + "=" + f.Value)));
            string action = form["action"];
            if (action == "rating")
            {
                var best = players.Values.OrderByDescending(p => p.Score).Take(10)
                    .Select(p => new { p.Name, Level = p.Level.ToString(), Score = p.Score.ToString() });
                return Results.Text(JsonSerializer.Serialize(new { Items = best }), "application/json");
            }
            if (action is "create" or "levelUp" or "finish")
            {
                Player player = players.GetOrAdd(form["uid"].ToString(), _ => new Player());
                lock (player)
                {
                    int.TryParse(form["level"], out int level);
                    int.TryParse(form["score"], out int score);
                    if (action == "create") player.Name = form["name"];
                    if (action == "levelUp") player.Level = level;
                    if (action == "finish") player.Score += score;
                }
            }
            return Results.Text("ok");
        });
        return app;
    }
}
