/*
 * Reads semicolon-separated locations from standard input until input ends, collects them as
 * IGeoLocation objects, and writes the page built by LocationMap.Create to standard output.
 */
using System;
using System.Collections.Generic;
using valmetra.Maps.Mapping;

namespace valmetra.Maps.Example;

/// <summary>
/// A location read from one line of standard input as lat;lon;title;content.
/// </summary>
public class Location : IGeoLocation
{
    public string Lat { get; set; }
    public string Lon { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
}

public static class Program
{
    public static void Main()
    {
        var locations = new List<IGeoLocation>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Split(';');
            // Each line needs at least four fields or indexing throws; fields after the fourth are
            // ignored.
            locations.Add(new Location { Lat = parts[0], Lon = parts[1], Title = parts[2], Content = parts[3] });
        }
        Console.Write(new LocationMap(locations).Create());
    }
}
