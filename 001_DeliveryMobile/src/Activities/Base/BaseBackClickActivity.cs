/*
 * Lets subclasses intercept the release of the Back key: they get the first chance to handle it,
 * and base key dispatch runs only if they return false.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace DeliveryMobile.Activities.Base;

public abstract class BaseBackClickActivity : Activity
{
    protected abstract bool OnBackClick();

    public override bool DispatchKeyEvent(KeyEvent? e)
    {
        if (e is not null && e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up)
        {
            // Only the key-up of Back reaches OnBackClick, so the key-down always goes through
            // base dispatch unchanged.
            return OnBackClick() || base.DispatchKeyEvent(e);
        }

        return base.DispatchKeyEvent(e);
    }
}
