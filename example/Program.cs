using System;

/// <summary>Reads commands, one a line, until the input ends, and prints the status after each.</summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.WriteLine(Host.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Host.Execute(line));
        }
    }
}
