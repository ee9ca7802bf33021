/*
 * Holds a profile item's code, title, description, link or link list and history. Every property
 * is marked JsonIgnore, so Json.NET serialisation skips them all.
 */
using Newtonsoft.Json;

namespace DeliveryMobile;

public class ProfileItem
{
    [JsonIgnore]
    public string Code { set; get; }
    [JsonIgnore]
    public string Title { set; get; }
    [JsonIgnore]
    public string Description { set; get; }
    [JsonIgnore]
    public string Url { set; get; }
    [JsonIgnore]
    public List<ConfigExternal.ProfileUrl> UrlList { set; get; }
    [JsonIgnore]
    public History History { set; get; }
}
