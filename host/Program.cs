using System;
using System.IO;

/// <summary>
/// dotnet run --project host [-- SCENE] [--seed N] [--data DIR]: loads SCENE (default Menu), runs a
/// frame, then runs the commands read from standard input until quit or the end of input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Menu", data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cyf");
        int? seed = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else if (args[i] == "--data") data = args[++i];
            else scene = args[i];
        }
        var host = new GameHost(data, seed);
        host.Start(scene);
        string line;
        while ((line = Console.ReadLine()) != null && host.Do(line)) { }
        return 0;
    }
}
