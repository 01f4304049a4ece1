// The start: `dotnet run --project example [-- <Scene>]` starts the stand-in web server on this machine
// (unless GAMES_SERVER names one), then plays the game from Loader, reading typed commands from standard
// input. The scene argument names only a scene that no voucher check guards: what lies behind the check
// is reached through Loader.
using System;
using GamesPlayer;
using UnityEngine;

public static class Program
{
    static readonly string[] UnguardedScenes = { "Loader", "Voucher", "EiApiValidation" };

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Loader";
        if (Array.IndexOf(UnguardedScenes, scene) < 0)
        {
            Console.Error.WriteLine("The start opens only " + string.Join(", ", UnguardedScenes) + "; " + scene + " lies behind the voucher check: reach it through Loader.");
            return 2;
        }
        Microsoft.AspNetCore.Builder.WebApplication server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAMES_SERVER")))
        {
            server = GamesServer.StandInServer.Start("http://127.0.0.1:0", new GamesServer.Accounts());
            Environment.SetEnvironmentVariable("GAMES_SERVER", GamesServer.StandInServer.Address(server));
        }
        EngineLoop.OnLog = Console.WriteLine;
        Player.Reset();
        Player.Start(scene);
        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Player.Execute(line, Console.Out))
                break;
        }
        server?.StopAsync().Wait();
        return 0;
    }
}
