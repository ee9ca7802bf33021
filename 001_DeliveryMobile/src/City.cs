/*
 * Holds a city's id, name, region and alias, mapped from JSON keys, with the private alias field
 * behind the public Alias.
 */
namespace DeliveryMobile;

using System;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

public class City
{
	[JsonProperty("id")]
	public Guid Id { get; set; }

	[JsonProperty("name")]
	public string Name { get; set; }

	[JsonProperty("alias")]
	private string alias { get; set; }

	/// <summary>
	/// Returns Name whenever the stored alias passes IsNull, so setting Alias changes only the
	/// private field.
	/// </summary>
	public string Alias { get => this.alias.IsNull() ? this.Name : this.alias; set => this.alias = value; }

	[JsonProperty("region")]
	public string Region { get; set; }
}
