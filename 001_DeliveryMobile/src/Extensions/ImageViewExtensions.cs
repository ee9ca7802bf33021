/*
 * Null-tolerant ImageView helpers for setting or clearing images, tinting, a grayscale toggle, and
 * using an image as a spinning progress indicator.
 */
using Android.Graphics;
using Android.Widget;
using Android.Views.Animations;
namespace DeliveryMobile.Extensions;

public static class ImageViewExtensions
{
    public static void ClearImage(this ImageView imageView)
    {
        imageView?.SetImageBitmap(null);
    }

    public static void SetImage(this ImageView imageView, int resource)
    {
        imageView?.SetImageResource(resource);
    }

    public static void SetImage(this ImageView imageView, Bitmap bitmap)
    {
        imageView?.SetImageBitmap(bitmap);
    }

    public static void StartProgressBar(this ImageView view)
    {
        if (view != null)
        {
            // Starts the rotation animation from the rorate animation resource, then makes the
            // view visible.
            view.StartAnimation(AnimationUtils.LoadAnimation(view.Context, Resource.Animation.rorate));
        }

        view?.SetVisible();
    }

    public static void StopProgressBar(this ImageView view)
    {
        // Hiding uses Gone, so the view gives up its layout space; the animation is then cleared.
        view?.SetHidden();
        view?.ClearAnimation();
    }

    public static void SetColor(this ImageView view, Color color)
    {
        // ReSharper disable once RedundantNameQualifier
        view?.SetColorFilter(color, Android.Graphics.PorterDuff.Mode.SrcIn);
    }

    public static void SetGrayscale(this ImageView v, bool enable)
    {
        if (v == null)
        {
            return;
        }

        if (!enable)
        {
            // Turning grayscale off removes any colour filter, including one set by SetColor.
            v.SetColorFilter(null);
            return;
        }

        var matrix = new ColorMatrix();
        // Saturation 0 turns every colour into its gray level.
        matrix.SetSaturation(0);

        var filter = new ColorMatrixColorFilter(matrix);
        v.SetColorFilter(filter);
    }
}
