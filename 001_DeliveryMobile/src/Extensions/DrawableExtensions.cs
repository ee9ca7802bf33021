/*
 * Tints a drawable with a colour through a SrcIn colour filter, so the drawable's shape keeps its
 * alpha while its colour is replaced; a null drawable is ignored.
 */
using Android.Graphics.Drawables;
using Android.Graphics;

namespace DeliveryMobile.Extensions;

public static class DrawableExtensions
{
    public static void SetColor(this Drawable drawable, Color color)
    {
        if(drawable == null)
        {
            return;
        }

        // API 29 and later use BlendModeColorFilter; older versions fall back to the PorterDuff
        // overload.
        if (OperatingSystem.IsAndroidVersionAtLeast(29))
        {
            // ReSharper disable once RedundantNameQualifier
            if (Android.Graphics.BlendMode.SrcIn != null)
            {
                // ReSharper disable once RedundantNameQualifier
                drawable.SetColorFilter(new Android.Graphics.BlendModeColorFilter(color, Android.Graphics.BlendMode.SrcIn!));
            }
        }
        else if(Android.Graphics.PorterDuff.Mode.SrcIn != null)
        { 
            // ReSharper disable once RedundantNameQualifier
            drawable.SetColorFilter(color, Android.Graphics.PorterDuff.Mode.SrcIn);
        }
    }
}
