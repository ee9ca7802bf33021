/*
 * Shows stored messages split into two tabs: items whose Type is "news", and all the others.
 * OnCreate wires the views, then OnCreateActivityAsync selects the news tab, loads the list from
 * DatabaseHelper and rebinds it through SetAdapter. LoadMessageAsync also subscribes to
 * AppDelegate.Sender.OnMessageUpdate. Updates that arrive while the form is visible reload at
 * once, while hidden ones are held in _isMessageUpdate until OnResume. A tap opens a link dialog
 * or the order history form. A long tap offers copy and delete, which saves the list and raises
 * the update event, and that event reloads the form. A banner drives the notification permission
 * request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;

using DeliveryMobile.Dialogs;
using DeliveryMobile.Extensions;
using DeliveryMobile.Listeners;

using Uri = Android.Net.Uri;

namespace DeliveryMobile
{
  [Activity(Label = "Уведомления", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
  public class MessageListForm : Activity
  {
    #region Константы и переменные.

    private ListView lvMessage;
    private ImageView pbRefresh;
    private TextView lblEmptyList;
    private TextView lblPermission;
    private ToggleButton btnNews;
    private ToggleButton btnNotification;
    private LinearLayout vBottomPanel;
    private LinearLayout vPermission;
    private Button btnPermission;

    private Activity _context;

    /// <summary>
    /// Debounce flag: it is set by a tap and cleared one second after that tap is handled.
    /// </summary>
    private bool _clickItem;
    private const int RequestPostNotificationsId = 1000;

    /// <summary>
    /// Set when an update arrives while the form is hidden. OnResumeForm replays it and then it is
    /// cleared.
    /// </summary>
    private bool _isMessageUpdate;
    private bool _isFormVisible;
    private List<Message> _messageList;
    /// <summary>
    /// Message passed in the launch intent. It is null when the JSON is malformed, and then no link
    /// dialog opens.
    /// </summary>
    private Message _message;
    /// <summary>
    /// Selects which half of the list SetAdapter shows and which items the delete options remove.
    /// </summary>
    private bool _isTabNews = true;

    /// <summary>
    /// The order here must match the indexes in OnLongItemClick's OnClick: 0 copies, 1 deletes one
    /// item, 2 deletes the whole tab.
    /// </summary>
    private readonly List<string> _popupList = new List<string>
    {
      "Скопировать текст",
      "Удалить",
      "Удалить все"
    };

    #endregion

    #region Инициализация формы.

    /// <summary>
    /// This is async void, so OnCreate returns at the first await and loading finishes afterwards.
    /// </summary>
    protected override async void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      SetContentView(Resource.Layout.menuform_message_list);

      // Used as the adapter and dialog context so that a form hosted as a child uses its group
      // activity.
      _context = Parent ?? this; // Если форма дочерняя, то Parent будет не пустой.
      Util.UtilContext = _context; // Желательно установить, если вызывали функции путем наследования формы из класса BaseActivity.

      // Установить цвет статус бара.
      this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);
      
      try
      {
        _message = JsonConvert.DeserializeObject<Message>(Intent?.GetStringExtra("paramMessage") ?? string.Empty);
      }
      catch
      {
        _message = null;
      }

      // Each required view throws at once if the layout lacks it, instead of failing later on
      // first use.
      var btnBack = FindViewById<Button>(Resource.Id.btnMessageBack) ?? throw new NullReferenceException();
      btnNews = FindViewById<ToggleButton>(Resource.Id.tbMessageNews) ?? throw new NullReferenceException();
      lvMessage = FindViewById<ListView>(Resource.Id.lvMessage) ?? throw new NullReferenceException();
      lblEmptyList = FindViewById<TextView>(Resource.Id.lblMessageEmptyList) ?? throw new NullReferenceException();
      vBottomPanel = FindViewById<LinearLayout>(Resource.Id.vMessageBottomPanel) ?? throw new NullReferenceException();
      btnNotification = FindViewById<ToggleButton>(Resource.Id.tbMessageNotification) ?? throw new NullReferenceException();

      pbRefresh = FindViewById<ImageView>(Resource.Id.pbMessageRefreshWait) ?? throw new NullReferenceException();

      vPermission = FindViewById<LinearLayout>(Resource.Id.vMessagePermission) ?? throw new NullReferenceException();
      lblPermission = FindViewById<TextView>(Resource.Id.lblMessagePermission) ?? throw new NullReferenceException();
      btnPermission = FindViewById<Button>(Resource.Id.btnMessagePermission) ?? throw new NullReferenceException();

      pbRefresh.SetColor(AppColor.FormTextListView);

      // Установить настройки шрифтов.
      Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);
      Util.SetTextFont(lblEmptyList, btnNews, btnNotification);

      // Текст форм подписей.
      btnBack.SetText("Уведомления".ToUpper(AppConfig.CaptionTextUpper));
      btnNews.SetText("Новости");
      btnNotification.SetText("Сообщения");
      
      if (AppConfig.CaptionImageBG)
        FindViewById<ImageView>(Resource.Id.ivFormCaptionActionBackground).Visibility = ViewStates.Visible;

      lblEmptyList.Text = "Список пуст";

      // Осуществляем возврат в предыдущую форму.
      btnBack.Click -= BtnBackClick;
      btnBack.Click += BtnBackClick;

      btnPermission.SetButtonOnClick(() => ShowPushNotificationsPermissionAsync());

      // Список новостей.
      btnNews.Click -= BtnNewsClick;
      btnNews.Click += BtnNewsClick;

      // Список сообщений.
      btnNotification.Click -= BtnNotificationClick;
      btnNotification.Click += BtnNotificationClick;

      // Изменить нижний Margin списка для кнопок управления. [over the navigation bar]
      // Получить размер нижней панели.
      lvMessage.Post(
        () =>
        {
          // Posted so it runs after layout, when the tab widget has a measured height. The height
          // is added to the existing margin.
          var tabHeight = _context?.Parent?.FindViewById<TabHost>(Android.Resource.Id.TabHost)?.TabWidget?.MeasuredHeight ?? 0;
          if (vBottomPanel.LayoutParameters is RelativeLayout.LayoutParams lp)
          {
            lp.BottomMargin += tabHeight;
            vBottomPanel.LayoutParameters = lp;
            vBottomPanel.RequestLayout();
          }
        });

      await OnCreateActivityAsync();
    }

    #endregion

    #region Методы.

    /// <summary>
    /// Returns without a dialog when there is no message or no Url. Any exception from parsing the
    /// Url or finding an app for it becomes a toast.
    /// </summary>
    public static void ShowUrlDialog(Activity context, Message message)
    {
      if (message == null || message.Url.IsNull())
        return;

      var dialog = new PopupSimpleDialog(
        context: context,
        title: "Открыть ссылку?",
        message: message.Body,
        okText: "Да",
        cancelText: "Нет",
        otherText: "");

      dialog.OkClick += () =>
      {
        try
        {
          // Открываем ссылку в браузере.
          var uri = Uri.Parse(message.Url);
          var intent = new Intent(Intent.ActionView, uri);
          context.StartActivity(intent);
        }
        catch
        {
          Util.ToastShow("Не удается открыть ссылку", context: context);
        }
      };

      dialog.Show();
    }

    private void BtnBackClick(object sender, EventArgs e)
    {
      CloseForm();
    }

    /// <summary>
    /// Setting both Checked values keeps exactly one tab pressed, even when the pressed button is
    /// tapped again and toggles itself off.
    /// </summary>
    private void BtnNewsClick(object sender, EventArgs e)
    {
      _isTabNews = true;
      // Заполняем список новостей.
      // Нажимаем на Toggle button новости.
      btnNews.Checked = true;
      // Отпускаем Toggle button всех сообщений.
      btnNotification.Checked = false;

      Util.SetTextFont(true, btnNews);
      Util.SetTextFont(false, btnNotification);

      // Заполняем список сообщений.
      SetAdapter();
    }

    private void BtnNotificationClick(object sender, EventArgs e)
    {
      _isTabNews = false;
      // Нажимаем на Toggle button сообщений.
      btnNotification.Checked = true;
      // Отпускаем Toggle button новостей.
      btnNews.Checked = false;

      Util.SetTextFont(true, btnNotification);
      Util.SetTextFont(false, btnNews);

      // Заполняем список сообщений.
      SetAdapter();
    }

    /// <summary>
    /// Filters by type: with 3 news and 2 order messages, the news tab gets 3 and the other tab 2.
    /// The old adapter's handlers are detached so it no longer raises into this form. When
    /// _messageList is null, the old adapter stays but the list is hidden and the empty label is
    /// shown.
    /// </summary>
    private void SetAdapter()
    {
      // Фильтруем для новостей. type == "news".
      var list = _messageList
        ?.Where(m => _isTabNews ? m.Type == "news" : m.Type != "news")
        .ToList();

      if (lvMessage.Adapter is MessageListAdapter adapter)
      {
        adapter.OnLongItemClick -= OnLongItemClick;
        adapter.OnItemClick -= AdapterOnItemClick;
      }

      // Обнавляем элементы на форме.
      if (list != null)
      {
        // Заполняем список сообщений.
        var mainAdapter = new MessageListAdapter(_context, list);
        mainAdapter.OnItemClick -= AdapterOnItemClick;
        mainAdapter.OnItemClick += AdapterOnItemClick;

        // Удаление сообщения.
        mainAdapter.OnLongItemClick -= OnLongItemClick;
        mainAdapter.OnLongItemClick += OnLongItemClick;

        lvMessage.Adapter = mainAdapter;
      }

      lvMessage.SetVisible(list?.Any() == true);
      lblEmptyList.SetVisible(!lvMessage.IsVisible());
    }

    /// <summary>
    /// True only when an adapter exists and the current tab's filtered list is empty. It is false
    /// before any adapter is set.
    /// </summary>
    private bool ListIsEmpty()
    {
      return lvMessage?.Adapter is MessageListAdapter adapter && adapter.Count == 0;
    }

    // Вызывает когда пользователь нажимает новость.
    private async void AdapterOnItemClick(Guid id)
    {
      // Ignores taps while one is being handled and for one second afterwards. The reset runs in a
      // ContinueWith continuation.
      if (_clickItem)
        return;

      _clickItem = true;

      try
      {
        // Открывает сообщение.
        await OnItemClick(id);
      }
      finally
      {
        Task.Delay(1000).ContinueWith(_ => _clickItem = false);
      }
    }

    /// <summary>
    /// history may be null here when the message has a Url (see OnItemClick). ClearTop restarts
    /// HistoryForm through the MenuActivityGroup parent.
    /// </summary>
    private void PushHistoryForm(History history, Message item)
    {
      // Запускаем форму.
      var intent = new Intent(_context, typeof(HistoryForm));
      intent.PutExtra("paramHistory", JsonConvert.SerializeObject(history));
      intent.PutExtra("orderState", (int)item.OrderState);
      intent.PutExtra("orderStatus", item.OrderStatus);

      if(item.Url.IsNotNull())
        intent.PutExtra("paramMessage", item.Serialized());

      // Перезагрузка формы.
      intent.AddFlags(ActivityFlags.ClearTop);
      ((MenuActivityGroup)Parent)?.StartChildActivity("HistoryForm", intent);
    }

    // Запускает анимацию обновления.
    private void StartRefreshAnimation()
    {
      lblEmptyList.SetHidden();
      lvMessage.SetHidden();

      // The list was just hidden, so the bottom panel is hidden while loading.
      vBottomPanel.SetVisible(lvMessage.IsVisible());

      pbRefresh.StartProgressBar();
    }

    // Останавливает анимацию обновления.
    private void StopRefreshAnimation()
    {
      pbRefresh.StopProgressBar();

      vBottomPanel.SetVisible();
      // SetAdapter has already set the list's visibility, so the empty label shows only when the
      // list stayed hidden.
      lblEmptyList.SetVisible(!lvMessage.IsVisible());
    }

    protected override void OnResume()
    {
      base.OnResume();

      // Помечает форму как загружена.
      OnResumeForm();

      // The banner is shown only when promo info is wanted and notifications are not allowed. It
      // is re-checked on each resume, so a grant made in settings hides it.
      vPermission.SetVisible(AppSettings.BonusSystem.ShouldReceivePromoActionsInfo && !IsPushNotificationsGranted());
    }

    protected override void OnPause()
    {
      base.OnPause();

      // Помечает форму как закрыта.
      OnStopForm();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      // Отписываемся от обновления новостей и сообщений.
      UnSubscribeEvent();
    }

    /// <summary>
    /// Reloads first, then shows the link dialog if the new intent carries a message with a Url.
    /// </summary>
    protected override async void OnNewIntent(Intent intent)
    {
      base.OnNewIntent(intent);

      // Перезагружаем список сообщений.
      await LoadMessageAsync();

      // Открыть ссылку.
      Message message;

      try
      {
        message = JsonConvert.DeserializeObject<Message>(intent?.GetStringExtra("paramMessage") ?? string.Empty);
      }
      catch
      {
        message = null;
      }

      if (message != null && message.Url.IsNotNull())
        ShowUrlDialog(_context, message);
    }

    // Закрывает форму и очищает ресурсы.
    private void CloseForm()
    {
      // Возвращаемся в предыдущую форму.
      (Parent as MenuActivityGroup)?.OnBackPressed();
    }

    public override void OnBackPressed()
    {
      CloseForm();
    }

    #region Push notification.

    private async Task<bool> IsPushNotificationsGrantedAsync()
    {
      return IsPushNotificationsGranted();
    }

    /// <summary>
    /// Below Tiramisu (API 33), POST_NOTIFICATIONS is not a runtime permission, so notifications
    /// count as granted.
    /// </summary>
    private bool IsPushNotificationsGranted()
    {
      // Push-уведомления со включены по умолчанию. Нужно только их разрешить в первый раз.
      if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
        return true;

      return CheckSelfPermission(Android.Manifest.Permission.PostNotifications) == Android.Content.PM.Permission.Granted;
    }

    /// <summary>
    /// The system dialog is used only once. After that, or when a rationale is due, the app
    /// settings page is opened instead. The result of the system dialog arrives in
    /// OnRequestPermissionsResult under RequestPostNotificationsId.
    /// </summary>
    private async Task ShowPushNotificationsPermissionAsync()
    {
      if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
        return;

      if (await IsPushNotificationsGrantedAsync())
        return;

      // Если разрешение уже запрашивалось, то открываем настройки приложения.
      // Если требуется дать обоснование.
      if (AppSettings.RequestPermissionsPostNotificationsNative || ShouldShowRequestPermissionRationale(Android.Manifest.Permission.PostNotifications))
      {
        RunOnUiThread(OpenSettingsPushNotifications);
      }
      else
      {
        AppSettings.RequestPermissionsPostNotificationsNative = true;
        RunOnUiThread(() => { RequestPermissions(new[] { Android.Manifest.Permission.PostNotifications }, RequestPostNotificationsId); });
      }
    }

    /// <summary>
    /// Only a denial is handled here: the banner is hidden and promo info is switched off on the
    /// server. A grant is reflected by the OnResume check.
    /// </summary>
    public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
    {
      base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

      if (requestCode != RequestPostNotificationsId)
        return;

      // Если запрос отклонен.
      if (grantResults is { Length: > 0 } && grantResults[0] != Android.Content.PM.Permission.Granted)
      {
        vPermission.SetHidden();
        await UpdateShouldReceivePromoActionsInfoDisableAsync();
      }
    }

    // Открывает настройки приложения для разрешения пуш уведомлений.
    private void OpenSettingsPushNotifications()
    {
      // NewTask is added and the package Uri selects this app's details page.
      var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
      intent.AddFlags(ActivityFlags.NewTask);

      var uri = Uri.FromParts("package", PackageName, null);
      intent.SetData(uri);

      StartActivity(intent);
    }

    #endregion

    // Подписываемся на обновление новостей и сообщений.
    private void SubscribeEvent()
    {
      // Unsubscribing first keeps repeated LoadMessageAsync calls from stacking handlers. The form
      // is also marked visible here.
      UnSubscribeEvent();
      AppDelegate.Sender.OnMessageUpdate += MessageUpdateIfNeeded;
      _isFormVisible = true;
    }

    // Отписываемся от обновления новостей и сообщений.
    private void UnSubscribeEvent()
    {
      AppDelegate.Sender.OnMessageUpdate -= MessageUpdateIfNeeded;
    }


    // Обновляет новости и сообщения на форме.
    private void MessageUpdateIfNeeded()
    {
      // Обновляем переменные.
      if (_isFormVisible)
        RunOnUiThread(() => LoadMessageAsync());

      _isMessageUpdate = !_isFormVisible;
    }

    // Помечает форму как загружена.
    private void OnResumeForm()
    {
      // Acts only on a change from hidden to visible, replaying an update that arrived while
      // paused.
      if (_isFormVisible)
        return;

      _isFormVisible = true;

      if (!_isMessageUpdate)
        return;

      // Обновляем переменные.
      MessageUpdateIfNeeded();
    }

    // Помечает форму как закрыта.
    private void OnStopForm()
    {
      _isFormVisible = false;
    }

    private async Task OnCreateActivityAsync()
    {
      // Запрашиваем разрешения на пуш уведомления.
      lblPermission.SetText("Чтобы не пропустить важные сообщения и обновления, необходимо включить уведомления в настройках.");
      btnPermission.SetText("Включить".ToUpper());

      Util.SetTextFont(AppConfig.FontSizeButtonListCell, lblPermission);
      Util.SetTextFont(AppConfig.FontSizeButtonListCell, btnPermission);

      // Нажимаем на Toggle button новости.
      BtnNewsClick(btnNews, EventArgs.Empty);

      // Обновляем список всех сообщений и новостей.
      await LoadMessageAsync();

      // LoadMessageAsync has already bound the list, so this second bind uses the same data.
      SetAdapter();

      if (_message != null && _message.Url.IsNotNull())
        ShowUrlDialog(_context, _message);

      vPermission.SetVisible(AppSettings.BonusSystem.ShouldReceivePromoActionsInfo && !await IsPushNotificationsGrantedAsync());
    }

    // Загрузка сообщений.
    private async Task LoadMessageAsync()
    {
      StartRefreshAnimation();

      try
      {
        try
        {
          // A database failure leaves a null list, which SetAdapter shows as empty.
          _messageList = await DatabaseHelper.GetMessageListAsync();
        }
        catch
        {
          _messageList = null;
        }

        // Обновляем элементы на форме.
        SetAdapter();
      }
      finally
      {
        StopRefreshAnimation();
      }

      // Подписываемся на обновление новостей и сообщений.
      SubscribeEvent();
    }

    // Вызывается при нажатие на новость(сообщения). Нужно перейти к заказу и показать отзыв.
    // Получить history по message.OrderId - Id
    private async Task OnItemClick(Guid id)
    {
      // The lookup below searches the full list, not only the current tab.
      if (ListIsEmpty())
        return;

      var item = _messageList.Find(m => m.Id == id);

      if (item == null)
        return;

      // News with a Url opens the link dialog. Otherwise only "order" messages with a non-empty
      // OrderId go on.
      if (item.Type == "news" && item.Url.IsNotNull())
      {
        ShowUrlDialog(_context, item);
        return;
      }

      if (item.Type != "order" || item.OrderId == null || item.OrderId == Guid.Empty)
        return;

      // Получить заказ по истории.
      var history = await DatabaseHelper.GetHistoryAsync(item.OrderId.Value);

      // A message without history still opens the history form if it has a Url.
      if (history == null && item.Url.IsNull())
        return;

      PushHistoryForm(history, item);
    }

    // Всплывающие меню для сообщение.
    // Удаление сообщения.
    private void OnLongItemClick(Guid id)
    {
      // Сообщения еще не загруженны.
      if (ListIsEmpty())
        return;

      // Выбираем сообщение который нужно удалить.
      var item = _messageList.Find(m => m.Id == id);

      if (item == null)
        return;

      // Вибрация.
      Util.VibrateHeavy(_context);

      // The popup title is the message title, and _popupList supplies the options.
      var popupMenu = new PopupMenuListDialog(_context, item.Title, _popupList, -1);
      popupMenu.OnItemClick -= OnClick;
      popupMenu.OnItemClick += OnClick;
      popupMenu.ShowCancel = true;
      popupMenu.Show();
      return;

      // onClick.
      async void OnClick(int index)
      {
        // Copy returns before saving. Any index other than 0–2 leaves the list unchanged but still
        // saves it and raises the update.
        switch (index)
        {
          case 0:
            Util.SetClipboard(item.Body, _context);
            Util.ToastShow("Скопировано", context: _context);
            return;
          case 1:
            // Each removal is limited to the current tab's type, so only items from that tab are
            // removed.
            if (_isTabNews)
              _messageList.RemoveAll(m => m.Type == "news" && m.Id == id);
            else
              _messageList.RemoveAll(m => m.Type != "news" && m.Id == id);
            break;
          case 2:
            if (_isTabNews)
              _messageList.RemoveAll(m => m.Type == "news");
            else
              _messageList.RemoveAll(m => m.Type != "news");
            break;
        }

        // Saving and then raising the event makes the subscribed handler reload and rebind the
        // list.
        await DatabaseHelper.SaveMessageListAsync(_messageList);
        AppDelegate.Sender?.RaiseEventMessageUpdate();
      }
    }

    // Обновляет разрешение на получение сообщений об акциях.
    private static async Task UpdateShouldReceivePromoActionsInfoDisableAsync()
    {
      // Skips the server call when promo info is already off.
      if (!AppSettings.BonusSystem.ShouldReceivePromoActionsInfo)
        return;

      // Выключение получение новостей об акциях.
      var customersUpdateResponse = await ApiDeliveryWorker.Bonus.CustomersUpdate(Guid.NewGuid(), AppSettings.BonusSystem.CustomerId, AppSettings.OwnerPhone, AppSettings.OwnerName, null, null, null, false);

      // The local setting is cleared only on Success. On failure it stays on, so the banner can
      // show again on resume.
      if (customersUpdateResponse == null || customersUpdateResponse.ErrorCode != ApiDeliveryWorker.ErrorCode.Success)
        return;

      AppSettings.BonusSystem.ShouldReceivePromoActionsInfo = false;
    }

    #endregion
  }
}
