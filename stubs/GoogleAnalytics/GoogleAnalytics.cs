// Stand-in for the Google Analytics plug-in (analytics service): prints each event.
public static class GoogleAnalytics
{
    public static void recordEvent(string eventName)
    {
        System.Console.WriteLine("GoogleAnalytics: " + eventName);
    }
}
