using System;

/// <summary>Starts the game in its first scene and reads one command a line from standard input.</summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.WriteLine("scene menu; commands: drag A B C, down x y, move x y, up x y, touch on|off, wait s, click Object Method, load scene, show, quit");
        string line;
        while ((line = Console.ReadLine()) != null && Host.Run(line))
        {
        }
    }
}
