/*
 * Shows the locally stored order history in a list and mirrors the background sync state of the
 * shared AppDelegate.Sender through its events. OnCreate builds the view, loads the list and then
 * subscribes to those events. While _isFormVisible is true, event handlers act at once. While it
 * is false, they set flags or queue order ids, and OnResumeForm replays these on return. A
 * cancellable delay timer, restarted on resume and after each completed update, triggers a further
 * full order status update. Tapping an item opens the detail form, a long press offers removal,
 * and the refresh button starts an archive download.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    [Activity(Label = "Мои заказов", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HistoryListForm : Activity
    {
        /// <summary>
        /// Ids of orders changed while the form was hidden. OnResumeForm redraws each matching row
        /// and then clears the list; an id queued twice is simply redrawn twice.
        /// </summary>
        private readonly List<Guid> _changeOrderIdList = new List<Guid>();

        /// <summary>
        /// Parent when the form is hosted in an activity group, otherwise the form itself. Dialogs,
        /// toasts and update calls use this context.
        /// </summary>
        private Activity _context;
        /// <summary>
        /// True only when the latest order change arrived while hidden, which means
        /// _changeOrderIdList holds rows still to redraw.
        /// </summary>
        private bool _isChangeOrder;
        /// <summary>
        /// The four flags below record that the matching AppDelegate event fired while the form was
        /// hidden. Each is assigned !_isFormVisible, so a later event handled while visible resets
        /// it to false.
        /// </summary>
        private bool _isChangeHistoryUpdatingStart;
        private bool _isChangeHistoryUpdatingComplete;
        private bool _isChangeArchiveLoadingStart;
        private bool _isChangeArchiveLoadingComplete;
        /// <summary>
        /// Set by SubscribeEvent and OnResumeForm and cleared by OnStopForm. The animation methods
        /// do nothing while it is false, and incoming events are deferred.
        /// </summary>
        private bool _isFormVisible;

        private ListView          lvHistory;

        private ImageView pbStatus;
        private ImageView btnRefresh;
        private ImageView pbRefresh;
        private TextView lblEmptyList;

        /// <summary>
        /// Replaced as a whole by InitHistoryListAsync. The adapter is given this same list
        /// instance, and ChangeOrderIfNeeded swaps entries inside it by index.
        /// </summary>
        private List<History> _historyList = new List<History>();

        /// <summary>
        /// Optional message passed as JSON in the intent. It is null when the extra is missing or
        /// cannot be parsed, and then no URL dialog is shown.
        /// </summary>
        private Message _message;

        /// <summary>
        /// Token source of the pending auto-update delay; null when no timer is waiting.
        /// </summary>
        private CancellationTokenSource _ctsUpdate;

        /// <summary>
        /// OnCreate returns to the framework at its first await, so OnResume can run before the
        /// first list load has finished.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _context = Parent ?? this;
            Util.UtilContext = _context;

            this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);

            SetContentView(Resource.Layout.HistoryListForm);
            this.SetStatusBarColor(AppColor.StatusBarBG);
            // Each required view throws at once if the layout lacks it, rather than failing later
            // on first use.
            lvHistory   = FindViewById<ListView>(Resource.Id.lvHistory) ?? throw new NullReferenceException();
            var lblTitle = FindViewById<Button>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            btnRefresh = FindViewById<ImageView>(Resource.Id.btnRefresh) ?? throw new NullReferenceException();

            pbStatus = FindViewById<ImageView>(Resource.Id.pbSynchronizeStatus) ?? throw new NullReferenceException();
            pbRefresh = FindViewById<ImageView>(Resource.Id.pbRefresh) ?? throw new NullReferenceException();
            lblEmptyList = FindViewById<TextView>(Resource.Id.lblEmptyList) ?? throw new NullReferenceException();

            try
            {
                // A missing extra becomes an empty string, and the catch absorbs malformed JSON.
                _message = JsonConvert.DeserializeObject<Message>(Intent?.GetStringExtra("paramMessage") ?? string.Empty);
            }
            catch
            {
                _message = null;
            }

            Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, lblTitle);
            lblTitle.Text = "Мои заказы".ToUpper(AppConfig.CaptionTextUpper);

            Util.SetTextFont(lblEmptyList);
            lblEmptyList.Text = "Список заказов пуст";

            pbStatus.SetColor(AppColor.ButtonOnTitleSelectBG);
            pbRefresh.SetColor(AppColor.FormTextListView);

            // Detaching before attaching keeps the handler subscribed only once.
            lblTitle.Click -= OnBackListenerClick;
            lblTitle.Click += OnBackListenerClick;

            btnRefresh.Click -= OnDownloadArchiveListenerClick;
            btnRefresh.SetScaleOnClick(OnDownloadArchiveListenerClick);
            pbStatus.SetHidden();

            // The list is loaded first, and only then are the sync events subscribed.
            await UpdateListAsync();
            SubscribeEvent();

            // Runs the optional immediate status refresh only when no archive download is running
            // and the last refresh is more than a minute old.
            if (AppConfig.External.OrderListStatusUpdateAfterOpenForm)
            {
                var appDelegate = AppDelegate.Sender;
                if (appDelegate != null && appDelegate.ArchiveLoadingStatus != AppProcessStatusType.Processing && CheckOrderListStatusRefresh())
                    await AppDelegate.Sender.UpdateAllOrderAsync(false, _context);
            }

            if (_message?.Url != null && _message.Url.IsNotNull())
                MessageListForm.ShowUrlDialog(_context, _message);
        }

        private void OnBackListenerClick(object sender, EventArgs e)
        {
            CloseForm();
        }

        private void OnDownloadArchiveListenerClick(object sender, EventArgs e)
        {
            // Empties the list at once so stale rows are not shown during the download.
            ClearAdapter();
            DownloadArchive();
        }

        /// <summary>
        /// Fire-and-forget wrapper used by event handlers and the remove dialog. Exceptions from
        /// loading are swallowed here instead of escaping an async void method.
        /// </summary>
        private async void UpdateList()
        {
            try
            {
                await UpdateListAsync();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Hides the controls and drops the old adapter. If an archive download is in progress, it
        /// only shows the spinner. Otherwise it waits 300 ms, reloads from the database and binds a
        /// new adapter, and the finally block restores the buttons, the empty label and the status
        /// spinner.
        /// </summary>
        private async Task UpdateListAsync()
        {
            if(lvHistory is null)
                return;

            lblEmptyList.SetHidden();
            btnRefresh.SetHidden();
            pbStatus.SetHidden();
            pbRefresh.StartProgressBar();
            ClearAdapter();

            // This early return happens before the try, so the finally does not run and the
            // spinner keeps turning. OnArchiveLoadingComplete later calls UpdateList again, which
            // takes the normal path.
            if (AppDelegate.Sender?.ArchiveLoadingStatus == AppProcessStatusType.Processing)
            {
                StartUpdateAnimation();
                return;
            }

            StopUpdateAnimation();

            await Task.Delay(300);
            try
            {
                await InitHistoryListAsync();

                var historyAdapter = new HistoryListAdapter(this, _historyList);

                historyAdapter.OnItemClick -= OnItemClick;
                historyAdapter.OnItemClick += OnItemClick;

                historyAdapter.OnLongItemClick -= OnLongItemClick;
                historyAdapter.OnLongItemClick += OnLongItemClick;

                lvHistory.Adapter = historyAdapter;
            }
            finally
            {
                pbRefresh.StopProgressBar();

                btnRefresh.SetVisible();
                // If loading threw, _historyList still holds its earlier contents, so the label
                // reflects that earlier count.
                lblEmptyList.SetVisible(_historyList.Count == 0);

                if (AppDelegate.Sender?.ChangeHistoryUpdatingStatus == AppProcessStatusType.Processing)
                    StartUpdateStatusAnimation();
                else
                    StopUpdateStatusAnimation();
            }
        }

        /// <summary>
        /// Detaches the handlers so the discarded adapter can no longer call back into the form.
        /// </summary>
        private void ClearAdapter()
        {
            if (lvHistory is null)
                return;

            if (lvHistory.Adapter is HistoryListAdapter adapter)
            {
                adapter.OnItemClick -= OnItemClick;
                adapter.OnLongItemClick -= OnLongItemClick;
            }

            lvHistory.Adapter = null;
        }

        protected override void OnResume()
        {
            base.OnResume();
            OnResumeForm();
        }

        /// <summary>
        /// Redraws the status labels of one visible row in place, without rebuilding the adapter.
        /// </summary>
        private void RefreshOrderInfo(Guid historyId)
        {
            if (lvHistory == null)
                return;

            var itemIndex = _historyList.FindIndex(x => x.LocalId == historyId);
            // Entries with an empty id or no status are left unchanged.
            if (itemIndex < 0 || _historyList[itemIndex].LocalId == Guid.Empty || _historyList[itemIndex].Status.IsNull())
                return;

            // ListView children are indexed from the first visible position. For example, item 12
            // with first visible position 10 is child 2. A row that is off screen yields null and
            // is skipped.
            var itemView = lvHistory.GetChildAt(itemIndex - lvHistory.FirstVisiblePosition);
            if (itemView == null)
                return;

            var lblStatus = itemView.FindViewById<TextView>(Resource.Id.lblStatus);
            if (lblStatus is null)
                return;

            var lblStatusSection     = itemView.FindViewById<TextView>(Resource.Id.lblStatusSection);
            if (lblStatusSection is null)
                return;

            var lblMinutesBeforePreparing = itemView.FindViewById<TextView>(Resource.Id.lblMinutesBeforePreparing);
            if (lblMinutesBeforePreparing is null)
                return;


            HistoryListAdapter.ChangeStatus(lblStatus, lblStatusSection, lblMinutesBeforePreparing, _historyList[itemIndex]);
        }

        /// <summary>
        /// Replaces the refresh button with the status spinner while the history status update
        /// runs.
        /// </summary>
        private void StartUpdateStatusAnimation()
        {
            if (!_isFormVisible)
                return;
            btnRefresh.SetHidden();
            pbStatus.SetVisible();
            pbStatus.StartProgressBar();
        }

        private void StopUpdateStatusAnimation()
        {
            if (!_isFormVisible)
                return;

            pbStatus.StopProgressBar();
            pbStatus.SetHidden();

            btnRefresh.SetVisible();
        }

        private void StartUpdateAnimation()
        {
            if (!_isFormVisible)
                return;

                lblEmptyList.SetHidden();
                pbRefresh.StartProgressBar();
                btnRefresh.SetHidden();
                pbStatus.SetHidden();

        }

        /// <summary>
        /// After the archive has loaded, the refresh button is shown only if the last history
        /// update succeeded. Otherwise the status indicator takes its place, so exactly one of the
        /// two is visible.
        /// </summary>
        private void StopUpdateAnimation()
        {
            if (!_isFormVisible)
                return;

                pbRefresh.StopProgressBar();

                lblEmptyList.SetVisible(_historyList.Count == 0);
                btnRefresh.SetVisible(AppDelegate.Sender?.ChangeHistoryUpdatingStatus == AppProcessStatusType.Success);
                pbStatus.SetVisible(!btnRefresh.IsVisible());

        }

        /// <summary>
        /// Passes the order to the detail form as JSON. OnStopForm then marks this form hidden, so
        /// events are deferred until it resumes.
        /// </summary>
        private void ShowHistoryForm(History history)
        {
            var intent = new Intent(this, typeof(HistoryForm));
            intent.PutExtra("paramHistory", JsonConvert.SerializeObject(history));

            (Parent as MenuActivityGroup)?.StartChildActivity("HistoryForm", intent);
            OnStopForm();
        }

        /// <summary>
        /// Unsubscribes so the shared sender no longer calls into a destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnSubscribeEvent();
        }

        /// <summary>
        /// Cancels the timer before leaving so no update fires after the form closes.
        /// </summary>
        private void CloseForm()
        {
            CancelTimerUpdate();
            (Parent as MenuActivityGroup)?.OnBackPressed();
            this.SlideClose();
        }

        public override void OnBackPressed()
        {
            CloseForm();
        }

        /// <summary>
        /// Unsubscribing first means repeated calls never attach a handler twice.
        /// </summary>
        private void SubscribeEvent()
        {
            UnSubscribeEvent();

            AppDelegate.Sender.OnChangeOrder += ChangeOrderIfNeeded;
            AppDelegate.Sender.OnHistoryUpdatingStart += OnHistoryUpdatingStart;
            AppDelegate.Sender.OnHistoryUpdatingComplete += OnHistoryUpdatingComplete;
            AppDelegate.Sender.OnArchiveLoadingStart += OnArchiveLoadingStart;
            AppDelegate.Sender.OnArchiveLoadingComplete += OnArchiveLoadingComplete;

            _isFormVisible = true;
        }

        private void UnSubscribeEvent()
        {
            AppDelegate.Sender.OnChangeOrder -= ChangeOrderIfNeeded;
            AppDelegate.Sender.OnHistoryUpdatingStart -= OnHistoryUpdatingStart;
            AppDelegate.Sender.OnHistoryUpdatingComplete -= OnHistoryUpdatingComplete;
            AppDelegate.Sender.OnArchiveLoadingStart -= OnArchiveLoadingStart;
            AppDelegate.Sender.OnArchiveLoadingComplete -= OnArchiveLoadingComplete;
        }

        /// <summary>
        /// Ignores notifications that are still in progress, an empty list and a null order. Orders
        /// not already in the list are dropped. A matching entry is replaced, and its row is then
        /// either redrawn on the UI thread or queued for OnResumeForm.
        /// </summary>
        private void ChangeOrderIfNeeded(History newOrder, AppProcessStatusType newHistoryStatus)
        {
            if (newHistoryStatus == AppProcessStatusType.Processing ||
                _historyList.Count == 0 ||
                newOrder == null)
                return;

            var index = _historyList.FindIndex(x => x.LocalId == newOrder.LocalId);
            if (index >= 0)
                _historyList[index] = newOrder;
            else
                return;

            if (_isFormVisible)
                RunOnUiThread(() => { RefreshOrderInfo(newOrder.LocalId); });
            else
                _changeOrderIdList.Add(newOrder.LocalId);

            _isChangeOrder = !_isFormVisible;
        }

        /// <summary>
        /// True when the last update is more than a minute old or lies in the future. For example,
        /// with a last update at 10:00:00, a time of 10:01:30 gives 1.5 minutes and returns true,
        /// while 10:00:40 returns false.
        /// </summary>
        private static bool CheckOrderListStatusRefresh()
        {
            var now = DateTime.Now;
            var lastUpdate = AppSettings.OrderListStatusLastUpdate;
            return now < lastUpdate || (now - lastUpdate).TotalMinutes > 1;
        }

        private async Task InitHistoryListAsync()
        {
            _historyList = await DatabaseHelper.GetHistoryListAsync();
        }

        private void OnHistoryUpdatingStart()
        {
            if(_isFormVisible)
                RunOnUiThread(StartUpdateStatusAnimation);

            _isChangeHistoryUpdatingStart = !_isFormVisible;
        }

        private void OnHistoryUpdatingComplete()
        {
            if (_isFormVisible)
            {
                RunOnUiThread(StopUpdateStatusAnimation);
                if (AppConfig.External.OrderListStatusAutoUpdateInterval > 0)
                    RunTimerUpdate();
            }

            _isChangeHistoryUpdatingComplete = !_isFormVisible;
        }

        /// <summary>
        /// UpdateList sees the Processing status, so it only clears the list and shows the spinner.
        /// </summary>
        private void OnArchiveLoadingStart()
        {
            if (_isFormVisible)
                RunOnUiThread(() =>
                    {
                        UpdateList();
                        StartUpdateAnimation();
                    });

            _isChangeArchiveLoadingStart = !_isFormVisible;
        }

        /// <summary>
        /// Reloads the list now that the archive is stored, then schedules the next status update
        /// when an interval is configured.
        /// </summary>
        private void OnArchiveLoadingComplete()
        {
            if (_isFormVisible)
            {
                RunOnUiThread(() =>
                {
                    UpdateList();
                    StopUpdateAnimation();
                });
                if (AppConfig.External.OrderListStatusAutoUpdateInterval > 0)
                    RunTimerUpdate();
            }

            _isChangeArchiveLoadingComplete = !_isFormVisible;
        }

        /// <summary>
        /// Always restarts the timer, then replays deferred events only if the form was hidden. A
        /// completion supersedes its start: when both happened, only the completion handler runs
        /// and the start flag is cleared.
        /// </summary>
        private void OnResumeForm()
        {
            if (AppConfig.External.OrderListStatusAutoUpdateInterval > 0)
                RunTimerUpdate();

            if (_isFormVisible)
                return;

            _isFormVisible = true;

            if (_isChangeOrder)
            {
                foreach (var orderId in _changeOrderIdList)
                    RefreshOrderInfo(orderId);

                _changeOrderIdList.Clear();
                _isChangeOrder = false;
            }

            if (_isChangeHistoryUpdatingComplete)
            {
                OnHistoryUpdatingComplete();
                _isChangeHistoryUpdatingStart = false;
            }
            else if (_isChangeHistoryUpdatingStart)
                OnHistoryUpdatingStart();

            if (_isChangeArchiveLoadingComplete)
            {
                OnArchiveLoadingComplete();
                _isChangeArchiveLoadingStart = false;
            }
            else if (_isChangeArchiveLoadingStart)
                OnArchiveLoadingStart();
        }

        /// <summary>
        /// Marks the form hidden so later events are deferred, and stops the pending auto-update.
        /// </summary>
        private void OnStopForm()
        {
            _isFormVisible = false;
            CancelTimerUpdate();
        }

        /// <summary>
        /// The download is not awaited. Its progress reaches the form through the archive loading
        /// events.
        /// </summary>
        private void DownloadArchive()
        {
            CancelTimerUpdate();
            AppDelegate.Sender?.DownloadArchiveAsync();
        }

        private void OnItemClick(Guid id)
        {
            var history = _historyList.Find(h => h.LocalId == id);
            if(history != null)
                ShowHistoryForm(history);
        }

        /// <summary>
        /// Refuses removal while the status spinner shows that a sync is running. Otherwise it
        /// opens a one-entry menu whose local handler captures the chosen order.
        /// </summary>
        private void OnLongItemClick(Guid id)
        {
            if (_context is null)
                return;

            if (pbStatus.IsVisible())
            {
                Util.ToastShow("Нельзя удалить заказ пока выполняется синхронизация", ToastLength.Long, _context);
                return;
            }

            var history = _historyList.Find(h => h.LocalId == id);
            if (history is null)
                return;

            var dialog = new PopupMenuListDialog(_context, "Новый заказ", ["Удалить"]);
            dialog.OnItemClick -= OnItemRemove;
            dialog.OnItemClick += OnItemRemove;
            dialog.ShowCancel = true;
            dialog.Show();

            return;

            async void OnItemRemove(int index)
            {
                if (index == (int)MenuCommand.Remove)
                {
                    // Removes the order from memory, saves the whole remaining list, then reloads
                    // it from the database.
                    _historyList.Remove(history);
                    await DatabaseHelper.SaveHistoryListAsync(_historyList);
                    UpdateList();
                }
            }
        }

        /// <summary>
        /// Cancelling first leaves at most one delay pending. For example, with an interval of 30,
        /// the update starts after 30 s. Its completion event calls this method again, which gives
        /// a periodic refresh. Cancellation throws out of the delay and returns without updating.
        /// </summary>
        private async void RunTimerUpdate()
        {
            CancelTimerUpdate();
            using (_ctsUpdate = new CancellationTokenSource())
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(AppConfig.External.OrderListStatusAutoUpdateInterval), _ctsUpdate.Token);
                }
                catch
                {
                    return;
                }
            }

            AppDelegate.Sender?.UpdateAllOrderAsync(false, _context);
        }

        /// <summary>
        /// Cancels and disposes the pending source. The field ends up null whether or not that
        /// throws, so later calls see no timer.
        /// </summary>
        private void CancelTimerUpdate()
        {
            try
            {
                _ctsUpdate?.Cancel();
                _ctsUpdate?.Dispose();
            }
            catch
            {
                _ctsUpdate = null;
            }

            _ctsUpdate = null;
        }
    }
}
