/*
 * Exposes an EditText's focus state as a method call.
 */
using Android.Widget;

namespace DeliveryMobile.Extensions;

public static class EditTextExtensions
{
    public static bool IsFocused(this EditText sender)
    {
        return sender.IsFocused;
    }
}
