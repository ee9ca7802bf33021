/*
 * A portrait, full-screen activity that shows one stored photo in a zoomable view. The caller
 * passes the file name in the paramPhotoFileName extra. The photo is loaded at the full image size
 * and shown with zoom limited from 1x to 4x. Tapping the photo closes the activity with a hold
 * exit animation. The status and navigation bars use the photo background color, and the status
 * bar is hidden in a way that depends on the API level.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ImageViews.Photo;

namespace DeliveryMobile
{
    [Activity(Label = "Photo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PhotoZoomActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            SetContentView(Resource.Layout.activity_photo);

            Window?.AddFlags(WindowManagerFlags.TranslucentStatus);
            Window?.SetStatusBarColor(AppColor.PhotoFullscreenBG);
            // Below API 30 the legacy full-screen UI flag hides the status bar. From API 30 on,
            // the insets controller hides it.
            if((int)Build.VERSION.SdkInt < 30)
            {
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Fullscreen;
            }
            else
            {
                Window?.InsetsController?.Hide(Android.Views.WindowInsets.Type.StatusBars());
            }
            Window?.SetNavigationBarColor(AppColor.PhotoFullscreenBG);
            
            var photoView = FindViewById<PhotoView>(Resource.Id.photoView);
            var photoFileName = Intent.GetStringExtra("paramPhotoFileName") ?? null;
            // When the extra is missing or no photo is found, the activity stays open with an
            // empty view.
            if (photoFileName == null) return;
            
            var photo = (Bitmap)DatabaseHelper.GetPhoto(photoFileName, AppSettings.ImageSizeFull);
            if (photo == null) return;
            
            photoView.SetImageBitmap(photo);
            photoView.MinimumScale = 1;
            photoView.MaximumScale = 4;
            
            // Removing the handler before adding it keeps exactly one subscription on the view.
            photoView.Click -= photoView_Click;
            photoView.Click += photoView_Click;
            return;

            void photoView_Click(object sender, EventArgs e)
            {
                Finish();
                // An enter animation of 0 means the screen underneath appears without animation,
                // while this one leaves with the hold animation.
                OverridePendingTransition(0, Resource.Animation.hold);
            }
        }
    }
}
