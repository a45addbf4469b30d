using System;

public static class Log
{
    /// <summary>
    /// Writes one formatted line to standard output.
    /// </summary>
    public static void Out(string format, params object[] args)
    {
        Console.WriteLine(format, args);
    }
}
