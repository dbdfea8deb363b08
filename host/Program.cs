// Stands in for the Unity player's start: `dotnet run --project host [-- --data DIR]` boots the game
// (data folder default: <temp>/kana-host) and executes the commands read from standard input.
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--data");
        Host.Boot(i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(Path.GetTempPath(), "kana-host"));
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            Host.Run(line);
        }
    }
}
