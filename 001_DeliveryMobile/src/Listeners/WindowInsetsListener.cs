/*
 * Reports the system-bar insets to a callback and returns the incoming insets unchanged, so the
 * caller decides how to apply them and descendant views still receive them. A null insets object
 * is answered with the platform's Consumed value. DialogDismissListener adapts a plain action into
 * an Android dialog dismiss listener.
 */
using Android.Views;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;

namespace DeliveryMobile.Listeners;

/// <summary>
/// Универсальный listener для работы с системными инсетами окна
/// Используется для адаптации UI под статус-бар, навигационные кнопки, клавиатуру и др.
/// </summary>
public class WindowInsetsListener : Java.Lang.Object, AndroidX.Core.View.IOnApplyWindowInsetsListener
{
    private readonly Action<Insets> _onUpdate;

    public WindowInsetsListener(Action<Insets> onUpdate)
    {
        _onUpdate = onUpdate;
    }

    public WindowInsetsCompat OnApplyWindowInsets(View view, WindowInsetsCompat insets)
    {
        var systemInsets = insets?.GetInsets(WindowInsetsCompat.Type.SystemBars());

        if (systemInsets != null)
            _onUpdate?.Invoke(systemInsets);

        return insets ?? WindowInsetsCompat.Consumed;
    }
}

public class DialogDismissListener : Java.Lang.Object, Android.Content.IDialogInterfaceOnDismissListener
{
    private readonly Action _onDismiss;
    
    public DialogDismissListener(Action onDismiss)
    {
        _onDismiss = onDismiss;
    }
    
    public void OnDismiss(Android.Content.IDialogInterface dialog)
    {
        _onDismiss?.Invoke();
    }
}
