// ================================================
//
// ProductEx.cs
// Элемент товара
//
// ================================================
using Android.Graphics;
using System.Net.NetworkInformation;

namespace DeliveryMobile
{
    public class ProductEx
    {
        public enum ItemType
        {
            Product,
            FooterByCategory
        }
        public Product Product { get; set; }
        public Group Group { get; set; }
        /// <summary>
        /// True only when Product is set and has at least one image; it checks the image list, not
        /// the Picture bitmap, so it can be true while Picture is null.
        /// </summary>
        public bool IsExistPicture => (Product != null
            && Product.Images != null
            && Product.Images.Count > 0);
        public Bitmap Picture { get; set; }
        public bool IsFirstInGroup { get; set; }
        public ProductEx.ItemType Kind { get; set; }

        /// <summary>
        /// The picture is optional and defaults to null; Kind stays at its default Product value
        /// and Group is left unset.
        /// </summary>
        public ProductEx(Product product, Bitmap picture = null) : base()
        {
            this.Product = product;
            this.Picture = picture;
        }
    }
}
