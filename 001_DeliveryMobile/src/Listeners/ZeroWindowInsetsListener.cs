/*
 * Window-insets listener that hands the system bar insets to a callback and then returns insets
 * with the system bars set to zero, so views further down the tree see no system bar space to
 * apply again; null insets skip the callback and yield an empty inset set.
 */
using AndroidX.Core.Graphics;
using AndroidX.Core.View;

namespace DeliveryMobile.Listeners;

public class ZeroWindowInsetsListener(Action<Insets> onUpdate) : Java.Lang.Object, IOnApplyWindowInsetsListener
{
    public WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets)
    {
        var systemBars = insets?.GetInsets(WindowInsetsCompat.Type.SystemBars());
        if (systemBars != null) onUpdate?.Invoke(systemBars);
        var builder = insets != null ? new WindowInsetsCompat.Builder(insets) : new WindowInsetsCompat.Builder();
        return builder.SetInsets(WindowInsetsCompat.Type.SystemBars(), Insets.Of(0, 0, 0, 0)).Build();
    }
}
