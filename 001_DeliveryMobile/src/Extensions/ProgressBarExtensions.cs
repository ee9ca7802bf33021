/*
 * Tints a progress bar's indeterminate drawable and shows or hides the bar.
 */
using Android.Widget;

namespace DeliveryMobile.Extensions;

public static class ProgressBarExtensions
{
    public static void SetColor(this ProgressBar view, Android.Graphics.Color color)
    {
        // ReSharper disable once RedundantNameQualifier
        if (Android.Graphics.PorterDuff.Mode.SrcIn != null && view != null)
        {
            var drawable = view.IndeterminateDrawable;
            if (drawable != null)
            {
                // Tinting goes through the drawable SetColor extension, which applies SrcIn.
                drawable.SetColor(color);
            }
        }
    }

    public static void StartProgressBar(this ProgressBar view)
    {
        // Only visibility changes here; the bar's own indeterminate animation is untouched.
        view?.SetVisible();
    }

    public static void StopProgressBar(this ProgressBar view)
    {
        view?.SetHidden();
    }
}
