/*
 * Holds an image's identifier, source URL, upload date kept as text, and its loaded bitmap.
 */
using Android.Graphics;
using System;
using System.Net.NetworkInformation;

namespace DeliveryMobile
{
    public class Picture
    {
        public Guid ImageId { get; set; }
        public string ImageUrl { get; set; }
        public string UploadDate { get; set; }
        public Bitmap Image { get; set; }
    }
}
