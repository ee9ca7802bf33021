/*
 * Gives a view touch feedback by dimming it on touch-down and restoring full opacity after a delay
 * on release or cancel. OnClick is raised only when the finger is lifted inside the view's bounds.
 * The listener registers itself for attach-state changes and unregisters when the view detaches.
 */
using Android.Animation;
using Android.Views;

namespace DeliveryMobile.Listeners;

public class AlphaTouchListener : Java.Lang.Object, View.IOnTouchListener, View.IOnAttachStateChangeListener
{
    private const int DelayDefault = 200;

    private readonly View _view;
    private readonly float _alphaDown;

    private bool _isInside;
    private int _delayMs = DelayDefault;

    public event EventHandler OnClick;

    public AlphaTouchListener(View view, int alphaDown = 50)
    {
        _view = view;
        // alphaDown is a percentage, e.g. the default 50 dims the view to alpha 0.5.
        _alphaDown = alphaDown / 100f;
        _view.AddOnAttachStateChangeListener(this);
    }

    public int Delay
    {
        set => _delayMs = value;
    }

    public bool OnTouch(View v, MotionEvent e)
    {
        bool isInside;

        switch (e?.Action)
        {
            case MotionEventActions.Down:
                _view.Alpha = _alphaDown;
                _isInside = IsInsideView(v, e);
                break;

            case MotionEventActions.Move:
                isInside = IsInsideView(v, e);

                // Only the latest position counts: a finger that leaves and comes back still
                // produces a click on release.
                if (isInside != _isInside)
                    _isInside = isInside;

                break;

            case MotionEventActions.Cancel:
                _isInside = false;
                AnimationAlphaUp();
                break;

            case MotionEventActions.Up:
                AnimationAlphaUp();

                if (_isInside)
                    OnComplete();

                break;
        }

        return true;
    }

    private async void AnimationAlphaUp()
    {
        await Task.Delay(_delayMs);
        _view.Alpha = 1f;
    }

    private async void OnComplete()
    {
        // The click fires at 70% of the delay, so with the default 200 ms it comes at 140 ms,
        // before opacity is restored at 200 ms.
        await Task.Delay((int)(_delayMs * 0.7f));
        OnClick?.Invoke(_view, EventArgs.Empty);
    }

    private static bool IsInsideView(View v, MotionEvent e)
    {
        if (v == null)
            return false;

        var x = e.GetX();
        var y = e.GetY();

        // Coordinates are local to the view, and the edges count as inside.
        return x >= 0f && x <= v.Width && y >= 0f && y <= v.Height;
    }

    public void OnViewAttachedToWindow(View v)
    {
    }

    public void OnViewDetachedFromWindow(View v)
    {
        _view.RemoveOnAttachStateChangeListener(this);
    }
}
