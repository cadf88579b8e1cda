using System;
using UnityEngine;

/// <summary>
/// Starts the game on the stand-in engine and plays it from the commands typed on standard input,
/// one a line, until Application.Quit or the end of the input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host host = new Host();
        Console.WriteLine("commands: " + Host.Commands);
        string line;
        while (!Player.quitting && (line = Console.ReadLine()) != null)
        {
            host.Run(line, Console.Out);
        }
    }
}
