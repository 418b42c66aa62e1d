// Stand-in for the programs the launcher starts: the game client (Client\SYDENO.exe, started by
// MainViewModel.ClientRun) and, built as ZenmeRiaUpdater, the launcher's updater. It prints the
// arguments it was given and, for -CmdLauncherFile=<name>, the content of that file in the folder
// named like its own exe beside it. Then it waits for Enter. Build commands: see README.md.
using System;
using System.IO;
using System.Reflection;

namespace ClientStandIn
{
    internal static class Program
    {
        private const string CmdLauncherFileArgument = "-CmdLauncherFile=";

        private static int Main(string[] args)
        {
            string exePath = Assembly.GetEntryAssembly().Location;
            Console.WriteLine("Stand-in " + Path.GetFileName(exePath) + ", arguments:");
            foreach (string argument in args)
            {
                Console.WriteLine("  " + argument);
            }

            foreach (string argument in args)
            {
                if (!argument.StartsWith(CmdLauncherFileArgument, StringComparison.Ordinal))
                {
                    continue;
                }
                string fileName = argument.Substring(CmdLauncherFileArgument.Length);
                string filePath = Path.Combine(Path.GetDirectoryName(exePath), Path.GetFileNameWithoutExtension(exePath), fileName);
                if (File.Exists(filePath))
                {
                    Console.WriteLine(fileName + ":");
                    Console.WriteLine(File.ReadAllText(filePath));
                }
                else
                {
                    Console.WriteLine("Missing: " + filePath);
                }
            }

            Console.WriteLine("Press Enter to exit.");
            Console.ReadLine();
            return 0;
        }
    }
}
