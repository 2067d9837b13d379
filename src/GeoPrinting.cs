/*
 * Base address and relative path that together locate the map template.
 */
namespace valmetra.Maps.Mapping;

public class GeoPrinting
{
    public const string Server = "http://ws.mapsource.example/";
    public const string LocationSubPath = "Diverses/Maps/locations.html";
}
