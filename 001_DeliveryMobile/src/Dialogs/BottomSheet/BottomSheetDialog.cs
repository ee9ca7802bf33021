/*
 * Connects an IBottomSheetDialogContent to BottomSheetActivity. Show puts the content view in
 * BottomSheetContentHolder and starts the activity with no window transition, passing the
 * cancelable flag as an extra. A success, error or close event from the content dismisses the live
 * sheet, unsubscribes from the content, calls Cleanup and only then raises the matching public
 * event.
 */
using DeliveryMobile.Dialogs.BottomSheet.Abstractions;

namespace DeliveryMobile.Dialogs.BottomSheet;

public class BottomSheetDialog<TContent>
    where TContent : class, IBottomSheetDialogContent
{
    private readonly Android.App.Activity _host;
    private readonly TContent _content;
    private readonly bool _isCancelable;

    public event Action? OnSuccess;
    public event Action<string>? OnError;
    public event Action? OnClose;

    public BottomSheetDialog(Android.App.Activity host, TContent content, bool isCancelable)
    {
        _host = host;
        _content = content;
        _isCancelable = isCancelable;

        _content.OnSuccess += HandleSuccess;
        _content.OnError += HandleError;
        _content.OnClose += HandleClose;
    }

    public void Show()
    {
        // The holder must be filled before the activity starts, because its OnCreate reads the
        // view from there.
        BottomSheetContentHolder.View = _content.ContentView;
        var intent = new Android.Content.Intent(_host, typeof(BottomSheetActivity));
        intent.PutExtra("paramIsCancelable", _isCancelable);

        // Resource ids 0 turn off the window transition, since the activity animates the sheet
        // itself.
        var options = Android.App.ActivityOptions.MakeCustomAnimation(_host, 0, 0);
        _host.StartActivity(intent, options?.ToBundle());
    }

    private void HandleSuccess()
    {
        Dismiss();
        OnSuccess?.Invoke();
    }

    private void HandleError(string message)
    {
        Dismiss();
        OnError?.Invoke(message);
    }

    private void HandleClose()
    {
        Dismiss();
        OnClose?.Invoke();
    }

    private void Dismiss()
    {

        // If no sheet is live, Current is null and only the unsubscribe and Cleanup run.
        BottomSheetActivity.Current?.DismissSheet();

        // After the first content event, later events are no longer forwarded.
        _content.OnSuccess -= HandleSuccess;
        _content.OnError -= HandleError;
        _content.OnClose -= HandleClose;
        _content.Cleanup();
    }
}
