/*
 * Shows a short message that slides down from the top of an Activity's window instead of using the
 * system toast. Show builds a styled TextView and wraps it in a full-window FrameLayout added to
 * the decor view. It then runs a two-stage animation whose last step removes that container again.
 * Nothing is shown when the context is not an Activity or the window has no decor ViewGroup.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace DeliveryMobile.Dialogs
{
    public static class CustomToast
    {
        public static void Show(Context context, string message, int durationMs = 1500)
        {
            // Any context other than an Activity is ignored without a message, because the overlay
            // needs an Activity window to attach to.
            if (context is not Activity activity) return;

            var decor = activity.Window?.DecorView as ViewGroup;
            if (decor == null) return;

            // Sizes below are in dp, converted to pixels with this factor, which falls back to 1
            // when metrics are missing; for example, 10 dp padding at density 2.75 becomes
            // (int)27.5 = 27 px.
            var density = activity.Resources?.DisplayMetrics?.Density ?? 1f;

            var tv = new TextView(activity)
            {
                Text = message,
                TextSize = AppConfig.FontSizeMedium,
                Alpha = 0f,
                Gravity = GravityFlags.CenterHorizontal,
                Elevation = 8f * density
            };

            tv.SetTextColor(AppColor.ToastText);
            Util.SetTextFont(tv);

            var bgShape = new GradientDrawable();
            bgShape.SetColor((int)AppColor.ToastBG);
            bgShape.SetCornerRadius(15f * density);
            tv.Background = bgShape;

            int padding = (int)(10f * density);
            tv.SetPadding(padding, padding, padding, padding);

            var container = new FrameLayout(activity)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            var tvParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Top | GravityFlags.CenterHorizontal);
            tvParams.SetMargins(padding, 0, padding, 0);

            container.AddView(tv, tvParams);
            decor.AddView(container);

            void RemoveContainer()
            {
                decor.RemoveView(container);
            }

            void Animate()
            {
                // Posting waits until after layout, so Height is measured and the view can start
                // exactly one height above the top edge.
                tv.Post(new Java.Lang.Runnable(() =>
                {
                    tv.TranslationY = -tv.Height;
                    // The view fades in over 300 ms, holds for durationMs, fades out over 300 ms
                    // and then the container is removed; with the default of 1500 the message is
                    // up for about 2100 ms.
                    tv.Animate()?.TranslationY(30f * density).Alpha(1f).SetDuration(300).WithEndAction(new Java.Lang.Runnable(() =>
                    {
                        tv.Animate()?.Alpha(0f)
                            .SetStartDelay(durationMs)
                            .SetDuration(300)
                            .WithEndAction(new Java.Lang.Runnable(RemoveContainer))
                            .Start();
                    })).Start();
                }));
            }

            Animate();
        }
    }
}
