using Android.Views;
using Android.Widget;

namespace DeliveryMobile.Listeners;

public class MyGlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
{
    private TextView m_textView;

    public MyGlobalLayoutListener(TextView textView)
    {
        m_textView = textView;
    }

    /// <summary>
    /// Limits the text to the number of lines that fit its height. For example, 100 px high with 24
    /// px lines gives 4 lines.
    /// </summary>
    public void OnGlobalLayout()
    {
        var lineHeight = m_textView.LineHeight;

        if (lineHeight > 0)
            m_textView.SetMaxLines(m_textView.Height / lineHeight);

        // Runs once: it removes itself after the first layout.
        m_textView.ViewTreeObserver?.RemoveOnGlobalLayoutListener(this);
    }
}
