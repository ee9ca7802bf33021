/*
 * Shows the loyalty home tab in one of three states. Before app data is loaded it shows a download
 * block. Once data is loaded it shows the guest's name, rank and bonus balance when the bonus
 * system is active, or a login prompt when it is not; the organization logo appears once one has
 * been loaded. OnCreate binds the views, sets texts and click actions, subscribes to
 * AppDelegate.Sender events and draws once through UpdateForm. Event handlers switch to the UI
 * thread and either redraw at once or, while the activity is paused, set _isNeedUpdate so that
 * OnResume redraws later. The two flags are the only state shared between lifecycle callbacks and
 * event handlers.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    //--------------------------------------------------------------
    [Activity(Label = "Домой", ScreenOrientation = ScreenOrientation.Portrait)]
    //--------------------------------------------------------------
    /// <summary>
    /// Вкладка "Домой" (loyality в списке вкладок): логотип программы лояльности, бонусы и статус гостя.
    /// Пока данные приложения не загружены, предлагает их загрузить.
    /// </summary>
    public class LoyaltyForm : Activity
    {
        //--------------------------------------------------------------
        Activity _context;
        /// <summary>
        /// True between OnResume and OnPause. AppDelegate_OnChange reads it to choose between
        /// redrawing now and deferring.
        /// </summary>
        bool _isFormVisible;
        /// <summary>
        /// Set when a change event arrives while the form is hidden. UpdateForm clears it, so a
        /// single deferred redraw covers any number of missed events.
        /// </summary>
        bool _isNeedUpdate;
        //--------------------------------------------------------------
        ImageView ivLogo;
        LinearLayout vDownload;
        TextView lblDownloadDescription;
        Button btnDownload;
        LinearLayout vProfile;
        TextView lblName;
        TextView lblRank;
        TextView lblBonusCaption;
        TextView lblBonusSum;
        Button btnBonusHistory;
        TextView lblNoProfile;
        Button btnLogin;
        TextView lblBonusDescription;
        //--------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When the form runs as a tab, Parent is the host activity, and that host is passed to
            // the download notification. Standalone, the form itself is used.
            _context = Parent ?? this;
            SetContentView(Resource.Layout.LoyaltyForm);
            // TabHostActivity is null-conditional here, so without a tab host the status bar
            // colour is left unchanged.
            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);

            ivLogo = FindViewById<ImageView>(Resource.Id.ivLogo);
            vDownload = FindViewById<LinearLayout>(Resource.Id.vDownload);
            lblDownloadDescription = FindViewById<TextView>(Resource.Id.lblDownloadDescription);
            btnDownload = FindViewById<Button>(Resource.Id.btnDownload);
            vProfile = FindViewById<LinearLayout>(Resource.Id.vProfile);
            lblName = FindViewById<TextView>(Resource.Id.lblName);
            lblRank = FindViewById<TextView>(Resource.Id.lblRank);
            lblBonusCaption = FindViewById<TextView>(Resource.Id.lblBonusCaption);
            lblBonusSum = FindViewById<TextView>(Resource.Id.lblBonusSum);
            btnBonusHistory = FindViewById<Button>(Resource.Id.btnBonusHistory);
            lblNoProfile = FindViewById<TextView>(Resource.Id.lblNoProfile);
            btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            lblBonusDescription = FindViewById<TextView>(Resource.Id.lblBonusDescription);

            Util.SetTextFontBold(AppConfig.FontSizeLarge, lblName, lblBonusSum);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblDownloadDescription, lblRank, lblBonusCaption, lblNoProfile, lblBonusDescription);

            btnDownload.Text = AppLocalization.LoyaltyForm.btnDownload.ToUpper();
            // The description is a format string filled with the download button caption and the
            // application name, so the hint names the button the user must press.
            lblDownloadDescription.Text = AppLocalization.LoyaltyForm.lblDescription.ToFormat(AppLocalization.LoyaltyForm.btnDownload, AppConfigMain.ApplicationName);
            lblBonusCaption.Text = AppLocalization.SlidingMenu.lblBonusCaption;
            btnBonusHistory.Text = AppLocalization.BonusInfoForm.lblTitle;
            lblNoProfile.Text = AppLocalization.SlidingMenu.lblNoProfile;
            btnLogin.Text = AppLocalization.SlidingMenu.btnLogin.ToUpper();

            // The download itself is run by the tab host. This form learns that it finished only
            // through OnAppInitFinish, which leads to a redraw.
            btnDownload.SetScaleOnClick(() => TabHostForm.ShowDownloadNotification(_context));
            btnLogin.SetScaleOnClick(() =>
            {
                // Login is started without a result request. The new state reaches this form
                // through the OnChangeAuth and OnChangeProfile events instead.
                StartActivity(new Intent(this, typeof(ProfileLoginForm)));
                this.SlideOpen(Resource.Animation.slide_from_bottom, Resource.Animation.hold);
            });
            btnBonusHistory.SetScaleOnClick(() =>
            {
                StartActivity(new Intent(this, typeof(BonusInfoForm)));
                this.SlideOpen(Resource.Animation.Profile_slide_in_right_enter, Resource.Animation.hold);
            });

            // Subscribing before the first draw means any change raised from now on leads to a
            // redraw.
            SubscribeEvent();
            UpdateForm();
        }
        //--------------------------------------------------------------
        protected override void OnResume()
        {
            base.OnResume();
            _isFormVisible = true;
            // Applies changes that arrived while the form was paused. The flag avoids redrawing on
            // every resume.
            if (_isNeedUpdate)
                UpdateForm();
        }
        //--------------------------------------------------------------
        protected override void OnPause()
        {
            base.OnPause();
            _isFormVisible = false;
        }
        //--------------------------------------------------------------
        protected override void OnDestroy()
        {
            // Handlers are removed before destruction so the static Sender no longer references
            // this activity or calls UpdateForm on its views.
            UnSubscribeEvent();
            base.OnDestroy();
        }
        //--------------------------------------------------------------
        public override void OnBackPressed()
        {
            (Parent as TabHostForm)?.OnBackPressed();
        }
        //--------------------------------------------------------------
        void SubscribeEvent()
        {
            // Removing first makes repeated calls leave exactly one handler per event instead of
            // stacking them.
            UnSubscribeEvent();
            // Without a Sender no events arrive, and the form is drawn only by OnCreate.
            if (AppDelegate.Sender == null)
                return;
            AppDelegate.Sender.OnChangeAuth += AppDelegate_OnChange;
            AppDelegate.Sender.OnChangeProfile += AppDelegate_OnChange;
            // Auth, profile and app-init changes share one handler because each can change which
            // block is visible.
            AppDelegate.Sender.OnAppInitFinish += AppDelegate_OnChange;
            // Image updates cover many image kinds, so they pass through a filtering handler
            // first.
            AppDelegate.Sender.OnUpdateImage += AppDelegate_OnUpdateImage;
        }
        //--------------------------------------------------------------
        void UnSubscribeEvent()
        {
            if (AppDelegate.Sender == null)
                return;
            AppDelegate.Sender.OnChangeAuth -= AppDelegate_OnChange;
            AppDelegate.Sender.OnChangeProfile -= AppDelegate_OnChange;
            AppDelegate.Sender.OnAppInitFinish -= AppDelegate_OnChange;
            AppDelegate.Sender.OnUpdateImage -= AppDelegate_OnUpdateImage;
        }
        //--------------------------------------------------------------
        void AppDelegate_OnUpdateImage(TabHostForm.UpdateImageProgress.KindImage kind, Guid id, string fileName)
        {
            // Only a refreshed organization logo matters here. The id and file name are ignored
            // because UpdateForm looks the logo file up again itself.
            if (kind == TabHostForm.UpdateImageProgress.KindImage.OrganizationLogo)
                AppDelegate_OnChange();
        }
        //--------------------------------------------------------------
        void AppDelegate_OnChange()
        {
            // RunOnUiThread puts the visibility check, the flag write and all view updates on the
            // same thread as OnResume and OnPause.
            RunOnUiThread(() =>
            {
                if (_isFormVisible)
                    UpdateForm();
                else
                    _isNeedUpdate = true;
            });
        }
        //--------------------------------------------------------------
        void UpdateForm()
        {
            // Clearing the flag first marks any pending deferred redraw as done.
            _isNeedUpdate = false;
            bool isDbInit = AppSettings.DbIsInit;
            bool isActive = AppSettings.BonusSystem.IsActive;
            var config = AppConfig.External;

            // The download block is visible only until the local database is initialised.
            vDownload.SetVisible(!isDbInit);

            var organization = AppSettings.OrganizationInfo;
            // Without organization info there is no file name, and the image view keeps whatever
            // it showed before.
            var fileName = organization != null ? DatabaseHelper.GetPhotoFileName("loyaltyLogo", organization.Id) : null;
            // The pattern match skips SetImage when GetPhoto returns null, so a failed lookup
            // leaves the previous logo in place.
            if (fileName != null && Util.GetPhoto(fileName, AppSettings.ImageSizeFull) is Bitmap logo)
                ivLogo.SetImage(logo);
            // Visibility follows the drawable actually set. An earlier logo stays visible, and the
            // view stays hidden until a first logo arrives.
            ivLogo.SetVisible(ivLogo.Drawable != null);

            // Example: isDbInit = true and isActive = false hide vProfile and show lblNoProfile
            // and btnLogin. With isDbInit = false, all three are hidden whatever isActive is.
            vProfile.SetVisible(isDbInit && isActive);
            lblNoProfile.SetVisible(isDbInit && !isActive);
            btnLogin.SetVisible(isDbInit && !isActive);
            // Profile texts are filled only when active. When the container is hidden, the labels
            // keep their old values.
            if (isActive)
            {
                // The name falls back to the phone when no owner name is set.
                lblName.Text = AppSettings.OwnerName.IsNotNull() ? AppSettings.OwnerName : AppSettings.OwnerPhone;
                var rankName = AppSettings.BonusSystem.BonusRankName;
                // Without a rank name the label is emptied and hidden, so no bare caption with a
                // colon is shown.
                lblRank.Text = rankName.IsNotNull() ? $"{AppLocalization.MenuForm.lblRankCaption}: {rankName}" : string.Empty;
                lblRank.SetVisible(rankName.IsNotNull());
                lblBonusSum.Text = AppSettings.BonusSystem.BonusSum.ToCurrencyStr(false);
                // The history button needs bonuses enabled and history not disabled in the
                // external config.
                btnBonusHistory.SetVisible(config.BonusAvailable && !config.BonusHistoryDisable);
            }
            lblBonusDescription.Text = config.BonusDescription;
            // The text is assigned even when hidden. It is shown only with loaded data, bonuses
            // enabled and a non-empty description.
            lblBonusDescription.SetVisible(isDbInit && config.BonusAvailable && config.BonusDescription.IsNotNull());
        }
        //--------------------------------------------------------------
    }
    //--------------------------------------------------------------
}
