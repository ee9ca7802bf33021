/*
 * Carries one image's id, URL and upload date, filled from JSON keys or set together through the
 * constructor.
 */
namespace DeliveryMobile;

using System;
using Newtonsoft.Json;

/// <summary>Информация об изображении</summary>
public class ImageInfo
{
	[JsonProperty("imageId")]
	public Guid ImageId { get; set; }

	[JsonProperty("imageUrl")]
	public string ImageUrl { get; set; }

	/// <summary>
	/// Kept as a plain string; no date parsing happens here.
	/// </summary>
	[JsonProperty("uploadDate")]
	public string UploadDate { get; set; }

	public ImageInfo(Guid imageId, string imageUrl, string uploadDate)
	{
		this.ImageId = imageId;
		this.ImageUrl = imageUrl;
		this.UploadDate = uploadDate;
	}
}
