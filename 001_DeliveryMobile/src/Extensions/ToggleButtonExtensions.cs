/*
 * Reports whether a toggle button is checked, treating a null button as unchecked.
 */
using Android.Widget;

namespace DeliveryMobile.Extensions;

public static class ToggleButtonExtensions
{
    public static bool IsSelected(this ToggleButton button)
    {
        return button?.Checked == true;
    }
}
