/*
 * Describes a map point: coordinates held as text, plus title and content.
 */
namespace valmetra.Maps.Mapping;

public interface IGeoLocation
{
    string Lat { get; set; }
    string Lon { get; set; }
    string Title { get; set; }
    string Content { get; set; }
}
