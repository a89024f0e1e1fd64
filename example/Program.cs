// Starts the Title scene (or the one named on the command line) and reads commands from standard input.
using System;

internal static class Program
{
    static int Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Title");
        Console.WriteLine("scene " + Host.Scene + " (commands: down/drag/up/click X Z, press NAME, slide N, wait S, frames N, show, quit)");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (line == "quit") break;
            try
            {
                string output = Host.Run(line);
                if (output.Length > 0) Console.Write(output);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            if (Host.QuitRequested) break;
        }
        return 0;
    }
}
