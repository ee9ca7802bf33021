/*
 * Builds the profile tab's root screen. A header shows either a login prompt or the guest's name,
 * rank and bonus balance, and below it is a list of sections assembled from the external config
 * and the login state. UpdateForm fills the header, then awaits GetItemListAsync and installs a
 * new list adapter. Change events redraw at once while the form is visible and are otherwise
 * deferred to OnResume through _isNeedUpdate. List and adapter clicks both lead to OnItemClick,
 * which opens a group child screen, a separate activity, a phone list or a link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    //--------------------------------------------------------------
    [Activity(Label = "Профиль", ScreenOrientation = ScreenOrientation.Portrait)]
    //--------------------------------------------------------------
    /// <summary>
    /// Корневой экран вкладки "Профиль" (MenuActivityGroup): вход или данные гостя, бонусы и список разделов.
    /// </summary>
    public class MenuForm : Activity
    {
        //--------------------------------------------------------------
        const int RequestCodeLogin = 1;
        /// <summary>
        /// These codes let OnActivityResult redraw only when the login or profile screens return.
        /// </summary>
        const int RequestCodeProfile = 2;
        //--------------------------------------------------------------
        Activity _context;
        /// <summary>
        /// True between OnResume and OnPause. It is read on the UI thread to choose between
        /// redrawing now and deferring.
        /// </summary>
        bool _isFormVisible;
        /// <summary>
        /// Set by events that arrive while the form is hidden, and cleared by UpdateForm.
        /// </summary>
        bool _isNeedUpdate;
        //--------------------------------------------------------------
        TextView lblTitle;
        LinearLayout vProfile;
        TextView lblName;
        TextView lblRank;
        TextView lblNoProfile;
        Button btnLogin;
        LinearLayout vBonus;
        TextView lblBonusCaption;
        TextView lblBonusSum;
        ListView lvMenu;
        //--------------------------------------------------------------
        List<ProfileItem> _itemList = new List<ProfileItem>();
        //--------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Внутри группы диалоги и всплывающие сообщения показываются от имени внешнего окна
            _context = Parent ?? this;
            // Util.UtilContext is a shared static. It is set again in OnResume, so it points to
            // this form's context whenever the form comes back to the front.
            Util.UtilContext = _context;

            SetContentView(Resource.Layout.MenuForm);
            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);

            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
            vProfile = FindViewById<LinearLayout>(Resource.Id.vProfile);
            lblName = FindViewById<TextView>(Resource.Id.lblName);
            lblRank = FindViewById<TextView>(Resource.Id.lblRank);
            lblNoProfile = FindViewById<TextView>(Resource.Id.lblNoProfile);
            btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            vBonus = FindViewById<LinearLayout>(Resource.Id.vBonus);
            lblBonusCaption = FindViewById<TextView>(Resource.Id.lblBonusCaption);
            lblBonusSum = FindViewById<TextView>(Resource.Id.lblBonusSum);
            lvMenu = FindViewById<ListView>(Resource.Id.lvMenu);

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, lblTitle);
            Util.SetTextFontBold(AppConfig.FontSizeLarge, lblName, lblBonusSum);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblRank, lblNoProfile, lblBonusCaption);

            lblTitle.Text = AppLocalization.MenuForm.lblTitle.ToUpper(AppConfig.CaptionTextUpper);
            lblNoProfile.Text = AppLocalization.SlidingMenu.lblNoProfile;
            btnLogin.Text = AppLocalization.SlidingMenu.btnLogin.ToUpper();
            lblBonusCaption.Text = AppLocalization.SlidingMenu.lblBonusCaption;

            btnLogin.SetScaleOnClick(ShowLoginForm);
            vProfile.SetAlphaOnClick(ShowProfileForm);
            // Outside a MenuActivityGroup the cast gives null, and ShowBonusInfo returns without
            // opening anything.
            vBonus.SetAlphaOnClick(() => ShowBonusInfo(Parent as MenuActivityGroup));
            // Removing before adding keeps a single ItemClick handler.
            lvMenu.ItemClick -= lvMenu_ItemClick;
            lvMenu.ItemClick += lvMenu_ItemClick;

            SubscribeEvent();
            UpdateForm();
        }
        //--------------------------------------------------------------
        protected override void OnResume()
        {
            base.OnResume();
            _isFormVisible = true;
            Util.UtilContext = _context;
            // События входа/выхода, пришедшие пока экран был скрыт, применяются при возврате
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
            UnSubscribeEvent();
            base.OnDestroy();
        }
        //--------------------------------------------------------------
        void SubscribeEvent()
        {
            // Removing first means repeated calls never stack handlers.
            UnSubscribeEvent();
            if (AppDelegate.Sender == null)
                return;
            AppDelegate.Sender.OnChangeAuth += AppDelegate_OnChangeProfile;
            AppDelegate.Sender.OnChangeProfile += AppDelegate_OnChangeProfile;
            // History and archive updates also redraw, because the History item shows the latest
            // order.
            AppDelegate.Sender.OnHistoryUpdatingComplete += AppDelegate_OnChangeProfile;
            AppDelegate.Sender.OnArchiveLoadingComplete += AppDelegate_OnChangeProfile;
        }
        //--------------------------------------------------------------
        void UnSubscribeEvent()
        {
            if (AppDelegate.Sender == null)
                return;
            AppDelegate.Sender.OnChangeAuth -= AppDelegate_OnChangeProfile;
            AppDelegate.Sender.OnChangeProfile -= AppDelegate_OnChangeProfile;
            AppDelegate.Sender.OnHistoryUpdatingComplete -= AppDelegate_OnChangeProfile;
            AppDelegate.Sender.OnArchiveLoadingComplete -= AppDelegate_OnChangeProfile;
        }
        //--------------------------------------------------------------
        void AppDelegate_OnChangeProfile()
        {
            RunOnUiThread(() =>
            {
                // The check runs on the UI thread, the same thread as the lifecycle callbacks that
                // write _isFormVisible.
                if (_isFormVisible)
                    UpdateForm();
                else
                    _isNeedUpdate = true;
            });
        }
        //--------------------------------------------------------------
        /// <summary>
        /// Шапка (вход или имя и статус гостя, бонусы) и список разделов по настройкам и состоянию входа.
        /// </summary>
        async void UpdateForm()
        {
            // Clearing the flag first marks a pending deferred redraw as done.
            _isNeedUpdate = false;
            bool isActive = AppSettings.BonusSystem.IsActive;
            var config = AppConfig.External;

            // Logged in shows the profile block; logged out shows the login button and the
            // no-profile text instead.
            vProfile.SetVisible(isActive);
            btnLogin.SetVisible(!isActive);
            lblNoProfile.SetVisible(!isActive);
            if (isActive)
            {
                lblName.Text = AppSettings.OwnerName.IsNotNull() ? AppSettings.OwnerName : AppSettings.OwnerPhone;
                var rankName = AppSettings.BonusSystem.BonusRankName;
                // With a rank name the second line reads caption, colon and rank. Without one it
                // shows the phone.
                lblRank.Text = rankName.IsNotNull() ? $"{AppLocalization.MenuForm.lblRankCaption}: {rankName}" : AppSettings.OwnerPhone;
            }
            vBonus.SetVisible(isActive && config.BonusAvailable);
            // The sum is set even while the bonus block is hidden.
            lblBonusSum.Text = AppSettings.BonusSystem.BonusSum.ToCurrencyStr(false);

            // The header is drawn before this await, and the list appears only after the history
            // query completes.
            _itemList = await GetItemListAsync(isActive, config);
            // A new adapter is built on every redraw, so the handlers below are attached to that
            // adapter alone.
            var adapter = new MenuListAdapter(this, _itemList);
            adapter.OnItemClick += OnItemClick;
            adapter.OnOrderClick += OnOrderClick;
            adapter.OnLogoutClick += OnLogoutClick;
            adapter.OnDeleteAccountClick += OnDeleteAccountClick;
            lvMenu.Adapter = adapter;
        }
        //--------------------------------------------------------------
        static async Task<List<ProfileItem>> GetItemListAsync(bool isActive, ConfigExternal config)
        {
            var list = new List<ProfileItem>();
            // Empty entries are dropped and codes are lower-cased before they are matched against
            // ProfileItemEnum. Codes matching no case are ignored, and the config order sets the
            // list order.
            var codes = config.GetProfileList().Where(x => x.IsNotNull()).Select(x => x.ToLower()).ToList();

            foreach (var code in codes)
            {
                switch (code)
                {
                    // The item carries the most recent entry by DateSort, or null when there is no
                    // history, for the adapter to show.
                    case ProfileItemEnum.History:
                        {
                            var historyList = await DatabaseHelper.GetHistoryListAsync();
                            list.Add(new ProfileItem
                            {
                                Code = ProfileItemEnum.History,
                                Title = AppLocalization.MenuForm.lblHistory,
                                Description = AppLocalization.MenuForm.lblHistoryDescription,
                                History = historyList.OrderByDescending(x => x.DateSort).FirstOrDefault(),
                            });
                        }
                        break;
                    case ProfileItemEnum.BankCard:
                        // Saved bank cards need login, an online payment type other than None and
                        // the save-card option not hidden.
                        if (isActive && config.OnlinePayType != OnlinePayType.None && !config.OnlinePaySaveCardHidden)
                            list.Add(new ProfileItem { Code = code, Title = AppLocalization.MenuForm.lblBankCard, Description = AppLocalization.MenuForm.lblBankCardDescription });
                        break;
                    case ProfileItemEnum.Message:
                        list.Add(new ProfileItem { Code = code, Title = AppLocalization.MenuForm.lblMessage, Description = AppLocalization.MenuForm.lblMessageDescription });
                        break;
                    case ProfileItemEnum.Feedback:
                        // MenuFeedbackUrl may be empty here. OnItemClick then opens the review
                        // form instead of a link.
                        list.Add(new ProfileItem { Code = code, Title = AppLocalization.MenuForm.lblFeedback, Description = AppLocalization.MenuForm.lblFeedbackDescription, Url = config.MenuFeedbackUrl });
                        break;
                    case ProfileItemEnum.Url:
                        // Each configured link becomes its own Url item. A null list adds nothing,
                        // and a null title falls back to the generic link caption.
                        foreach (var url in config.ProfileUrlList ?? new List<ConfigExternal.ProfileUrl>())
                            list.Add(new ProfileItem { Code = code, Title = url.Title ?? AppLocalization.MenuForm.lblExternalUrl, Description = url.Description, Url = url.Url, UrlList = url.UrlList });
                        break;
                }
            }

            // Разделы, которые включаются отдельными флагами настроек
            if (config.MenuBarCodeVisible && isActive)
                list.Add(new ProfileItem { Code = ProfileItemEnum.BonusCard, Title = AppLocalization.MenuForm.lblBarCode, Description = AppLocalization.MenuForm.lblBarCodeDescription });
            // Table booking is offered whether or not the guest is logged in.
            if (config.MenuBookTableVisible)
                list.Add(new ProfileItem { Code = ProfileItemEnum.BookTable, Title = AppLocalization.MenuForm.lblBookTable, Description = AppLocalization.MenuForm.lblBookTableDescription });
            if (config.MenuFreeProductVisible && isActive)
                list.Add(new ProfileItem { Code = ProfileItemEnum.FreeProduct, Title = AppLocalization.MenuForm.lblFreeProduct, Description = AppLocalization.MenuForm.lblFreeProductDescription });
            // News and reviews each need both the other-account API URL and their own part URL.
            if (config.OtherAccountApiUrl.IsNotNull() && config.OtherAccountNewsPartUrl.IsNotNull())
                list.Add(new ProfileItem { Code = "news", Title = AppLocalization.MenuForm.lblNews, Description = AppLocalization.MenuForm.lblNewsDescription });
            if (config.OtherAccountApiUrl.IsNotNull() && config.OtherAccountReviewPartUrl.IsNotNull())
                list.Add(new ProfileItem { Code = "review", Title = AppLocalization.MenuForm.lblReviewList, Description = AppLocalization.MenuForm.lblReviewListDescription });
            // Support appears when the organization has at least one listed phone or a single
            // phone. A missing OrganizationInfo counts as no phones.
            if ((AppSettings.OrganizationInfo?.PhoneList?.Count ?? 0) > 0 || AppSettings.OrganizationInfo?.Phone.IsNotNull() == true)
                list.Add(new ProfileItem { Code = "support", Title = AppLocalization.MenuForm.lblSupport, Description = AppLocalization.MenuForm.lblSupportDescription });
            // Feedback is added here only when the config codes did not already list it, so it
            // never appears twice.
            if (config.MenuFeedbackUrl.IsNotNull() && !codes.Contains(ProfileItemEnum.Feedback))
                list.Add(new ProfileItem { Code = ProfileItemEnum.Feedback, Title = AppLocalization.MenuForm.lblFeedback, Description = AppLocalization.MenuForm.lblFeedbackDescription, Url = config.MenuFeedbackUrl });
            if (config.MenuExternalUrl.IsNotNull())
                list.Add(new ProfileItem
                {
                    Code = ProfileItemEnum.Url,
                    Title = config.MenuExternalTitle.IsNotNull() ? config.MenuExternalTitle : AppLocalization.MenuForm.lblExternalUrl,
                    Description = config.MenuExternalDescription.IsNotNull() ? config.MenuExternalDescription : AppLocalization.MenuForm.lblExternalUrlDescription,
                    Url = config.MenuExternalUrl,
                });

            // Последняя строка списка - подвал с кнопками выхода и удаления аккаунта
            if (isActive)
                list.Add(new ProfileItem { Code = "footer", Title = string.Empty });
            // Example: codes for history and message, logged in, MenuBarCodeVisible set, no other
            // flags and no phones give history, message, bonus card and then the footer.
            return list;
        }
        //--------------------------------------------------------------
        void lvMenu_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Out-of-range positions are ignored. A tap on the footer row passes code footer,
            // which matches no case and does nothing.
            if (e.Position >= 0 && e.Position < _itemList.Count)
                OnItemClick(_itemList[e.Position].Code, _itemList[e.Position]);
        }
        //--------------------------------------------------------------
        void OnItemClick(string code)
        {
            // Finds the first item with the given code, so with several Url items the first one's
            // link is used.
            OnItemClick(code, _itemList.FirstOrDefault(x => x.Code == code));
        }
        //--------------------------------------------------------------
        void OnItemClick(string code, ProfileItem item)
        {
            // Child screens open inside the group stack. Outside a group, group is null and those
            // cases do nothing.
            var group = Parent as MenuActivityGroup;
            switch (code)
            {
                case ProfileItemEnum.History:
                    group?.ShowHistoryList(null);
                    break;
                case ProfileItemEnum.Message:
                    group?.ShowMessageList(null);
                    break;
                case ProfileItemEnum.BankCard:
                    group?.StartChildActivity(nameof(BankCardListForm), new Intent(this, typeof(BankCardListForm)));
                    break;
                case ProfileItemEnum.FreeProduct:
                    {
                        var intent = new Intent(this, typeof(ProductListForm));
                        intent.PutExtra("paramIsMenuFormFrom", true);
                        group?.StartChildActivity(nameof(ProductListForm), intent);
                    }
                    break;
                case "news":
                    group?.StartChildActivity(nameof(NewsListForm), new Intent(this, typeof(NewsListForm)));
                    break;
                case "review":
                    group?.StartChildActivity(nameof(ReviewListForm), new Intent(this, typeof(ReviewListForm)));
                    break;
                case ProfileItemEnum.BonusCard:
                    // Bar code and table booking open as separate activities sliding up from the
                    // bottom, outside the group stack.
                    StartActivity(new Intent(this, typeof(BarCodeForm)));
                    this.SlideOpen(Resource.Animation.slide_from_bottom, Resource.Animation.hold);
                    break;
                case ProfileItemEnum.BookTable:
                    StartActivity(new Intent(this, typeof(BookTableForm)));
                    this.SlideOpen(Resource.Animation.slide_from_bottom, Resource.Animation.hold);
                    break;
                case "support":
                    // Passes both phone lists with the outer context, so the chooser is shown from
                    // the visible window.
                    Util.OpenPhoneList(AppSettings.OrganizationInfo?.PhoneList, AppSettings.OrganizationInfo?.PhoneOriginalList, _context);
                    break;
                case ProfileItemEnum.Feedback:
                    // A configured link is opened when there is one; otherwise the in-app review
                    // form opens.
                    if (item?.Url.IsNotNull() == true)
                        OpenUrl(item.Url);
                    else
                        StartActivity(new Intent(this, typeof(ReviewForm)));
                    break;
                case ProfileItemEnum.Url:
                    // The item's own link is tried first, then the first entry of its UrlList. If
                    // both are missing, OpenUrl shows the error toast.
                    OpenUrl(item?.Url ?? item?.UrlList?.FirstOrDefault()?.Url);
                    break;
            }
        }
        //--------------------------------------------------------------
        async void OnOrderClick(Guid localId)
        {
            // The order is found again by local id in a fresh history query. If it is gone, the
            // tap does nothing.
            var history = (await DatabaseHelper.GetHistoryListAsync()).FirstOrDefault(x => x.LocalId == localId);
            if (history != null)
                (Parent as MenuActivityGroup)?.ShowHistory(history);
        }
        //--------------------------------------------------------------
        void OpenUrl(string url)
        {
            // The toast covers both an empty link and the case where OpenAppByUrl reports that
            // nothing could open it.
            if (url.IsNull() || !Util.OpenAppByUrl(url, _context))
                Util.ToastShow("Не удается открыть ссылку", ToastLength.Short, _context);
        }
        //--------------------------------------------------------------
        void ShowLoginForm()
        {
            // Started for a result, so OnActivityResult redraws after login as well as the change
            // events.
            StartActivityForResult(new Intent(this, typeof(ProfileLoginForm)), RequestCodeLogin);
            this.SlideOpen(Resource.Animation.slide_from_bottom, Resource.Animation.hold);
        }
        //--------------------------------------------------------------
        void ShowProfileForm()
        {
            StartActivityForResult(new Intent(this, typeof(ProfileForm)), RequestCodeProfile);
            this.SlideOpen(Resource.Animation.Profile_slide_in_right_enter, Resource.Animation.Profile_slide_out_left_exit);
        }
        //--------------------------------------------------------------
        void OnLogoutClick(object sender, EventArgs e)
        {
            var dialog = new PopupSimpleDialog(_context, AppLocalization.PopupProfileLogout.lblTitle, AppLocalization.PopupProfileLogout.lblMessage,
                AppLocalization.PopupProfileLogout.btnLogout, AppLocalization.PopupProfileLogout.btnCancel);
            // TabHostForm.ProfileLogout runs only when the user confirms.
            dialog.OkClick += TabHostForm.ProfileLogout;
            dialog.Show();
        }
        //--------------------------------------------------------------
        void OnDeleteAccountClick(object sender, EventArgs e)
        {
            var dialog = new PopupSimpleDialog(_context, AppLocalization.PopupProfileLogout.lblTitle, AppLocalization.PopupProfileLogout.lblMessageDelete,
                AppLocalization.ProfileForm.btnDeleteAccount, AppLocalization.PopupProfileLogout.btnCancel);
            dialog.OkClick += async () =>
            {
                // Аккаунт удаляется на сервере, после чего выполняется выход
                var response = await ApiDeliveryWorker.Bonus.CustomersUpdate(Guid.NewGuid(), AppSettings.BonusSystem.CustomerId, AppSettings.OwnerPhone, AppSettings.OwnerName, isDelete: true);
                // A null response or any code other than Success keeps the guest logged in and
                // shows the server message, or a generic one.
                if (response == null || response.ErrorCode != ApiDeliveryWorker.ErrorCode.Success)
                {
                    Util.ToastShow(response?.DisplayMessage ?? "Произошла ошибка на сервере", ToastLength.Short, _context);
                    return;
                }
                // Local logout happens only after the server has accepted the deletion.
                TabHostForm.ProfileLogout();
            };
            dialog.Show();
        }
        //--------------------------------------------------------------
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The result code is not checked, so returning from either screen redraws even when it
            // was cancelled.
            if (requestCode == RequestCodeLogin || requestCode == RequestCodeProfile)
                UpdateForm();
        }
        //--------------------------------------------------------------
        /// <summary>
        /// История бонусов открывается поверх вкладки отдельным окном, в стек группы не попадает.
        /// </summary>
        public static void ShowBonusInfo(MenuActivityGroup menuActivityGroup)
        {
            // Nothing opens without a group or when bonus history is disabled in the config.
            if (menuActivityGroup == null || AppConfig.External.BonusHistoryDisable)
                return;
            menuActivityGroup.StartActivity(new Intent(menuActivityGroup, typeof(BonusInfoForm)));
            // The slide animation is applied to the group activity, because that activity started
            // the window.
            menuActivityGroup.SlideOpen(Resource.Animation.Profile_slide_in_right_enter, Resource.Animation.hold);
        }
        //--------------------------------------------------------------
    }
    //--------------------------------------------------------------
}
