using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// `dotnet run --project examples/Host -- preschoolPuzzles|Classes`: builds that program's scene, runs the
    /// frame loop and reads one command a line from standard input (see README.md).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string program = args.Length > 0 ? args[0] : "preschoolPuzzles";
            Screen.width = 1024;
            Screen.height = 768;
            PlayerPrefs.Open(program);
            Scenes.Load(program);
            Console.WriteLine("Started " + program + "; commands: click, press, release, drag, touch, key, module, wait, screen, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Commands.Execute(line))
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                }
            }
            Commands.Execute("quit");
        }
    }
}
