/*
 * Shows the customer's bonus rank, a bonus description and a link to the bonus terms. Unless
 * AppConfig.External.BonusHistoryDisable is set, it also shows a list of bonus transactions for a
 * chosen period. OnCreate styles the system bars, binds the views, wires two toggle buttons as an
 * exclusive tab pair, and calls OnCreateView. OnCreateView fills the texts from
 * AppSettings.BonusSystem and AppConfig.External and starts a one-month load. LoadTransactionList
 * fetches rows through ApiDeliveryWorker.Bonus, marks per-wallet groups with footer sums, and
 * hands them to BonusTransactionListAdapter; the period popup reloads it for 1, 3, 6 or 12 months.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using DeliveryMobile.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AndroidX.DrawerLayout.Widget;
using Android.Views;
using static Java.Util.Jar.Attributes;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;

namespace DeliveryMobile
{
    //--------------------------------------------------------------
    [Activity(Label = "Бонусы", ScreenOrientation = ScreenOrientation.Portrait)]
    //--------------------------------------------------------------
    public class BonusInfoForm : Activity
    {
        //--------------------------------------------------------------
        public static BonusInfoForm self;
        //--------------------------------------------------------------
        TextView lblTitle;
        //--------------------------------------------------------------
        LinearLayout vBottomLayout;
        /// <summary>
        /// rbTransaction and rbInfo work as a radio pair: each click handler checks one and
        /// unchecks the other.
        /// </summary>
        ToggleButton rbTransaction;
        ToggleButton rbInfo;
        //--------------------------------------------------------------
        RelativeLayout vTransaction;
        /// <summary>
        /// The tab handlers always give vBonusInfo the opposite visibility of vTransaction.
        /// </summary>
        ScrollView vBonusInfo;
        //--------------------------------------------------------------
        LinearLayout vLink;
        //--------------------------------------------------------------
        TextView lblTransactionPeriodTitle;
        TextView lblEmptyTransactionList;
        Button btnTransactionPeriod;
        /// <summary>
        /// Refresh indicator tinted with the list text colour. It is started when a load begins and
        /// stopped when it ends.
        /// </summary>
        ImageView pbTransactionRefresh;
        ListView lvTransaction;
        TextView lblSum;
        //--------------------------------------------------------------
        TextView lblRankName;
        TextView lblRankDescription;
        TextView lblBonusDescription;
        TextView btnBonusUrl;
        LinearLayout vRank;
        //--------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The close handler goes through CloseForm, so the static self is cleared and the exit
            // animation is set.
            void btnClose_Click(object sender, EventArgs e)
            {
                CloseForm();
            }
            void btnBonusUrl_Click(object sender, EventArgs e)
            {
                try
                {
                    // The URL is read back from the identity stored on btnBonusUrl in
                    // OnCreateView. Any exception from parsing it or starting the view intent,
                    // such as no app able to open it, ends in a toast.
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(btnBonusUrl.GetIdentity())));
                }
                catch
                {
                    Util.ToastShow("Не удается открыть ссылку", 0, this);
                }
            }
            base.OnCreate(savedInstanceState);
            // With no window the bar styling below cannot run, so creation stops before any layout
            // is set.
            if (Window is null)
                return;
            //------------------------------------------
            SetContentView(Resource.Layout.bonus);
            //------------------------------------------
            if (AppColor.StatusBarBG.IsLight())
            {
                // A light status bar background gets the LightStatusBar flag, so the system draws
                // dark icons on it. The flag is OR-ed in to keep the other visibility flags.
                int flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LightStatusBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }
            // The same check for the navigation bar, which is coloured with the bottom panel
            // colour below.
            if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight()) // Android 8.1 (Oreo)
            {
                int flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LightNavigationBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }
            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();
            //------------------------------------------
            Util.UtilContext = this;
            //------------------------------------------
            ImageButton btnClose = FindViewById<ImageButton>(Resource.Id.btnClose);
            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
            vBottomLayout = FindViewById<LinearLayout>(Resource.Id.vBottomLayout);
            rbTransaction = FindViewById<ToggleButton>(Resource.Id.rbTransactionClaim);
            rbInfo = FindViewById<ToggleButton>(Resource.Id.rbInfo);
            vTransaction = FindViewById<RelativeLayout>(Resource.Id.vTransaction);
            vLink = FindViewById<LinearLayout>(Resource.Id.vLink);
            lblTransactionPeriodTitle = FindViewById<TextView>(Resource.Id.lblTransactionPeriodTitle);
            btnTransactionPeriod = FindViewById<Button>(Resource.Id.btnTransactionPeriod);
            lblEmptyTransactionList = FindViewById<TextView>(Resource.Id.lblEmptyTransactionList);
            pbTransactionRefresh = FindViewById<ImageView>(Resource.Id.pbTransactionRefresh);
            lvTransaction = FindViewById<ListView>(Resource.Id.lvTransaction);
            vBonusInfo = FindViewById<ScrollView>(Resource.Id.vBonusInfo);
            lblSum = FindViewById<TextView>(Resource.Id.lblSum);
            btnBonusUrl = FindViewById<TextView>(Resource.Id.btnBonusUrl);
            vRank = FindViewById<LinearLayout>(Resource.Id.vRank);
            lblRankName = FindViewById<TextView>(Resource.Id.lblRankName);
            lblRankDescription = FindViewById<TextView>(Resource.Id.lblRankDescription);
            lblBonusDescription = FindViewById<TextView>(Resource.Id.lblBonusDescription);
            //------------------------------------------
            pbTransactionRefresh.SetColor(AppColor.FormTextListView);
            //------------------------------------------
            btnClose.Click += btnClose_Click;
            // With history enabled, the tab bar and transaction panel are shown, and the
            // transactions tab is selected by calling its handler directly with null arguments.
            // With history disabled, both are hidden and vBonusInfo keeps the visibility the
            // layout gives it.
            if (!AppConfig.External.BonusHistoryDisable)
            {
                rbTransaction.SetText("Операции");
                rbInfo.SetText("Информация");
                rbTransaction.Click += rbTransaction_Click;
                rbInfo.Click += rbInfo_Click;
                Util.SetTextFont(rbTransaction, rbInfo);
                vBottomLayout.SetVisible(true);
                vTransaction.SetVisible(true);
                btnTransactionPeriod.Click += btnTransactionPeriod_Click;
                rbTransaction_Click(rbTransaction, null);
            }
            else
            {
                vBottomLayout.SetHidden();
                vTransaction.SetHidden();
            }
            // The whole link row opens the URL, not only the btnBonusUrl text inside it.
            vLink.Click += btnBonusUrl_Click;
            //------------------------------------------
            OnCreateView();
            //------------------------------------------
        }
        //--------------------------------------------------------------
        private void rbTransaction_Click(object sender, EventArgs e)
        {
            rbTransaction.Checked = true;
            // Set from rbTransaction, so after this handler the two toggles are never checked
            // together, even though a toggle flips itself on click.
            rbInfo.Checked = !rbTransaction.Checked;
            Util.SetTextFont(true, rbTransaction);
            Util.SetTextFont(false, rbInfo);
            vTransaction.SetVisible(true);
            // The info panel takes the opposite of the transaction panel's visibility, so exactly
            // one of the two shows.
            vBonusInfo.SetVisible(!vTransaction.IsVisible());
        }
        //--------------------------------------------------------------
        private void rbInfo_Click(object sender, EventArgs e)
        {
            rbTransaction.Checked = false;
            rbInfo.Checked = !rbTransaction.Checked;
            Util.SetTextFont(false, rbTransaction);
            Util.SetTextFont(true, rbInfo);
            vTransaction.SetHidden();
            vBonusInfo.SetVisible(!vTransaction.IsVisible());
        }
        //--------------------------------------------------------------
        private void SetTransactionSource(List<BonusTransaction> transactionList)
        {
            // A null list clears the adapter and leaves the ListView empty.
            if (transactionList is not null)
                lvTransaction.Adapter = new BonusTransactionListAdapter(this, transactionList);
            else
                lvTransaction.Adapter = null;
        }
        //--------------------------------------------------------------
        private void ShowBusyTransaction()
        {
            pbTransactionRefresh.StartProgressBar();
            // The old adapter is dropped and the list and empty label are hidden, so old rows are
            // not shown during a load.
            lvTransaction.Adapter = null;
            lvTransaction.SetHidden();
            lblEmptyTransactionList.SetHidden();
        }
        //--------------------------------------------------------------
        private void HideBusyTransaction()
        {
            pbTransactionRefresh.StopProgressBar();
            // Only the list is shown again; LoadTransactionList sets the empty label after this
            // call.
            lvTransaction.SetVisible();
        }
        //--------------------------------------------------------------
        public override void OnBackPressed()
        {
            // The base call finishes the activity. The transition then gives no enter animation
            // and a slide exit, as CloseForm does.
            base.OnBackPressed();
            self = null;
            OverridePendingTransition(0, Resource.Animation.move_from_right_to_left_2);
        }
        //--------------------------------------------------------------
        private void CloseForm()
        {
            // Clears self before finishing, then applies the same transition as OnBackPressed.
            self = null;
            Finish();
            OverridePendingTransition(0, Resource.Animation.move_from_right_to_left_2);
        }
        //--------------------------------------------------------------
        private async void OnCreateView()
        {
            Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.FontSizeFormTitle, AppConfig.CaptionTextBold, lblTitle);
            Util.SetTextFontBold(AppConfig.FontSizeLarge, lblTransactionPeriodTitle, btnTransactionPeriod);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblEmptyTransactionList);
            Util.SetTextFontBold(AppConfig.FontSizeMedium, btnBonusUrl, lblRankName);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblRankDescription, lblBonusDescription);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblRankDescription);
            //------------------------------------------
            lblTitle.SetText(("Бонусы").ToUpper(AppConfig.CaptionTextUpper));
            lblTransactionPeriodTitle.SetText($"{"Операции за"} ");
            lblEmptyTransactionList.SetText("Список операций пуст");
            btnBonusUrl.SetText("Условия бонусной системы");
            // The URL is stored as the view's identity so the click handler wired in OnCreate can
            // read it back.
            btnBonusUrl.SetIdentity(AppConfig.External.BonusInfoUrl);
            string rankName = AppSettings.BonusSystem.BonusRankName;
            // The percent suffix is added only when it is positive, so a zero percent shows the
            // bare name. Example: a percent of 5M gives "name - 5%".
            if (AppSettings.BonusSystem.BonusRankPercent > 0.0M)
                rankName += string.Format(" - {0}%", AppSettings.BonusSystem.BonusRankPercent);
            lblRankName.SetText(rankName);
            lblRankDescription.SetText("Процент бонусов, который Вы получаете с каждого заказа");
            // The rank block shows only when IsNotNull holds for the composed rank name.
            vRank.SetVisible(lblRankName.GetText().IsNotNull());
            lblBonusDescription.SetText(AppConfig.External.BonusDescription);
            // The link row shows only when the configured bonus info URL passes IsNotNull.
            vLink.SetVisible(AppConfig.External.BonusInfoUrl.IsNotNull());
            //------------------------------------------
            if (!AppConfig.External.BonusHistoryDisable)
            {
                // The first load runs from midnight one month back to midnight today. Month1 casts
                // to 1, so AddMonths gets -1.
                DateTime dateFrom = DateTime.Now.Date.AddMonths(-(int)PeriodEnumType.Month1);
                DateTime dateTo = DateTime.Now.Date;
                // The label uses the period field, which starts at Month1, so it reads "1 мес" and
                // matches the range above.
                btnTransactionPeriod.SetText(string.Format("{0} {1}", (int)period, "мес"));
                // OnCreateView is async void, so OnCreate returns before this load completes.
                // LoadTransactionList catches its own request exceptions.
                await LoadTransactionList(dateFrom, dateTo);
            }
            //------------------------------------------
        }
        //--------------------------------------------------------------
        private async Task LoadTransactionList(DateTime dateFrom, DateTime dateTo)
        {
            // Declared outside the try so the finally block can set the empty label from its final
            // value.
            List<BonusTransaction>? transactionList = null;
            ShowBusyTransaction();
            try
            {
                transactionList = await ApiDeliveryWorker.Bonus.GetBonusTransactionListAsync(AppSettings.BonusSystem.CustomerId, AppSettings.OwnerPhone, dateFrom, dateTo);
                // Grouping runs only for a non-empty list. A group is a run of adjacent rows with
                // the same WalletName, so a wallet that reappears after another one starts a new
                // group.
                if ((transactionList?.Any()).IsTrue())
                {
                    // Вычисление итоговых сумм для сгруппированных списков
                    int groupStartIndex = 0;
                    string? groupName = transactionList[0].WalletName;
                    decimal sumIncr = 0.0M;
                    decimal sumDecr = 0.0M;
                    // Worked example with sums A +100, A -30, B +50. At i=1 the second A row loses
                    // its name and -30 goes to sumDecr. At i=2 the switch to B writes Inc 100 and
                    // Dec -30 onto row 0 and opens a group at row 2, whose totals 50 and 0 are
                    // written after the loop.
                    for (int i = 0; i < transactionList.Count; i++)
                    {
                        // Compares with groupName, because the group's later rows have their
                        // WalletName set to null as they are visited.
                        if (groupName != transactionList[i].WalletName)
                        {
                            // The totals of the finished group go on its first row, the only row
                            // that keeps the wallet name.
                            transactionList[groupStartIndex].FooterSumInc = sumIncr;
                            transactionList[groupStartIndex].FooterSumDec = sumDecr;
                            sumIncr = 0.0M;
                            sumDecr = 0.0M;
                            groupStartIndex = i;
                            groupName = transactionList[i].WalletName;
                        }
                        else if (i > 0)
                            transactionList[i].WalletName = null; // Не нужно отображать наименование в этой группе
                        // Positive sums count as increases. Zero and negative sums go into
                        // sumDecr, so FooterSumDec is zero or below.
                        if (transactionList[i].Sum > 0.0M)
                            sumIncr += transactionList[i].Sum;
                        else
                            sumDecr += transactionList[i].Sum;
                    }
                    // The last group is not closed inside the loop, so its totals are written
                    // here.
                    transactionList[groupStartIndex].FooterSumInc = sumIncr;
                    transactionList[groupStartIndex].FooterSumDec = sumDecr;
                }
                SetTransactionSource(transactionList);
            }
            catch (Exception)
            {
                // A failed request is treated as an empty result. ShowBusyTransaction already
                // cleared the adapter, so no rows remain.
                transactionList = null;
            }
            finally
            {
                HideBusyTransaction();
                // This runs in finally, so the empty label also shows when the request throws.
                lblEmptyTransactionList.SetVisible((transactionList is null) || !transactionList.Any());
            }
        }
        //--------------------------------------------------------------
        List<PeriodEnumType> periodList = new List<PeriodEnumType>() { PeriodEnumType.Month1, PeriodEnumType.Month3, PeriodEnumType.Month6, PeriodEnumType.Month12 };
        /// <summary>
        /// periodStrList matches periodList by index, so the popup index picks both the label and
        /// the month count. Example: index 2 is "6 мес" and Month6.
        /// </summary>
        List<string> periodStrList = new List<string>() { $"{1} {"мес"}", $"{3} {"мес"}", $"{6} {"мес"}", $"{12} {"мес"}" };
        /// <summary>
        /// The selected period; its integer value is the number of months loaded.
        /// </summary>
        PeriodEnumType period = PeriodEnumType.Month1;
        //--------------------------------------------------------------
        private void btnTransactionPeriod_Click(object sender, EventArgs e)
        {
            // A new popup is built on each click, listing the period labels.
            PopupMenuListDialog menuPopup = new PopupMenuListDialog(this, "Операции за", periodStrList);
            // Removing before adding keeps this handler subscribed at most once on the popup.
            menuPopup.OnItemClick -= menuPopup_ItemClick;
            menuPopup.OnItemClick += menuPopup_ItemClick;
            menuPopup.Show();
        }
        //--------------------------------------------------------------
        private async void menuPopup_ItemClick(int index)
        {
            period = periodList[index];
            // The range ends at midnight today and starts the chosen number of months back.
            // Example: Month6 gives AddMonths(-6).
            DateTime dateFrom = DateTime.Now.Date.AddMonths(-(int)period);
            DateTime dateTo = DateTime.Now.Date;
            btnTransactionPeriod.SetText(string.Format("{0} {1}", (int)periodList[index], "мес"));
            // Each selection starts a fresh load, which shows the busy state and replaces the
            // list.
            await LoadTransactionList(dateFrom, dateTo);
        }
        //--------------------------------------------------------------
        private enum PeriodEnumType
        {
            /// <summary>
            /// Each value equals its month count; the code casts it to int for AddMonths and for
            /// the labels.
            /// </summary>
            Month1 = 1,
            Month3 = 3,
            Month6 = 6,
            Month12 = 12
        }
        //--------------------------------------------------------------
    }
    //--------------------------------------------------------------
}
