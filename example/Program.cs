// The console host: starts the game on its data folder, reads one command a line from standard
// input and prints the screen after each; it ends when the game quits or input ends.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] theArguments)
    {
        bool isEditor = Array.IndexOf(theArguments, "--editor") >= 0;
        int theDataOption = Array.IndexOf(theArguments, "--data");
        string theDataPath = (0 <= theDataOption && theDataOption + 1 < theArguments.Length)
            ? theArguments[theDataOption + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tile-loop-game");

        GameHost theHost = new GameHost(theDataPath, isEditor);
        Console.WriteLine(theHost.Screen());
        Console.WriteLine(GameHost.Commands);
        string theLine;
        while (!theHost.HasQuit && (theLine = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + theLine);
            }
            Console.WriteLine(theHost.Run(theLine));
        }
    }
}
