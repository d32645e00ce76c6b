using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using Xunit.Sdk;

[assembly: Tests.EmptyPlayerPrefs]

namespace Tests
{
    /// <summary>Drives a running program through the host's commands and collects what it prints.</summary>
    public static class Run
    {
        /// <summary>The game runs in its project folder, src/, as in Unity.</summary>
        [ModuleInitializer]
        internal static void RunInTheProjectFolder()
        {
            Directory.SetCurrentDirectory(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "src"));
        }

        public static string Commands(params string[] lines)
        {
            return Output(() => Array.ForEach(lines, line => Host.Commands.Execute(line)));
        }

        public static string Output(Action action)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public static bool Shown(string name)
        {
            return Array.Exists(Scenes.Root.GetComponentsInChildren<UnityEngine.Transform>(false), t => t.name == name);
        }
    }

    /// <summary>Each test starts from an empty store of preferences of its own: the tests never open the program's file.</summary>
    public class EmptyPlayerPrefsAttribute : BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            UnityEngine.PlayerPrefs.DeleteAll();
        }
    }
}
