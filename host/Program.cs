/*
 * Reads the options, builds one Session, then feeds it stdin a line at a time and prints what each
 * command returns, until input ends or the session quits. An unknown option prints the usage and
 * exits with 2; a normal end returns 0.
 */
using System;

namespace Host
{
    // The start: plays the engine's part for the game's menu screens, one command a line on stdin.
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "playerprefs.json", saves = "saves";
            bool offline = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "--saves" && i + 1 < args.Length) saves = args[++i];
                else if (args[i] == "--offline") offline = true;
                else
                {
                    Console.Error.WriteLine("usage: host [--prefs FILE] [--saves DIR] [--offline]");
                    return 2;
                }
            }
            // Error output is muted only after the options are checked, so the usage line still
            // reaches the terminal.
            Console.SetError(System.IO.TextWriter.Null);
            Session session = new Session(prefs, saves, offline);
            Console.Write("Street menus on the engine stand-in; " + Session.Help);
            Console.Write(session.Started);
            string line;
            while (!session.Ended && (line = Console.ReadLine()) != null)
            {
                // With piped input the command itself is echoed, so a transcript shows each
                // command above its result.
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                Console.Write(session.Run(line));
            }
            return 0;
        }
    }
}
