/*
 * Provides a dialog whose Back key either dismisses it or calls the subclass's OnBackNotAllowed,
 * depending on a cancelable flag. The flag also drives the platform cancel and tap-outside
 * settings. The key listener copies the flag when it is built, so both OnCreate and SetCancelable
 * install a fresh listener to keep Back handling in step with the current value.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace DeliveryMobile.Dialogs.Abstractions;

public abstract class SafeDialog : Android.App.Dialog
{
    protected abstract void OnBackNotAllowed();

    /// <summary>
    /// Captured by the key listener, which OnCreate and SetCancelable install, so back-key
    /// handling follows the latest value.
    /// </summary>
    private bool _isSafeCancelable = true;

    protected SafeDialog(Context context) : base(context)
    {
    }

    public void SetCancelable(bool flag)
    {
        _isSafeCancelable = flag;
        SetOnKeyListener(new BackKeyListener(_isSafeCancelable, this, OnBackNotAllowed));
        base.SetCancelable(flag);
        // Tapping outside follows the same flag as Back, so a non-cancelable dialog cannot be
        // closed that way either.
        base.SetCanceledOnTouchOutside(flag);
    }

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        SetOnKeyListener(new BackKeyListener(_isSafeCancelable, this, OnBackNotAllowed));
    }

    /// <summary>
    /// isCancelable is a copy taken when the listener is built, so a later change to the field has
    /// no effect until a new listener replaces this one.
    /// </summary>
    private class BackKeyListener(bool isCancelable, Android.App.Dialog dialog, Action onBackNotAllowed) : Java.Lang.Object, IDialogInterfaceOnKeyListener
    {
        public bool OnKey(IDialogInterface? dialogInterface, [GeneratedEnum] Keycode keyCode, KeyEvent? e)
        {
            if ((keyCode == Keycode.Back) && (e is not null) && (e.Action == KeyEventActions.Up))
            {
                if (!isCancelable)
                {
                    onBackNotAllowed();
                }
                else
                {
                    dialog.Dismiss();
                }
                // Returning true marks the key-up handled in both branches, so the dialog's
                // default Back handling does not act on it as well; other keys and the key-down
                // return false and pass through.
                return true;
            }
            return false;
        }
    }
}
