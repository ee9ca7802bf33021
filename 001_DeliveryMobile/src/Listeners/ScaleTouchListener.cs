/*
 * Gives a view touch feedback by scaling an animated view down on touch-down and back to full size
 * on release; this is the view itself unless another is passed. It also tells a tap from a long
 * press. The long press is posted on a main-thread Handler after the system long-press timeout. It
 * is cancelled on up, on cancel, on leaving the bounds and on detach. If it fires, the next
 * release raises no click. OnClick is raised at 70% of Delay after release, and only when the
 * finger ended inside the view.
 */
using Android.OS;
using Android.Views;
using DeliveryMobile.Extensions;

namespace DeliveryMobile.Listeners;

public class ScaleTouchListener : Java.Lang.Object, View.IOnAttachStateChangeListener, View.IOnTouchListener
{
    public EventHandler OnClick;
    public EventHandler OnLongClick;

    private const int DelayDefault = 200;

    private readonly View _view;
    private readonly View _animatedView;
    /// <summary>
    /// A percentage passed to AnimationScale; 100 is used to return to full size.
    /// </summary>
    private readonly int _scaleDown;

    private bool _isInside;
    private bool _isLongClick;
    private int _delayMs = DelayDefault;
    /// <summary>
    /// Starts as an empty action so RemoveCallbacks has an instance to remove before any long-press
    /// check has run.
    /// </summary>
    private Action _longClickAction = () => { };
    private readonly Handler _handler;

    public ScaleTouchListener(View view, int scaleDown = 90, View animatedView = null)
    {
        _view = view;
        _animatedView = animatedView ?? view;
        _scaleDown = scaleDown;
        // Throws if no main looper is available, so this listener must be created once the app's
        // main thread exists.
        _handler = new Handler(Looper.MainLooper ?? throw new InvalidOperationException());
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
                _animatedView.AnimationScale(_scaleDown);
                _isInside = IsInsideView(v, e);

                // Long-press timing runs only when something is subscribed to OnLongClick.
                if (OnLongClick != null)
                    StartLongClickCheck();

                break;

            case MotionEventActions.Cancel:
                _handler.RemoveCallbacks(_longClickAction);
                _isInside = false;
                _animatedView.AnimationScale(100);
                break;

            case MotionEventActions.Move:
                isInside = IsInsideView(v, e);

                // Only crossings of the view's edge change anything. Leaving cancels the pending
                // long press and restores the size. Re-entering shrinks the view again and
                // restarts the full long-press timeout.
                if (isInside == _isInside)
                    break;

                _isInside = isInside;

                if (!isInside)
                {
                    _handler.RemoveCallbacks(_longClickAction);
                    _animatedView.AnimationScale(100);
                }
                else
                {
                    _animatedView.AnimationScale(_scaleDown);

                    if (OnLongClick != null)
                        StartLongClickCheck();
                }

                break;

            case MotionEventActions.Up:
                _handler.RemoveCallbacks(_longClickAction);

                // After a long press the view was already restored inside the posted action, so
                // release only clears the flag and no click follows.
                if (_isLongClick)
                {
                    _isLongClick = false;
                }
                else
                {
                    AnimationScaleUp();

                    if (_isInside)
                        Click();
                }

                break;
        }

        return true;
    }

    private void StartLongClickCheck()
    {
        _isLongClick = false;

        // A new action is created on every check and stored, so later RemoveCallbacks calls target
        // the one most recently posted.
        _longClickAction = () =>
        {
            _isLongClick = true;
            OnLongClick?.Invoke(_view, EventArgs.Empty);
            _animatedView.AnimationScale(100);
        };

        _handler.PostDelayed(_longClickAction, ViewConfiguration.LongPressTimeout);
    }

    private async void AnimationScaleUp()
    {
        await Task.Delay(_delayMs);
        _animatedView.AnimationScale(100);
    }

    private async void Click()
    {
        await Task.Delay((int)(_delayMs * 0.7f));
        OnClick?.Invoke(_view, EventArgs.Empty);
    }

    private static bool IsInsideView(View v, MotionEvent e)
    {
        if (v == null)
            return false;

        var x = e.GetX();
        var y = e.GetY();

        return x >= 0f && x <= v.Width && y >= 0f && y <= v.Height;
    }

    public void OnViewAttachedToWindow(View v)
    {
    }

    public void OnViewDetachedFromWindow(View v)
    {
        // Cancels a pending long press so it cannot fire for a detached view.
        _handler.RemoveCallbacks(_longClickAction);
        _view.RemoveOnAttachStateChangeListener(this);
    }
}
