/*
 * Helpers called on an Activity for three jobs: forwarding basket, department and loyalty change
 * events to the application object, finding the enclosing tab host, and edge-to-edge inset
 * handling with close/open transition animations. The event methods do nothing unless the
 * application context is an AppDelegate. The inset methods first let content draw behind the
 * system bars and then attach a listener to the root content view, so the window must already
 * exist. Each transition method picks the Android 14 API or the older pending-transition call, and
 * should run right after finish() or startActivity().
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using OsVersion = Android.OS.Build.VERSION;
using OsVersionCodes = Android.OS.Build.VERSION_CODES;
using ActivityOverrideTransition = Android.App.OverrideTransition;

namespace DeliveryMobile.Extensions;

public static class ActivityExtensions
{
    public static void RaiseEventChangeDepartment(this Activity activity, Guid departmentId)
    {
        (activity.ApplicationContext as AppDelegate)?.RaiseEventChangeDepartment(departmentId);
    }

    public static void RaiseEventChangeBasket(this Activity activity, List<Basket> basketList = null, bool isUpdateOnlyFooter = false)
    {
        (activity.ApplicationContext as AppDelegate)?.RaiseEventChangeBasket(basketList, isUpdateOnlyFooter);
    }

    /// <summary>
    /// Shortcut that passes a null basket list, leaving the choice of data to the AppDelegate
    /// handler.
    /// </summary>
    public static void RaiseEventChangeBasket(this Activity activity, bool isUpdateOnlyFooter)
    {
        activity.RaiseEventChangeBasket(null, isUpdateOnlyFooter);
    }

    public static void RaiseEventChangeBasketLoyalty(this Activity activity)
    {
        (activity.ApplicationContext as AppDelegate)?.RaiseEventChangeOrderLoyalty();
    }

    public static void SetStatusBarColor(this Activity activity, Color color)
    {
        activity.Window?.SetStatusBarColor(color);
    }

    /// <summary>
    /// Walks up the Parent chain from this activity, which itself counts if it is a TabHostForm,
    /// and returns null when no ancestor is one.
    /// </summary>
    public static TabHostForm TabHostActivity(this Activity activity)
    {
        Activity current = activity;
        while (current != null && !(current is TabHostForm))
        {
            current = current.Parent;
        }
        if (current is TabHostForm result)
        {
            return result;
        }
        return null;
    }

    public static void ApplyInsetsCustom(this Activity activity, Action<Insets> handler)
    {
        // Throws if the activity has no window yet, so call this after the window is created.
        WindowCompat.SetDecorFitsSystemWindows(activity.Window ?? throw new NullReferenceException(), false);
        // Insets are listened for on the root content view; when it is missing, no handler is
        // attached and nothing else happens.
        var content = activity.FindViewById<ViewGroup>(Android.Resource.Id.Content);
        if (content != null)
        {
            ViewCompat.SetOnApplyWindowInsetsListener(content, new Listeners.WindowInsetsListener(handler));
        }
    }

    /// <summary>
    /// Pushes the top inset into a spacer view's height and the bottom inset into the content's
    /// bottom padding, so the layout clears both bars.
    /// </summary>
    public static void ApplyInsetsWithStatusAndNavigationBar(this Activity activity)
    {
        WindowCompat.SetDecorFitsSystemWindows(activity.Window ?? throw new NullReferenceException(), false);
        var content = activity.FindViewById<ViewGroup>(Android.Resource.Id.Content);
        if (content == null)
        {
            return;
        }
        ViewCompat.SetOnApplyWindowInsetsListener(content, new Listeners.WindowInsetsListener(insets =>
        {
            // The spacer is looked up on every inset pass, so a layout without it still gets the
            // bottom padding.
            var spaceView = activity.FindViewById(Resource.Id.top_view_status_bar_space);
            if (spaceView is { LayoutParameters: not null })
            {
                var viewGroup = spaceView.LayoutParameters;
                if (viewGroup != null)
                {
                    // For example, a top inset of 24 px makes the spacer exactly 24 px tall;
                    // reassigning LayoutParameters and requesting layout applies the new height.
                    viewGroup.Height = insets.Top;

                    spaceView.LayoutParameters = viewGroup;
                    spaceView.RequestLayout();
                }
            }

            // Left, top and right padding are reset to 0 on each pass; only the bottom follows the
            // inset.
            content.SetPadding(0, 0, 0, insets.Bottom);
        }));
    }

    public static void SlideRightClose(this Activity activity)
    {
        // Android 14 and later take the transition type explicitly; older versions use
        // OverridePendingTransition with the same enter/exit resources.
        if (OsVersion.SdkInt >= OsVersionCodes.UpsideDownCake)
        {
            // Enter animation 0 leaves the screen underneath unanimated while this one slides out.
            activity.OverrideActivityTransition(ActivityOverrideTransition.Close, 0, Resource.Animation.anim_screen_close_slide_right);
        }
        else
        {
            activity.OverridePendingTransition(0, Resource.Animation.anim_screen_close_slide_right);
        }
    }

    public static void SlideDownClose(this Activity activity)
    {
        if (OsVersion.SdkInt >= OsVersionCodes.UpsideDownCake)
        {
            activity.OverrideActivityTransition(ActivityOverrideTransition.Close, 0, Resource.Animation.anim_screen_close_slide_down);
        }
        else
        {
            activity.OverridePendingTransition(0, Resource.Animation.anim_screen_close_slide_down);
        }
    }

    public static void SlideFromLeftToRight(this Activity activity)
    {
        if (OsVersion.SdkInt >= OsVersionCodes.UpsideDownCake)
        {
            // Registered as a Close transition even though the incoming screen also slides in from
            // the left.
            activity.OverrideActivityTransition(ActivityOverrideTransition.Close, Resource.Animation.anim_screen_open_slide_left, Resource.Animation.anim_screen_close_slide_right);
        }
        else
        {
            activity.OverridePendingTransition(Resource.Animation.anim_screen_open_slide_left, Resource.Animation.anim_screen_close_slide_right);
        }
    }

    /// <summary>
    /// Слайдирует не только текущее окно, но и заднее
    /// </summary>
    public static void SlideClose(this Activity activity, int enterAnim = 0, int exitAnim = 0)
    {
        if (OsVersion.SdkInt >= OsVersionCodes.UpsideDownCake)
        {
            activity.OverrideActivityTransition(ActivityOverrideTransition.Close, enterAnim, exitAnim);
        }
        else
        {
            activity.OverridePendingTransition(enterAnim, exitAnim);
        }
    }

    /// <summary>
    /// Слайдирует не только текущее окно, но и заднее
    /// </summary>
    public static void SlideOpen(this Activity activity, int enterAnim = 0, int exitAnim = 0)
    {
        // With the default 0 for either argument, that side of the transition has no animation.
        if (OsVersion.SdkInt >= OsVersionCodes.UpsideDownCake)
        {
            activity.OverrideActivityTransition(ActivityOverrideTransition.Open, enterAnim, exitAnim);
        }
        else
        {
            activity.OverridePendingTransition(enterAnim, exitAnim);
        }
    }
}
