/*
 * Hosts the app's bottom tab bar and drives start-up and background refresh once the main screen
 * is up. OnCreate builds the window chrome and then the tabs from the configured tab list. It
 * subscribes to app-wide events, then either asks to download data or finishes init. Events that
 * arrive while the screen is hidden only set flags, and OnResume replays them. Init runs
 * AppInitStart, then possibly the update or region dialogs, then AppInitFinishAsync. That last
 * step starts LoadBackgroundData, which refreshes lists, profile, push token and images, reporting
 * new images back through a Progress callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Newtonsoft.Json;
using DeliveryMobile.Dialogs;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Threading.Tasks;
using Android.Util;
using Android.Net;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using Com.Android.Installreferrer.Api;
using DeliveryMobile.Dialogs.PopupWait;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    [Activity(Label = "Главный экран", Exported = false, Name = "com.melvanor.dm.ixtatro.TabHostForm",
        LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [IntentFilter(new[] {"GroupListForm"}, Categories=new[] {Android.Content.Intent.CategoryDefault})]
    [System.Obsolete]
    public class TabHostForm : TabActivity, IInstallReferrerStateListener
    {
        // Process-wide holder for system bar heights, so other screens can read the insets this
        // activity measured without measuring them again.
        public class WindowsInsetsInfo
        {
            /// <summary>
            /// Created lazily on first access to Instance and then shared by every caller for the
            /// life of the process.
            /// </summary>
            private static WindowsInsetsInfo _instance;
            public static WindowsInsetsInfo Instance => _instance ?? (_instance = new WindowsInsetsInfo());

            /// <summary>
            /// In pixels; set from the dimension resource in OnCreate and overwritten whenever the
            /// insets listener reports a positive status bar height.
            /// </summary>
            public int StatusBarHeight { get; set; } = 0;
            public int NavigationBarHeight { get; set; } = 0;
        }

        // Spacer view sized to the status bar height; its background colour is what
        // SetStatusBarColor changes, because the window's own bar is transparent.
        private View vStatusBar;
        private View vNavigationBar;
        // Computed once in OnCreate and used to pick dark or light status bar text when the bar is
        // made transparent over the menu wallpaper.
        private bool _listViewBgIsLight;

        // Request codes passed to the restored order screens and matched again in
        // OnActivityResult.
        private const int RequestCodeOrderSendNew = 3;
        private const int RequestCodeOnlinePay = 4;

        private Android.Content.Res.Resources AppResources => Resources ?? throw new InvalidOperationException();
        private DisplayMetrics AppDisplayMetrics => AppResources.DisplayMetrics ?? throw new InvalidOperationException();

        private TabHost _host;
        // True when the activity was started from a push with the "reload" extra, so the push is
        // shown after saved-state restore instead of bouncing to StartForm.
        private bool _pushForm = false;
        // Push payload parsed from the launch intent in OnCreate; used by
        // RestoreSavedStateIfNeeded together with _pushForm.
        private Message _message;
        // Bottom spacer height in pixels; the insets listener only lets it grow, so a smaller
        // later inset never shrinks the spacer.
        private int _heightNavbar = 0;
        // Set by the first back press and cleared by RunTimerCloseApp after two seconds; while it
        // is true the next back press really exits.
        private bool _isCloseable = false;
        // Token source for the double-back timer; created on first use and cancelled and disposed
        // in OnDestroy.
        private CancellationTokenSource _timerCloseApp;

        // Request code for the runtime notification permission request, checked in
        // OnRequestPermissionsResult.
        private const int RequestPostNotificationsId = 1000;

        // The catch-all keeps an exception in this async void override from reaching the
        // framework, where it would terminate the process.
        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                await OnResumeFormAsync();
            }
            catch { }
        }

        // Marks the form hidden, so app events arriving from now on are recorded as pending flags
        // instead of touching the UI.
        protected override void OnPause()
        {
            base.OnPause();
            OnStopForm();
        }

        // The timer is cancelled before unsubscribing, so a pending delay ends through its catch
        // branch and does not touch this instance.
        protected override void OnDestroy()
        {
            if (_timerCloseApp != null)
            {
                _timerCloseApp.Cancel();
                _timerCloseApp.Dispose();
                _timerCloseApp = null;
            }

            // Removes this instance's handlers from the app-wide event source, so a destroyed
            // activity is no longer called back.
            UnSubscribeEvent();
            base.OnDestroy();
        }

        // Handles results of the restored order screens; only the two request codes below are
        // acted on, and any other code falls through untouched.
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                case RequestCodeOnlinePay:
                    {
                        // Both branches read extras, so a missing result intent is ignored rather
                        // than dereferenced.
                        if (data == null)
                            return;

                        if (resultCode == Result.Ok)
                        {
                            // On success the online pay screen returns the order request as JSON
                            // under "paramOrderRequest"; a null or missing value deserializes to
                            // null and nothing is restored.
                            var needToOrderInfo = JsonConvert.DeserializeObject<OrderRequest>(data.GetStringExtra("paramOrderRequest") ?? string.Empty);
                            if (needToOrderInfo != null)
                            {
                                OrderSendNewForm.Restore(this, RequestCodeOrderSendNew, needToOrderInfo);
                            }
                        }
                        else
                        {
                            // A failed or cancelled payment shows the returned message; the
                            // "paramIsCall" flag is passed to the popup with a default of false.
                            Util.ShowPopupDialog(this, "Оплата заказа", data.GetStringExtra("paramMessage"), data.GetBooleanExtra("paramIsCall", false));
                        }
                        break;
                    }
                // Only a cancelled order send shows the returned message; an OK result is not
                // acted on here.
                case RequestCodeOrderSendNew:
                    if (data == null)
                        return;

                    if (resultCode == Result.Canceled)
                        Util.ShowPopupDialog(this, "Отправка заказа", data.GetStringExtra("paramMessage"), data.GetBooleanExtra("paramIsCall", false));
                    break;
            }
        }

        // Sets up window chrome, tabs and event subscriptions, then either asks to download data
        // or finishes init and restores saved state. It is async void, so the awaited init finish
        // runs after the framework considers creation complete.
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A launch carrying a push with both title and body is treated as a push launch.
            if (Intent?.Extras != null)
            {
                _message = MyFirebaseMessagingService.GetMessageExtras(Intent.Extras);
                if (_message != null && _message.Title.IsNotNull() && _message.Body.IsNotNull())
                {
                    // Without "reload" the push is routed through StartForm, which gets the same
                    // extras and ClearTop|SingleTop. It presumably comes back with "reload" set,
                    // and then the else branch keeps the message for later.
                    if (Intent.GetBooleanExtra("reload", false) == false)
                    {
                        Finish();
                        StartActivity(new Intent(this, typeof(StartForm)).AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop).PutExtras(Intent.Extras));
                        return;
                    }
                    else
                    {
                        _pushForm = true;
                    }
                }
            }

            if (Window == null)
            {
                throw new Exception();
            }

            // Captured once per activity instance; later checks such as crash restore and the
            // welcome text read this snapshot rather than AppConfig.External.
            _configExternal = AppConfig.External;

            SetContentView(Resource.Layout.TabForm);
            // Light navigation bar icons are requested only on API 27+, only when the bottom panel
            // colour is light and only if the tab bar colour is also light. Otherwise the existing
            // flags are written back unchanged.
            if (OperatingSystem.IsAndroidVersionAtLeast(27, 0, 0, 0) && AppColor.ListItemBottomPanelBG.IsLight())
            {
                var systemUiVisibility = (int) Window.DecorView.SystemUiVisibility;
                if (Util.GetTabBarBgColor().IsLight())
                {
                    systemUiVisibility |= (int) SystemUiFlags.LightNavigationBar;
                }

                Window.DecorView.SystemUiVisibility = (StatusBarVisibility) systemUiVisibility;
            }

            // With LayoutNoLimits and transparent system bars, content draws behind both bars; the
            // vStatusBar and vNavigationBar spacers then supply the visible bar colours.
            Window.AddFlags(WindowManagerFlags.LayoutNoLimits);
            Window.SetStatusBarColor(Color.Transparent);
            Window.SetNavigationBarColor(Color.Transparent);
            // Opens a connection to the install referrer service with this activity as the state
            // listener.
            GetInstallReferrer();
            // Runs before the status bar height is stored below, so it reads whatever height
            // WindowsInsetsInfo holds at this moment.
            _listViewBgIsLight = ListViewBgIsLight();

            // TabHost and the spacers are required parts of the TabForm layout; a missing view
            // throws at once instead of failing later.
            _host = (TabHost) FindViewById(Android.Resource.Id.TabHost) ?? throw new NullReferenceException();

            // Initial heights come from the platform dimension resources; the insets listener
            // below replaces them with real values once insets are dispatched.
            WindowsInsetsInfo.Instance.StatusBarHeight = GetStatusBarHeight();
            WindowsInsetsInfo.Instance.NavigationBarHeight = GetNavigationBarHeight();

            vStatusBar = FindViewById<View>(Resource.Id.vStatusBar) ?? throw new NullReferenceException();
            vStatusBar.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, WindowsInsetsInfo.Instance.StatusBarHeight);
            vStatusBar.RequestLayout();

            vNavigationBar = FindViewById<View>(Resource.Id.vNavigationBar) ?? throw new NullReferenceException();
            // Starts at zero height because _heightNavbar is zero here; the insets listener grows
            // it once a usable bottom inset is known.
            vNavigationBar.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, _heightNavbar);
            vNavigationBar.RequestLayout();
            vNavigationBar.SetBackgroundColor(Util.GetTabBarBgColor());

            // The listener re-measures on every insets dispatch. Status bar changes resize the top
            // spacer only when the height differs, which avoids needless layout passes.
            ViewCompat.SetOnApplyWindowInsetsListener(Window.DecorView, new Listeners.SystemWindowInsetsListener(delegate (WindowInsetsCompat compat)
            {
                // Passing compat makes GetStatusBarHeight read the StatusBars top inset; when
                // compat is null it falls back to the dimension resource.
                int tmpStatusBarHeight = GetStatusBarHeight(compat);
                if (tmpStatusBarHeight > 0)
                {
                    if (tmpStatusBarHeight != (vStatusBar.LayoutParameters?.Height ?? 0))
                    {
                        vStatusBar.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, tmpStatusBarHeight);
                        vStatusBar.RequestLayout();
                        WindowsInsetsInfo.Instance.StatusBarHeight = tmpStatusBarHeight;
                    }
                }

                // Every step below needs real insets, so a null compat stops here after the status
                // bar check.
                if (compat == null)
                {
                    return;
                }
                    
                // The shared navigation bar height is updated on every dispatch, even while the
                // keyboard is open, unlike the spacer below.
                WindowsInsetsInfo.Instance.NavigationBarHeight = compat.GetInsets(WindowInsetsCompat.Type.NavigationBars())?.Bottom ?? 0;

                // While the IME is visible the bottom inset can reflect the keyboard, so the
                // spacer is not touched.
                if (compat.IsVisible(WindowInsetsCompat.Type.Ime()))
                {
                    return;
                }

                // On API level R or lower the spacer stays at zero unless Build.Manufacturer
                // matches the one string compared here, case-insensitively. On newer levels it
                // takes the NavigationBars bottom inset. For example, a bottom inset of 48 on API
                // 33 gives 48.
                int tmpHeightNavbar = (Build.VERSION.SdkInt <= BuildVersionCodes.R) && !string.Equals(Build.Manufacturer, "samsung", StringComparison.OrdinalIgnoreCase) ? 0: compat.GetInsets(WindowInsetsCompat.Type.NavigationBars())?.Bottom ?? 0;

                // The spacer only grows: with _heightNavbar at 48, a later inset of 0 or 48
                // returns here and 63 would replace it.
                if (tmpHeightNavbar <= _heightNavbar)
                {
                    return;
                }

                _heightNavbar = tmpHeightNavbar;
                vNavigationBar.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, _heightNavbar);
                vNavigationBar.RequestLayout();
            }));

            // LocalActivityManager is required by TabHost.Setup before tabs whose content is an
            // activity intent can be added.
            _host.Setup(LocalActivityManager);
            // Removing before adding keeps exactly one HostTabChanged subscription even if this
            // code runs more than once on the same host.
            _host.TabChanged -= HostTabChanged;
            _host.TabChanged += HostTabChanged;
            _host.TabWidget?.SetBackgroundColor(Util.GetTabBarBgColor());
            UpdateTabList();

            // Set before subscribing so that the basket badge is treated as pending.
            _isUpdateBasketCount = true;
            SubscribeEvent();

            // Before the local database exists the user is asked to download data, and init
            // continues through the AppInitStart event. Otherwise init finishes immediately, the
            // badge is set and any interrupted order flow or pending push is resumed.
            if (!AppSettings.DbIsInit)
            {
                ShowDownloadNotification(this);
            }
            else
            {
                await AppInitFinishAsync();
                UpdateBasketCount();
                RestoreSavedStateIfNeeded();
            }
        }

        // With insets, returns the StatusBars top inset, or 0 if unavailable; without them, reads
        // the system "status_bar_height" dimension and returns 0 when the resource is missing.
        private int GetStatusBarHeight(WindowInsetsCompat insets = null)
        {
            if (insets != null)
            {
                return insets.GetInsets(WindowInsetsCompat.Type.StatusBars())?.Top ?? 0;
            }

            var result = 0;
            var resourceId = ApplicationContext?.Resources?.GetIdentifier("status_bar_height", "dimen", "android") ?? 0;
            if (resourceId > 0)
            {
                result = ApplicationContext?.Resources?.GetDimensionPixelSize(resourceId) ?? 0;
            }

            return result;
        }

        // Same pattern as GetStatusBarHeight, but with insets it reads the SystemBars bottom
        // inset; without them it reads the system "navigation_bar_height" dimension.
        private int GetNavigationBarHeight(WindowInsetsCompat insets = null)
        {
            if (insets != null)
            {
                return insets.GetInsets(WindowInsetsCompat.Type.SystemBars())?.Bottom ?? 0;
            }

            var result = 0;
            var resourceId = ApplicationContext?.Resources?.GetIdentifier("navigation_bar_height", "dimen", "android") ?? 0;
            if (resourceId > 0)
            {
                result = ApplicationContext?.Resources?.GetDimensionPixelSize(resourceId) ?? 0;
            }

            return result;
        }

        // An explicit textIsDark overrides the colour test; otherwise dark text is chosen when the
        // colour is light. LightStatusBar requests dark status bar icons and is set or cleared
        // accordingly; LayoutStable is set in both branches.
        private void SetStatusBarColorCall(Color color, bool? textIsDark = null)
        {
            if (Window == null)
            {
                return;
            }

            if ((textIsDark != null && textIsDark.Value) || (textIsDark == null && color.IsLight()))
            {
                int flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LayoutStable | (int)SystemUiFlags.LightStatusBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }
            else
            {
                int flags = (int)Window.DecorView.SystemUiVisibility;
                flags &= ~(int)SystemUiFlags.LightStatusBar;
                flags |= (int)SystemUiFlags.LayoutStable;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }
        }

        // The icon contrast is updated before the colour comparison, so a call with an unchanged
        // colour can still flip text darkness. The colour itself is applied to the vStatusBar
        // spacer, optionally animated over 500 ms.
        public void SetStatusBarColor(Color color, bool animation = false, bool? textIsDark = null)
        {
            SetStatusBarColorCall(color, textIsDark);
            // A background that is not a ColorDrawable, or is null, counts as transparent for this
            // comparison.
            if ((((ColorDrawable) vStatusBar.Background)?.Color ?? Color.Transparent) == color)
            {
                return;
            }
            
            if (animation)
            {
                vStatusBar.SetBackgroundColorWithAnimation(color, 500);
            }
            else
            {
                vStatusBar.SetBackgroundColor(color);
            }
        }

        // Resumes an order flow saved before the app was killed, or otherwise opens a pending
        // push. Online pay state is checked first, and the first match returns, so at most one
        // screen is opened.
        private void RestoreSavedStateIfNeeded()
        {
            // Crash restore applies only when orders are sent asynchronously and
            // OrderSendCrashRestore is enabled in the captured config.
            if (_configExternal.SendOrderAsync)
            {
                if (_configExternal.OrderSendCrashRestore && AppSettings.OnlinePaySavedState?.OrderRequest is { } orderRequestOnlinePaySetting)
                {
                    OnlinePayForm.Restore(this, RequestCodeOnlinePay, orderRequestOnlinePaySetting);
                    return;
                }
                else if (_configExternal.OrderSendCrashRestore && AppSettings.OrderSendSavedState?.OrderRequest is { } orderRequestOrderSendSetting)
                {
                    OrderSendNewForm.Restore(this, RequestCodeOrderSendNew, orderRequestOrderSendSetting);
                    return;
                }
            }

            // Reached only when nothing was restored; _pushForm is set only for push launches
            // carrying the "reload" extra.
            if (_pushForm && _message != null)
            {
                PushActivity(_message);
            }
        }

        // Recolours every tab indicator so only the current tab looks selected; it is called with
        // a null event argument from code that changes tabs directly.
        private void HostTabChanged(object sender, global::Android.Widget.TabHost.TabChangeEventArgs e)
        {
            if (_host?.TabWidget == null)
            {
                return;
            }

            for (int i = 0; i < _host.TabWidget.TabCount; i++)
            {
                TabIndicatorSelect(_host.TabWidget.GetChildAt(i), i == _host.CurrentTab);
            }
        }

        // Picks the status bar style for the current tab. A prevIndex equal to the current tab
        // means nothing changed, and the default of -1 never matches, so a call without an
        // argument always applies the style.
        private void SetStatusBarBackground(int prevIndex = -1)
        {
            if (_host == null || _host.TabWidget == null || prevIndex == _host.CurrentTab)
            {
                return;
            }

            var statusBarColor = AppColor.StatusBarBG;
            bool? statusBarTextIsDark = null;

            // The indicator identity holds the tab's activity type name set in
            // GetTabIndicatorView, so it doubles as the LocalActivityManager id.
            string identity = _host.TabWidget.GetChildAt(_host.CurrentTab).GetIdentity();
            // Only the profile tab showing MenuForm with the bonus system active gets a
            // transparent bar over the wallpaper; text darkness then follows the wallpaper check
            // done in OnCreate.
            if (identity == "MenuActivityGroup" && AppSettings.BonusSystem.IsActive)
            {
                var menuActivityGroup = LocalActivityManager?.GetActivity(identity) as MenuActivityGroup;
                if (menuActivityGroup?.GetCurrentActivityType() == typeof(MenuForm))
                {
                    statusBarColor = Color.Transparent;
                    statusBarTextIsDark = _listViewBgIsLight;
                }
            }

            SetStatusBarColor(statusBarColor, animation: false, textIsDark: statusBarTextIsDark);
        }

        // Decides whether status bar text drawn over the list background should be dark. With a
        // transparent list background it samples the menu wallpaper preview; otherwise it tests
        // the list colour.
        private bool ListViewBgIsLight()
        {
            // A missing bitmap or a failed area check counts as light, which leads to dark status
            // bar text.
            if (AppColor.ListViewBG.IsTransparent())
            {
                var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.menu_wallpaper_preview);
                if (bitmap == null)
                    return true;

                // The sampled strip spans the full screen width and the stored status bar height,
                // starting at the top-left corner.
                var height = WindowsInsetsInfo.Instance.StatusBarHeight;
                try
                {
                    var result = bitmap.IsDarkArea(new Rect(0, 0, AppDisplayMetrics.WidthPixels, height));
                    // The result is inverted, so a strip that IsDarkArea reports as not dark is
                    // treated as light.
                    return result == false ? true : false;
                }
                catch
                {
                    return true;
                }
            }

            return AppColor.ListViewBG.IsLight();
        }

        // Re-evaluates the status bar style after an auth change, because the transparent profile
        // style depends on the bonus system being active.
        private async Task UpdateAuthUiAsync()
        {
            SetStatusBarBackground();
            await Task.CompletedTask;
        }

        // A tap on another tab switches to it and restyles the bar and indicators; a tap on the
        // current tab instead closes the child screens inside that tab's group.
        private void TabIndicatorClick(object sender, EventArgs e)
        {
            Util.VibrateLight(this);
            var tag = (sender as View).GetIdentity();
            var pos = _host.GetTabIndexByTag(tag);
            if (pos == -1)
            {
                return;
            }

            // The previous index is captured before switching, so SetStatusBarBackground can skip
            // the work when the tab did not really change.
            if (_host.CurrentTab != pos)
            {
                var prevIndex = _host.CurrentTab;
                _host.CurrentTab = pos;
                SetStatusBarBackground(prevIndex);
                HostTabChanged(sender, null);
            }
            else
            {
                FinishAllActivityByTabs(tag);
            }
        }

        // Rebuilds all tabs from AppConfig.External.TabList in list order. Unknown tags are
        // skipped, and each tab's tag and indicator identity is its activity type name.
        private void UpdateTabList()
        {
            if (_host?.TabWidget == null)
            {
                return;
            }

            // All existing tabs are dropped first, so repeated calls from AppInitFinishAsync do
            // not duplicate tabs.
            _host.ClearAllTabs();

            // Each case below repeats the same steps and differs only in activity type, title and
            // icon. "about" and "aboutweb" share a title and icon but open different activities.
            foreach (string tag in AppConfig.External.TabList)
            {
                Type type;
                switch (tag)
                {
                    case "loyality":
                        type = typeof(LoyaltyForm);
                        {
                            var tabSpec = _host.NewTabSpec(type.Name);
                            tabSpec.SetIndicator(GetTabIndicatorView(_host.Context, type.Name, "Домой", Resource.Drawable.tab_host_ic_loyalty_home_selector));
                            tabSpec.SetContent(new Intent().SetClass(this, type));
                            _host.AddTab(tabSpec);
                            // The indicator just added is the last child of the tab widget; it
                            // gets a ScaleTouchListener, whose OnClick goes to TabIndicatorClick.
                            var indActive = _host.TabWidget.GetChildAt(_host.TabWidget.TabCount - 1);
                            if (indActive != null)
                            {
                                var listener = new Listeners.ScaleTouchListener(indActive, 90);
                                listener.OnClick -= TabIndicatorClick;
                                listener.OnClick += TabIndicatorClick;
                                indActive.SetOnTouchListener(listener);
                            }
                        }
                        break;
                    case "menu":
                        type = typeof(GroupListActivityGroup);
                        {
                            var tabSpec = _host.NewTabSpec(type.Name);
                            tabSpec.SetIndicator(GetTabIndicatorView(_host.Context, type.Name, "Меню", Resource.Drawable.tab_host_ic_menu_selector));
                            tabSpec.SetContent(new Intent().SetClass(this, type));
                            _host.AddTab(tabSpec);
                            var indActive = _host.TabWidget.GetChildAt(_host.TabWidget.TabCount - 1);
                            if (indActive != null)
                            {
                                var listener = new Listeners.ScaleTouchListener(indActive, 90);
                                listener.OnClick -= TabIndicatorClick;
                                listener.OnClick += TabIndicatorClick;
                                indActive.SetOnTouchListener(listener);
                            }
                        }
                        break;
                    case "profile":
                        type = typeof(MenuActivityGroup);
                        {
                            var tabSpec = _host.NewTabSpec(type.Name);
                            tabSpec.SetIndicator(GetTabIndicatorView(_host.Context, type.Name, "Профиль", Resource.Drawable.tab_host_ic_profile_selector));
                            tabSpec.SetContent(new Intent().SetClass(this, type));
                            _host.AddTab(tabSpec);
                            var indActive = _host.TabWidget.GetChildAt(_host.TabWidget.TabCount - 1);
                            if (indActive != null)
                            {
                                var listener = new Listeners.ScaleTouchListener(indActive, 90);
                                listener.OnClick -= TabIndicatorClick;
                                listener.OnClick += TabIndicatorClick;
                                indActive.SetOnTouchListener(listener);
                            }
                        }
                        break;
                    case "basket":
                        type = typeof(BasketForm);
                        {
                            var tabSpec = _host.NewTabSpec(type.Name);
                            tabSpec.SetIndicator(GetTabIndicatorView(_host.Context, type.Name, "Корзина", Resource.Drawable.tab_host_ic_order_selector));
                            tabSpec.SetContent(new Intent().SetClass(this, type));
                            _host.AddTab(tabSpec);
                            var indActive = _host.TabWidget.GetChildAt(_host.TabWidget.TabCount - 1);
                            if (indActive != null)
                            {
                                var listener = new Listeners.ScaleTouchListener(indActive, 90);
                                listener.OnClick -= TabIndicatorClick;
                                listener.OnClick += TabIndicatorClick;
                                indActive.SetOnTouchListener(listener);
                            }
                        }
                        break;
                    case "about":
                        type = typeof(AboutActivityGroup);
                        {
                            var tabSpec = _host.NewTabSpec(type.Name);
                            tabSpec.SetIndicator(GetTabIndicatorView(_host.Context, type.Name, "Контакты", Resource.Drawable.tab_host_ic_about_selector));
                            tabSpec.SetContent(new Intent().SetClass(this, type));
                            _host.AddTab(tabSpec);
                            var indActive = _host.TabWidget.GetChildAt(_host.TabWidget.TabCount - 1);
                            if (indActive != null)
                            {
                                var listener = new Listeners.ScaleTouchListener(indActive, 90);
                                listener.OnClick -= TabIndicatorClick;
                                listener.OnClick += TabIndicatorClick;
                                indActive.SetOnTouchListener(listener);
                            }
                        }
                        break;
                    case "aboutweb":
                        type = typeof(AboutWebForm);
                        {
                            var tabSpec = _host.NewTabSpec(type.Name);
                            tabSpec.SetIndicator(GetTabIndicatorView(_host.Context, type.Name, "Контакты", Resource.Drawable.tab_host_ic_about_selector));
                            tabSpec.SetContent(new Intent().SetClass(this, type));
                            _host.AddTab(tabSpec);
                            var indActive = _host.TabWidget.GetChildAt(_host.TabWidget.TabCount - 1);
                            if (indActive != null)
                            {
                                var listener = new Listeners.ScaleTouchListener(indActive, 90);
                                listener.OnClick -= TabIndicatorClick;
                                listener.OnClick += TabIndicatorClick;
                                indActive.SetOnTouchListener(listener);
                            }
                        }
                        break;
                }
            }

            // The first tab is selected by the identity of the first indicator, then indicators
            // and the status bar are refreshed to match.
            _host.SetCurrentTabByTag(_host.TabWidget.GetChildAt(0).GetIdentity());
            HostTabChanged(_host, null);
            SetStatusBarBackground();
        }

        // Shows a start-up error dialog with the given message and only a retry button label.
        private void ForceClose(string message = "")
        {
            new PopupSimpleDialog(
                this,
                "Запуск приложения",
                message,
                "",
                "Повторить",
                ""
            ).Show();
        }

        private void ShowWelcomeUserAgreementAddTask()
        {
            ShowWelcomeUserAgreement();
        }

        // The agreement text is shown with a single accept button. Accepting stores the exact
        // text, so a later change to the configured text shows the dialog again.
        private void ShowWelcomeUserAgreement()
        {
            var dialog = new PopupUserAgreementDialog(
                this,
                "Соглашение",
                AppConfig.External.WelcomeUserAgreement,
                "Согласен"
            );

            dialog.OnAccept += () =>
            {
                AppSettings.UserAgreement = AppConfig.External.WelcomeUserAgreement;
            };

            dialog.Show();
        }

        // isRecommended adds a "Не сейчас" option; otherwise the third button label is empty.
        private void ShowUpdateNotification(string message, bool isRecommended)
        {
            var dialog = new PopupSimpleDialog(
                this,
                "Обновление",
                message,
                isRecommended ? "Обновить" : "Обновить",
                "",
                isRecommended ? "Не сейчас" : ""
            );
            // Handlers are removed before being added so each fires once per click.
            dialog.OtherClick -= DialogOtherClick;
            dialog.OtherClick += DialogOtherClick;
            dialog.OkClick -= DialogOkClick;
            dialog.OkClick += DialogOkClick;
            dialog.Show();

            // Declining a recommended update turns off the recommended check for this activity and
            // restarts init, so the next AppInitStart does not offer it again.
            void DialogOtherClick()
            {
                _isCheckRecommendedUpdate = false;
                AppDelegate.Sender?.RaiseEventAppInitStart();
            }

            // Opens the store link for the detected app store; with no link nothing happens. If
            // the store cannot be opened, a toast is shown, and init then continues.
            void DialogOkClick()
            {
                var updateLink = UtilShared.GetUpdateLink(Util.GetAppStore(this));
                if (updateLink.IsNull())
                {
                    return;
                }

                try
                {
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(updateLink)));
                }
                catch
                {
                    Util.ToastShow("Не удается обновить приложение. Попробуйте удалить приложение и установить его заново", ToastLength.Short, this);
                }

                AppDelegate.Sender?.RaiseEventAppInitFinish();
            }
        }

        // Offers the distinct regions from the stored city list. An empty or missing list means
        // region data failed to load, and the start-up error dialog is shown instead.
        async Task ShowRegionListAsync()
        {
            // Regions are de-duplicated, so several cities in one region yield one entry.
            List<string> regionList = (await DatabaseHelper.GetCityListAsync())?.Select(x => x.Region).Distinct().ToList();
            if (regionList == null || regionList.Count == 0)
            {
                ForceClose("Ошибка обновления регионов. Проверьте подключение к интернету");
                return;
            }

            // An initial selection of -1 leaves no item pre-selected; ShowCancel is off, so a
            // region has to be picked.
            var dialogRegionList = new PopupMenuListDialog(this, "Выберите регион", regionList, -1) { ShowCancel = false };
            dialogRegionList.OnItemClick += async index => await OnRegionSelectedAsync(index);

            // Can be called from the background task in AppInitStart, so the dialog is shown on
            // the UI thread.
            this.RunOnUiThread(dialogRegionList.Show);
            return;

            // Picking the current region does nothing. A first pick, or a change with an empty
            // basket, updates the region right away; a change with items in a basket tab asks for
            // confirmation first.
            async Task OnRegionSelectedAsync(int index)
            {
                if (regionList[index] == AppSettings.Region)
                {
                    return;
                }

                if (AppSettings.Region.IsNotNull())
                {
                    // The confirmation text says changing the region clears the basket, so it is
                    // asked only when a basket tab is configured and holds items.
                    if (AppConfig.External.TabList.Any(x => x == "basket") && AppSettings.BasketCount > 0)
                    {
                        var alert = new PopupSimpleDialog(this, "Выберите регион", "При смене региона корзина будет очищена. Вы хотите продолжить?", "OK", "Отмена", "");
                        alert.OkClick += async () =>
                        {
                            await AppSettings.UpdateRegion(regionList[index]);
                            AppDelegate.Sender?.RaiseEventAppInitFinish();
                            AppDelegate.Sender?.RaiseEventRegionChanged();
                        };
                        RunOnUiThread(() => { alert.Show(); });
                        return;
                    }
                }

                // After the region is stored, AppInitFinish re-runs init with the new region, and
                // RegionChanged lets other screens reload.
                await AppSettings.UpdateRegion(regionList[index]);
                AppDelegate.Sender?.RaiseEventAppInitFinish();
                AppDelegate.Sender?.RaiseEventRegionChanged();
            }
        }

        // Builds one tab indicator. The tag is stored as the view identity, which is how tabs are
        // later found by type name, and the badge starts hidden until UpdateBasketBadge shows it.
        private View GetTabIndicatorView(Context context, string tag, string title, int icon)
        {
            var view = LayoutInflater.From(context)?.Inflate(Resource.Layout.TabIndicator, null) ?? throw new NullReferenceException();
            view.SetIdentity(tag);
            var imageView = (ImageView) view.FindViewById(Resource.Id.imgIcon) ?? throw new NullReferenceException();
            imageView.SetImageResource(icon);
            var textView = (TextView) view.FindViewById(Resource.Id.txtTitle) ?? throw new NullReferenceException();
            textView.Text = title;
            Util.SetTextFontBold(textView);
            var textViewBadge = (TextView) view.FindViewById(Resource.Id.text_view_badge) ?? throw new NullReferenceException();
            textViewBadge.Visibility = ViewStates.Gone;
            return view;
        }

        // Views without the icon or title child are left untouched.
        private void TabIndicatorSelect(View view, bool isSelected)
        {
            if (view.FindViewById(Resource.Id.imgIcon) is not ImageView imageView || view.FindViewById(Resource.Id.txtTitle) is not TextView textView)
            {
                return;
            }

            if (isSelected)
            {
                // A transparent TabBarItemSelect means not configured, so the button background
                // colour is used instead.
                Color selectColor = AppColor.TabBarItemSelect.IsTransparent() ? AppColor.ButtonSelectBG : AppColor.TabBarItemSelect;
                imageView.SetColorFilter(selectColor);
                imageView.Alpha = 1f;
                textView.SetTextColor(selectColor);
                textView.Alpha = 1f;
            }
            else
            {
                // Unselected indicators fall back from TabBarItem to the bottom panel text colour
                // to the list text colour, taking the first that is not transparent, and are drawn
                // at 40% opacity.
                Color normalColor = AppColor.TabBarItem.IsTransparent()
                    ? (AppColor.ListViewBottomPanelText.IsTransparent() ? AppColor.FormTextListView: AppColor.ListViewBottomPanelText)
                    : AppColor.TabBarItem;
                imageView.SetColorFilter(normalColor);
                imageView.Alpha = 0.4f;
                textView.SetTextColor(normalColor);
                textView.Alpha = 0.4f;
            }
        }

        // Closes child screens in tab groups. A null tag resets every group, and a group's type
        // name resets only that group; the menu group is also scrolled to the top.
        public void FinishAllActivityByTabs(string tag = null)
        {
            if (tag == null || tag == "GroupListActivityGroup")
            {
                //Из группы меню
                if (LocalActivityManager?.GetActivity("GroupListActivityGroup") is GroupListActivityGroup groupListActivityGroup)
                {
                    groupListActivityGroup.CloseAllChildActivity(false);
                    groupListActivityGroup.GroupListScrollToTop();
                }
            }

            if (tag == null || tag == "MenuActivityGroup")
            {
                if (LocalActivityManager?.GetActivity("MenuActivityGroup") is MenuActivityGroup menuActivityGroup)
                {
                    menuActivityGroup.CloseAllChildActivity(false);
                }
            }

            if (tag == null || tag == "AboutActivityGroup")
            {
                if (LocalActivityManager?.GetActivity("AboutActivityGroup") is AboutActivityGroup aboutActivityGroup)
                {
                    aboutActivityGroup.CloseAllChildActivity(false);
                }
            }
        }

        // Reads the stored basket count and shows it on the basket tab badge.
        private void UpdateBasketCount()
        {
            int basketCount = AppSettings.BasketCount;
            UpdateBasketBadge(basketCount);
        }

        // Finds the indicator whose identity is "BasketForm". With no basket tab, or no badge
        // view, nothing happens.
        private void UpdateBasketBadge(int count)
        {
            var tabHost = FindViewById(Android.Resource.Id.TabHost) as TabHost;
            if (tabHost == null || tabHost.TabWidget == null)
            {
                return;
            }
            
            View indicator = null;
            for (int i = 0; i < tabHost.TabWidget.TabCount; i++)
            {
                if (tabHost.TabWidget.GetChildAt(i).GetIdentity() == "BasketForm")
                {
                    indicator = tabHost.TabWidget.GetChildAt(i);
                }
            }

            if (indicator == null)
            {
                return;
            }

            var textViewBadge = indicator.FindViewById(Resource.Id.text_view_badge) as TextView;
            if (textViewBadge == null)
            {
                return;
            }

            // A count of 0 hides the badge; any other value is shown as text, for example 3 shows
            // "3".
            if (count == 0)
            {
                textViewBadge.Visibility = ViewStates.Gone;
            }
            else
            {
                textViewBadge.Visibility = ViewStates.Visible;
                textViewBadge.Text = count.ToString();
            }
        }

        // Routes a new launch intent to an existing instance, since SingleTop delivers it here
        // instead of creating a new activity. "paramShowActivity" picks the tab and screen;
        // without it the extras are treated as a push.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            var tabHost = FindViewById(Android.Resource.Id.TabHost) as TabHost;
            if (tabHost == null)
            {
                return;
            }

            // A missing extra becomes an empty string, which falls into the default branch.
            string paramShowActivity = intent?.GetStringExtra("paramShowActivity") ?? string.Empty;
            switch (paramShowActivity)
            {
                case "GroupListActivityGroup":
                    tabHost.SelectTabByTag(paramShowActivity);

                    if (LocalActivityManager?.GetActivity("GroupListActivityGroup") is GroupListActivityGroup groupListActivityGroup)
                    {
                        groupListActivityGroup.CloseAllChildActivity(false);
                    }
                    break;
                // History screens live in the profile tab's group, so that tab is selected before
                // the group is asked to show them.
                case "HistoryListForm":
                    tabHost.SelectTabByTag("MenuActivityGroup");

                    if (LocalActivityManager?.GetActivity("MenuActivityGroup") is MenuActivityGroup menuActivityGroupHistoryList)
                    {
                        menuActivityGroupHistoryList.ShowHistoryList(null);
                    }
                    break;
                case "HistoryForm":
                    tabHost.SelectTabByTag("MenuActivityGroup");
                    if (LocalActivityManager?.GetActivity("MenuActivityGroup") is MenuActivityGroup menuActivityGroupHistory)
                    {
                        // A missing or unparsable "paramHistory" falls back to the history list
                        // instead of failing.
                        History history = null;
                        try
                        {
                            string paramHistory = intent?.GetStringExtra("paramHistory") ?? string.Empty;
                            if (paramHistory.IsNotNull())
                            {
                                history = JsonConvert.DeserializeObject<History>(paramHistory);
                            }
                        }
                        catch { }

                        if (history != null)
                        {
                            menuActivityGroupHistory.ShowHistory(history, null);
                        }
                        else
                        {
                            menuActivityGroupHistory.ShowHistoryList(null);
                        }
                    }
                    break;
                case "BasketForm":
                    tabHost.SelectTabByTag(paramShowActivity);
                    break;
                // Matches the OnCreate push check: a push is opened only when both title and body
                // are present.
                default:
                    var extras = intent?.Extras;
                    if (extras != null)
                    {
                        Message message = MyFirebaseMessagingService.GetMessageExtras(intent.Extras);
                        if (message != null && message.Title.IsNotNull() && message.Body.IsNotNull())
                        {
                            PushActivity(message);
                        }
                    }
                    break;
            }
        }

        // Opens the screen for a push inside the profile tab. A balance push refreshes the
        // customer first, so the bonus screen shows the new balance.
        private async void PushActivity(Message message)
        {
            if (message.Type == "balance")
            {
                await UpdateCustomer();
            }

            var tabHost = (TabHost) FindViewById(Android.Resource.Id.TabHost) ?? throw new InvalidOperationException();
            tabHost.SelectTabByTag("MenuActivityGroup");

            if (LocalActivityManager?.GetActivity("MenuActivityGroup") is not MenuActivityGroup menuActivityGroup)
            {
                return;
            }

            switch (message.Type)
            {
                case "order":
                    // A missing or empty order id skips the lookup; an order not found locally
                    // opens the history list with the message instead.
                    var order = (message.OrderId != null && message.OrderId != Guid.Empty) ? await DatabaseHelper.GetHistoryAsync(message.OrderId.Value) : null;
                    if (order != null)
                    {
                        message.OrderState = order.State;
                        message.OrderStatus = order.Status;
                        // The title gains the order number and status from the local record, for
                        // example "Title №123 - status".
                        message.Title = $"{message.Title} {"№"}{order.Number} - {message.OrderStatus}";

                        menuActivityGroup.ShowHistory(order, message);
                    }
                    else
                    {
                        menuActivityGroup.ShowHistoryList(message);
                    }

                    break;
                case "balance":
                    // The bonus screen opens only when bonus history is enabled in the external
                    // config.
                    if (!AppConfig.External.BonusHistoryDisable && LocalActivityManager?.GetActivity("MenuActivityGroup") is MenuActivityGroup menuActivityGroupBonusInfo)
                    {
                        menuActivityGroupBonusInfo.ShowBonusInfo();
                    }
                    break;
                case "news":
                    if (LocalActivityManager?.GetActivity("MenuActivityGroup") is MenuActivityGroup menuActivityGroupNews)
                    {
                        menuActivityGroupNews.ShowMessageList(message);
                    }
                    break;
            }
        }
        
        // Fetches the current customer and stores it; a null customer or an empty id leaves the
        // saved profile unchanged.
        static async Task UpdateCustomer()
        {
            var customer = await ApiDeliveryWorker.Bonus.GetCustomer(AppSettings.OwnerPhone, AppSettings.BonusSystem.CustomerId);
            if (customer == null || customer.Id == Guid.Empty)
            {
                return;
            }
            
            SaveProfile(customer);
            AppDelegate.Sender?.RaiseEventChangeProfile();
            AppDelegate.Sender?.RaiseEventChangeBasket();
        }

        // These flags let events arriving while the form is hidden be replayed in
        // OnResumeFormAsync; each handler sets its flag only when the form is not visible.
        private bool _isFormVisible; //Форма запущена
        private bool _isAppInitStart; //Событие AppInitStart сработало до запуска формы
        private bool _isAppInitFinish; //Событие AppInitFinish сработало до запуска формы
        private bool _isUpdateAuth; //Событие ChangeAuth сработало до запуска формы
        private bool _isUpdateBasketCount; //Событие ChangeBasket сработало до запуска формы
        private bool _isChangeOrderType; //Событие ChangeOrderType сработало до запуска формы

        private ConfigExternal _configExternal;

        // Starts or resumes the two-second window for the double back press. Cancellation, from
        // OnDestroy, leaves _isCloseable untouched.
        private async void RunTimerCloseApp()
        {
            // The token source is created once and reused, so OnDestroy can cancel any pending
            // delay.
            if (_timerCloseApp == null)
            {
                _timerCloseApp = new CancellationTokenSource();
            }
            
            try
            {
                await Task.Delay(2000, _timerCloseApp.Token);
            }
            catch
            {
                return;
            }
            
            _isCloseable = false;
        }
        // The first press shows a toast and arms a two-second window; a second press inside it
        // exits. For example, presses 1.5 s apart exit, and presses 3 s apart only show the toast
        // again.
        public override void OnBackPressed()
        {
            if (!_isCloseable)
            {
                _isCloseable = true;
                Util.ToastShow("Нажмите ещё раз для выхода", ToastLength.Short, this);
                
                RunTimerCloseApp();
                return;
            }

            base.OnBackPressed();
        }
        
        // An order type change resets the menu tab, because its screens depend on the order type.
        private void ChangeOrderType()
        {
            FinishAllActivityByTabs(nameof(GroupListActivityGroup));
        }

        private void GetInstallReferrer()
        {
            var referrerClient = InstallReferrerClient.NewBuilder(this).Build();
            referrerClient.StartConnection(this);
        }

        public void OnInstallReferrerServiceDisconnected()
        {
        }

        public void OnInstallReferrerSetupFinished(int p0)
        {
        }

        // Opens a given screen inside the tabs from elsewhere in the app. The type name goes in
        // "paramShowActivity", and ClearTop with SingleTop brings this activity forward, so
        // OnNewIntent does the routing.
        public static void PushActivity(Type targetActivityType, Context context)
        {
            var intent = new Intent(context, typeof(TabHostForm));
            intent.PutExtra("paramShowActivity", targetActivityType.Name);
            intent.AddFlags(ActivityFlags.ClearTop);
            context.StartActivity(intent);
        }

#region Push permissions

        // Runtime notification permission exists only from API 33, so older versions and already
        // granted permission return at once.
        private void CheckPushNotificationsPermission()
        {
            if ((int)Build.VERSION.SdkInt < 33)
            {
                return;
            }

            if (CheckSelfPermission("android.permission.POST_NOTIFICATIONS") == Android.Content.PM.Permission.Granted)
            {
                return;
            }

            // The system prompt is shown only once, tracked by a stored flag, and only while no
            // rationale is required. In every other case a custom popup that leads to app settings
            // is shown instead.
            if (AppSettings.RequestPermissionsPostNotificationsNative.Equals(false) && ShouldShowRequestPermissionRationale("android.permission.POST_NOTIFICATIONS").Equals(false))
            {
                AppSettings.RequestPermissionsPostNotificationsNative = true;
                RunOnUiThread(() => RequestPermissions(new[] { "android.permission.POST_NOTIFICATIONS" }, RequestPostNotificationsId));
                return;
            }

            RunOnUiThread(ShowPopupRequestPermissions);
        }

        // Only the notification request is handled; a denial turns off promo notifications on the
        // server.
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode != RequestPostNotificationsId)
            {
                return;
            }

            if (grantResults != null && grantResults.Length > 0 && grantResults[0] != Android.Content.PM.Permission.Granted)
            {
                await UpdateShouldReceivePromoActionsInfoDisableAsync();
            }
        }

        // Opens this app's details page in system settings, identified by its package name, where
        // notifications can be enabled.
        private void OpenSettingsPushNotifications()
        {
            var intent = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS");
            intent.AddFlags(ActivityFlags.NewTask);
            Android.Net.Uri uri = Android.Net.Uri.FromParts("package", PackageName, null);
            intent.SetData(uri);
            StartActivity(intent);
        }
#endregion Push permissions

        // Unsubscribing first keeps each handler registered once even if this is called again.
        // Marking the form visible makes events run immediately instead of being deferred.
        private void SubscribeEvent()
        {
            UnSubscribeEvent();

            AppDelegate.Sender.OnAppInitStart += AppInitStartIfNeeded;
            AppDelegate.Sender.OnAppInitFinish += AppInitFinishIfNeeded;
            AppDelegate.Sender.OnChangeAuth += UpdateAuthIfNeeded;
            AppDelegate.Sender.OnChangeBasket += UpdateBasketCountIfNeeded;
            AppDelegate.Sender.OnChangeOrderType += ChangeOrderTypeIfNeeded;

            _isFormVisible = true;
        }

        private void UnSubscribeEvent()
        {
            AppDelegate.Sender.OnAppInitStart -= AppInitStartIfNeeded;
            AppDelegate.Sender.OnAppInitFinish -= AppInitFinishIfNeeded;
            AppDelegate.Sender.OnChangeAuth -= UpdateAuthIfNeeded;
            AppDelegate.Sender.OnChangeBasket -= UpdateBasketCountIfNeeded;
            AppDelegate.Sender.OnChangeOrderType -= ChangeOrderTypeIfNeeded;
        }

        // Either runs AppInitStart now on the UI thread or records it for OnResumeFormAsync; the
        // flag is cleared whenever the form is visible.
        private void AppInitStartIfNeeded()
        {
            if (_isFormVisible)
            {
                RunOnUiThread(AppInitStart);
            }

            _isAppInitStart = !_isFormVisible;
        }

        // The async lambda swallows exceptions from init finish, because nothing awaits it.
        private void AppInitFinishIfNeeded()
        {
            if (_isFormVisible)
            {
                RunOnUiThread(async () =>
                {
                    try
                    {
                        await AppInitFinishAsync();
                    }
                    catch { }
                });
            }

            _isAppInitFinish = !_isFormVisible;
        }

        private void UpdateAuthIfNeeded()
        {
            if (_isFormVisible)
            {
                RunOnUiThread(UpdateAuth);
            }

            _isUpdateAuth = !_isFormVisible;
        }

        // The argument is not used; the whole badge is refreshed.
        private void UpdateBasketCountIfNeeded(bool isUpdateOnlyFooter = false)
        {
            if (_isFormVisible)
            {
                RunOnUiThread(UpdateBasketCount);
            }

            _isUpdateBasketCount = !_isFormVisible;
        }

        private void ChangeOrderTypeIfNeeded()
        {
            if (_isFormVisible)
            {
                RunOnUiThread(ChangeOrderType);
            }

            _isChangeOrderType = !_isFormVisible;
        }

        // Replays deferred events after the form becomes visible. It returns early while already
        // visible, which is the case for the first resume after OnCreate because SubscribeEvent
        // set the flag.
        private async Task OnResumeFormAsync()
        {
            if (_isFormVisible)
            {
                return;
            }

            _isFormVisible = true;

            // Init start and finish flags are cleared before running, so they do not repeat.
            if (_isAppInitStart)
            {
                _isAppInitStart = false;
                AppInitStart();
            }

            if (_isAppInitFinish)
            {
                _isAppInitFinish = false;
                await AppInitFinishAsync();
            }

            // The remaining flags are replayed through the IfNeeded handlers; with the form now
            // visible, these run the update and clear their own flag.
            if (_isUpdateAuth)
            {
                UpdateAuthIfNeeded();
            }

            if (_isUpdateBasketCount)
            {
                UpdateBasketCountIfNeeded();
            }

            if (_isChangeOrderType)
            {
                ChangeOrderTypeIfNeeded();
            }
        }

        private void OnStopForm()
        {
            _isFormVisible = false;
        }

        // Runs the start-up data load on a worker thread and dispatches the result. Any UI work is
        // posted back with RunOnUiThread, and a successful start leads to AppInitFinish through
        // the event source.
        private void AppInitStart()
        {
            Task.Run(async () =>
            {
                // _isCheckRecommendedUpdate is false after the user declined a recommended update,
                // so it is not offered again.
                var result = await StartForm.LoadBackgroundDataAsync(this, _isCheckRecommendedUpdate);
                switch (result.Status)
                {
                    case StartForm.LoadStatus.Error:
                        RunOnUiThread(() => { ForceClose(result.Message); });
                        break;
                    // IsExtended becomes isRecommended, which decides whether the dialog offers
                    // "Не сейчас".
                    case StartForm.LoadStatus.Update:
                        RunOnUiThread(() => { ShowUpdateNotification(result.Message, result.IsExtended); });
                        break;
                    // With no region chosen, the region list comes first, and picking a region
                    // raises AppInitFinish itself.
                    case StartForm.LoadStatus.Start:
                        if (AppSettings.Region.IsNull())
                        {
                            await ShowRegionListAsync();
                        }
                        else
                        {
                            AppDelegate.Sender?.RaiseEventAppInitFinish();
                        }

                        break;
                }
            });
        }

        // Does nothing until the database is initialised. It rebuilds the tabs, since config may
        // have changed, then either asks for a region or records a successful start, shows the
        // agreement if needed and starts the background refresh.
        private async Task AppInitFinishAsync()
        {
            if (!AppSettings.DbIsInit)
            {
                return;
            }

            UpdateTabList();

            if (AppSettings.Region.IsNull())
            {
                await ShowRegionListAsync();
            }
            else
            {
                AppSettings.StartSuccessLastDateTime = DateTime.Now;
                ShowPopupDialog();
                // _isLoadBackgroundProcessing stops a second refresh from starting while one is
                // still running.
                if (!_isLoadBackgroundProcessing)
                {
                    LoadBackgroundDataAsync();
                }
            }
        }

        // After an auth change, updates the status bar and shows the configured welcome to a new
        // bonus customer. Pressing OK clears IsNewCustomer, so the welcome is not shown again.
        private async void UpdateAuth()
        {
            await UpdateAuthUiAsync();

            if (_configExternal.NewCustomerAuthWelcome.IsNotNull() && AppSettings.BonusSystem.IsActive && AppSettings.BonusSystem.IsNewCustomer)
            {
                var alert = new PopupSimpleDialog(this, string.Empty, AppConfig.External.NewCustomerAuthWelcome, "OK", "", "");
                alert.OkClick += () =>
                {
                    AppSettings.BonusSystem.IsNewCustomer = false;
                };
                RunOnUiThread(() =>
                {
                    alert.Show();
                });
            }
        }

        // Shows the agreement only when one is configured and its text differs from the last
        // accepted text.
        private void ShowPopupDialog()
        {
            if (_configExternal.WelcomeUserAgreement.IsNotNull() && _configExternal.WelcomeUserAgreement != AppSettings.UserAgreement)
            {
                ShowWelcomeUserAgreementAddTask();
            }
        }

        // Carries one downloaded image to the UI: what kind it is, the owning item's id and the
        // stored file name.
        public class UpdateImageProgress
        {
            public UpdateImageProgress(KindImage kind, Guid itemId, string fileName)
            {
                Kind = kind;
                ItemId = itemId;
                FileName = fileName;
            }

            public KindImage Kind { get; }
            public Guid ItemId { get; }
            public string FileName { get; }

            public enum KindImage { Department, MarketingActionSmall, MarketingAction, Group, Product, OrganizationLogo, PaymentPromo, Sticker }
        }

        // Asks once for consent to download the initial data, which triggers AppInitStart. After
        // consent is stored, later calls raise AppInitStart without asking; cancelling raises
        // nothing.
        public static void ShowDownloadNotification(object sender)
        {
            if (AppSettings.IsDownloadNotification)
            {
                AppDelegate.Sender?.RaiseEventAppInitStart();
                return;
            }

            var pd = new PopupSimpleDialog(
                sender,
                "Загрузка",
                string.Format("Сейчас будут загружены данные \"{0}\" (~10MB).\nВы согласны?", AppConfigMain.ApplicationName),
                "OK",
                "Отмена",
                ""
            );
            pd.OkClick += () =>
            {
                AppSettings.IsDownloadNotification = true;
                AppDelegate.Sender?.RaiseEventAppInitStart();
            };
            pd.Show();
        }

        // Set while LoadBackgroundData runs and cleared in its finally block, even after a failure
        // or an offline early return.
        private bool _isLoadBackgroundProcessing = false;

        // Refreshes background data in a fixed order, with the image download running alongside
        // the later steps, and waits for the images at the end.
        private async Task LoadBackgroundData(IProgress<UpdateImageProgress> progressUpdateImage)
        {
            _isLoadBackgroundProcessing = true;
            try
            {
                // Offline returns at once; the finally block still clears the processing flag.
                if (!Util.IsOnline(this))
                {
                    return;
                }

                // The image task starts before the list downloads so both proceed together; a
                // synchronous throw while starting it leaves tskImage null and skips the wait.
                Task tskImage;
                try
                {
                    tskImage = DownloadImageAsync(progressUpdateImage);
                }
                catch
                {
                    tskImage = null;
                }

                // Profile loading is not awaited; it runs on its own while the steps below
                // continue.
                if (AppSettings.BonusSystem.IsActive)
                {
                    LoadProfileInfo();
                }

                AppDelegate.Sender.CalculateOrderLoyalty(RequestSourceEnum.Basket);

                // Stop and street lists download only when the stored client revision is marked
                // outdated.
                if (AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.StopList))
                {
                    await DownloadStopListAsync();
                }

                if (AppSettings.IsNeedUpdate(AppSettings.RevisionClient, RevisionType.StreetList))
                {
                    await DownloadStreetListAsync();
                }

                if (AppConfig.External.WorkBreakPluginEnable)
                {
                    await DownloadWorkBreakListAsync();
                }

                await FirebaseShared.UpdatePushToken(this);

                // The two archive conditions exclude each other: without a loaded archive it is
                // downloaded, and with one the existing orders are updated.
                if (AppSettings.BonusSystem.IsActive && !AppSettings.ArchiveIsLoad)
                {
                    AppDelegate.Sender?.DownloadArchiveAsync();
                }

                if (AppSettings.BonusSystem.IsActive && AppSettings.ArchiveIsLoad)
                {
                    AppDelegate.Sender?.UpdateAllOrderAsync(false, this);
                }

                if (tskImage != null)
                {
                    tskImage.Wait();
                }
            }
            finally
            {
                _isLoadBackgroundProcessing = false;
            }
        }

        // The Progress object captures the synchronization context of the thread that creates it.
        // When called from the UI thread, DownloadImageProgress runs there while the work itself
        // runs on the thread pool.
        private void LoadBackgroundDataAsync()
        {
            var progress = new Progress<UpdateImageProgress>(DownloadImageProgress);
            Task.Run(() => LoadBackgroundData(progress));
        }

        // Fire-and-forget wrapper: exceptions from the profile load are swallowed so they cannot
        // crash the process from an async void.
        private async void LoadProfileInfo()
        {
            try
            {
                await LoadProfileInfoAsync();
            }
            catch { }
        }

        // Checks the server-side customer and reacts to the error code. NotAuthorization logs out,
        // and AuthNeedUpdate retries activation by push. Success stores the profile, re-sends a
        // missing push token and checks notification permission at most once per calendar day.
        private async Task LoadProfileInfoAsync()
        {
            ApiDeliveryWorker.Bonus.GetCustomerResponse result = await ApiDeliveryWorker.Bonus.GetCustomer(AppSettings.OwnerPhone, AppSettings.BonusSystem.CustomerId);
            // A null result matches none of the checks below, so nothing changes.
            if (result != null && result.ErrorCode == ApiDeliveryWorker.ErrorCode.NotAuthorization)
            {
                ProfileLogout();
            }

            // A failed activation shows the server's display message if present, otherwise a
            // generic server error toast.
            if (result != null && result.ErrorCode == ApiDeliveryWorker.ErrorCode.AuthNeedUpdate && AppSettings.BonusSystem.IsActive)
            {
                ApiDeliveryWorker.Bonus.ActivationResponse activationResponse = await ApiDeliveryWorker.Bonus.Activation(AppSettings.OwnerPhone, ApiDeliveryWorker.Bonus.ActivationType.Push);
                if (activationResponse == null || activationResponse.ErrorCode != ApiDeliveryWorker.ErrorCode.Success)
                {
                    if (activationResponse != null && activationResponse.DisplayMessage.IsNotNull())
                    {
                        Util.ToastShow(activationResponse.DisplayMessage, ToastLength.Short, this);
                    }
                    else
                    {
                        Util.ToastShow("Произошла ошибка на сервере", ToastLength.Short, this);
                    }
                }
            }

            if (result != null && result.ErrorCode == ApiDeliveryWorker.ErrorCode.Success)
            {
                SaveProfile(result);
                // ChangeAuth is raised only when the bonus system is not active; profile and
                // basket events are raised in both cases.
                if (!AppSettings.BonusSystem.IsActive)
                    AppDelegate.Sender?.RaiseEventChangeAuth();
                AppDelegate.Sender?.RaiseEventChangeProfile();
                AppDelegate.Sender?.RaiseEventChangeBasket();

                // If the server's token list lacks the local token, clearing the stored server
                // token makes UpdatePushToken send it again.
                if (result.FcmTokenList != null && AppSettings.BonusSystem.ShouldReceivePromoActionsInfo && AppSettings.PushTokenLocal.IsNotNull() && !result.FcmTokenList.Contains(AppSettings.PushTokenLocal))
                {
                    AppSettings.PushTokenServer = string.Empty;
                    await FirebaseShared.UpdatePushToken(this);
                }

                if (AppSettings.BonusSystem.ShouldReceivePromoActionsInfo)
                {
                    // Calendar dates are compared: a check at 23:59 followed by one at 00:01 the
                    // next day counts as one day and runs again.
                    if ((DateTime.Now.Date - AppSettings.PushPermissionCheckDate.Date).TotalDays >= 1)
                    {
                        CheckPushNotificationsPermission();
                        AppSettings.PushPermissionCheckDate = DateTime.Now;
                    }
                }
                
            }
        }
        
        // Custom prompt used once the system prompt is no longer allowed. Yes opens app settings;
        // No turns off promo notifications on the server. It cannot be dismissed without choosing.
        private void ShowPopupRequestPermissions()
        {
            var alert = new PopupSimpleDialog(
                this,
                "Уведомления",
    $"Разрешите отправку уведомлений, чтобы не пропустить важные сообщения и обновления. Вы всегда можете изменить это в настройках.",
                "Да",
                "Нет",
                ""
            );
            
            alert.OkClick += OpenSettingsPushNotifications;
            alert.CancelClick += async () =>
            {
                await UpdateShouldReceivePromoActionsInfoDisableAsync();
            };
            alert.SetCancelable(false);
            
            alert.Show();
        }
        
        // Turns off promo notifications on the server for the current customer. The local flag is
        // cleared only after a successful response, so a failed call leaves it on and a later
        // check can try again.
        private static async Task UpdateShouldReceivePromoActionsInfoDisableAsync()
        {
            if (!AppSettings.BonusSystem.ShouldReceivePromoActionsInfo)
            {
                return;
            }
            
            // Sent with a fresh request id and the stored customer id, phone and name; the
            // remaining arguments are fixed values.
            var response = await ApiDeliveryWorker.Bonus.CustomersUpdate(
                Guid.NewGuid(), 
                AppSettings.BonusSystem.CustomerId, 
                AppSettings.OwnerPhone, 
                AppSettings.OwnerName, 
                null, null, null, false, null, false, false
            );
            
            if (response == null || response.ErrorCode != ApiDeliveryWorker.ErrorCode.Success)
            {
                return;
            }
            
            AppSettings.BonusSystem.ShouldReceivePromoActionsInfo = false;
        }

        // Clears the bonus login and notifies listeners of auth, profile and basket changes, in
        // that order.
        public static void ProfileLogout()
        {
            AppSettings.BonusSystem.Logout();
            AppDelegate.Sender?.RaiseEventChangeAuth();
            AppDelegate.Sender?.RaiseEventChangeProfile();
            AppDelegate.Sender?.RaiseEventChangeBasket();
        }

        // Requests push activation behind a wait dialog, returning true only on success. On
        // failure it shows a toast, and the dialog is hidden in the finally block on every path.
        public static async Task<bool> ActivationPush(object context)
        {
            PopupWaitDialog popupWaitDialog = new PopupWaitDialog(context, "Авторизация", "Подтверждение авторизации");
            popupWaitDialog.Show();
            try
            {
                ApiDeliveryWorker.Bonus.ActivationResponse activation = await ApiDeliveryWorker.Bonus.Activation(AppSettings.OwnerPhone, ApiDeliveryWorker.Bonus.ActivationType.Push);
                if (activation != null && activation.ErrorCode == ApiDeliveryWorker.ErrorCode.Success)
                {
                    return true;
                }

                if (activation != null && activation.DisplayMessage.IsNotNull())
                {
                    Util.ToastShow(activation.DisplayMessage, ToastLength.Short, context);
                }
                else
                {
                    Util.ToastShow("Произошла ошибка на сервере", ToastLength.Short, context);
                }
            }
            finally
            {
                popupWaitDialog.Hide();
            }

            return false;
        }

        // The stored revision is updated only after the list is saved, so a failed download or
        // save retries on the next refresh.
        private static async Task DownloadStopListAsync()
        {
            ApiDeliveryWorker.GetStopListResponse response = await ApiDeliveryWorker.GetStopListAsync();
            if (response == null || !await DatabaseHelper.SaveStopListAsync(response.StopList))
            {
                return;
            }

            AppSettings.Update(AppSettings.RevisionClient, RevisionType.StopList, response.Revision);
        }

        private static async Task DownloadStreetListAsync()
        {
            ApiDeliveryWorker.GetStreetListResponse response = await ApiDeliveryWorker.GetStreetListAsync();
            if (response == null || !await DatabaseHelper.SaveStreetListAsync(response.StreetList))
            {
                return;
            }

            AppSettings.Update(AppSettings.RevisionClient, RevisionType.StreetList, response.Revision);
        }
        
        // Recomputes each terminal's work-break end in local time and saves terminals only when at
        // least one value changed.
        private static async Task DownloadWorkBreakListAsync()
        {
            ApiDeliveryWorker.GetWorkBreakListResponse response = await ApiDeliveryWorker.GetWorkBreakListAsync();
            if (response == null)
            {
                return;
            }

            List<DeliveryTerminal> terminalList = await DatabaseHelper.GetTerminalListAsync();
            bool isUpdateData = false;
            // Despite its name, this holds the minutes between local time and the server time in
            // the response.
            double diffSeconds = (DateTime.Now - response.ServerTime).TotalMinutes;
            foreach (var terminal in terminalList)
            {
                int index = -1;
                if (response.WorkBreakList != null &&  response.WorkBreakList.Count > 0)
                {
                    // Terminals missing from the break list end up with a null break end.
                    index = response.WorkBreakList.FindIndex(x => x.TerminalId == terminal.Id);
                }

                DateTime? client = null;
                if (index >= 0)
                {
                    var dtServer = response.WorkBreakList[index].ServerBreakStart;
                    
                    // Shifts the server break start by the clock offset, then adds the pause
                    // length in minutes. For example, local 12:05 and server 12:00 give an offset
                    // of 5. A break starting at 11:50 with a 30-minute pause then ends at 12:25
                    // local.
                    var time = dtServer.AddMinutes(diffSeconds);
                    client = time.AddMinutes(response.WorkBreakList[index].Pause);
                    // A break that has already ended is stored as null, meaning no break.
                    if (client < DateTime.Now)
                    {
                        client = null;
                    }
                }

                if (terminal.WorkBreakExpired != client)
                {
                    terminal.WorkBreakExpired = client;
                    isUpdateData = true;
                }
            }

            // No changes, or a failed save, leaves the WorkBreakList revision untouched.
            if (!isUpdateData || !await DatabaseHelper.SaveTerminalListAsync(terminalList))
            {
                return;
            }

            // The client revision takes the server revision from the external config, not a value
            // from the response.
            AppSettings.Update(AppSettings.RevisionClient, RevisionType.WorkBreakList, AppConfig.External.RevisionServer.WorkBreakList);
        }

        // Runs through the Progress object and forwards each downloaded image to listeners via
        // RaiseEventUpdateImage.
        private static void DownloadImageProgress(UpdateImageProgress progress)
        {
            if (progress == null)
            {
                return;
            }

            AppDelegate.Sender.RaiseEventUpdateImage(progress.Kind, progress.ItemId, progress.FileName);
        }

        // Downloads images that are missing or changed and reports each through progress. Logos,
        // actions, departments and groups run together; products, splash and payment promos follow
        // one after another. Any failure sets isError, which is stored in IsRefreshImage so the
        // next refresh tries again.
        private static async Task DownloadImageAsync(IProgress<UpdateImageProgress> progress)
        {
            var taskList = new List<Task>();

            // Shared by all local tasks below. They only ever set it to true, so concurrent writes
            // agree.
            var isError = false;
            OrganizationInfo organization = AppSettings.OrganizationInfo;

            if (!string.IsNullOrEmpty(organization.LogoUrl))
            {
                async Task DownloadOrganizationLogoAsync()
                {
                    // The logo downloads when its URL changed from the stored one or the stored
                    // photo check fails; the new URL is saved only after a successful store.
                    if (organization.LogoUrl != AppSettings.OrganizationLogoUrl || !DatabaseHelper.CheckPhoto(organization.Id.ToString(), organization.Id))
                    {
                        byte[] result;
                        try
                        {
                            result = await UtilShared.GetImage(organization.LogoUrl, "Логотип");
                        }
                        catch { result = null; }

                        if (result != null)
                        {
                            DatabaseHelper.AddImage(organization.Id.ToString(), organization.Id, organization.LogoUrl, result, true);
                            string fileName = DatabaseHelper.GetPhotoFileName(organization.Id.ToString(), organization.Id);
                            progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.OrganizationLogo, organization.Id, fileName));
                            AppSettings.OrganizationLogoUrl = organization.LogoUrl;
                        }
                        else
                        {
                            isError = true;
                        }
                    }
                }

                taskList.Add(DownloadOrganizationLogoAsync());
            }
            else
            {
                // An empty logo URL is stored as-is, so a later non-empty URL counts as a change.
                AppSettings.OrganizationLogoUrl = organization.LogoUrl;
            }

            if (!string.IsNullOrEmpty(organization.LoyaltyLogoUrl))
            {
                async Task DownloadLoyaltyLogoAsync()
                {
                    if (organization.LoyaltyLogoUrl != AppSettings.LoyaltyLogoUrl || !DatabaseHelper.CheckPhoto("loyaltyLogo", organization.Id))
                    {
                        byte[] result;
                        try
                        {
                            result = await UtilShared.GetImage(organization.LoyaltyLogoUrl, "loyaltyLogo");
                        }
                        catch { result = null; }

                        if (result != null)
                        {
                            DatabaseHelper.AddImage("loyaltyLogo", organization.Id, organization.LoyaltyLogoUrl, result, true);
                            string fileName = DatabaseHelper.GetPhotoFileName("loyaltyLogo", organization.Id);
                            progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.OrganizationLogo, organization.Id, fileName));
                            AppSettings.LoyaltyLogoUrl = organization.LoyaltyLogoUrl;
                        }
                        else
                        {
                            isError = true;
                        }
                    }
                }

                taskList.Add(DownloadLoyaltyLogoAsync());
            }
            else
            {
                AppSettings.LoyaltyLogoUrl = organization.LoyaltyLogoUrl;
            }

            // Menu-related images are fetched only when a "menu" tab is configured.
            bool isTabMenuVisible = AppConfig.External.TabList.Any(t => t == "menu");
            List<Group> grList = null;
            // An unset refresh flag is raised when the database reports a bad photo, which forces
            // the full pass below.
            if (!AppSettings.IsRefreshImage)
            {
                AppSettings.IsRefreshImage = DatabaseHelper.IsBadPhotoExist();
            }
            // Actions, departments, groups and products are checked only in this refresh pass;
            // outside it, only the logo, splash and payment images are considered.
            if (AppSettings.IsRefreshImage)
            {

                if (AppConfig.External.MarketingActionAvailable)
                {
                    async Task DownloadMarketingAction()
                    {
                        List<MarketingAction> actionList = await DatabaseHelper.GetActionListAsync();
                        foreach (var act in actionList)
                        {
                            // Each action has a small and a full image, checked and downloaded
                            // separately; either failure marks an error.
                            if (!DatabaseHelper.CheckPhoto(act.Id.ToString(), act.SmallImageId))
                            {
                                byte[] result;
                                try
                                {
                                    result = await UtilShared.GetImage(act.SmallImageUrl, act.Name);
                                }
                                catch { result = null; }

                                if (result != null)
                                {
                                    DatabaseHelper.AddImage(act.Id.ToString(), act.SmallImageId, act.SmallImageUrl, result, true);
                                    string fileName = DatabaseHelper.GetPhotoFileName(act.Id, act.SmallImageId);
                                    progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.MarketingActionSmall, act.Id, fileName));
                                }
                                else
                                {
                                    isError = true;
                                }
                            }

                            if (!DatabaseHelper.CheckPhoto(act.Id.ToString(), act.ImageId))
                            {
                                byte[] result;
                                try
                                {
                                    result = await UtilShared.GetImage(act.ImageUrl, act.Name);
                                }
                                catch { result = null; }

                                if (result != null)
                                {
                                    DatabaseHelper.AddImage(act.Id.ToString(), act.ImageId, act.ImageUrl, result);
                                    string fileName = DatabaseHelper.GetPhotoFileName(act.Id, act.ImageId);
                                    progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.MarketingAction, act.Id, fileName));
                                }
                                else
                                {
                                    isError = true;
                                }
                            }
                        }
                    }

                    taskList.Add(DownloadMarketingAction());
                }

                if (isTabMenuVisible)
                {
                    async Task DownloadDepartmentListAsync()
                    {
                        List<Group> dprList = await DatabaseHelper.GetDepartmentListAsync(null);
                        foreach (var depart in dprList)
                        {
                            // Departments and groups with an empty image id have no image and are
                            // skipped.
                            if (depart.ImageId != Guid.Empty && !DatabaseHelper.CheckPhoto(depart.Id.ToString(), depart.ImageId))
                            {
                                byte[] result;
                                try
                                {
                                    result = await UtilShared.GetImage(depart.ImageUrl, depart.Name);
                                }
                                catch { result = null; }

                                if (result != null)
                                {
                                    DatabaseHelper.AddImage(depart.Id.ToString(), depart.ImageId, depart.ImageUrl, result, true);
                                    string fileName = DatabaseHelper.GetPhotoFileName(depart.Id, depart.ImageId);
                                    progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.Department, depart.Id, fileName));
                                }
                                else
                                {
                                    isError = true;
                                }
                            }
                        }
                    }

                    taskList.Add(DownloadDepartmentListAsync());
                }

                if (isTabMenuVisible)
                {
                    grList = await DatabaseHelper.GetGroupListAsync();
                    if (grList != null && grList.Any())
                    {
                        // An extra entry with an empty id and the largest order is added to the
                        // list. The sort puts groups whose parent is the active department first,
                        // then by Order within each part.
                        grList.Add(new Group { Id = Guid.Empty, Order = int.MaxValue });
                        grList = grList.OrderBy(x => x.ParentGroup == AppSettings.DepartmentIdActive ? -1 : 0).ThenBy(x => x.Order).ToList();

                        async Task DownloadGroupListAsync()
                        {
                            foreach (var group in grList)
                            {
                                if (group.ImageId != Guid.Empty && !DatabaseHelper.CheckPhoto(group.Id.ToString(), group.ImageId))
                                {
                                    byte[] result;
                                    try
                                    {
                                        result = await UtilShared.GetImage(group.ImageUrl, group.Name);
                                    }
                                    catch { result = null; }

                                    if (result != null)
                                    {
                                        DatabaseHelper.AddImage(group.Id.ToString(), group.ImageId, group.ImageUrl, result, true, 0, true);
                                        string fileName = DatabaseHelper.GetPhotoFileName(group.Id, group.ImageId);
                                        progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.Group, group.Id, fileName));
                                    }
                                    else
                                    {
                                        isError = true;
                                    }

                                }
                            }
                            Console.WriteLine("end dwn group");
                        }

                        // With the group list hidden, group images are not downloaded, but the
                        // list is still used for the product pass.
                        if (!AppConfig.External.GroupListHidden)
                        {
                            taskList.Add(DownloadGroupListAsync());
                        }
                    }
                }
            }
            // Failures inside the parallel tasks are swallowed here; they are already recorded
            // through isError.
            Task task = Task.WhenAll(taskList.ToArray());

            try
            {
                await task;
            }
            catch { }

            // Products are walked group by group in the sorted order, fetching missing product and
            // sticker images one at a time.
            if (AppSettings.IsRefreshImage && isTabMenuVisible && grList != null && grList.Any())
            {
                var productAllList = new List<KeyValuePair<Guid, Guid>>();
                foreach (Group group in grList)
                {
                    var productList = await DatabaseHelper.GetProductListByGroupAsync(group.Id);
                    if (productList != null)
                    {
                        foreach (var product in productList)
                        {
                            if (product.ImageId != Guid.Empty)
                            {
                                if (!DatabaseHelper.CheckPhoto(product.Id.ToString(), product.ImageId))
                                {
                                    byte[] result;
                                    try
                                    {
                                        result = await UtilShared.GetImage(product.ImageUrl, product.Name);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine(ex.Message);
                                        result = null;
                                    }

                                    if (result != null)
                                    {
                                        DatabaseHelper.AddImage(product.Id.ToString(), product.ImageId, product.ImageUrl, result, false, 0, true);
                                        string fileName = DatabaseHelper.GetPhotoFileName(product.Id, product.ImageId, 0);
                                        progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.Product, product.Id, fileName));
                                    }
                                    else
                                    {
                                        isError = true;
                                    }
                                }
                            }

                            // Stickers are stored under the shared "stickerList" key by sticker
                            // image id, so products sharing a sticker download it once.
                            if (product.StickerImageId != Guid.Empty && !DatabaseHelper.CheckPhoto("stickerList", product.StickerImageId))
                            {
                                byte[] result;
                                try
                                {
                                    result = await UtilShared.GetImage(product.StickerImageUrl, product.Name);
                                }
                                catch
                                {
                                    result = null;
                                }

                                if (result != null)
                                {
                                    DatabaseHelper.AddImage("stickerList", product.StickerImageId, product.StickerImageUrl, result, false, (int)AppConfig.ListItemStickerSize*3, true);
                                    var fileName = DatabaseHelper.GetPhotoFileName("stickerList", product.StickerImageId, 0);
                                    progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.Sticker, product.Id, fileName));
                                }
                                else
                                {
                                    isError = true;
                                }
                            }

                            // Every product is recorded, with or without an image, and the full
                            // list is passed to DeleteOldPhoto afterwards.
                            productAllList.Add(new KeyValuePair<Guid, Guid>(product.Id, product.ImageId));
                        }
                    }
                }

                DatabaseHelper.DeleteOldPhoto(productAllList);
            }


            //Заставка
            var url = AppConfig.External.SplashScreenUrl;
            // Runs only when the configured splash URL differs from the stored one. A download
            // exception sets url to null, which deletes the stored splash and saves null. An empty
            // configured URL deletes it as well.
            if (url != AppSettings.SplashScreenUrl)
            {
                if (url.IsNotNull())
                {
                    byte[] result;
                    try
                    {
                        result = await UtilShared.GetImage(url, "splashScreen");
                    }
                    catch
                    {
                        result = null;
                        url = null;
                    }
                    if (result != null)
                    {
                        DatabaseHelper.AddImage("splashScreen", organization.Id, url, result, true, 0, true);
                    }
                    else
                    {
                        isError = true;
                    }
                }

                if (url.IsNull())
                {
                    await DatabaseHelper.DeletePhotoAsync("splashScreen");
                }

                AppSettings.SplashScreenUrl = url;
            }
            
            // The three payment promo images follow the same steps as the splash, each under its
            // own key and settings field, and each is reported as PaymentPromo.
            url = AppConfig.External.PaymentCashPromoImageUrl;
            if (url != AppSettings.PaymentCashPromoImageUrl)
            {
                if (url.IsNotNull())
                {
                    byte[] result;
                    try
                    {
                        result = await UtilShared.GetImage(url, "paymentCashPromoImageUrl");
                    }
                    catch
                    {
                        result = null;
                        url = null;
                    }
                    if (result != null)
                    {
                        DatabaseHelper.AddImage("paymentCashPromoImageUrl", organization.Id, url, result, true, 0, true);
                        var fileName = DatabaseHelper.GetPhotoFileName("paymentCashPromoImageUrl", organization.Id);
                        progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.PaymentPromo, organization.Id, fileName));
                    }
                    else
                    {
                        isError = true;
                    }
                }

                if (url.IsNull())
                {
                    await DatabaseHelper.DeletePhotoAsync("paymentCashPromoImageUrl");
                }

                AppSettings.PaymentCashPromoImageUrl = url;
            }
            
            url = AppConfig.External.PaymentCardCourierPromoImageUrl;
            if (url != AppSettings.PaymentCardCourierPromoImageUrl)
            {
                if (url.IsNotNull())
                {
                    byte[] result;
                    try
                    {
                        result = await UtilShared.GetImage(url, "paymentCardCourierPromoImageUrl");
                    }
                    catch
                    {
                        result = null;
                        url = null;
                    }
                    if (result != null)
                    {
                        DatabaseHelper.AddImage("paymentCardCourierPromoImageUrl", organization.Id, url, result, true, 0, true);
                        var fileName = DatabaseHelper.GetPhotoFileName("paymentCardCourierPromoImageUrl", organization.Id);
                        progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.PaymentPromo, organization.Id, fileName));
                    }
                    else
                    {
                        isError = true;
                    }
                }

                if (url.IsNull())
                {
                    await DatabaseHelper.DeletePhotoAsync("paymentCardCourierPromoImageUrl");
                }

                AppSettings.PaymentCardCourierPromoImageUrl = url;
            }
            
            url = AppConfig.External.PaymentCardOnlinePromoImageUrl;
            if (url != AppSettings.PaymentCardOnlinePromoImageUrl)
            {
                if (url.IsNotNull())
                {
                    byte[] result;
                    try
                    {
                        result = await UtilShared.GetImage(url, "paymentCardOnlinePromoImageUrl");
                    }
                    catch
                    {
                        result = null;
                        url = null;
                    }
                    if (result != null)
                    {
                        DatabaseHelper.AddImage("paymentCardOnlinePromoImageUrl", organization.Id, url, result, true, 0, true);
                        var fileName = DatabaseHelper.GetPhotoFileName("paymentCardOnlinePromoImageUrl", organization.Id);
                        progress.Report(new UpdateImageProgress(UpdateImageProgress.KindImage.PaymentPromo, organization.Id, fileName));
                    }
                    else
                    {
                        isError = true;
                    }
                }

                if (url.IsNull())
                {
                    await DatabaseHelper.DeletePhotoAsync("paymentCardOnlinePromoImageUrl");
                }

                AppSettings.PaymentCardOnlinePromoImageUrl = url;
            }

            // Stores whether anything failed, so a clean run ends the refresh pass and a failure
            // repeats it next time.
            AppSettings.IsRefreshImage = isError;
        }

        // Copies a customer response into saved settings. A null customer changes nothing, and the
        // stored customer id is replaced only by a non-empty id.
        public static void SaveProfile(ApiDeliveryWorker.Bonus.GetCustomerResponse customer)
        {
            if (customer == null)
            {
                return;
            }
            
            AppSettings.OwnerName = customer.Name;
            if (customer.Id != null && customer.Id != Guid.Empty)
            {
                AppSettings.BonusSystem.CustomerId = customer.Id.Value;
            }
            AppSettings.BonusSystem.Email = customer.Email;
            AppSettings.BonusSystem.IsEmailConfirmed = customer.IsEmailConfirmed;
            AppSettings.BonusSystem.Birthday = customer.Birthday;
            AppSettings.BonusSystem.ShouldReceivePromoActionsInfo = customer.ShouldReceivePromoActionsInfo;
            // Without a card, the stored number and track are cleared to empty strings rather than
            // kept.
            if (customer.Card != null)
            {
                AppSettings.BonusSystem.UserCardNumber = customer.Card?.Number;
                AppSettings.BonusSystem.UserCardTrack = customer.Card?.Track;
            }
            else
            {
                AppSettings.BonusSystem.UserCardNumber = string.Empty;
                AppSettings.BonusSystem.UserCardTrack = string.Empty;
            }
            // The balance is passed through RoundFloor with the configured number of bonus decimal
            // places.
            AppSettings.BonusSystem.BonusSum = customer.Balance.RoundFloor(AppConfig.External.BonusDecimalPlaces);
            AppSettings.BonusSystem.BonusRankName = customer.BonusRankName;
            AppSettings.BonusSystem.BonusRankPercent = customer.BonusRankPercent;
            // The wallet list is stored as JSON, or null when the response has none.
            AppSettings.BonusSystem.WalletBalanceList = customer.WalletBalanceList != null ? Newtonsoft.Json.JsonConvert.SerializeObject(customer.WalletBalanceList) : null;
        }

        // Starts true; cleared once the user declines a recommended update, and passed to
        // StartForm.LoadBackgroundDataAsync on each AppInitStart.
        private bool _isCheckRecommendedUpdate = true;
    }
}
