/*
 * Shows the contacts tab as a web page. It loads the configured AboutFormUrl into a WebView with
 * JavaScript on, runs a busy indicator between the web client's page start and finish events, and
 * hands the back button to the tab host.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    //--------------------------------------------------------------
    [Activity(Label = "Контакты", ScreenOrientation = ScreenOrientation.Portrait)]
    //--------------------------------------------------------------
    /// <summary>
    /// Вкладка "Контакты" в виде страницы организации (AboutFormUrl из настроек) во встроенном браузере.
    /// </summary>
    public class AboutWebForm : Activity
    {
        //--------------------------------------------------------------
        TextView lblTitle;
        WebView wvAbout;
        ImageView pbBusy;
        //--------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AboutWebForm);
            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);

            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
            wvAbout = FindViewById<WebView>(Resource.Id.wvAbout);
            pbBusy = FindViewById<ImageView>(Resource.Id.pbBusy);

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, lblTitle);
            lblTitle.Text = AppLocalization.AboutForm.lblContactCaption.ToUpper(AppConfig.CaptionTextUpper);
            pbBusy.SetColor(AppColor.FormTextListView);

            // JavaScript lets the page run as it would in a browser. Overview mode zooms the page
            // out so its width fits the screen.
            wvAbout.Settings.JavaScriptEnabled = true;
            wvAbout.Settings.LoadWithOverviewMode = true;
            // Ссылки на звонок, почту и приложения открываются внешними программами
            var client = new CustomWebViewClient(this)
            {
                IsTracePageStarted = true,
                IsTracePageFinished = true,
            };
            // The indicator runs from the client's PageStarted event until its PageFinished event.
            client.PageStarted += url => pbBusy.StartProgressBar();
            client.PageFinished += url => pbBusy.StopProgressBar();
            wvAbout.SetWebViewClient(client);

            var url = AppConfig.External.AboutFormUrl;
            // With no URL configured nothing is loaded and the view stays blank.
            if (url.IsNotNull())
                wvAbout.LoadUrl(url);
        }
        //--------------------------------------------------------------
        public override void OnBackPressed()
        {
            // Назад - как на остальных вкладках (двойное нажатие для выхода)
            (Parent as TabHostForm)?.OnBackPressed();
        }
        //--------------------------------------------------------------
    }
    //--------------------------------------------------------------
}
