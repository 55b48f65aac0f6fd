// Stands in for the AppMetrica analytics SDK: reported events and errors are kept in memory and
// written to the console instead of being sent.
using System;
using System.Collections.Generic;

public class AppMetrica
{
    public static readonly AppMetrica Instance = new AppMetrica();

    /// <summary>
    /// Every report so far, as "name json" or "error message".
    /// </summary>
    public readonly List<string> Reports = new List<string>();

    public void ReportEvent(string name, string json)
    {
        Add(name + " " + json);
    }

    /// <summary>
    /// The user profile's changed fields, as one JSON object.
    /// </summary>
    public void ReportUserProfile(string json)
    {
        Add("profile " + json);
    }

    public void ReportError(string message, string stackTrace)
    {
        Add("error " + message);
    }

    private void Add(string report)
    {
        lock (Reports)
        {
            Reports.Add(report);
        }

        Console.WriteLine("[analytics] " + report);
    }
}
