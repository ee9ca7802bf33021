/*
 * Defines map data for JSON. A marker has an id, a name, a description, a location and an icon
 * resource number. A camera position has a latitude, a longitude and a zoom. Every property has an
 * explicit lower camel-case JSON key.
 */
using Newtonsoft.Json;

namespace DeliveryMobile;

public class MapMarker
{
    [JsonProperty("id")]
    public Guid Id { set; get; }

    [JsonProperty("name")]
    public string Name { set; get; }

    [JsonProperty("description")]
    public string Description { set; get; }

    [JsonProperty("location")]
    public LocationInfo Location { set; get; }

    [JsonProperty("iconResource")]
    public int IconResource { set; get; }
}

public class MapCameraPosition
{
    [JsonProperty("latitude")]
    public double Latitude { set; get; }

    [JsonProperty("longitude")]
    public double Longitude { set; get; }

    [JsonProperty("zoom")]
    public double Zoom{ set; get; }
}
