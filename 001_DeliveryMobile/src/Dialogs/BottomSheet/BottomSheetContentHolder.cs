/*
 * Carries the sheet's content view from the dialog to the activity through a static weak
 * reference, which does not keep the view alive.
 */
using Android.Views;

namespace DeliveryMobile.Dialogs.BottomSheet;

internal static class BottomSheetContentHolder
{
    private static WeakReference<View>? _ref;

    public static View? View
    {
        // Returns null when nothing is set or the view has been collected.
        get => _ref != null && _ref.TryGetTarget(out var v) ? v : null;
        set => _ref = value != null ? new WeakReference<View>(value) : null;
    }
}
