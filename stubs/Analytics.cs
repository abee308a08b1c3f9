// Stand-in for the analytics service: prints the events it would log.
public static class Analytics
{
    public static void LogEvent(string name, string parameters)
    {
        System.Console.WriteLine("[analytics] " + name + ": " + parameters);
    }
}
