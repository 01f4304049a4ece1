// The start: `dotnet run --project example [-- <Scene>]` starts the stand-in web server on this machine
// (unless GAMES_SERVER names one), then plays the game from Loader, or from the scene named, reading
// typed commands from standard input.
using System;
using GamesPlayer;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Microsoft.AspNetCore.Builder.WebApplication server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAMES_SERVER")))
        {
            server = GamesServer.StandInServer.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("GAMES_SERVER", GamesServer.StandInServer.Address(server));
        }
        EngineLoop.OnLog = Console.WriteLine;
        Player.Reset();
        Player.Start(args.Length > 0 ? args[0] : "Loader");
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
