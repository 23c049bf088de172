using System;
using UnityEngine;

/// <summary>Starts the game and reads one command a line from standard input; the end of input quits.</summary>
public static class Program
{
    public static void Main()
    {
        GameHost host = new GameHost("PlayerPrefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null && host.Run(line)) { }
        Engine.Quit();
    }
}
