/*
 * Passes the raw window insets to a callback, then applies the system window insets as left, right
 * and bottom padding on the view, leaving the top at zero. It returns the insets with system
 * window insets consumed, or the platform's Consumed value when none arrive.
 */
using Android.Views;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;

namespace DeliveryMobile.Listeners
{
    internal class SystemWindowInsetsListener : Java.Lang.Object, AndroidX.Core.View.IOnApplyWindowInsetsListener
    {
        private readonly Action<WindowInsetsCompat> _onUpdate;

        public SystemWindowInsetsListener(Action<WindowInsetsCompat> onUpdate)
        {
            _onUpdate = onUpdate;
        }

        public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat insets)
        {
            var systemInsets = insets?.SystemWindowInsets;

            if (insets is not null)
                _onUpdate?.Invoke(insets);

            if (systemInsets is not null)
                v?.SetPadding(systemInsets.Left, 0, systemInsets.Right, systemInsets.Bottom);

            return insets?.ConsumeSystemWindowInsets() ?? WindowInsetsCompat.Consumed;
        }
    }
}
