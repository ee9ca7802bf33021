/*
 * Shows reviews fetched from the server as rows with a name, date, five-star rating and text. It
 * also offers a button that opens ReviewForm for writing a new review. OnCreate styles the screen,
 * wires the back, refresh and create buttons and awaits DownloadReview. DownloadReview brackets
 * the fetch with StartRefreshAnimation and StopRefreshAnimation, which decide from reviewList
 * whether the list or the empty label is visible. ReviewListAdapter turns each Review into a row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    [Activity(Label = "Отзывы", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ReviewListForm : Android.App.Activity
    {
        /// <summary>
        /// Static handle to the current screen, set only after the first review download completes.
        /// </summary>
        public static ReviewListForm? self = null;
        private List<Review>? reviewList;
        private ListView lvReview = null!;
        private ImageView btnRefresh = null!;
        private ImageView pbRefresh = null!;
        private TextView lblEmptyList = null!;

        /// <summary>
        /// The first download is awaited before self is assigned. The buttons are already wired at
        /// that point, so a refresh tap can start a second DownloadReview while the first is
        /// running.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ReviewListForm);
            if (AppColor.StatusBarBG.IsLight())
            {
                Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.LightStatusBar;
            }
            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(Color.Transparent);
            Util.UtilContext = this;
            var btnBack = FindViewById<Button>(Resource.Id.TopBarButtonBack)!;
            btnRefresh = FindViewById<ImageView>(Resource.Id.TopBarButtonRefresh)!;
            pbRefresh = FindViewById<ImageView>(Resource.Id.TopBarRefreshDrawable)!;
            lvReview = FindViewById<ListView>(Resource.Id.ReviewListFormListView)!;
            lblEmptyList = FindViewById<TextView>(Resource.Id.TextViewEmptyList)!;
            var btnCreateReview = FindViewById<Button>(Resource.Id.ReviewListFormButtonCreate)!;

            pbRefresh.SetColor(AppColor.FormTextListView);

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);
            Util.SetTextFont(btnCreateReview, lblEmptyList);

            if (AppConfig.CaptionImageBG)
            {
                FindViewById<ImageView>(Resource.Id.TopBarImageBg)!.Visibility = ViewStates.Visible;
            }
            btnBack.Text = "Отзывы".ToUpper(AppConfig.CaptionTextUpper);
            lblEmptyList.Text = "Список отзывов пуст";
            btnCreateReview.Text = "Оставить отзыв".ToUpper();

            //открыват до предыдущей страницы
            btnBack.Click -= BtnBack_Click;
            btnBack.Click += BtnBack_Click;

            //обновляет список отзывов
            btnRefresh.Click -= btnRefresh_Click;
            btnRefresh.Click += btnRefresh_Click;

            //открывает форму нового отзыва
            btnCreateReview.Click += delegate { StartActivity(new Intent(this, typeof(ReviewForm))); };

            await DownloadReview();
            self = this;

        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            (Parent as MenuActivityGroup)?.OnBackPressed();
        }

        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            await DownloadReview();
        }

        /// <summary>
        /// Hides the list and label, fetches reviews, rebinds the adapter, and always restores the
        /// controls in finally, even when it returns early.
        /// </summary>
        private async Task DownloadReview()
        {
            //обновить состояния
            StartRefreshAnimation();

            try
            {
                //получение данных
                try
                {
                    reviewList = await ApiOtherWorker.GetReviewListAsync();
                }
                catch
                {
                    // A failed request is treated like an empty result, so StopRefreshAnimation
                    // shows the empty-list label.
                    reviewList = null;
                }

                // The old adapter is dropped before the null check, so a failed refresh leaves no
                // stale rows behind.
                lvReview.Adapter = null;

                if (reviewList == null) return;

                //добавление данных в список
                lvReview.Adapter = new ReviewListAdapter(this, reviewList);
            }
            finally
            {
                //обновить состояние
                StopRefreshAnimation();
            }
        }

        private void StartRefreshAnimation()
        {
            lblEmptyList.Visibility = ViewStates.Gone;
            lvReview.Visibility = ViewStates.Gone;
            btnRefresh.Visibility = ViewStates.Gone;
            pbRefresh.StartProgressBar();
            pbRefresh.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The same visibility rule as in the news screen applies: null or zero reviews hide the
        /// ListView and show the label. This method also hides the progress image itself.
        /// </summary>
        public void StopRefreshAnimation()
        {
            pbRefresh.Visibility = ViewStates.Gone;
            pbRefresh.StopProgressBar();
            btnRefresh.Visibility = ViewStates.Visible;
            lvReview.Visibility = reviewList == null || reviewList.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
            lblEmptyList.Visibility = reviewList == null || reviewList.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }
    }

    /// <summary>
    /// Binds a fixed List&lt;Review&gt; to rows of the ReviewListItem layout. Rows are recycled
    /// through convertView, so every view field is reset on each call.
    /// </summary>
    public class ReviewListAdapter : BaseAdapter<Review>
    {
        private readonly List<Review> items;
        private readonly Android.App.Activity context;

        public ReviewListAdapter(Android.App.Activity context, List<Review> items)
        {
            this.context = context;
            this.items = items;
        }

        /// <summary>
        /// Row ids are simply positions, so they change whenever the list is rebuilt.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override Review this[int position] => items[position];

        public override int Count => items.Count;

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Review item = items[position];
            View view = convertView;

            // A new row is inflated only when ListView has no recycled view to offer.
            view ??= context.LayoutInflater.Inflate(Resource.Layout.ReviewListItem, null);

            var txtUserName = view.FindViewById<TextView>(Resource.Id.TextListUserName)!;
            var txtDate = view.FindViewById<TextView>(Resource.Id.TextListDate)!;
            var stars1 = view.FindViewById<ImageView>(Resource.Id.ReviewListItemStar1)!;
            var stars2 = view.FindViewById<ImageView>(Resource.Id.ReviewListItemStar2)!;
            var stars3 = view.FindViewById<ImageView>(Resource.Id.ReviewListItemStar3)!;
            var stars4 = view.FindViewById<ImageView>(Resource.Id.ReviewListItemStar4)!;
            var stars5 = view.FindViewById<ImageView>(Resource.Id.ReviewListItemStar5)!;
            var txtReviewText = view.FindViewById<TextView>(Resource.Id.TextReviewText)!;

            Util.SetTextFont(false, AppConfig.ProductTextFont, txtUserName);
            Util.SetTextFont(txtDate, txtReviewText);

            txtUserName.Text = item.Name;
            txtDate.Text = item.Date.ToString("dd.MM.yyyy");
            // A missing date (DateTime.MinValue) is hidden with Invisible rather than Gone, so the
            // row keeps its layout space.
            txtDate.Visibility = item.Date == DateTime.MinValue ? ViewStates.Invisible : ViewStates.Visible;
            // Star n is filled when Rate is at least n. For example, Rate 3 fills stars 1 to 3 and
            // leaves 4 and 5 empty. Rate 0 or below leaves all empty, and anything above 5 fills
            // all.
            stars1.SetImageResource(item.Rate < 1 ? Resource.Drawable.IconStarEmpty : Resource.Drawable.IconStar2);
            stars2.SetImageResource(item.Rate < 2 ? Resource.Drawable.IconStarEmpty : Resource.Drawable.IconStar2);
            stars3.SetImageResource(item.Rate < 3 ? Resource.Drawable.IconStarEmpty : Resource.Drawable.IconStar2);
            stars4.SetImageResource(item.Rate < 4 ? Resource.Drawable.IconStarEmpty : Resource.Drawable.IconStar2);
            stars5.SetImageResource(item.Rate < 5 ? Resource.Drawable.IconStarEmpty : Resource.Drawable.IconStar2);
            txtReviewText.Text = item.Text;

            // This separator is turned on only for the last row.
            view.FindViewById<View>(Resource.Id.ViewItemSeparator)!.SetVisible(position == items.Count - 1, true);
            // The divider needs the config switch and is never drawn on the first row.
            view.FindViewById<View>(Resource.Id.TextViewBottomDivider)!.SetVisible(AppConfig.ListItemSeparatorShow && position > 0, true);
            return view;
        }
    }
}
