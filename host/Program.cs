// Starts the game (scene 0) and answers the commands read from standard input, one a line; the end of input quits.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost.Setup();
        GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string answer = GameHost.Execute(line);
            if (answer.Length > 0)
            {
                Console.WriteLine(answer);
            }
            if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }
        }
        GameHost.Quit();
        return 0;
    }
}
