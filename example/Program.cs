using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game, or with "admob" the ad test screen; WIDTHxHEIGHT sets the screen. Then
    /// reads one command a line until standard input ends.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            bool adTestScreen = false;
            foreach (string arg in args)
            {
                string[] size = arg.Split('x');
                if (arg == "admob")
                {
                    adTestScreen = true;
                }
                else if (size.Length == 2 && int.TryParse(size[0], out Screen.width) && int.TryParse(size[1], out Screen.height))
                {
                    continue;
                }
                else
                {
                    Console.WriteLine("usage: [admob] [WIDTHxHEIGHT]");
                    return;
                }
            }

            var host = new Host(adTestScreen);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(host.Execute(line));
            }
        }
    }
}
