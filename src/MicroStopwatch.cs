using System.Diagnostics;

/// <summary>
/// A stopwatch that can be started when it is made.
/// </summary>
public class MicroStopwatch : Stopwatch
{
    public MicroStopwatch(bool start)
    {
        if (start)
        {
            Start();
        }
    }

    public void ResetAndRestart()
    {
        Restart();
    }
}
