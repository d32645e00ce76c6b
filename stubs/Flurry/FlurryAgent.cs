// Stand-in for the Flurry analytics plugin: prints each session call and event instead of sending it.
using System;

public class FlurryAgent
{
    private static readonly FlurryAgent _instance = new FlurryAgent();

    public static FlurryAgent Instance { get { return _instance; } }

    public void onStartSession(string apiKey)
    {
        Console.WriteLine("Flurry: start session " + apiKey);
    }

    public void onEndSession()
    {
        Console.WriteLine("Flurry: end session");
    }

    public void setContinueSessionMillis(long milliseconds)
    {
        Console.WriteLine("Flurry: continue session " + milliseconds + " ms");
    }

    public void logEvent(string eventId)
    {
        Console.WriteLine("Flurry: event " + eventId);
    }
}
