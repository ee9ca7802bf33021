/*
 * Lets the user pick a street of one city, passed in as JSON, and returns the choice to the
 * calling activity as a serialized result. OnCreate parses the city, closes the form if that
 * fails, styles the bars and awaits LoadStreetListAsync. LoadStreetListAsync reads streets from
 * the local database and falls back once to downloading them through DownloadStreetListAsync,
 * which saves the server list and its revision. Typing in the search box rebuilds a filtered
 * searchList. The click handler reads from searchList when it is set and from the full list
 * otherwise, so the two lists must stay in step with the adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Activities.Base;
using DeliveryMobile.Extensions;
using static DeliveryMobile.Util;

namespace DeliveryMobile
{
    [Activity(Label = "Улицы", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class StreetListForm : BaseBackClickActivity
    {
        /// <summary>
        /// streetList is the full list for the city. searchList is the filtered view bound to the
        /// adapter after typing, and null while the full list is shown.
        /// </summary>
        private List<Street>? streetList;
        private List<Street>? searchList;
        private ListView lvStreet = null!;
        private TextView lblEmptyList = null!;
        private Button btnRefresh = null!;
        private EditText eSearch = null!;
        private ImageView pbRefresh = null!;
        private ImageView btnClear = null!;
        private City? _city;
        /// <summary>
        /// Blocks further taps for 1.5 seconds after a selection.
        /// </summary>
        private bool _clickItem = false;

        /// <summary>
        /// Parses the city before inflating the layout, so a bad or missing paramCity closes the
        /// form without ever building the UI.
        /// </summary>
        protected override async void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Window == null)
                return;

            Util.UtilContext = this;

            // A missing extra becomes an empty string. When that does not deserialize to a City,
            // _city stays null and the check below closes the form.
            var cityJson = Intent?.GetStringExtra("paramCity") ?? string.Empty;
            try
            {
                _city = cityJson.DeserializeJson<City>();
            }
            catch
            {
                _city = null;
            }

            if (_city == null)
            {
                CloseForm();
                return;
            }

            SetContentView(Resource.Layout.StreetListForm);

            if (AppColor.StatusBarBG.IsLight())
            {
                // Flags are combined with |= so the light status bar and light navigation bar
                // flags can both be set.
                Window.DecorView.SystemUiVisibility |= (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.LightStatusBar;
            }
            // The light navigation bar flag is only applied on API 27 or later.
            if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
            {
                Window.DecorView.SystemUiVisibility |= (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.LightNavigationBar;
            }

            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();

            // Every required view is checked at once, so a layout mismatch fails immediately here
            // rather than later in a handler.
            var btnBack = FindViewById<ImageView>(Resource.Id.TopBarButtonBack) ?? throw new NullReferenceException();
            lvStreet = FindViewById<ListView>(Resource.Id.StreetListFormListView) ?? throw new NullReferenceException();
            eSearch = FindViewById<EditText>(Resource.Id.StreetListFormSearch) ?? throw new NullReferenceException();
            btnRefresh = FindViewById<Button>(Resource.Id.TopBarButtonRefresh) ?? throw new NullReferenceException();
            pbRefresh = FindViewById<ImageView>(Resource.Id.TopBarRefreshDrawable) ?? throw new NullReferenceException();
            lblEmptyList = FindViewById<TextView>(Resource.Id.TextViewEmptyList) ?? throw new NullReferenceException();
            btnClear = FindViewById<ImageView>(Resource.Id.StreetListFormSearchClear) ?? throw new NullReferenceException();

            pbRefresh.SetColor(AppColor.FormTextListView);
            Util.SetTextFont(eSearch, lblEmptyList, btnRefresh);
            btnRefresh.Text = "Обновить".ToUpper();
            lblEmptyList.Text = "Список улиц пуст";
            // The hint names the selected city's Alias so the user can see which city is being
            // searched.
            eSearch.Hint = "Поиск... (" + _city.Alias + ")";

            btnBack.Click -= Back_Click;
            btnBack.Click += Back_Click;

            eSearch.TextChanged -= eSearch_TextChanged;
            eSearch.TextChanged += eSearch_TextChanged;

            btnClear.Click -= btnClear_Click;
            btnClear.Click += btnClear_Click;

            // The refresh button starts hidden and is shown only when a download still produced no
            // streets. The lambda discards the returned task.
            btnRefresh.SetHidden(true);
            btnRefresh.Click += (_, _) => Refresh_ClickAsync();

            // Focus and the keyboard are given to the search box only after the first load
            // finishes.
            await LoadStreetListAsync();

            eSearch.RequestFocus();
            btnClear.Visibility = ViewStates.Gone;
            ShowKeyboard(this);
        }


        /// <summary>
        /// Hides everything behind the progress image, loads streets from the database, and
        /// downloads first when isDownload is true.
        /// </summary>
        private async Task LoadStreetListAsync(bool isDownload = false)
        {
            pbRefresh.StartProgressBar();
            pbRefresh.Visibility = ViewStates.Visible;
            btnRefresh.Visibility = ViewStates.Gone;
            lblEmptyList.Visibility = ViewStates.Gone;
            lvStreet.Visibility = ViewStates.Gone;
            eSearch.Visibility = ViewStates.Gone;
            btnClear.Visibility = ViewStates.Gone;

            // Setting the text raises TextChanged. On a reload this rebuilds searchList from the
            // previous streetList, so searchList is reset once the new list is shown.
            eSearch.Text = string.Empty;

            if (isDownload)
            {
                await DownloadStreetListAsync();
                streetList = await DatabaseHelper.GetStreetListByCityAsync(_city!.Name);
            }
            else
            {
                streetList = await DatabaseHelper.GetStreetListByCityAsync(_city!.Name);
            }

            // An empty local result triggers exactly one retry with isDownload true. That call
            // never recurses again, so it either binds the list or shows the empty label with the
            // refresh button. For example, a fresh install with no stored streets goes from
            // database to server to database.
            if (streetList == null || streetList.Count == 0)
            {
                if (!isDownload)
                {
                    await LoadStreetListAsync(true);
                    return;
                }

                lblEmptyList.Visibility = ViewStates.Visible;
                btnRefresh.Visibility = ViewStates.Visible;
                pbRefresh.StopProgressBar();
                pbRefresh.Visibility = ViewStates.Gone;
                lvStreet.Visibility = ViewStates.Gone;
                eSearch.Visibility = ViewStates.Gone;
                btnClear.Visibility = ViewStates.Gone;
                return;
            }

            searchList = null;
            // ItemClick is removed and re-added on every reload so the handler stays subscribed
            // only once.
            lvStreet.Adapter = new StreetListAdapter(this, streetList!);
            lvStreet.ItemClick -= listView_ItemClick;
            lvStreet.ItemClick += listView_ItemClick;

            lvStreet.Visibility = ViewStates.Visible;
            eSearch.Visibility = ViewStates.Visible;
            btnClear.Visibility = ViewStates.Gone;
            lblEmptyList.Visibility = ViewStates.Gone;
            pbRefresh.StopProgressBar();
            pbRefresh.Visibility = ViewStates.Gone;
            btnRefresh.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Saves the server street list locally. The client revision for StreetList is advanced
        /// only when the response is non-null and the save reports success, so a failed save leaves
        /// the old revision in place.
        /// </summary>
        private async Task DownloadStreetListAsync()
        {
            var res = await ApiDeliveryWorker.GetStreetListAsync();
            if (res == null || !await DatabaseHelper.SaveStreetListAsync(res.StreetList))
                return;

            AppSettings.Update(AppSettings.RevisionClient, RevisionType.StreetList, res.Revision);
        }

        private async void listView_ItemClick(object? sender, AdapterView.ItemClickEventArgs e)
        {
            if (_clickItem)
                return;

            _clickItem = true;
            try
            {
                // Positions refer to whichever list the adapter currently shows. While a filter is
                // active that is searchList, otherwise it is the adapter built from streetList.
                var street = searchList == null
                        ? (lvStreet.Adapter as StreetListAdapter)?[e.Position]
                        : searchList[e.Position];
                if (street != null)
                {
                    // The chosen street is stamped with the city's Id before being serialized into
                    // the result extras.
                    street.CityId = _city!.Id;
                    var intent = new Intent();
                    intent.PutExtra("ResultFromActivity", "StreetList");
                    intent.PutExtra("paramUpdateActivityType", "street");
                    intent.PutExtra("paramStreet", street.Serialized());
                    SetResult(Android.App.Result.Ok, intent);
                    CloseForm();
                }
            }
            finally
            {
                await Task.Delay(1500);
                _clickItem = false;
            }
        }

        /// <summary>
        /// Plays the slide-right close animation and returns false to the base class.
        /// </summary>
        protected override bool OnBackClick()
        {
            this.SlideRightClose();
            return false;
        }

        private void CloseForm()
        {
            Finish();
            this.SlideRightClose();
        }

        private void Back_Click(object? sender, EventArgs e)
        {
            CloseForm();
        }

        private void eSearch_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (streetList == null)
                return;

            // The match is a case-insensitive substring test. Typing "park" keeps "Park Avenue"
            // and "Oakpark". Empty text matches every street, so searchList becomes a full copy
            // rather than null. A new adapter is built on every keystroke.
            searchList = streetList.Where(x => x.Name.ToLower().Contains((eSearch.Text ?? string.Empty).ToLower())).ToList();
            lvStreet.Adapter = new StreetListAdapter(this, searchList);

            // The clear button is shown only while there is text to clear.
            btnClear.Visibility = string.IsNullOrEmpty(eSearch.Text) ? ViewStates.Gone : ViewStates.Visible;
        }

        private void btnClear_Click(object? sender, EventArgs e)
        {
            // Clearing the text raises TextChanged, which rebinds the full list and hides this
            // button.
            eSearch.Text = string.Empty;
            ShowKeyboard(this);
        }

        private async Task Refresh_ClickAsync()
        {
            // A manual refresh always goes to the server before reading the database again.
            await LoadStreetListAsync(true);
        }
    }
}
