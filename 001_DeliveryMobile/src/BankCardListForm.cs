/*
 * Shows the user's saved bank cards and lets the user choose a default card, remove a card or bind
 * a new one. In selectable mode, tapping a card returns it to the caller instead. OnCreate finds
 * the views and wires the buttons, then OnCreateActivity sets the texts, parses the binding amount
 * and loads the list. LoadBankCardList reads the cards from settings, sorts them, makes sure one
 * card is default and hands the same list instance to the adapter. To bind a card, the email
 * confirmation is checked first and a charge dialog is shown. An order priced at the binding
 * amount is then prepared and the online pay form is opened, and OnActivityResult reloads the list
 * on success.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Dialogs.BottomSheet;
using DeliveryMobile.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;

namespace DeliveryMobile
{
  [Activity(Label = "Уведомления", ScreenOrientation = ScreenOrientation.Portrait)]
  public class BankCardListForm : Activity
  {
    /// <summary>
    /// This is only an initial value; OnCreateActivity reads AppConfig.External again.
    /// </summary>
    private ConfigExternal _configExternal = AppConfig.External;
    private List<BankCard> _bankCardList;
    /// <summary>
    /// Read from the "paramIsSelectable" intent extra. When it is true, a tapped card is returned
    /// to the caller and Add card returns without binding.
    /// </summary>
    private bool _isSelectable;
    /// <summary>
    /// Set after a removal; in selectable mode, Back then closes through OnUpdateEvent instead of a
    /// plain close.
    /// </summary>
    private bool _isChangeCardList;

    /// <summary>
    /// This amount is charged to bind a card; it appears in the charge dialog and is the product
    /// price in the order.
    /// </summary>
    private decimal _minSumTransaction;

    private Button btnBack;
    private Button btnAddCard;
    private ListView lvBankCard;
    private TextView lblEmptyList;

    private Activity _context;

    /// <summary>
    /// OnActivityResult compares against this code to recognise the pay form's result.
    /// </summary>
    private const int RequestCodeOnlinePay = 3;

    #region Events

    /// <summary>
    /// Метод - обработчик события OnCreate активности Android.
    /// </summary>
    private void OnCreateActivity()
    {
      _configExternal = AppConfig.External;

      Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.FontSizeFormTitle, AppConfig.CaptionTextBold, btnBack);
      Util.SetTextFont(AppConfig.FontSizeButtonListCell, btnAddCard);
      Util.SetTextFont(AppConfig.FontSizeMedium, lblEmptyList);

      btnBack?.SetText("Мои карты".ToUpper(AppConfig.CaptionTextUpper));
      btnBack?.SetTextColor(AppColor.CaptionText);

      btnAddCard.SetText("Добавить карту".ToUpper());

      lblEmptyList.SetText("Список карт пуст");

      // зададим сумму транзакции привязки
      string strMinSumTransaction = "0,05".Replace(",", ".");
      // "0,05" becomes "0.05", which parses under the invariant culture to 0.05 whatever the
      // device locale.
      _minSumTransaction = decimal.Parse(strMinSumTransaction, CultureInfo.InvariantCulture);

      LoadBankCardList();
    }

    /// <summary>
    /// Загружаем список карт.
    /// </summary>
    private void LoadBankCardList(bool isReload = false)
    {
      // The cached list is kept unless isReload is set; a null from settings becomes an empty
      // list, so the later Any, Find and Sort calls have a list to work on.
      if (_bankCardList == null || isReload)
        _bankCardList = AppSettings.GetBankCardList(_configExternal.OnlinePayType) ?? new List<BankCard>();

      if (_bankCardList?.Any() ?? false)
      {
        // Newest card first, by Date.
        _bankCardList.Sort((x, y) => y.Date.CompareTo(x.Date));

        var idCardDefaultSettings = AppSettings.GetBankCardDefault();
        // Each card's flag is set to whether its Id equals the stored default. If the stored card
        // no longer exists, every flag ends up false, so the check below marks the first (newest)
        // card as default and saves it.
        if (idCardDefaultSettings.HasValue)
          _bankCardList.ForEach(x => { x.IsDefault = x.Id == idCardDefaultSettings; });

        if (!_bankCardList.Any(x => x.IsDefault))
        {
          _bankCardList.First().IsDefault = true;
          AppSettings.SetBankCardDefault(_bankCardList.First().Id);
        }
      }

      // After a reload, _bankCardList is a new instance, so the adapter must be rebuilt; otherwise
      // the flags were changed on the list the adapter already holds.
      SetAdapter(isReload);

      // The label shows exactly when the list is empty, the opposite of the list's visibility set
      // in SetAdapter.
      lblEmptyList.SetVisible(!(_bankCardList?.Any() ?? false));
    }
    
    private void OnItemClick(Guid id)
    {
      var item = _bankCardList?.Find(x => x.Id == id);
      if (item == null)
        return;

      if (!_isSelectable)
        SetDefaultCard(item);
      else
        OnSelectEvent(item);
    }

    private void SetDefaultCard(BankCard item)
    {
      // In normal mode, tapping the card that is already default does nothing.
      if (_context == null || !_isSelectable && item.IsDefault)
        return;

      var dialog = new PopupSimpleDialog(_context, "Карта " + item.Pan, "Выбрать карту по умолчанию?", "OK", "Отмена", "");
      dialog.OkClick -= OnOkClick;
      dialog.OkClick += OnOkClick;
      dialog.Show();
      return;

      // The local function captures item. It saves the new default and reloads without re-reading
      // settings, so the flags are recomputed over the cached list.
      void OnOkClick()
      {
        AppSettings.SetBankCardDefault(item.Id);
        LoadBankCardList();
      }
    }

    /// <summary>
    /// Добавление карты
    /// </summary>
    private void AddCard()
    {
      if (_context == null)
        return;
      
      // When confirmation is needed, AddCard itself is passed as the success callback, so the add
      // flow starts again once the email is confirmed.
      if (!CheckEmailConfirmIfNeeded(AddCard))
        return;

      if (!_isSelectable)
      {
        var dialog = new PopupSimpleDialog(_context, "Привязка карты",
          "Со счёта будет списана сумма в размере {0}. Мы автоматически вернём списанную сумму после привязки карты."
            .ToFormat(_minSumTransaction.ToCurrencyShortStr()), "OK", "Отмена");
        dialog.OkClick += () => { ShowOnlinePayFormAsync(); };
        dialog.Show();
        return;
      }
      // In selectable mode no binding starts here; the form returns to the caller through
      // OnSelectEvent with a null card.
      OnSelectEvent(null);
    }

    /// <summary>
    /// Удалить карту из списка
    /// </summary>
    /// <param name="id">Id карты</param>
    private void RemoveCard(Guid id)
    {
      var item = _bankCardList?.Find(x => x.Id == id);
      if (item == null || _context == null)
        return;

      var dialog = new PopupSimpleDialog(_context, "Карта " + item.Pan,
        "Вы уверены, что хотите удалить карту?", "OK", "Отмена", "");
      dialog.OkClick += delegate
      {
        // The removal is saved to settings first, so the reload below reads the list without the
        // card.
        AppSettings.RemoveBankCard(id);

        // The local copy is trimmed as well. The list is then reloaded with a new adapter, so the
        // view matches the stored cards.
        _bankCardList?.RemoveAll(x => x.Id == id);
        LoadBankCardList(true);

        // Set only after the user confirms a removal.
        _isChangeCardList = true;
      };
      dialog.Show();
    }

    private bool CheckEmailConfirmIfNeeded(Action callback)
    {
      // Если установлен признак необходимости подтверждения email и он не подтвержден, то вызываем диалог и прерываем обработку
      if (_configExternal.UserEmailByOnlinePayNeedConfirm && !AppSettings.BonusSystem.IsEmailConfirmed)
      {
        ShowEmailConfirmDialog(callback);
        // Returning false stops the caller; the dialog's success callback resumes the action
        // later.
        return false;
      }
      return true;
    }

    private async Task ShowOnlinePayFormAsync()
    {
      // Disabling the button blocks repeated taps while the order is prepared. It is enabled again
      // in ShowOnlinePayFormCall, in OnActivityResult and on the early return when
      // preparation fails.
      btnAddCard?.SetEnabled(false);
      
      // The terminal is the first one that allows the online pay type code with
      // OrderTypeEnum.None; it is null when the list is null or no terminal matches.
      var terminalList = await DatabaseHelper.GetTerminalListAsync(AppSettings.Region);
      var terminalWithCode = terminalList?
          .FirstOrDefault(t => t.AllowsPayment(_configExternal.OnlinePayTypeCode, OrderTypeEnum.None));

      OrderRequest orderRequest;
      try
      {
        orderRequest = await new CreateOrderHelper
        {
          Phone = AppSettings.OwnerPhone,
          Name = AppSettings.OwnerName,
          DeliveryDate = DateTime.Now,
          PaymentTypeCode = _configExternal.OnlinePayTypeCode,
          PaymentTypeName = _configExternal.OnlinePayTypeCode,
          RequestSource = RequestSourceEnum.AddBankCard,
          Terminal = terminalWithCode,
          BasketList = new List<Basket>{
            new Basket
            {
              // The order has one basket line: one unit of a product with a fresh Id and a price
              // equal to the binding amount, so the order total is the binding charge.
              Product = new Product
              {
                Id = Guid.NewGuid(),
                Name = "Привязка карты",
                Price = _minSumTransaction
              },
              Count = 1
            }
          }
        }.PrepareOrderRequestAsync();
      }
      catch (Exception ex)
      {
        // The error message is shown, and the null request below re-enables the button and ends
        // the flow.
        Util.ShowPopupDialog(this, "Мои карты", ex.Message);
        orderRequest = null;
      }

      if (orderRequest == null)
      {
        btnAddCard?.SetEnabled(true);
        return;
      }

      // Each binding attempt gets a new ExternalId before the order goes to the pay form.
      orderRequest.Order.ExternalId = Guid.NewGuid();

      ShowOnlinePayFormCall(orderRequest);
    }

    #endregion Events
    
    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      if (Window == null)
        return;

      SetContentView(Resource.Layout.form_bank_card_list);

      // When the form is hosted inside a parent activity, the parent becomes the context for
      // dialogs, row inflation and the pay form.
      _context = Parent ?? this;
      Util.UtilContext = _context;

      // When the form is embedded, the tab host colours the status bar. When it stands alone, the
      // form sets the light icon flags and the bar colours itself.
      if (Parent != null)
      {
        this.TabHostActivity()?.SetStatusBarColor(AppColor.StatusBarBG);
      }
      else
      {
        if (AppColor.StatusBarBG.IsLight())
          Window.DecorView.SystemUiVisibility = (StatusBarVisibility) ((int)Window.DecorView.SystemUiVisibility | (int)SystemUiFlags.LightStatusBar);

        // The light navigation bar flag is applied only on API 27 or later.
        if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
          Window.DecorView.SystemUiVisibility = (StatusBarVisibility) ((int)Window.DecorView.SystemUiVisibility | (int)SystemUiFlags.LightNavigationBar);

        this.SetStatusBarColor(AppColor.StatusBarBG);

        Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
        this.ApplyInsetsWithStatusAndNavigationBar();
      }

      _isSelectable = Intent?.GetBooleanExtra("paramIsSelectable", false) ?? false;

      btnBack = FindViewById<Button>(Resource.Id.btnBack) ?? throw new NullReferenceException();
      btnAddCard = FindViewById<Button>(Resource.Id.btnAddCard) ?? throw new NullReferenceException();
      lvBankCard = FindViewById<ListView>(Resource.Id.lvBankCard) ?? throw new NullReferenceException();
      lblEmptyList = FindViewById<TextView>(Resource.Id.lblEmptyList) ?? throw new NullReferenceException();

      Util.SetTextFont(AppConfig.CaptionTextBold, AppConfig.CaptionTextFont, btnBack);

      // Removing the handler before adding it leaves exactly one Back handler attached.
      btnBack.Click -= BtnBackOnClick;
      btnBack.Click += BtnBackOnClick;
      void BtnBackOnClick(object sender, EventArgs e)
      {
        if (_isSelectable && _isChangeCardList)
          OnUpdateEvent();
        else
          CloseForm();
      }

      btnAddCard?.SetScaleOnClick(AddCard);

      // Post runs after layout, when the tab widget's measured height is known. That height is
      // added to the list's current bottom padding, so the last rows are not covered by the tabs.
      lvBankCard.Post(() =>
      {
        if (_context?.Parent?.FindViewById(Android.Resource.Id.Tabhost) is TabHost tabHost)
        {
          int tabHeight = tabHost.TabWidget?.MeasuredHeight ?? 0;
          lvBankCard.SetPadding(lvBankCard.PaddingLeft, lvBankCard.PaddingTop, lvBankCard.PaddingRight, lvBankCard.PaddingBottom + tabHeight);
        }
      });
      
      OnCreateActivity();
    }

    /// <summary>
    /// Установка адаптера с актуальным списком
    /// </summary>
    /// <param name="isReload">Переопределить адаптер</param>
    private void SetAdapter(bool isReload)
    {
      if (lvBankCard == null)
        return;

      // A new adapter is built only when none exists or a reload was requested, and it is
      // subscribed to both row events.
      if (lvBankCard.Adapter == null || isReload)
      {
        var arrayAdapter = new BankCardListAdapter(_context, _bankCardList);
        arrayAdapter.OnItemClick -= OnItemClick;
        arrayAdapter.OnItemClick += OnItemClick;
        arrayAdapter.OnRemoveClick -= RemoveCard;
        arrayAdapter.OnRemoveClick += RemoveCard;
        
        lvBankCard.Adapter = arrayAdapter;
      }

      lvBankCard.SetVisible(_bankCardList?.Any() ?? false);
    }

    /// <summary>
    /// Обработка события обновления
    /// </summary>
    private void OnUpdateEvent()
    {
      var intent = new Intent();
      // The caller gets Canceled with an empty intent, so no card is returned.
      SetResult(Result.Canceled, intent);
      CloseForm();
    }

    /// <summary>
    /// Обработка события выбора
    /// </summary>
    /// <param name="bankCard">Созвращаемый объект</param>
    private void OnSelectEvent(BankCard bankCard)
    {
      var intent = new Intent();
      // The chosen card goes back in serialized form under "paramBankCard".
      intent.PutExtra("paramBankCard", bankCard.Serialized());
      SetResult(Result.Ok, intent);
      CloseForm();
    }

    /// <summary>
    /// Закрыть форму
    /// </summary>
    private void CloseForm()
    {
      // Inside a MenuActivityGroup, closing is delegated to its back handling; otherwise the
      // activity finishes. The slide animation runs in both cases.
      if (Parent != null)
        (Parent as MenuActivityGroup)?.OnBackPressed();
      else
        Finish();
        
      this.SlideRightClose();
    }

    #region System

    public override void OnBackPressed()
    {
      CloseForm();
    }

    private async void ShowOnlinePayFormCall(OrderRequest orderRequest)
    {
      // The pay form is opened with RequestCodeOnlinePay, the code that OnActivityResult checks.
      OnlinePayForm.Show(_context, RequestCodeOnlinePay, orderRequest, true, null, OnlinePaySubtypeEnum.BankCard, null, null, false);

      // The add button is enabled again 300 ms after the pay form is opened.
      await Task.Delay(300);
      btnAddCard?.SetEnabled(true);
    }

    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
      base.OnActivityResult(requestCode, resultCode, data);

      // Results with no data or another request code are ignored, but the add button is still
      // enabled again below.
      if (data != null && requestCode == RequestCodeOnlinePay)
      {
        if (resultCode == Result.Ok)
        {
          // Обновляем список карт
          LoadBankCardList(true);
          ShowResultDialog("Карта успешно добавлена");
        }
        else
        {
          // On failure, a dialog is shown only when a message came back; paramIsCall is passed on
          // to the popup.
          string message = data.GetStringExtra("paramMessage");
          bool isCall = data.GetBooleanExtra("paramIsCall", false);
          if (message != null)
            ShowResultDialog(message, isCall);
        }
      }

      btnAddCard?.SetEnabled(true);
    }

    private void ShowResultDialog(string message, bool isCall = false)
    {
      Util.ShowPopupDialog(_context, "Привязка карты", message, isCall);
    }

    private void ShowEmailConfirmDialog(Action callback)
    {
      var tabHostForm = this.TabHostActivity();
      // Without a tab host no dialog is shown, and because the caller has already stopped, the
      // action simply ends.
      if (tabHostForm == null)
        return;

      var view = new EmailVerificationView(tabHostForm);
      view.Init(AppSettings.OwnerPhone, AppSettings.BonusSystem.Email);

      var dialog = new BottomSheetDialog<EmailVerificationView>(this, view, false);
      // The callback is attached once and runs when the email is verified.
      dialog.OnSuccess -= callback;
      dialog.OnSuccess += callback;
      dialog.Show();
    }

    #endregion System
  }
}
