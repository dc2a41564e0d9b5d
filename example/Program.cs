using System;

/// <summary>
/// The start: `dotnet run --project example [SCENE]` builds SCENE (Splash unless told), then runs the commands
/// read from standard input, one a line, and prints what a player would see.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Session session = new Session(Console.Out);
        session.Start(args.Length > 0 ? args[0] : "Splash");
        string line;
        while ((line = Console.ReadLine()) != null)
            session.Run(line);
        return 0;
    }
}
