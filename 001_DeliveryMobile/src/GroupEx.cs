/*
 * Pairs a Group with a Bitmap for display. IsExistPicture is true only when Group.Images is
 * non-null and has at least one element.
 */
using Android.Graphics;

namespace DeliveryMobile
{
    /// <summary>
    /// Расширение. Отображаемая группа.
    /// </summary>
    public class GroupEx
    {
        /// <summary>
        /// Must be non-null before IsExistPicture is read, because that property dereferences Group
        /// without a check.
        /// </summary>
        public Group Group { get; set; }

        /// <summary>
        /// Наличие важного изображения.
        /// </summary>
        public bool IsExistPicture { get { return this.Group.Images == null ? false : this.Group.Images.Count <= 0 ? false : true; } }

        public Bitmap Picture { get; set; }

        public GroupEx(Group group, Bitmap picture)
        {
			Group = group;
            Picture = picture;
        }
    }
}
