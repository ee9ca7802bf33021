/*
 * Runs the app's launch screen. It styles the splash window, migrates locally stored data
 * according to the previously stored version code, then downloads configuration and reference data
 * and routes the user onward. OnCreate sets up the views and some AppSettings values, awaits
 * CheckDatabaseRebuild, then calls the instance LoadBackgroundDataAsync. That method resets UI
 * state and runs the static LoadBackgroundDataAsync on a worker thread. The static loader fetches
 * each data set in a fixed order through the Download helpers, stops at the first failure and
 * returns a LoadResult. That result comes back to the UI thread as a retry dialog, an update
 * prompt, or ShowTabHostFormAsync; retry, restart and decline paths all re-enter the instance
 * loader.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Extensions;
using DeliveryMobile.Listeners;

#endregion

namespace DeliveryMobile
{
    /// <summary>
    /// Marked as the main launcher, so this activity is where the app starts; orientation is fixed
    /// to portrait.
    /// </summary>
    [Activity(
        Label = "@string/applicationName",
        MainLauncher = true,
        Theme = "@android:style/Theme.Wallpaper.NoTitleBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class StartForm : Activity
    {
        /// <summary>
        /// These view fields are assigned in OnCreate, and every other method here reads them, so
        /// they depend on OnCreate having reached those assignments.
        /// </summary>
        private ImageView pbPreloader;
        private TextView lblDescription;
        private TextView lblVersion;
        private TextView lblLicense;
        private TextView lblWelcome;

        /// <summary>
        /// Cleared only when the user declines a recommended update. Later loads in this activity
        /// then skip the recommended-build check, while the minimum-build check still applies.
        /// </summary>
        private bool _isCheckRecommendedUpdate = true;
        /// <summary>
        /// Set once a region picker has been shown. When the user picks a region and
        /// ShowTabHostFormAsync runs again, the RegionSelectAfterStart reset does not fire a second
        /// time.
        /// </summary>
        private bool _regionSelected;

        /// <summary>
        /// Declared async void, so the UI thread keeps drawing while the splash photo loads and
        /// migrations run, but no caller observes an exception thrown after the first await.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            var aes = new AesCryptoServiceProvider();

            SetContentView(Resource.Layout.StartForm);
            if (Window == null)
                return;

            // Translucent bars plus the transparent bar colors set below let the layout draw under
            // the status and navigation bars; the insets listener then pads the description above
            // the navigation bar.
            Window.AddFlags(WindowManagerFlags.TranslucentStatus);
            Window.AddFlags(WindowManagerFlags.TranslucentNavigation);
                // When the version text color is not light, the light-status-bar flag is OR-ed in,
                // which makes Android draw dark status icons to match dark text. Reading the
                // current flags first keeps any that are already set.
                if (!AppColor.StartActivityTextVersion.IsLight())
                {
                    int flags = (int)Window.DecorView.SystemUiVisibility; // get current flag
                    flags |= (int)SystemUiFlags.LightStatusBar;   // add LIGHT_STATUS_BAR to flag
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
                }
                // The navigation-bar counterpart is applied only on API level 27 and above, and it
                // is keyed on the main text color instead of the version color.
                if (OperatingSystem.IsAndroidVersionAtLeast(27)) 
                {
                    if (!AppColor.StartActivityText.IsLight())
                    {
                        int flags = (int)Window.DecorView.SystemUiVisibility; // get current flag
                        flags |= (int)SystemUiFlags.LightNavigationBar;   // add LIGHT_NAVIGATION_BAR to flag
                        Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
                    }
                }
            Window.SetStatusBarColor(Color.Transparent);
            Window.SetNavigationBarColor(Color.Transparent);

            FindViewById<TextView>(Resource.Id.lblVersion)!.Visibility = ViewStates.Visible;

            // The lambda reads lblDescription when insets are dispatched, not when it is
            // registered, so it sees the field assigned further down. Only the bottom inset is
            // applied, as bottom padding.
            if (Window.DecorView.RootView != null)
                //Fullscreen margins
                ViewCompat.SetOnApplyWindowInsetsListener(
                    Window.DecorView,
                    new ZeroWindowInsetsListener(
                        inset =>
                        {                            
                            lblDescription.SetPadding(
                                lblDescription.PaddingLeft,
                                lblDescription.PaddingTop,
                                lblDescription.PaddingRight,
                                inset.Bottom);
                        }));

            // Publishes this activity as the shared context that the Util helpers use.
            Util.UtilContext = this;
            lblDescription = FindViewById<TextView>(Resource.Id.lblDescription);
            lblVersion = FindViewById<TextView>(Resource.Id.lblVersion)!;
            lblLicense = FindViewById<TextView>(Resource.Id.lblLicense)!;
            lblWelcome = FindViewById<TextView>(Resource.Id.lblWelcome);
            var imgLogo = FindViewById<ImageView>(Resource.Id.imgLogo)!;
            pbPreloader = FindViewById<ImageView>(Resource.Id.pbPreloader);

            // The welcome label stays hidden until LoadBackgroundDataAsync finds both an owner
            // name and a welcome template.
            lblWelcome.SetHidden(true);
            if (!AppConfig.StartActivityCustomPreloader)
                pbPreloader.SetColor(AppColor.StartActivityText);

            if (ApplicationContext?.Resources?.DisplayMetrics == null)
                return;
            // Full images are sized to the screen width in pixels. Small list photos convert the
            // configured dp width to pixels: for example, 80 dp at density 2.75 gives
            // Math.Round(220.0) = 220 px. Convert.ToInt16 throws for results above 32767.
            var dpi = ApplicationContext.Resources.DisplayMetrics.Density;
            AppSettings.ImageSizeFull = ApplicationContext.Resources.DisplayMetrics.WidthPixels;
            AppSettings.ImageSizeSmall = Convert.ToInt16(Math.Round(AppConfig.ListItemPhotoWidth * dpi));

            // A custom splash image appears only when the database was initialised on an earlier
            // run, external config has a splash URL and organization info is stored. It is read
            // from the local photo store, keyed by the organization id, so without it the layout's
            // own logo stays.
            if (AppSettings.DbIsInit &&
                AppConfig.External != null &&
                AppConfig.External.SplashScreenUrl.IsNotNull())
            {
                var organizationInfo = AppSettings.OrganizationInfo;
                if (organizationInfo != null)
                {
                    var logo = (Bitmap)await DatabaseHelper.GetPhotoAsync(
                        DatabaseHelper.GetPhotoFileName(
                            "splashScreen",
                            organizationInfo.Id,
                            0),
                        AppSettings.ImageSizeFull);
                    if (logo != null)
                        imgLogo.SetImageBitmap(logo);
                }
            }

            // The scale mode comes from config and is compared ignoring case. "centerCrop" and
            // "center" map directly; any other value falls back to FitCenter with view bounds not
            // adjusted.
            if (AppConfig.StartActivityImageAspect.Equals(
                    "centerCrop",
                    StringComparison.InvariantCultureIgnoreCase))
                imgLogo.SetScaleType(ImageView.ScaleType.CenterCrop);
            else if (AppConfig.StartActivityImageAspect.Equals(
                         "center",
                         StringComparison.InvariantCultureIgnoreCase))
                imgLogo.SetScaleType(ImageView.ScaleType.Center);
            else
            {
                imgLogo.SetScaleType(ImageView.ScaleType.FitCenter);
                imgLogo.SetAdjustViewBounds(false);
            }

            imgLogo.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.fadein));

            // Migrations finish before the first load starts, so downloads operate on data already
            // in the current local format.
            await CheckDatabaseRebuild(AppSettings.VersionCode);

            // The version name must be set before LoadBackgroundDataAsync runs, because that
            // method both displays it and parses its last dot-separated part as the build number.
            if (PackageManager != null)
                AppSettings.Version = PackageManager.GetPackageInfo(PackageName ?? string.Empty, default(PackageInfoFlags))?.VersionName;

            lblVersion.Visibility = ViewStates.Visible;
            // When AppConfig.License is true, the demonstration notice is hidden.
            lblLicense.Visibility = AppConfig.License ? ViewStates.Gone : ViewStates.Visible;

            await LoadBackgroundDataAsync();
        }

        /// <summary>
        /// Hook that could stop loading before the network phase; it resolves to false, so the load
        /// never aborts here.
        /// </summary>
        private static Task<bool> PlatformInitAbortAsync()
        {
            return Task.FromResult(false);
        }


        /// <summary>
        /// Shows or hides the preloader and the status text together. The scale animation runs only
        /// while they are visible and is cleared when they are hidden.
        /// </summary>
        private void ProgressStatus(bool isVisible)
        {
            pbPreloader.SetVisible(isVisible);
            lblDescription.SetVisible(isVisible, false);

            if (isVisible)
                pbPreloader.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.scale));
            else
                pbPreloader.ClearAnimation();
        }

        /// <summary>
        /// Nothing is closed here. A non-cancelable dialog shows the message, and both of its
        /// buttons rerun LoadBackgroundDataAsync, so the only action is to retry. Exceptions are
        /// swallowed inside the async lambdas because nothing awaits them.
        /// </summary>
        private void ForceClose(string message)
        {
            var dialog = new PopupSimpleDialog(this, "Запуск приложения", message, "Повторить", "", "");
            dialog.OkClick += async () =>
            {
                try
                {
                    await LoadBackgroundDataAsync();
                }
                catch
                {
                }
            };
            dialog.CancelClick += async () =>
            {
                try
                {
                    await LoadBackgroundDataAsync();
                }
                catch
                {
                }
            };
            dialog.SetCancelable(false);
            dialog.Show();
        }

        /// <summary>
        /// Collects the distinct non-empty regions from the locally saved cities and shows them in
        /// a non-cancelable picker. If that list is empty, the retry dialog is shown instead.
        /// </summary>
        private async Task ShowRegionListAsync()
        {
            var cities = await DatabaseHelper.GetCityListAsync();
            var regionList = cities.Where(x => x.Region.IsNotNull())
                .Select(x => x.Region)
                .Distinct()
                .ToList();
            if (regionList.Count == 0)
            {
                ForceClose("Ошибка обновления регионов. Проверьте подключение к интернету");
                return;
            }

            // Picking an item stores the region and re-enters ShowTabHostFormAsync. By then a
            // region exists and _regionSelected is set, so the main screen opens.
            async void OnItemClick(int index)
            {
                try
                {
                    await AppSettings.UpdateRegion(regionList[index]);
                    await ShowTabHostFormAsync();
                }
                catch
                {
                }
            }

            var dialog = new PopupMenuListDialog(this, "Выберите регион", regionList, -1);
            // Unsubscribing first ensures this handler is attached to the dialog only once.
            dialog.OnItemClick -= OnItemClick;
            dialog.OnItemClick += OnItemClick;
            dialog.ShowCancel = false;
            dialog.SetCancelable(false);
            // Posted via RunOnUiThread so the dialog is shown on the UI thread, whichever thread
            // is running this code.
            RunOnUiThread(dialog.Show);
        }


        /// <summary>
        /// Final routing step. It polls every 100 ms until at least two seconds have passed since
        /// SessionStart, which every load attempt resets, so the splash stays visible at least that
        /// long. A load that finished after 0.6 s waits about 1.4 s more.
        /// </summary>
        private async Task ShowTabHostFormAsync()
        {
            while ((DateTime.Now - AppDelegate.SessionStart).TotalSeconds < 2)
                await Task.Delay(100);

            if (AppConfig.External.MetricEventListStartApp)
                Metrics.EventStartApp();

            // With no region stored, the picker is shown and the method returns; the pick handler
            // later calls this method again. _regionSelected is set right after the picker
            // appears, before the user chooses, so that second call skips the forced reselection
            // below.
            if (AppSettings.Region.IsNull())
            {
                await ShowRegionListAsync();
                _regionSelected = true;
                return;
            }

            // When config requires a region choice on every start, the basket is cleared and the
            // region reset before showing the picker; this happens once per activity instance.
            if (!_regionSelected && AppConfig.External.RegionSelectAfterStart)
            {
                await DatabaseHelper.ClearBasketAsync();
                await AppSettings.UpdateRegion(null);
                await ShowRegionListAsync();
                _regionSelected = true;
                return;
            }

            // ClearTop together with SingleTop makes Android reuse a TabHostForm already running
            // in the task rather than stacking a new copy.
            var intent = new Intent(this, typeof(TabHostForm)).AddFlags(
                ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Launch extras are forwarded only when they parse as a push message with both a title
            // and a body; the reload flag is added alongside them.
            if (Intent?.Extras != null)
            {
                var data = MyFirebaseMessagingService.GetMessageExtras(Intent.Extras);
                if (data != null && data.Title.IsNotNull() && data.Body.IsNotNull())
                {
                    intent.PutExtras(Intent.Extras);
                    intent.PutExtra("reload", true);
                }
            }

            StartActivity(intent);
            // Finishing removes the splash from the back stack, so pressing Back on the main
            // screen does not return here.
            Finish();
        }

        /// <summary>
        /// The welcome fade-in replays each time the activity returns to the foreground while the
        /// label is visible.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (lblWelcome.IsVisible())
                lblWelcome.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.fadein));
        }

        /// <summary>
        /// Coming back to a stopped splash, for example after the store link was opened, reruns the
        /// whole load so the config and update checks repeat. Exceptions are swallowed because
        /// nothing awaits this async void override.
        /// </summary>
        protected override async void OnRestart()
        {
            try
            {
                base.OnRestart();
                await LoadBackgroundDataAsync();
            }
            catch
            {
            }
        }

        /// <summary>
        /// One-time migration of stored settings and database content, chosen by the previously
        /// stored version code. A single branch runs per call, selected by comparing the code with
        /// AppConstant thresholds, and a branch returns early when it finds nothing to migrate.
        /// </summary>
        private static async Task CheckDatabaseRebuild(int prevVersionCode)
        {
            // Codes below OrganizationInfoToPref enter this nested branch. Below
            // PrefixAndPhoneRequired the older steps apply. Otherwise, a code at or above
            // BankCardListSaving reloads organization info from the database into settings, and a
            // lower code converts the last saved online card into a BankCard entry.
            if (prevVersionCode < AppConstant.VersionCodeOrganizationInfoToPref)
            {
                if (prevVersionCode < AppConstant.VersionCodePrefixAndPhoneRequired)
                {
                    // Below the encryption threshold, a code of 0 skips everything; other codes
                    // encrypt the stored preferences and, when the database exists, addresses and
                    // history. Between the thresholds, a code at or above HistoryAddStateRequired
                    // only prefixes the stored owner phone, while lower codes fill in history
                    // states.
                    if (prevVersionCode < AppConstant.VersionCodeAddressAndHistoryEncryptUpdateRequired)
                    {
                        switch (prevVersionCode)
                        {
                            case 0:
                                return;
                        }

                        AppSettings.SharedPreferencesBonusAndOwnerEncrypt();
                        if (AppSettings.DbIsInit)
                            await DatabaseHelper.AddressAndHistoryEncryptAsync();
                    }
                    else if (prevVersionCode >= AppConstant.VersionCodeHistoryAddStateRequired)
                        AppSettings.OwnerPhone = "+375" + AppSettings.OwnerPhone;
                    else
                    {
                        // Orders with no Status get one from their data. An order with no info and
                        // no request becomes Fail, one with a request but no info becomes New, and
                        // otherwise state and status come from the server status through the
                        // History helpers. The whole list is saved back afterwards.
                        var history = await DatabaseHelper.GetHistoryListAsync();
                        if (history == null || history.Count == 0)
                            return;
                        foreach (var order in history.Where(t => t.Status.IsNull()))
                            if (order.OrderInfo == null && order.OrderRequest == null)
                            {
                                order.State = ApiDeliveryWorker.State.Fail;
                                order.Status = "Не отправлен";
                            }
                            else if (order.OrderInfo == null)
                            {
                                order.State = ApiDeliveryWorker.State.New;
                                order.Status = "Новый";
                            }
                            else
                            {
                                order.State = History.GetState(order.OrderInfo.Status);
                                order.Status = History.GetStatus(order.State, order.IsSelfService);
                            }

                        await DatabaseHelper.SaveHistoryListAsync(history);
                    }
                }
                else if (prevVersionCode >= AppConstant.VersionCodeBankCardListSaving)
                    AppSettings.OrganizationInfo = await DatabaseHelper.GetOrganizationAsync();
                else if (AppSettings.CardOnlineRebillIdLast.IsNotNull())
                {
                    // The masked PAN keeps only the segment after the first "***" marker, so
                    // "4111***1111" becomes "****1111"; a PAN without the marker is kept
                    // unchanged. The card is then saved with a new id and made the default.
                    var pan = AppSettings.CardOnlinePanLast;
                    var pans = pan.Split("***");
                    if (pans.Length > 1)
                        pan = "****" + pans[1];
                    var bankCard = new BankCard
                    {
                        Id = Guid.NewGuid(),
                        Pan = pan,
                        Type = BankCardTypeEnum.Undefined,
                        OnlinePayType = AppSettings.CardOnlineBankLast,
                        Token = AppSettings.CardOnlineRebillIdLast
                    };
                    AppSettings.SaveBankCard(bankCard);
                    AppSettings.SetBankCardDefault(bankCard.Id);
                }
            }
            else if (prevVersionCode < AppConstant.VersionCodeNomenclatureUpdateRequired)
            {
                // Below VersionCodeStopListSplit the stored stop-list revision is set to 0;
                // otherwise the nomenclature revision is. The loader's IsNeedUpdate checks read
                // these stored revisions.
                if (prevVersionCode < AppConstant.VersionCodeStopListSplit)
                    AppSettings.Update(AppSettings.RevisionClient, RevisionType.StopList, 0);
                else
                    AppSettings.Update(AppSettings.RevisionClient, RevisionType.Nomenclature, 0);
            }
            else if (prevVersionCode < AppConstant.VersionCodeAddressCityCleanRequired)
            {
                // Fills in a CityAlias for each address that lacks one. The alias comes from the
                // city whose name matches the address city ignoring case, or else from the
                // address's own Name. The step stops early when there are no addresses or no
                // cities.
                var addressList = await DatabaseHelper.GetAddressListAsync();
                if (addressList == null || addressList.Count <= 0)
                    return;

                var cityList = await DatabaseHelper.GetCityListAsync();
                if (cityList == null || cityList.Count <= 0)
                    return;

                var isUpdate = false;

                for (var i = 0; i < addressList.Count; i++)
                {
                    if (addressList[i].CityAlias.IsNotNull())
                        continue;

                    isUpdate = true;

                    var city = cityList.FirstOrDefault(c =>
                        c.Name.Equals(addressList[i].City, StringComparison.InvariantCultureIgnoreCase));
                    if (city != null)
                        addressList[i].CityAlias = city.Alias;
                    else
                        addressList[i].CityAlias = addressList[i].Name;

                    // A comment equal to this literal is cleared while the address is being
                    // migrated.
                    if (addressList[i].Comment == "city street 1")
                        addressList[i].Comment = "";
                }

                // The list is written back only if at least one address lacked an alias.
                if (!isUpdate)
                    return;

                await DatabaseHelper.SaveAddressListAsync(addressList);
            }
        }

        /// <summary>
        /// Entry point for every load attempt: first start, retry, restart and a declined update.
        /// It resets SessionStart, refreshes the labels and resets settings if the local database
        /// check fails, then runs the static loader on a thread-pool thread. Each outcome is posted
        /// back with RunOnUiThread because dialogs and activity launches need the UI thread.
        /// </summary>
        private async Task LoadBackgroundDataAsync()
        {
            AppDelegate.SessionStart = DateTime.Now;

            lblVersion.Text = $"Версия {AppSettings.Version}";
            lblLicense.Text = "Не для коммерческого использования. Демонстрационная версия";
            lblDescription.Text = "Загрузка меню";
            lblWelcome.SetHidden(true);
            // The welcome template is formatted with the owner's name and shown only when both
            // exist. The label is hidden first so text from a previous attempt does not linger.
            if (AppSettings.OwnerName.IsNotNull() && AppConfig.External.SplashScreenWelcome.IsNotNull())
            {
                lblWelcome.SetText(AppConfig.External.SplashScreenWelcome.ToFormat(AppSettings.OwnerName));
                lblWelcome.SetVisible(true);
            }

            Util.SetTextFont(lblVersion, lblDescription, lblLicense);
            Util.SetTextFontBold(lblWelcome);
            Util.SetTextColor(AppColor.StartActivityTextVersion, lblVersion);
            Util.SetTextColor(AppColor.StartActivityText, lblDescription, lblLicense, lblWelcome);
            ProgressStatus(true);
            // When the database check fails, DB-dependent settings are reset. Because DbIsInit
            // becomes false, the static loader downloads every data set again, and a token is
            // requested with true passed.
            if (!await DatabaseHelper.CheckDatabaseAsync())
            {
                AppSettings.DbIsInit = false;
                AppSettings.AddressId = Guid.Empty;
                AppSettings.AddressName = null;
                AppSettings.ArchiveIsLoad = false;
                AppSettings.RevisionClient = null;
                await ApiDeliveryWorker.GetTokenAsync(true);
            }

            if (await PlatformInitAbortAsync())
                return;
            await Task.Run(async () =>
            {
                var result = await LoadBackgroundDataAsync(this, _isCheckRecommendedUpdate);
                // Error opens the retry dialog, Update opens the update prompt with IsExtended
                // deciding whether it can be declined, and Start routes onward. The value of
                // _isCheckRecommendedUpdate passed above is false after the user declined an
                // update.
                switch (result.Status)
                {
                    case LoadStatus.Error:
                        RunOnUiThread(() => ForceClose(result.Message!));
                        break;
                    case LoadStatus.Update:
                        RunOnUiThread(() => ShowUpdateNotification(result.Message!, result.IsExtended));
                        break;
                    case LoadStatus.Start:
                        RunOnUiThread(async () =>
                        {
                            try
                            {
                                await ShowTabHostFormAsync();
                            }
                            catch
                            {
                            }
                        });
                        break;
                }
            });
        }

        /// <summary>
        /// Outcome of one load pass: Error leads to the retry dialog, Update to the update prompt,
        /// and Start to ShowTabHostFormAsync.
        /// </summary>
        public enum LoadStatus
        {
            Error,
            Update,
            Start
        }

        /// <summary>
        /// Message is set for Error and Update results. IsExtended is true only for a recommended
        /// update that is not mandatory.
        /// </summary>
        public class LoadResult
        {
            public LoadStatus Status { get; init; }
            public string Message { get; init; }
            public bool IsExtended { get; init; }
        }

        /// <summary>
        /// Static load pipeline. Steps run in a fixed order, and the first failure returns an Error
        /// result with a message, leaving the later steps for the next attempt. A data set is
        /// downloaded when the database was never initialised or its stored revision needs an
        /// update; some are also downloaded when config asks for it.
        /// </summary>
        public static async Task<LoadResult> LoadBackgroundDataAsync(object sender, bool isCheckRecommendedUpdate)
        {
            // Captured before any step runs, so the init-app metric below fires only on the pass
            // that first initialises the database.
            var isDbInit = AppSettings.DbIsInit;
            var isOnline = Util.IsOnline(sender);
            if (!isOnline)
                return new LoadResult { Status = LoadStatus.Error, Message = "Отсутствует доступ к интернету" };

            var result = await DownloadConfigAsync();
            if (!result || AppConfig.External == null)
                return new LoadResult
                    { Status = LoadStatus.Error, Message = "Ошибка настройки приложения. Проверьте подключение к интернету" };

            // A lock flag in server config stops startup and uses the server-provided text as the
            // error message; each retry repeats this check.
            if (AppConfig.External.IsLockAppTask)
                return new LoadResult { Status = LoadStatus.Error, Message = AppConfig.External.LockAppText };

            if (AppSettings.DbIsInit && AppConfig.External.IsDeleteAllPhotoTask)
            {
                DatabaseHelper.DeleteAllPhoto();
                AppSettings.IsRefreshImage = true;
            }

            // The build number is the last dot-separated part of the version name, so "3.2.145"
            // gives 145. A store minimum above it forces an update. A higher recommended minimum
            // gives a declinable, extended update and is checked only while
            // isCheckRecommendedUpdate is true. An undefined store type skips both checks.
            var build = Convert.ToInt32(AppSettings.Version.Substring(AppSettings.Version.LastIndexOf('.') + 1));
            var appStore = Util.GetAppStore(sender);
            if (appStore != AppStoreType.Undefined)
            {
                var buildMin = UtilShared.GetUpdateMinBuild(appStore);
                if (buildMin > build)
                    return new LoadResult
                        { Status = LoadStatus.Update, Message = AppConfig.External.UpdateNotification };
                if (isCheckRecommendedUpdate)
                {
                    var buildMinRecommended = UtilShared.GetUpdateMinBuildRecommended(appStore);
                    if (buildMinRecommended > build)
                        return new LoadResult
                            { Status = LoadStatus.Update, Message = AppConfig.External.UpdateNotification, IsExtended = true };
                }
            }

            // A config task that wipes saved addresses by saving an empty list; it runs only for
            // an existing database.
            if (AppSettings.DbIsInit && AppConfig.External.IsDeleteAllAddressTask)
                await DatabaseHelper.SaveAddressListAsync(new List<Address>());

            // The city list is also fetched whenever no region is stored, so the region picker
            // works from freshly downloaded cities.
            if (!AppSettings.DbIsInit ||
                AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.CityList) ||
                AppSettings.Region.IsNull())
            {
                result = await DownloadCityListAsync();
                if (!result)
                    return new LoadResult
                    {
                        Status = LoadStatus.Error,
                        Message = "Ошибка обновления регионов. Проверьте подключение к интернету"
                    };
            }

            if (!AppSettings.DbIsInit || AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.OrganizationInfo))
            {
                result = await DownloadOrganizationInfoAsync();
                if (!result)
                    return new LoadResult
                    {
                        Status = LoadStatus.Error,
                        Message = "Ошибка обновления данных организации. Проверьте подключение к интернету"
                    };
            }

            if (!AppSettings.DbIsInit || AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.TerminalList))
            {
                result = await DownloadTerminalListAsync();
                if (!result)
                    return new LoadResult
                    {
                        Status = LoadStatus.Error,
                        Message = "Ошибка обновления данных организации. Проверьте подключение к интернету"
                    };
            }

            // Menu data is also refetched when config sets IsUpdateNomenclatureTask; a successful
            // download clears the basket.
            if (!AppSettings.DbIsInit ||
                AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.Nomenclature) ||
                AppConfig.External.IsUpdateNomenclatureTask)
            {
                result = await DownloadNomenclatureAsync();
                if (!result)
                    return new LoadResult
                        { Status = LoadStatus.Error, Message = "Ошибка обновления меню. Проверьте подключение к интернету" };
            }

            if (!AppSettings.DbIsInit || AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.PaymentTypeList) ||
                AppConfig.External.IsUpdatePaymentTypeListTask)
            {
                result = await DownloadPaymentTypeListAsync();
                if (!result)
                    return new LoadResult
                    {
                        Status = LoadStatus.Error,
                        Message = "Ошибка обновления данных организации. Проверьте подключение к интернету"
                    };
            }

            // Marketing actions are fetched only when config enables them; otherwise their
            // revision is not checked at all.
            if (AppConfig.External.MarketingActionAvailable)
            {
                if (!AppSettings.DbIsInit || AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.ActionList))
                {
                    result = await DownloadActionListAsync();
                    if (!result)
                        return new LoadResult
                        {
                            Status = LoadStatus.Error,
                            Message = "Ошибка обновления данных организации. Проверьте подключение к интернету"
                        };
                }
            }

            // The database is marked initialised only here, after every download succeeded. A
            // stored region that matches no saved city is then cleared with an empty string.
            AppSettings.DbIsInit = true;
            AppSettings.StartAppWithoutInternet = false;
            var cityList = await DatabaseHelper.GetCityListAsync();
            if (AppSettings.Region.IsNotNull())
                if (!cityList.Exists(x => x.Region.IsNotNull() && x.Region == AppSettings.Region))
                    await AppSettings.UpdateRegion(string.Empty);

            // Metrics start if any analytics provider is configured: the Firebase flag, a Facebook
            // app id or an AppsFlyer key.
            if (AppConfig.External.FirebaseAnalytics || AppConfig.FacebookAppId.IsNotNull() ||
                AppConfig.External.AppsFlyerDevKey.IsNotNull())
                Metrics.Init(AppDelegate.Sender);

            if (!isDbInit && AppConfig.External.MetricEventListInitApp)
                Metrics.EventInitApp();

            MapsInit();

            // Per-session resets. A required order type goes back to None, rejected free products
            // are cleared when auto-adding is on, and the order comment and promo code start
            // empty.
            if (AppConfig.External.OrderTypeRequired)
                AppSettings.OrderTypeActive = OrderTypeEnum.None;
            if (AppConfig.External.FreeProductAddBasketAuto)
                await DatabaseHelper.ClearRejectFreeProductAsync();

            AppSettings.OrderComment = string.Empty;
            AppSettings.PromoCode = string.Empty;

            return new LoadResult {Status = LoadStatus.Start};
        }

        /// <summary>
        /// Passes the configured map provider's API key to its helper; any other map type does
        /// nothing. An exception is reported through ApiDeliveryWorker.SendError and swallowed so
        /// startup continues.
        /// </summary>
        private static void MapsInit()
        {
            try
            {
                switch (AppConfig.External.MapsType)
                {
                    case MapsTypeEnum.Google:
                        MapHelperGoogle.SetApiKey(AppConfig.External.GoogleMapsApiKey);
                        break;
                    case MapsTypeEnum.Yandex:
                        MapHelperYandex.SetApiKey(AppConfig.External.YandexMapsApiKey);
                        break;
                }
            }
            catch (Exception ex)
            {
                ApiDeliveryWorker.SendError("Не удалось подключить модуль Yandex", "MapsInit", ex.Message);
                //ignore
            }
        }

        /// <summary>
        /// Update prompt. When isRecommended is true, a second button text is passed along with a
        /// cancel handler. For mandatory updates that text is empty and no cancel handler is
        /// attached. The dialog is non-cancelable.
        /// </summary>
        private void ShowUpdateNotification(string message, bool isRecommended)
        {
            var dialog = new PopupSimpleDialog(this, "Обновление", message, "Обновить", isRecommended ? "Не сейчас" : string.Empty, "");
            dialog.OkClick += async () =>
            {
                try
                {
                    // The store link depends on the detected store. If opening it throws, a toast
                    // explains the problem and the prompt is shown again.
                    var link = UtilShared.GetUpdateLink(Util.GetAppStore(this));
                    if (link.IsNotNull())
                        try
                        {
                            await Util.OpenAppByUrlAsync(link, this);
                        }
                        catch
                        {
                            Util.ToastShow(
                                "Не удается обновить приложение. Попробуйте удалить приложение и установить его заново", context: this);
                            ShowUpdateNotification(message, isRecommended);
                        }
                }
                catch
                {
                }
            };
            // Declining turns off the recommended check for this activity and reloads, so the next
            // pass stops only for a mandatory minimum build.
            if (isRecommended)
                dialog.CancelClick += async () =>
                {
                    try
                    {
                        _isCheckRecommendedUpdate = false;
                        await LoadBackgroundDataAsync();
                    }
                    catch
                    {
                    }
                };
            dialog.SetCancelable(false);
            dialog.Show();
        }

        /// <summary>
        /// Returns the cached config when it exists, was updated at most ConfigDownloadGap minutes
        /// ago, and the stored time is not in the future. With a gap of 30 and a last update 12
        /// minutes ago, no request is made. Otherwise the config is downloaded, and if that request
        /// fails the step still succeeds when an older config is present.
        /// </summary>
        private static async Task<bool> DownloadConfigAsync()
        {
            if (AppConfig.External != null &&
                (DateTime.Now - AppSettings.ConfigExternalLastUpdate).TotalMinutes <= AppConfig.External.ConfigDownloadGap &&
                DateTime.Now > AppSettings.ConfigExternalLastUpdate)
                return true;

            var response = await ApiDeliveryWorker.GetConfigAsync();
            if (response != null)
            {
                AppSettings.UpdateConfigExternal(response);
                return true;
            }

            return AppConfig.External != null;
        }

        /// <summary>
        /// Saves the cities, then derives the regions from them. Fails on an empty city list, a
        /// failed save or no city with a region. A stored region missing from the new list is
        /// cleared, and a single region is selected automatically. The stored city is kept when
        /// name and alias still match and it has a region; otherwise the first city becomes
        /// current. The revision is stored last, so any failure leaves the old one.
        /// </summary>
        private static async Task<bool> DownloadCityListAsync()
        {
            var response = await ApiDeliveryWorker.GetCityListAsync();
            if (response?.CityList == null || response.CityList.Count == 0)
                return false;

            var result = await DatabaseHelper.SaveCityListAsync(response.CityList);
            if (!result)
                return false;

            var regionList = response.CityList.Where(x => x.Region.IsNotNull()).Select(x => x.Region).Distinct()
                .ToList();
            if (regionList.Count == 0)
                return false;

            if (AppSettings.Region.IsNotNull())
                if (!regionList.Exists(x => x == AppSettings.Region))
                    await AppSettings.UpdateRegion(string.Empty);

            AppSettings.IsRegionMulti = regionList.Count > 1;
            if (AppSettings.Region.IsNull() && regionList.Count == 1)
                await AppSettings.UpdateRegion(regionList.First());

            City city =
                response.CityList.FirstOrDefault(x => x.Name == AppSettings.CityName && x.Alias == AppSettings.CityAlias);
            if (city?.Region != null)
            {
                await AppSettings.UpdateRegion(city.Region);
                AppSettings.UpdateCity(city.Name, city.Alias);
            }
            else if (response.CityList.Count != 0)
            {
                AppSettings.UpdateCity(response.CityList.First().Name, response.CityList.First().Alias);
            }

            AppSettings.IsCityMulti = response.CityList.Count(x => x.Region.IsNotNull() && x.Region == AppSettings.Region) > 1;
            AppSettings.Update(AppSettings.RevisionClient, RevisionType.CityList, response.Revision);

            return true;
        }

        /// <summary>
        /// Caches organization info and its phone in settings and records the revision; a null
        /// response fails the step.
        /// </summary>
        private static async Task<bool> DownloadOrganizationInfoAsync()
        {
            var response = await ApiDeliveryWorker.GetOrganizationInfoAsync();
            if (response == null)
                return false;

            AppSettings.OrganizationInfo = response.OrganizationInfo;
            AppSettings.OrganizationPhone = response.OrganizationInfo.Phone;
            AppSettings.Update(AppSettings.RevisionClient, RevisionType.OrganizationInfo, response.Revision);
            return true;
        }

        /// <summary>
        /// A response with no terminal list saves an empty list. After the save, the stored region
        /// is passed to UpdateRegion again before the revision is recorded.
        /// </summary>
        private static async Task<bool> DownloadTerminalListAsync()
        {
            var response = await ApiDeliveryWorker.GetTerminalListAsync();
            if (response == null)
                return false;

            var result = await DatabaseHelper.SaveTerminalListAsync(response.TerminalList ?? new List<DeliveryTerminal>());
            if (!result)
                return false;

            if (AppSettings.Region.IsNotNull())
                await AppSettings.UpdateRegion(AppSettings.Region);

            AppSettings.Update(AppSettings.RevisionClient, RevisionType.TerminalList, response.Revision);
            return true;
        }

        /// <summary>
        /// Rejects a response missing any of the three lists, then saves departments, groups and
        /// products in that order. A false save, or any exception (written to the console), fails
        /// the step. On success, images are flagged for refresh and the basket is cleared. If the
        /// active department no longer exists, it is replaced by the first new one, or Guid.Empty
        /// when there is none.
        /// </summary>
        private static async Task<bool> DownloadNomenclatureAsync()
        {
            var response = await ApiDeliveryWorker.GetNomenclatureAsync();
            if (response?.Nomenclature?.DepartmentList == null || response.Nomenclature.GroupList == null
                || response.Nomenclature.ProductList == null)
                return false;
            try
            {
                if (response.Nomenclature.DepartmentList != null &&
                    !await DatabaseHelper.SaveDepartmentListAsync(response.Nomenclature.DepartmentList))
                    return false;
                AppSettings.IsDepartmentMulti = response.Nomenclature.DepartmentList.Count > 1;
                if (response.Nomenclature.GroupList != null && !await DatabaseHelper.SaveGroupListAsync(response.Nomenclature.GroupList))
                    return false;

                if (response.Nomenclature.ProductList != null && !await DatabaseHelper.SaveProductAsync(response.Nomenclature.ProductList))
                    return false;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return false;
            }

            AppSettings.IsRefreshImage = true;
            
            await DatabaseHelper.ClearBasketAsync();
            if (!response.Nomenclature.DepartmentList.Exists(x => x.Id == AppSettings.DepartmentIdActive))
                await AppSettings.UpdateDepartmentAsync(response.Nomenclature.DepartmentList?.FirstOrDefault()?.Id ??
                                                   Guid.Empty);
            AppSettings.Update(AppSettings.RevisionClient, RevisionType.Nomenclature, response.Revision);
            return true;
        }

        /// <summary>
        /// Unlike the other steps, the stored revision comes from the server revision in config,
        /// not from the response. Bonus wallet availability is true only if some payment type is a
        /// bonus wallet.
        /// </summary>
        private static async Task<bool> DownloadPaymentTypeListAsync()
        {
            var response = await ApiDeliveryWorker.GetPaymentTypeListAsync();
            if (response == null)
                return false;
            if (!await DatabaseHelper.SavePaymentTypeListAsync(response.PaymentTypeList))
                return false;
            AppSettings.BonusSystem.IsBonusWalletAvailable =
                response.PaymentTypeList != null && response.PaymentTypeList.Any(x => x.IsBonusWallet);
            AppSettings.Update(AppSettings.RevisionClient, RevisionType.PaymentTypeList,
                AppConfig.External.RevisionServer.PaymentTypeList);
            return true;
        }

        /// <summary>
        /// Saves the marketing actions, flags images for refresh and records the response revision;
        /// a null response or a failed save fails the step.
        /// </summary>
        private static async Task<bool> DownloadActionListAsync()
        {
            var response = await ApiDeliveryWorker.GetActionListAsync();
            if (response == null)
                return false;

            var result = await DatabaseHelper.SaveActionListAsync(response.ActionList);
            if (!result)
                return false;
            AppSettings.IsRefreshImage = true;
            AppSettings.Update(AppSettings.RevisionClient, RevisionType.ActionList, response.Revision);
            return true;
        }
    }
}
