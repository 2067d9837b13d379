/*
 * Runs the real LocationMap.Create with an HttpListener on port 8931 set as the default HttpClient
 * proxy, so the template download is answered with a given string and its URL recorded.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using valmetra.Maps.Mapping;
using Xunit;

namespace valmetra.Maps.Tests;

public class LocationMapTests
{
    private class Location : IGeoLocation
    {
        public string Lat { get; set; }
        public string Lon { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// Written by the listener task and read only after answer.Wait(), which orders the write
    /// before the read.
    /// </summary>
    private static string requested;

    /// <summary>
    /// Runs the real Create() while a listener, set as the HTTP proxy, answers the download with the template.
    /// </summary>
    private static string Create(string template, params Location[] locations)
    {
        using var listener = new HttpListener();
        listener.Prefixes.Add("http://+:8931/");
        listener.Start();
        // Every request from Create() now reaches this listener whatever host it names; the proxy
        // stays set after the test.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:8931/");
        // GetContext() blocks until Create() sends its request, so it runs on another thread; only
        // one request is served.
        var answer = Task.Run(() =>
        {
            var context = listener.GetContext();
            requested = context.Request.RawUrl;
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(template));
            context.Response.Close();
        });
        var page = new LocationMap(new List<IGeoLocation>(locations)).Create();
        answer.Wait();
        return page;
    }

    [Fact]
    public void CreateFillsTheTemplateWithTheLocations()
    {
        var page = Create("<script>\r\n// <Locations>\r\nvar locations = [];\r\n// </Locations>\r\n</script>",
            new Location { Lat = "48.137", Lon = "11.575", Title = "Munich <HQ>", Content = "Office & lab" },
            new Location { Lat = "52,52", Lon = "13,405", Title = "Berlin", Content = "Branch" });

        // "52,52" becomes 52.52, so comma decimals are read; < and & are escaped; CRLF becomes LF
        // and array lines get two tabs.
        Assert.Equal("<script>\n\t\tvar locations = [\n\t\t  {\n"
            + "\t\t    \"title\": \"Munich \\u003cHQ\\u003e\",\n\t\t    \"lat\": 48.137,\n"
            + "\t\t    \"lon\": 11.575,\n\t\t    \"content\": \"Office \\u0026 lab\"\n\t\t  },\n\t\t  {\n"
            + "\t\t    \"title\": \"Berlin\",\n\t\t    \"lat\": 52.52,\n"
            + "\t\t    \"lon\": 13.405,\n\t\t    \"content\": \"Branch\"\n\t\t  }\n\t\t];\n</script>\n", page);
        Assert.Equal("http://ws.mapsource.example/Diverses/Maps/locations.html", requested);
    }

    [Theory]
    [InlineData("a\r\nb", "a\nb\n")]
    [InlineData("a\n<Locations>\nb", "a\n\t\tvar locations = [];\n")]
    public void MarkersMissingFromTheTemplate(string template, string expected)
    {
        Assert.Equal(expected, Create(template));
    }

    [Theory]
    [InlineData("abc")]
    [InlineData(null)]
    public void UnreadableCoordinatesAreLeftOff(string lat)
    {
        // A non-numeric or null latitude drops the location, leaving an empty array.
        Assert.Equal("\t\tvar locations = [];\n", Create("<Locations>", new Location { Lat = lat, Lon = "1" }));
    }
}
