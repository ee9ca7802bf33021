/*
 * Shows a list of news items fetched from the server, opens a tapped item's link in an external
 * viewer, and then caches the items' pictures in the background. OnCreate styles the screen and
 * calls DownloadNews, which fetches the list, binds a NewsListAdapter and toggles the refresh
 * controls. After a successful fetch it starts LoadNewsImage without awaiting it. LoadNewsImage
 * downloads each picture not yet stored, saves it through DatabaseHelper and redraws any row that
 * is currently on screen. The newsList field is shared by the adapter, the click handler and the
 * image loader, so they all index the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    [Activity(Label = "Новости", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NewsListForm : Android.App.Activity
    {
        /// <summary>
        /// Static handle to the current screen, assigned only after the first download in OnCreate
        /// finishes, so until then it is null or still points to an earlier instance.
        /// </summary>
        public static NewsListForm? self = null;
        private List<News> newsList;
        private ListView lvNews;
        private ImageView btnRefresh;
        private ImageView pbRefresh;
        private ImageView pbStatus;
        private TextView lblEmptyList;
        /// <summary>
        /// Set for 1.5 seconds after a tap so that repeated taps open only one link.
        /// </summary>
        private bool clickItem = false;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NewsListForm);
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
            pbStatus = FindViewById<ImageView>(Resource.Id.TopBarStatusDrawable)!;
            lvNews = FindViewById<ListView>(Resource.Id.NewsListFormListView);
            lblEmptyList = FindViewById<TextView>(Resource.Id.TextViewEmptyList);

            pbRefresh.SetColor(AppColor.FormTextListView);

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);
            Util.SetTextFont(lblEmptyList);

            if (AppConfig.CaptionImageBG)
            {
                FindViewById<ImageView>(Resource.Id.TopBarImageBg)!.Visibility = ViewStates.Visible;
            }
            btnBack.Text = "Новости".ToUpper(AppConfig.CaptionTextUpper);
            lblEmptyList.Text = "Список новостей пуст";

            // Removing the handler before adding it keeps exactly one subscription even if this
            // code runs more than once on the same button.
            btnBack.Click -= Back_Click;
            btnBack.Click += Back_Click;

            btnRefresh.Click -= btnRefresh_Click;
            btnRefresh.Click += btnRefresh_Click;

            pbStatus.Visibility = ViewStates.Gone;
            pbStatus.StopProgressBar();
            // The first load is awaited before self is published, so other code sees this form
            // only once it has data.
            await DownloadNews();
            self = this;

        }

        private void Back_Click(object sender, EventArgs e)
        {
            (Parent as MenuActivityGroup)?.OnBackPressed();
        }

        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            await DownloadNews();
        }

        /// <summary>
        /// Shows the loading state, fetches the list and binds it, always restores the controls in
        /// the finally block, and only then starts the picture download.
        /// </summary>
        private async Task DownloadNews()
        {
            StartRefreshAnimation();
            try
            {
                try
                {
                    newsList = await ApiOtherWorker.GetNewsListAsync();
                }
                catch { }
                // A failed request is swallowed and newsList keeps its previous value. On a first
                // failure it is still null, so this return skips binding and LoadNewsImage, while
                // the finally block still runs. On a later failure the adapter is rebuilt from the
                // old list.
                if (newsList == null) return;
                lvNews.Adapter = new NewsListAdapter(this, newsList);
                lvNews.ItemClick -= listView_ItemClick;
                lvNews.ItemClick += listView_ItemClick;
            }
            finally
            {
                StopRefreshAnimation();
            }
            // LoadNewsImage is async void and runs on after this method returns, so callers
            // awaiting DownloadNews do not wait for pictures.
            LoadNewsImage();
        }

        private void StartRefreshAnimation()
        {
            lblEmptyList.Visibility = ViewStates.Gone;
            lvNews.Visibility = ViewStates.Gone;
            pbRefresh.StartProgressBar();
            btnRefresh.Visibility = ViewStates.Gone;
        }

        private void StopRefreshAnimation()
        {
            pbRefresh.StopProgressBar();
            btnRefresh.Visibility = ViewStates.Visible;
            // A null or empty list hides the ListView and shows the empty-list label instead; the
            // two visibilities are always opposite.
            lvNews.Visibility = newsList == null || newsList.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
            lblEmptyList.Visibility = newsList == null || newsList.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        private async void listView_ItemClick(object? sender, AdapterView.ItemClickEventArgs e)
        {
            // Taps that arrive while the 1.5-second guard is active are ignored.
            if (clickItem) return;
            clickItem = true;
            try
            {
                var news = newsList[e.Position];
                OpenNews(news.FullUrl, news.Name);
            }
            finally
            {
                // The delay runs in finally, so the guard is released even if reading the item or
                // opening the link throws.
                await Task.Delay(1500);
                clickItem = false;
            }
        }

        /// <summary>
        /// Does nothing for a null or empty URL. Any exception from parsing the URI or starting the
        /// view intent, for example when no app can handle it, produces a short toast instead of a
        /// crash.
        /// </summary>
        private void OpenNews(string url, string name)
        {
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse(url);
                    Intent intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);
                }
                catch
                {
                    Util.ToastShow("Не удается открыть ссылку", ToastLength.Short, this);
                }
            }
        }

        /// <summary>
        /// Hides the refresh button and shows the status indicator while it walks newsList in
        /// order, so a refresh cannot start during the loop. Pictures already stored under the
        /// "news" key are skipped.
        /// </summary>
        private async void LoadNewsImage()
        {
            pbStatus.StartProgressBar();
            pbStatus.Visibility = ViewStates.Visible;
            btnRefresh.Visibility = ViewStates.Gone;
            try
            {
                for (int i = 0; i < newsList.Count; i++)
                {
                    if (newsList[i].IsImageExist)
                    {
                        // Only items with IsImageExist are reached here, and for them ImageId is
                        // expected to have a value.
                        if (!DatabaseHelper.CheckPhoto("news", newsList[i].ImageId!.Value))
                        {
                            byte[] img;
                            try
                            {
                                img = await UtilShared.GetImage(newsList[i].ImageUrl, newsList[i].Name);
                            }
                            catch
                            {
                                // A failed download skips just this item; the loop goes on with
                                // the next one.
                                continue;
                            }
                            if (img != null)
                            {
                                try
                                {
                                    await DatabaseHelper.AddImageAsync("news", newsList[i].ImageId!.Value, newsList[i].ImageUrl, img, false);
                                }
                                catch
                                {
                                    continue;
                                }
                                // ListView children hold only the visible rows, so the index is
                                // shifted. For example, with FirstVisiblePosition 3, item 5 is
                                // child 2. Off-screen items give null and are drawn later through
                                // the adapter.
                                View? view = lvNews.GetChildAt(i - lvNews.FirstVisiblePosition);
                                if (view != null)
                                {
                                    string? imagePath = DatabaseHelper.GetPhotoFileName("news", newsList[i].ImageId!.Value, AppSettings.ImageSizeFull);
                                    ProductListAdapter.LoadImage(view.FindViewById<ImageView>(Resource.Id.imgPhoto)!, imagePath, -1, -1);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                pbStatus.Visibility = ViewStates.Gone;
                pbStatus.StopProgressBar();
                btnRefresh.Visibility = ViewStates.Visible;
            }
            try
            {
                // Runs after the controls are restored and passes the string ids of every current
                // item that has an image; failures are ignored.
                await DatabaseHelper.DeletePhotoAsync("news", newsList.Where(n => n.ImageId.HasValue).Select(x => x.ImageId.ToString()).ToList());
            }
            catch { }
        }
    }
}
