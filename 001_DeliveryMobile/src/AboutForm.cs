/*
 * Builds the contacts screen. It fills labels from the organization info in AppSettings and from
 * the link settings in AppConfig.External, hides each row whose data is empty, and wires taps to
 * phone, mail, maps, browser and share intents. OnCreate does all of this binding once, and the
 * click lambdas capture the lists computed there, so later changes to the settings are not seen
 * until the activity is created again. Dialogs and toasts go through _context, which is the
 * hosting group activity when the form runs inside one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    //--------------------------------------------------------------
    [Activity(Label = "Контакты", ScreenOrientation = ScreenOrientation.Portrait)]
    //--------------------------------------------------------------
    /// <summary>
    /// Корневой экран вкладки "Контакты" (AboutActivityGroup): данные организации, рестораны, ссылки из настроек.
    /// </summary>
    public class AboutForm : Activity
    {
        //--------------------------------------------------------------
        Activity _context;
        //--------------------------------------------------------------
        TextView lblTitle;
        TextView lblName;
        TextView lblDescription;
        TextView lblPhone;
        TextView lblEmail;
        TextView lblAddress;
        Button btnMaps;
        TextView lblHomePage;
        Button btnTerminal;
        TextView lblAdditionalCaption;
        TextView lblCardAgreement;
        TextView lblDeliveryInfo;
        TextView lblBonusInfo;
        TextView lblUserAgreement;
        TextView lblPrivacyPolicy;
        TextView lblContractOffer;
        TextView lblShareApp;
        TextView lblVersion;
        //--------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Внутри группы диалоги показываются от имени внешнего окна
            _context = Parent ?? this;
            // Util helpers read this shared context, so it must point at this screen before any of
            // them run.
            Util.UtilContext = _context;

            SetContentView(Resource.Layout.AboutForm);
            // The null-conditional call skips the status bar colour when no tab host activity is
            // found.
            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);

            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
            lblName = FindViewById<TextView>(Resource.Id.lblName);
            lblDescription = FindViewById<TextView>(Resource.Id.lblDescription);
            lblPhone = FindViewById<TextView>(Resource.Id.lblPhone);
            lblEmail = FindViewById<TextView>(Resource.Id.lblEmail);
            lblAddress = FindViewById<TextView>(Resource.Id.lblAddress);
            btnMaps = FindViewById<Button>(Resource.Id.btnMaps);
            lblHomePage = FindViewById<TextView>(Resource.Id.lblHomePage);
            btnTerminal = FindViewById<Button>(Resource.Id.btnTerminal);
            lblAdditionalCaption = FindViewById<TextView>(Resource.Id.lblAdditionalCaption);
            lblCardAgreement = FindViewById<TextView>(Resource.Id.lblCardAgreement);
            lblDeliveryInfo = FindViewById<TextView>(Resource.Id.lblDeliveryInfo);
            lblBonusInfo = FindViewById<TextView>(Resource.Id.lblBonusInfo);
            lblUserAgreement = FindViewById<TextView>(Resource.Id.lblUserAgreement);
            lblPrivacyPolicy = FindViewById<TextView>(Resource.Id.lblPrivacyPolicy);
            lblContractOffer = FindViewById<TextView>(Resource.Id.lblContractOffer);
            lblShareApp = FindViewById<TextView>(Resource.Id.lblShareApp);
            lblVersion = FindViewById<TextView>(Resource.Id.lblVersion);

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, lblTitle);
            Util.SetTextFontBold(AppConfig.FontSizeLarge, lblName, lblAdditionalCaption);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblDescription, lblPhone, lblEmail, lblAddress, lblHomePage, btnMaps, btnTerminal,
                             lblCardAgreement, lblDeliveryInfo, lblBonusInfo, lblUserAgreement, lblPrivacyPolicy, lblContractOffer, lblShareApp, lblVersion);
            Util.SetTextColor(AppColor.Link, lblPhone, lblEmail, lblHomePage, lblCardAgreement, lblDeliveryInfo, lblBonusInfo,
                              lblUserAgreement, lblPrivacyPolicy, lblContractOffer, lblShareApp);

            lblTitle.Text = AppLocalization.AboutForm.lblContactCaption.ToUpper(AppConfig.CaptionTextUpper);
            btnMaps.Text = AppLocalization.AboutForm.btnMaps;
            btnTerminal.Text = AppLocalization.AboutForm.lblTerminalCaption;
            lblAdditionalCaption.Text = AppLocalization.AboutForm.lblAdditionalCaption;
            lblShareApp.Text = AppLocalization.AboutForm.lblShareApp;
            // The app version is inserted into the localized version format.
            lblVersion.Text = AppLocalization.AboutForm.lblVersion.ToFormat(AppSettings.Version);

            var organization = AppSettings.OrganizationInfo;
            lblName.Text = organization?.Name;
            lblDescription.Text = organization?.Description;
            // When organization is null the whole ?. chain yields null, and comparing with true
            // turns that into false, so the description is hidden instead of throwing.
            lblDescription.SetVisible(organization?.Description.IsNotNull() == true);

            // Empty entries are dropped, and a missing organization or list gives an empty list.
            // The single Phone field is used only when no list entry remains: PhoneList ["", "A"]
            // shows just "A", while a null PhoneList with Phone "B" shows "B".
            var phoneList = organization?.PhoneList?.Where(x => x.IsNotNull()).ToList() ?? new List<string>();
            if (phoneList.Count == 0 && organization?.Phone.IsNotNull() == true)
                phoneList.Add(organization.Phone);
            lblPhone.Text = string.Join("\n", phoneList);
            lblPhone.SetVisible(phoneList.Count > 0);
            lblPhone.SetAlphaOnClick(() =>
            {
                // Dialing uses the original-format numbers when present, falling back to the
                // single PhoneOriginal, while phoneList carries the displayed text; this list is
                // worked out on each tap.
                var phoneOriginalList = organization?.PhoneOriginalList ?? (organization?.PhoneOriginal.IsNotNull() == true ? new List<string> { organization.PhoneOriginal } : null);
                Util.OpenPhoneList(phoneList, phoneOriginalList, _context);
            });

            var emailList = organization?.EmailList?.Where(x => x.IsNotNull()).ToList() ?? new List<string>();
            if (emailList.Count == 0 && organization?.Email.IsNotNull() == true)
                emailList.Add(organization.Email);
            lblEmail.Text = string.Join("\n", emailList);
            lblEmail.SetVisible(emailList.Count > 0);
            // Only the first address is used for mailto even when several are shown, and the label
            // is visible only when the list has at least one entry.
            lblEmail.SetAlphaOnClick(() => OpenUrl("mailto:" + emailList.FirstOrDefault()));

            var addressList = organization?.AddressList?.Where(x => x.IsNotNull()).ToList() ?? new List<string>();
            lblAddress.Text = string.Join("\n", addressList);
            lblAddress.SetVisible(addressList.Count > 0);
            // Coordinates take priority: the first non-null location is used, and the first text
            // address is used only when there is none.
            var location = organization?.LocationList?.FirstOrDefault(x => x != null);
            // The button is shown only when one of the two sources exists, which keeps
            // addressList.First() below from running on an empty list.
            btnMaps.SetVisible(location != null || addressList.Count > 0);
            btnMaps.SetScaleOnClick(() =>
            {
                if (location != null)
                    Util.OpenMapsApp(location.Latitude, location.Longitude, _context);
                else
                    Util.OpenMapsApp(addressList.First(), _context);
            });

            // The first non-empty entry of HomePageList wins, then the single HomePage. The same
            // string is both shown and opened, and an empty value hides the row.
            var homePage = organization?.HomePageList?.FirstOrDefault(x => x.IsNotNull()) ?? organization?.HomePage;
            SetLink(lblHomePage, homePage, homePage);

            btnTerminal.SetScaleOnClick(ShowTerminalList);

            // Ссылки из настроек приложения; пустая ссылка скрывает строку
            var config = AppConfig.External;
            SetLink(lblCardAgreement, AppLocalization.AboutForm.lblCardAgreement, config.OnlinePayAgreementUrl);
            SetLink(lblDeliveryInfo, AppLocalization.AboutForm.lblDeliveryInfo, config.DeliveryInfoUrl);
            // The bonus link is passed as null when bonuses are off, which hides the row through
            // SetLink.
            SetLink(lblBonusInfo, AppLocalization.AboutForm.lblBonusInfo, config.BonusAvailable ? config.BonusInfoUrl : null);
            SetLink(lblUserAgreement, AppLocalization.AboutForm.lblUserAgreement, config.UserAgreementUrl);
            SetLink(lblPrivacyPolicy, AppLocalization.AboutForm.lblPrivacyPolicy, config.PrivacyPolicyUrl);
            SetLink(lblContractOffer, AppLocalization.AboutForm.lblContractOffer, config.ContractOfferUrl);

            // Each social button is looked up by id in this layout and hidden when its URL is
            // empty.
            SetSocialLink(Resource.Id.btnVk, config.VkPageUrl);
            SetSocialLink(Resource.Id.btnFacebook, config.FacebookPageUrl);
            SetSocialLink(Resource.Id.btnInstagram, config.InstagramPageUr);
            SetSocialLink(Resource.Id.btnTelegram, config.TelegramPageUrl);
            SetSocialLink(Resource.Id.btnWhatsapp, config.WhatsappPageUrl);
            SetSocialLink(Resource.Id.btnYoutube, config.YoutubePageUrl);
            SetSocialLink(Resource.Id.btnTiktok, config.TiktokPageUrl);

            lblShareApp.SetAlphaOnClick(ShareApp);
        }
        //--------------------------------------------------------------
        protected override void OnResume()
        {
            base.OnResume();
            // Other screens, such as the basket tab, also set this shared context, so it is
            // pointed back here each time this screen returns to the front.
            Util.UtilContext = _context;
        }
        //--------------------------------------------------------------
        void SetLink(TextView label, string text, string url)
        {
            // Visibility depends only on the URL, not on the text, so a row with a caption but no
            // URL is hidden. The click handler is attached either way, and OpenUrl covers the
            // empty case.
            label.Text = text;
            label.SetVisible(url.IsNotNull());
            label.SetAlphaOnClick(() => OpenUrl(url));
        }
        //--------------------------------------------------------------
        void SetSocialLink(int id, string url)
        {
            var button = FindViewById<ImageView>(id);
            button.SetVisible(url.IsNotNull());
            button.SetScaleOnClick(() => OpenUrl(url));
        }
        //--------------------------------------------------------------
        void OpenUrl(string url)
        {
            // An empty URL and a false result from OpenAppByUrl end in the same short toast.
            if (url.IsNull() || !Util.OpenAppByUrl(url, _context))
                Util.ToastShow("Не удается открыть ссылку", ToastLength.Short, _context);
        }
        //--------------------------------------------------------------
        /// <summary>
        /// Рестораны открываются внутри вкладки: TerminalListForm в режиме "AboutForm" только показывает их.
        /// </summary>
        void ShowTerminalList()
        {
            // The extras give TerminalListForm its caption, name AboutForm as the owner and ask
            // for self-service points. StartChildActivity keeps the list inside the tab, and
            // nothing opens when Parent is not an AboutActivityGroup.
            var intent = new Intent(this, typeof(TerminalListForm));
            intent.PutExtra("paramCaption", AppLocalization.AboutForm.lblTerminalCaption);
            intent.PutExtra("paramOwnerName", nameof(AboutForm));
            intent.PutExtra("paramIsSelfService", true);
            (Parent as AboutActivityGroup)?.StartChildActivity(nameof(TerminalListForm), intent);
        }
        //--------------------------------------------------------------
        void ShareApp()
        {
            // A configured store link wins. Otherwise a Google Play URL is built from this app's
            // package name.
            var link = AppConfig.External.UpdateLinkGooglePlay.IsNotNull()
                ? AppConfig.External.UpdateLinkGooglePlay
                : "https://play.google.com/store/apps/details?id=" + PackageName;
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, link);
            // The chooser lets the user pick the sharing app and uses the localized caption as its
            // title.
            StartActivity(Intent.CreateChooser(intent, AppLocalization.AboutForm.lblShareApp));
        }
        //--------------------------------------------------------------
    }
    //--------------------------------------------------------------
}
