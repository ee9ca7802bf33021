/*
 * Sets a TextView's text with up to 50 lines and registers a global layout listener on the view,
 * which sees the laid-out result.
 */
using Android.Views;
using Android.Widget;

namespace DeliveryMobile.Extensions;

public static class TextViewExtensions
{
    public static void EllipsizedText(this TextView textView, string text)
    {
        textView.SetMaxLines(50);
        textView.Text = text;
        textView.ViewTreeObserver?.AddOnGlobalLayoutListener(new Listeners.MyGlobalLayoutListener(textView));
    }
}
