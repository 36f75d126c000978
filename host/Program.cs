using System;

/// <summary>
/// The start: loads the scene, then runs the typed commands until the input ends.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        if (!Shell.Start(args.Length > 0 ? args[0] : "MainMenu", args.Length > 1 ? int.Parse(args[1]) : (int?)null)) return;
        string line;
        while ((line = Console.ReadLine()) != null) Shell.Do(line);
    }
}
