/*
 * Entry point: sets the PlayerPrefs file and the rank URL, or starts a local rank server when no
 * --rank is given, then echoes each input line as "> line" and prints the game's answer until quit
 * or end of input.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        /// <summary>Settings: --prefs FILE (the saved PlayerPrefs), --rank URL (else the rank stand-in on 127.0.0.1).</summary>
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            PlayerPrefs.path = Setting(args, "--prefs") ?? "playerprefs.json";
            string rankUrl = Setting(args, "--rank");
            using RankServer.RankServer server = rankUrl == null ? new RankServer.RankServer() : null;
            var game = new Game(rankUrl ?? server.Url);
            Console.Write(game.Screen());
            string line;
            while (!game.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(game.Run(line));
            }
            return 0;
        }

        private static string Setting(string[] args, string name)
        {
            int i = Array.IndexOf(args, name);
            // A flag given as the last argument, with no value after it, counts as absent.
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }
    }
}
