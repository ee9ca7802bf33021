// Stand-in of PhotoView (ImageViews.Photo; no Android runs here): an ImageView whose zoom limits
// are kept; no pinch zoom.
namespace ImageViews.Photo
{
    public class PhotoView : Android.Widget.ImageView
    {
        public PhotoView(Android.Content.Context context) : base(context) { }
        public PhotoView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public float MinimumScale { get; set; } = 1;
        public float MaximumScale { get; set; } = 3;
    }
}
