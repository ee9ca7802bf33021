/*
 * Shows the view stored in BottomSheetContentHolder as a panel that slides up from the bottom of a
 * translucent activity over a dimmed backdrop. The sheet's resting position is the usable screen
 * height minus the keyboard height minus the sheet height. Three sources keep those heights
 * current: a layout-change listener on the content, an optional height notifier on it, and a
 * global-layout watcher that detects the keyboard. Dragging moves the sheet and fades the dim, and
 * releasing it either snaps back or dismisses. Every dismissal waits for the keyboard to hide
 * first, then animates out and finishes the activity. Current exposes the live instance so
 * BottomSheetDialog can close it.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using DeliveryMobile.Dialogs.BottomSheet.Abstractions;
using DeliveryMobile.Extensions;

namespace DeliveryMobile.Dialogs.BottomSheet;

[Activity(Label = "BottomSheet",
          Theme = "@android:style/Theme.Translucent.NoTitleBar",
          ScreenOrientation = ScreenOrientation.Portrait,
          LaunchMode = LaunchMode.SingleTop)]
public class BottomSheetActivity : Activity
{
    /// <summary>
    /// Set in OnCreate and cleared in OnDestroy only while it still points at this instance, so
    /// destroying an older sheet never clears a newer one.
    /// </summary>
    public static BottomSheetActivity? Current { get; private set; }

    /// <summary>
    /// Shared by the dim fade and the sheet slide, so both finish together.
    /// </summary>
    private const int AnimationDurationMs = 300;

    private FrameLayout? _rootView;
    private FrameLayout? _dimmingView;
    private FrameLayout? _sheetContainer;
    private EventHandler? _keyboardGlobalLayoutHandler;
    private View.IOnLayoutChangeListener? _sheetLayoutListener;
    private Action? _heightChangedHandler;
    private View? _grabber;

    private bool _keyboardVisible;
    /// <summary>
    /// Pixels hidden by the keyboard, or 0 while the keyboard is judged hidden.
    /// </summary>
    private int _keyboardHeight;
    /// <summary>
    /// Sheet height in pixels, updated from content layout passes or from the notifier's dp value.
    /// </summary>
    private float _sheetHeight;
    /// <summary>
    /// Display height minus the navigation bar height, in pixels; this is the baseline every target
    /// Y is measured from.
    /// </summary>
    private int _screenHeight;
    private int _navBarHeight;
    private bool _isCancelable;
    /// <summary>
    /// Records a dismissal that was requested while the keyboard was up; the keyboard watcher
    /// performs it once the keyboard is gone.
    /// </summary>
    private bool _pendingDismiss;
    /// <summary>
    /// Once set, the layout, keyboard and touch handlers stop moving the sheet so they do not fight
    /// the exit animation.
    /// </summary>
    private bool _isDismissing;
    /// <summary>
    /// Stays false until ShowSheet runs, so earlier non-animated repositions leave the dim
    /// transparent.
    /// </summary>
    private bool _hasAnimatedIn;

    /// <summary>
    /// These throw instead of passing a null platform object on to the layout code.
    /// </summary>
    private Resources AppResources => Resources ?? throw new InvalidOperationException();
    private DisplayMetrics AppDisplayMetrics => AppResources.DisplayMetrics ?? throw new InvalidOperationException();
    private Android.Views.Window AppWindow => Window ?? throw new InvalidOperationException();

    // MARK: - Public API

    public void DismissSheet()
    {
        // Set before the animations start so layout passes caused by the keyboard closing are
        // ignored during the exit.
        _isDismissing = true;

        // A translation equal to the usable height puts the sheet's top edge at the bottom of the
        // visible area, so it slides fully out of view.
        float offScreen = _screenHeight;

        _dimmingView?.Animate()?.Alpha(0f).SetDuration(AnimationDurationMs).Start();

        _sheetContainer?
            .Animate()?
            .TranslationY(offScreen)
            .SetDuration(AnimationDurationMs)
            .WithEndAction(new Java.Lang.Runnable(Finish))
            .Start();

        Util.HideKeyboard(this);
    }

    public override void OnBackPressed()
    {
        // Hiding the keyboard changes the layout, and the global-layout handler then sees the
        // keyboard gone and calls DismissSheet.
        if (_keyboardVisible)
        {
            _pendingDismiss = true;
            Util.HideKeyboard(this);
        }
        else
        {
            DismissSheet();
        }
    }

    // MARK: - Lifecycle

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Assigned first so DismissSheet can be reached from BottomSheetDialog as soon as the
        // activity exists.
        Current = this;
        
        // Seamless window setup
        AppWindow.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
        // The platform applies the status and navigation bar colours set below only while this
        // flag is on.
        AppWindow.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
        
        // Transparent system bars
        AppWindow.SetStatusBarColor(Color.Transparent);
        AppWindow.SetNavigationBarColor(Color.Transparent);
        
        // Modern way to handle edge-to-edge for Android 11+
        if (OperatingSystem.IsAndroidVersionAtLeast(11))
        {
            // Setting this to false allows the content to draw behind system bars
            WindowCompat.SetDecorFitsSystemWindows(AppWindow, false);
        }
        else
        {
            // Fallback for older versions
            var flags = AppWindow.DecorView.SystemUiVisibility;
            flags |= (StatusBarVisibility)(SystemUiFlags.LayoutStable | SystemUiFlags.LayoutHideNavigation | SystemUiFlags.LayoutFullscreen);
            AppWindow.DecorView.SystemUiVisibility = flags;
        }

        var resourceId = AppResources.GetIdentifier("navigation_bar_height", "dimen", "android");
        // Looks up the platform's navigation bar dimension by name; if it is not found, the bar is
        // treated as 0 pixels high.
        _navBarHeight = resourceId > 0 ? AppResources.GetDimensionPixelSize(resourceId) : 0;
        
        // Calculate screen height dynamically
        _screenHeight = AppDisplayMetrics.HeightPixels - _navBarHeight;

        // The extra is written by BottomSheetDialog.Show, and a missing extra counts as false. The
        // flag only controls whether tapping the dim dismisses the sheet, because Back and the
        // close button dismiss it either way.
        _isCancelable = Intent?.GetBooleanExtra("paramIsCancelable", false) ?? false;

        // _screenHeight and _isCancelable must already be set here, because the layout sizes the
        // dim and parks the sheet off-screen using the height, and wires the dim tap only when
        // cancelable.
        CreateLayout();
        SetupContentHeightListener();
        SetupKeyboardListener();

        // Posting delays ShowSheet until after a layout pass, so the content's Height has been
        // measured when ShowSheet reads it.
        _sheetContainer?.Post(() => ShowSheet(animated: true));
    }


    private void CreateLayout()
    {
        // -1 and -2 are the platform's match-parent and wrap-content sizes.
        var root = new FrameLayout(this) { LayoutParameters = new FrameLayout.LayoutParams(-1, -1) };

        _dimmingView = new FrameLayout(this)
        {
            Background = new ColorDrawable(Color.Black),
            Alpha = 0f
        };
        // The dim spans only the usable height from the top, leaving the navigation bar strip
        // uncovered.
        var dimLayout = new FrameLayout.LayoutParams(-1, _screenHeight) { Gravity = GravityFlags.Top };
        root.AddView(_dimmingView, dimLayout);
        _dimmingView.Visibility = ViewStates.Invisible;
        // Clickable makes the dim consume taps even when no dismiss listener is attached.
        _dimmingView.Clickable = true;

        if (_isCancelable)
        {
            _dimmingView.SetOnClickListener(new SimpleClickListener(RequestDismiss));
        }

        _sheetContainer = new FrameLayout(this)
        {
            ClipToOutline = true,
            Background = CreateRoundedBackground(24)
        };
        // The sheet starts parked just below the usable area, so the first slide-in starts
        // off-screen.
        _sheetContainer.TranslationY = _screenHeight;
        root.AddView(_sheetContainer);
        _sheetContainer.Visibility = ViewStates.Invisible;


        // Converts dp to pixels by density; at density 3 the grabber is 120 by 12 pixels.
        var grabberWidth = (int)(40 * AppDisplayMetrics.Density);
        var grabberHeight = (int)(4 * AppDisplayMetrics.Density);
        _grabber = new View(this)
        {
            Background = CreateGrabberBackground(2),
            LayoutParameters = new FrameLayout.LayoutParams(grabberWidth, grabberHeight)
            {
                Gravity = GravityFlags.CenterHorizontal | GravityFlags.Top,
                TopMargin = (int)(8 * AppDisplayMetrics.Density)
            }
        };
        _sheetContainer.AddView(_grabber);

        // The top margin clears the grabber plus 16dp. The bottom margin keeps content above the
        // navigation bar, since the window draws behind it.
        var contentLayout = new FrameLayout.LayoutParams(-1, -2)
        {
            TopMargin = grabberHeight + (int)(16 * AppDisplayMetrics.Density),
            BottomMargin = _navBarHeight
        };
        _sheetContainer.AddView(BottomSheetContentHolder.View, contentLayout);
        _sheetContainer.AddView(GetCloseButtonView());

        _sheetContainer.SetOnTouchListener(new SheetTouchListener(this));

        SetContentView(root);
    }

    private void SetupContentHeightListener()
    {
        var content = BottomSheetContentHolder.View;
        if (content is null) return;

        _sheetLayoutListener = new SheetLayoutChangeListener(this);
        content.AddOnLayoutChangeListener(_sheetLayoutListener);

        // The notifier reports a height in dp, which UpdateHeight converts. The handler is kept in
        // a field so OnDestroy can remove the same delegate.
        if (content is IBottomSheetHeightChangeNotifier notifier)
        {
            _heightChangedHandler = () =>
            {
                var view = notifier.GetViewHeight();
                UpdateHeight(view);
            };

            notifier.OnChangeHeight += _heightChangedHandler;
        }
    }

    private void SetupKeyboardListener()
    {
        var rootView = AppWindow.DecorView.FindViewById<FrameLayout>(Android.Resource.Id.Content);
        if (rootView?.ViewTreeObserver is null)
            return;

        _rootView = rootView;

        // Runs on every layout pass of the content root. The keyboard counts as visible when it
        // covers more than a fifth of the usable height. With _screenHeight 2000, a visible frame
        // of 1200 gives 800 > 400, so the keyboard is visible; a frame of 1950 gives 50, so it is
        // not.
        _keyboardGlobalLayoutHandler = (_, _) =>
        {
            if (_isDismissing) return;

            var rect = new Rect();
            rootView.GetWindowVisibleDisplayFrame(rect);

            var visibleHeight = rect.Height();
            var newKeyboardHeight = _screenHeight - visibleHeight;
            var newKeyboardVisible = newKeyboardHeight > _screenHeight / 5;

            if (newKeyboardVisible != _keyboardVisible)
            {
                _keyboardVisible = newKeyboardVisible;
                // On the change to hidden with a dismissal pending, the sheet dismisses and this
                // pass skips repositioning.
                if (!_keyboardVisible && _pendingDismiss)
                {
                    _pendingDismiss = false;
                    DismissSheet();
                    return;
                }
            }
            // Otherwise the sheet animates to follow the keyboard height on every pass, even when
            // nothing changed.
            _keyboardHeight = _keyboardVisible ? newKeyboardHeight : 0;
            RepositionSheet(true);
        };

        rootView.ViewTreeObserver.GlobalLayout += _keyboardGlobalLayoutHandler;
    }

    protected override void OnDestroy()
    {
        // Detaches every handler added in the setup methods so the content view and the root
        // observer stop calling into this destroyed activity.
        if (_rootView?.ViewTreeObserver is not null && _keyboardGlobalLayoutHandler is not null)
        {
            _rootView.ViewTreeObserver.GlobalLayout -= _keyboardGlobalLayoutHandler;
        }

        var content = BottomSheetContentHolder.View;
        if (content is not null && _sheetLayoutListener is not null)
        {
            content.RemoveOnLayoutChangeListener(_sheetLayoutListener);
        }

        if (BottomSheetContentHolder.View is IBottomSheetHeightChangeNotifier notifier &&
            _heightChangedHandler is not null)
        {
            notifier.OnChangeHeight -= _heightChangedHandler;
        }

        if (ReferenceEquals(Current, this))
            Current = null;

        // The holder is cleared only while the content is still attached to this instance's
        // container; otherwise it is left for whoever set it.
        if (content is not null && ReferenceEquals(content.Parent, _sheetContainer))
            BottomSheetContentHolder.View = null;

        // Releases the drawables this activity created in CreateLayout.
        _dimmingView?.Background?.Dispose();
        _sheetContainer?.Background?.Dispose();
        _grabber?.Background?.Dispose();

        base.OnDestroy();
    }

    private sealed class SheetLayoutChangeListener(BottomSheetActivity owner) : Java.Lang.Object, View.IOnLayoutChangeListener
    {
        public void OnLayoutChange(View? v, int left, int top, int right, int bottom,
                                   int oldLeft, int oldTop, int oldRight, int oldBottom)
        {
            if (owner._isDismissing) return;

            var newHeight = bottom - top;
            // Compares against the truncated stored height, so a stored 512.7 and a new 512 count
            // as equal and cause no reposition.
            if (newHeight == (int)owner._sheetHeight) return;

            owner._sheetHeight = newHeight;
            owner.RepositionSheet();
        }
    }

    /// <summary>
    /// Builds a 56dp touch area in the sheet's top-end corner with a 32dp icon centred in it;
    /// tapping it goes through RequestDismiss.
    /// </summary>
    private View GetCloseButtonView()
    {
        var density = AppDisplayMetrics.Density;
        var size = (int)(56 * density);
        var closeIconSize = (int)(32 * density);

        var container = new RelativeLayout(this)
        {
            LayoutParameters = new FrameLayout.LayoutParams(size, size)
            {
                Gravity = GravityFlags.End | GravityFlags.Top,
                TopMargin = 0,
                RightMargin = 0
            }
        };

        var closeButton = new ImageView(this);
        var closeButtonLayout = new RelativeLayout.LayoutParams(closeIconSize, closeIconSize);
        closeButtonLayout.AddRule(LayoutRules.CenterInParent);
        closeButton.LayoutParameters = closeButtonLayout;

        closeButton.SetBackgroundResource(Resource.Drawable.buttonPressBorderlessForeground);
        closeButton.SetImageResource(Resource.Drawable.ic_close);
        closeButton.SetScaleType(ImageView.ScaleType.CenterCrop);

        // The icon is tinted only when the app colour is not transparent, so it otherwise keeps
        // its own colours.
        if (!AppColor.BackButtonProductText.IsTransparent())
        {
            closeButton.SetColor(AppColor.BackButtonProductText);
        }

        container.AddView(closeButton);
        container.SetScaleOnClick(RequestDismiss);

        return container;
    }

    /// <summary>
    /// Shared by the close button and the dim tap, and follows the same keyboard-first rule as
    /// OnBackPressed.
    /// </summary>
    private void RequestDismiss()
    {
        if (_keyboardVisible)
        {
            _pendingDismiss = true;
            Util.HideKeyboard(this);
        }
        else
        {
            DismissSheet();
        }
    }

    private void ShowSheet(bool animated)
    {
        // Without content the sheet and dim stay invisible.
        if (_sheetContainer is null || _dimmingView is null || BottomSheetContentHolder.View is null)
            return;

        _sheetContainer.Visibility = ViewStates.Visible;
        _dimmingView.Visibility = ViewStates.Visible;

        _sheetHeight = BottomSheetContentHolder.View.Height;
        // The resting Y is the usable height minus the sheet height; for example, 2000 - 700 puts
        // the sheet's top at 1300.
        var targetY = _screenHeight - _sheetHeight;
        // The sheet is reset to off-screen so the slide always starts from below.
        _sheetContainer.TranslationY = _screenHeight; 

        if (animated)
        {
            _dimmingView?.Animate()?.Alpha(0.5f).SetDuration(AnimationDurationMs).Start();
            _sheetContainer?.Animate()?.TranslationY(targetY).SetDuration(AnimationDurationMs).Start();
        }
        else
        {
            _dimmingView.Alpha = 0.5f;
            _sheetContainer.TranslationY = targetY;
        }
        _hasAnimatedIn = true;
    }

    /// <summary>
    /// Takes dp from the notifier; for example, 300dp at density 3 gives a 900-pixel sheet.
    /// </summary>
    private void UpdateHeight(float newDp)
    {
        _sheetHeight = newDp * AppDisplayMetrics.Density;
        RepositionSheet();
    }

    private void RepositionSheet(bool animated = false)
    {
        if (_dimmingView is null || _sheetContainer is null) return;

        // For example, a screen of 2000, a keyboard of 800 and a sheet of 600 give a target of
        // 600, which places the sheet directly above the keyboard.
        var targetY = _screenHeight - (_keyboardVisible ? _keyboardHeight : 0) - _sheetHeight;

        if (animated) 
        {
            _dimmingView?.Animate()?.Alpha(0.5f).SetDuration(AnimationDurationMs).Start();
            _sheetContainer?.Animate()?.TranslationY(targetY).SetDuration(AnimationDurationMs).Start();
        }
        else
        {
            // Before the first show, only the sheet moves; the dim keeps alpha 0.
            if (_hasAnimatedIn) _dimmingView.Alpha = 0.5f;
            _sheetContainer.TranslationY = targetY;
        }
    }

    private GradientDrawable CreateRoundedBackground(float radiusDp)
    {
        var drawable = new GradientDrawable();
        drawable.SetColor((int)AppColor.PopupBG);

        var radius = radiusDp * AppDisplayMetrics.Density;
        // The radii come as X/Y pairs for the top-left, top-right, bottom-right and bottom-left
        // corners, so only the top corners are rounded.
        var corners = new[] { radius, radius, radius, radius, 0, 0, 0, 0 };
        drawable.SetCornerRadii(corners);
        return drawable;
    }

    private GradientDrawable CreateGrabberBackground(float radiusDp)
    {
        var drawable = new GradientDrawable();
        drawable.SetColor((int)AppColor.FormText);
        var radius = radiusDp * AppDisplayMetrics.Density;
        drawable.SetCornerRadius(radius);
        // 76 of 255 gives the grabber about 30% opacity.
        drawable.SetAlpha(76);
        return drawable;
    }

    private sealed class SimpleClickListener(Action action) : Java.Lang.Object, View.IOnClickListener
    {
        public void OnClick(View? v) => action();
    }

    /// <summary>
    /// Lets the user drag the sheet downward, with the dim fading in proportion to the drag.
    /// </summary>
    private sealed class SheetTouchListener(BottomSheetActivity act) : Java.Lang.Object, View.IOnTouchListener
    {
        private float _startY;
        private float _downY;

        public bool OnTouch(View? v, MotionEvent? e)
        {
            if (e is null || v is null) return false;
            // During the exit animation, touches are consumed but ignored.
            if (act._isDismissing) return true;

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _startY = v.TranslationY;
                    // Raw screen Y is used because the view itself moves during the drag.
                    _downY = e.RawY;
                    return true;

                case MotionEventActions.Move:
                    var deltaY = e.RawY - _downY;
                    var minY = act._screenHeight - (act._keyboardVisible ? act._keyboardHeight : 0) - act._sheetHeight;
                    // minY is the resting position, and Math.Max prevents dragging the sheet above
                    // it.
                    var newY = Math.Max(_startY + deltaY, minY);
                    v.TranslationY = newY;

                    // Progress is 1 at rest and 0 once dragged down by the full sheet height; a
                    // 300-pixel drag on a 600-pixel sheet gives 0.5 and a dim alpha of 0.25.
                    var progress = 1f - (newY - minY) / act._sheetHeight;
                    if (act._dimmingView is not null)
                        act._dimmingView.Alpha = progress * 0.5f;
                    return true;

                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    // Measures how far below its resting position the sheet was released. On a
                    // 600-pixel sheet, more than 200 pixels dismisses it; anything less animates
                    // it back.
                    var threshold = v.TranslationY - (act._screenHeight - (act._keyboardVisible ? act._keyboardHeight : 0) - act._sheetHeight);
                    if (threshold > act._sheetHeight / 3f)
                        act.DismissSheet();
                    else
                        act.RepositionSheet(true);
                    return true;
            }
            return false;
        }
    }
}
