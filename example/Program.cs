using System;
using System.Text;

// The start: reads the player's moves, one a line, from standard input and prints what they show.
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Game game = new Game();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(game.move(line));
        }
    }
}
