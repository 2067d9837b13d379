/*
 * Builds a map page by downloading an HTML template from the configured server and replacing the
 * block between the <Locations> marker lines with a JavaScript assignment of the locations as
 * JSON. Create runs the download first and then rewrites the template line by line, serializing
 * the locations wherever a start marker appears.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace valmetra.Maps.Mapping;

public class LocationMap
{
    public const string LocationStartSegment = "<Locations>";
    public const string LocationEndSegment = "</Locations>";
    public const string LocationsTemplate = "\t\tvar locations = {0};";

    public List<IGeoLocation> Locations { get; }

    public LocationMap(List<IGeoLocation> locations)
    {
        Locations = locations;
    }

    public string Create()
    {
        var template = DownloadTemplate();
        return ProcessTemplate(template);
    }

    private string DownloadTemplate()
    {
        using var webClient = new WebClient();
        return webClient.DownloadString(GeoPrinting.Server + GeoPrinting.LocationSubPath);
    }

    private string ProcessTemplate(string template)
    {
        var result = string.Empty;

        using var sr = new StringReader(template);
        string line;
        var isLocationSegment = false;

        // Marker lines and everything between them are left out; if no end marker follows a start
        // marker, the rest of the template is dropped.
        while ((line = sr.ReadLine()) != null)
        {
            if (line.Contains(LocationStartSegment))
            {
                isLocationSegment = true;
                // The generated assignment takes the place of the whole block, and each output
                // line ends in \n whatever the template's own line endings were.
                result += string.Format(LocationsTemplate, SerializeLocations()) + "\n";
            }
            else if (line.Contains(LocationEndSegment))
            {
                isLocationSegment = false;
            }
            else if (!isLocationSegment)
            {
                result += line + "\n";
            }
        }

        return result;
    }

    private string SerializeLocations()
    {
        var locs = new List<object>();

        foreach (var location in Locations)
        {
            // Commas are swapped for dots before parsing with the invariant culture. Any location
            // whose coordinates fail to convert is skipped without notice.
            try
            {
                locs.Add(new
                {
                    title = location.Title,
                    lat = Convert.ToDouble(location.Lat.Replace(",", "."), CultureInfo.InvariantCulture),
                    lon = Convert.ToDouble(location.Lon.Replace(",", "."), CultureInfo.InvariantCulture),
                    content = location.Content
                });
            }
            catch (Exception)
            {
            }
        }

        var settings = new JsonSerializerSettings
        {
            StringEscapeHandling = StringEscapeHandling.EscapeHtml
        };

        return JsonConvert.SerializeObject(locs, Formatting.Indented, settings).Replace("\n", "\n\t\t");
    }
}
