/*
 * An Android screen that collects a table booking: the venue, date, time, party size, table
 * number, comment, name and phone, and sends it with ApiDeliveryWorker.BookTableAsync. OnCreate
 * styles the system bars, binds the views and wires the handlers, then awaits OnCreateViewAsync,
 * which fills in captions, prefills owner details and loads the region's bookable venues. Date and
 * time are kept apart in _date and _time, and the booking moment is rebuilt from _date's day plus
 * _time's hour and minute wherever it is compared or sent. The allowed booking window comes from
 * the selected venue's gap settings, and CheckForm enforces it before sending. One
 * CancellationTokenSource links the pending request to the screen, so closing the form cancels it
 * and a late result is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using DeliveryMobile.Activities.Base;
using DeliveryMobile.Extensions;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Dialogs.PopupWait;

namespace DeliveryMobile
{
    /// <summary>
    /// Activity fixed to portrait; its back handling comes from BaseBackClickActivity.
    /// </summary>
    [Activity
        (
            Label = "Забронировать стол",
            ScreenOrientation = ScreenOrientation.Portrait
        )]
    // ReSharper disable once RedundantExtendsListEntry
    public class BookTableForm : BaseBackClickActivity
    {
        /// <summary>
        /// Read once when the activity is constructed; its phone lists are the fallback in
        /// OpenTerminalPhoneList when the venue has none.
        /// </summary>
        private readonly OrganizationInfo _organization = AppSettings.OrganizationInfo;

        #region GUI

        // ReSharper disable NotAccessedField.Local
        private TextView lblTitle = null!;
        private TextView lblTerminalCaption = null!;
        private TextView lblTerminalName = null!;
        private TextView lblTerminalDetail = null!;
        private TextView lblDateTimeCaption = null!;
        private TextView lblPersonCaption = null!;
        private TextView lblPerson = null!;
        private TextView lblTableCaption = null!;
        private TextView lblCommentCaption = null!;
        //
        private Button btnDate = null!;
        private Button btnTime = null!;
        private Button btnMinus = null!;
        private Button btnPlus = null!;
        private Button btnBook = null!;
        //
        private RelativeLayout btnTerminal = null!;
        private ImageButton btnClose = null!;
        // ReSharper restore NotAccessedField.Local
        //
        private EditText eName = null!;
        private EditText ePhone = null!;
        private EditText eTable = null!;
        private EditText eComment = null!;
        //
        // ReSharper disable once NotAccessedField.Local
        private ScrollView svMain = null!;
        //
        private ImageView imgTerminalSelect = null!;

        #endregion

        /// <summary>
        /// OnActivityResult uses this code to recognise results from the TerminalListForm picker.
        /// </summary>
        private const int RequestCodeTerminalListForm = 1;

        /// <summary>
        /// Null until the user picks a venue or OnCreateViewAsync selects the only bookable one; it
        /// sets the booking window and CheckForm requires it.
        /// </summary>
        private DeliveryTerminal? _terminal;
        /// <summary>
        /// Holds only a day, because BtnDateChange strips the time part.
        /// </summary>
        private DateTime _date;
        /// <summary>
        /// Always today's date plus the chosen hour and minute; only Hour and Minute are ever read
        /// back.
        /// </summary>
        private DateTime _time;
        /// <summary>
        /// Starts at 0; the BtnPlusClick call in OnCreateViewAsync raises it to 1. The enabled
        /// state of the minus and plus buttons keeps it within 1 to 30.
        /// </summary>
        private Int32 _person;

        /// <summary>
        /// These throw InvalidOperationException instead of returning null; the density scales the
        /// venue button's corner radius from AppConfig units to pixels.
        /// </summary>
        private Resources AppResources => Resources ?? throw new InvalidOperationException();
        private DisplayMetrics AppDisplayMetrics => AppResources.DisplayMetrics ?? throw new InvalidOperationException();

        private PopupWaitDialog? _popupWaitDialog;
        /// <summary>
        /// Replaced on each booking attempt. CloseFormRequestAbort sets it to null, which
        /// BtnBookClickAsync checks after its await to tell that the screen was closed meanwhile.
        /// </summary>
        private CancellationTokenSource? _tokenBookTable;

        /// <summary>
        /// async void because it awaits OnCreateViewAsync after setup. If there is no Window, it
        /// returns before any layout is set.
        /// </summary>
        protected override async void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Window is null)
            {
                return;
            }
            SetContentView(Resource.Layout.BookTable);
            // With a light status bar background the light status bar flag is OR-ed into the
            // current flags, so the icons draw dark; the other flags are kept.
            if (AppColor.StatusBarBG.IsLight())
            {
                int flagss = (int)Window.DecorView.SystemUiVisibility;
                flagss |= (int)SystemUiFlags.LightStatusBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flagss;
            }
            // Does the same for the navigation bar, but only from API level 27 on, as the
            // condition requires.
            if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
            {
                int flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LightNavigationBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }
            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();
            Util.UtilContext = this;
            //
            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            btnClose = FindViewById<ImageButton>(Resource.Id.btnClose) ?? throw new NullReferenceException();
            //
            svMain = FindViewById<ScrollView>(Resource.Id.svMain) ?? throw new NullReferenceException();
            LinearLayout svMainContent = FindViewById<LinearLayout>(Resource.Id.svMainContent) ?? throw new NullReferenceException();
            //
            lblTerminalCaption = FindViewById<TextView>(Resource.Id.lblTerminalCaption)  ?? throw new NullReferenceException();
            lblTerminalName = FindViewById<TextView>(Resource.Id.lblTerminalName) ?? throw new NullReferenceException();
            lblTerminalDetail = FindViewById<TextView>(Resource.Id.lblTerminalDetail) ?? throw new NullReferenceException();
            btnTerminal = FindViewById<RelativeLayout>(Resource.Id.btnTerminal) ?? throw new NullReferenceException();
            imgTerminalSelect = FindViewById<ImageView>(Resource.Id.imgTerminalSelect) ?? throw new NullReferenceException();
            //
            eName = FindViewById<EditText>(Resource.Id.eName) ?? throw new NullReferenceException();
            RelativeLayout rlPhone = FindViewById<RelativeLayout>(Resource.Id.rlPhone) ?? throw new NullReferenceException();
            ePhone = FindViewById<EditText>(Resource.Id.ePhone) ?? throw new NullReferenceException();
            //
            lblDateTimeCaption = FindViewById<TextView>(Resource.Id.lblDateTimeCaption)  ?? throw new NullReferenceException();
            btnDate = FindViewById<Button>(Resource.Id.btnDate) ?? throw new NullReferenceException();
            btnTime = FindViewById<Button>(Resource.Id.btnTime) ?? throw new NullReferenceException();
            lblPersonCaption = FindViewById<TextView>(Resource.Id.lblPersonCaption)  ?? throw new NullReferenceException();
            lblPerson = FindViewById<TextView>(Resource.Id.lblPerson) ?? throw new NullReferenceException();
            btnMinus = FindViewById<Button>(Resource.Id.btnMinus) ?? throw new NullReferenceException();
            btnPlus = FindViewById<Button>(Resource.Id.btnPlus) ?? throw new NullReferenceException();
            lblTableCaption = FindViewById<TextView>(Resource.Id.lblTableCaption)  ?? throw new NullReferenceException();
            eTable = FindViewById<EditText>(Resource.Id.eTable) ?? throw new NullReferenceException();
            lblCommentCaption = FindViewById<TextView>(Resource.Id.lblCommentCaption)  ?? throw new NullReferenceException();
            eComment = FindViewById<EditText>(Resource.Id.eComment) ?? throw new NullReferenceException();
            //
            btnBook = FindViewById<Button>(Resource.Id.btnBook) ?? throw new NullReferenceException();
            

            // A tap on empty scroll content hides the keyboard and drops focus from whichever
            // field holds it.
            svMainContent.Click += (_, _) =>
            {
                Util.HideKeyboard(this);
                svMainContent.FindFocus()?.ClearFocus();
            };
            
            btnClose.Click += (_, _) => CloseFormRequestAbort();

            // After a 400 ms delay the scroll view brings the focused field's top edge to the top;
            // the phone, table and comment fields use the same pattern below.
            eName.FocusChange += (sender, e) =>
            {
                if (sender != null && e.HasFocus)
                {
                    svMain.PostDelayed(() => { svMain.SmoothScrollTo(0, ((EditText)sender).Top); }, 400);
                }
            };

            ePhone.FocusChange += (_, e) =>
            {
                if (e.HasFocus)
                {
                    // Scrolls to the phone row's container rather than the EditText, so the whole
                    // row is shown.
                    svMain.PostDelayed(() => { svMain.SmoothScrollTo(0, rlPhone.Top); }, 400);
                }
            };

            // Keeps exactly one leading '+': "375291" becomes "+375291" and "+37+5" becomes
            // "+375". Assigning Text fires this handler again, but the second pass sees valid
            // text, so it does not loop. After the rewrite the cursor sits just after the '+'.
            ePhone.TextChanged += (sender, e) =>
            {
                if (sender == null || e.Text == null)
                {
                    return;
                }
                if (!e.Text.Any() || e.Text.First() != '+' || e.Text.Count(c => c == '+') > 1)
                {
                    ((EditText)sender).Text = "+" + e.Text.ToString()?.Replace("+", "");
                    ((EditText)sender).SetSelection(1);
                }
                // At 13 characters, for example "+375291234567", the keyboard is hidden as the
                // number is taken to be complete.
                if (((EditText)sender).Text != null && ((EditText)sender).Text?.Length == 13)
                {
                    Util.HideKeyboard(this);
                }
            };


            // Caps the phone field at 16 characters, '+' included.
            ePhone.SetFilters(new IInputFilter?[] { new InputFilterLengthFilter(Convert.ToInt16("16")) });

            btnTerminal.ClipToOutline = true;
            btnTerminal.OutlineProvider = new RoundedOutlineProvider(AppConfig.ListItemRound * AppDisplayMetrics.Density);
            // Opens the venue picker for a result under RequestCodeTerminalListForm;
            // OnActivityResult reads the chosen venue back. The extras set the picker's caption, a
            // self-service flag, an order type and the caller's name.
            btnTerminal.SetScaleOnClick(() =>
            {
                Intent intent = new(this, typeof(TerminalListForm));
                intent.PutExtra("paramCaption", "Где");
                intent.PutExtra("paramCaption", "Где");
                intent.PutExtra("paramIsSelfService", true);
                intent.PutExtra("paramOrderType", 3);
                intent.PutExtra("paramOwnerName", "BookTableForm");
                StartActivityForResult(intent, RequestCodeTerminalListForm, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.fade_in, Resource.Animation.fade_out)?.ToBundle());
            });

            btnDate.Click += BtnDateClick;
            btnTime.Click += BtnTimeClick;

            btnMinus.SetButtonOnClick(() => BtnMinusClick());
            btnPlus.SetButtonOnClick(() => BtnPlusClick());

            eTable.FocusChange += (sender, e) =>
            {
                if (sender != null && e.HasFocus)
                {
                    svMain.PostDelayed(() => { svMain.SmoothScrollTo(0, ((EditText)sender).Top); }, 400);
                }
            };

            eComment.SetHint("Комментарий...");
            eComment.FocusChange += (sender, e) =>
            {
                if (sender != null && e.HasFocus)
                {
                    svMain.PostDelayed(() => { svMain.SmoothScrollTo(0, ((EditText)sender).Top); }, 400);
                }
            };

            btnBook.SetButtonOnClick(() => BtnBookClick());
            await OnCreateViewAsync();
        }


        #region BtnDateClick

        /// <summary>
        /// Opens the date dialog at the current _date, with today as the earliest date. OK goes to
        /// BtnDateChange and the clear action resets to the earliest allowed day. Removing each
        /// handler before adding it keeps at most one subscription.
        /// </summary>
        private void BtnDateClick(object? sender, EventArgs e)
        {
            PopupOrderDateDialog popupDialog = new(this, "Отмена", "Сейчас", _date);
            popupDialog.OnOk -= BtnDateChange;
            popupDialog.OnOk += BtnDateChange;
            popupDialog.OnClear -= BtnDateClear;
            popupDialog.OnClear += BtnDateClear;
            popupDialog.MinDate = DateTime.Now;
            popupDialog.Show();
        }
        #endregion
        #region BtnTimeClick

        /// <summary>
        /// The time dialog has no lower bound; the allowed window is enforced later, in CheckForm.
        /// </summary>
        private void BtnTimeClick(object? sender, EventArgs e)
        {
            PopupOrderTimeDialog popupDialog = new(this, "Отмена", "Сейчас", _time);
            popupDialog.OnOk -= BtnTimeChange;
            popupDialog.OnOk += BtnTimeChange;
            popupDialog.OnClear -= BtnTimeClear;
            popupDialog.OnClear += BtnTimeClear;
            popupDialog.Show();
        }
        #endregion

        /// <summary>
        /// Reads the chosen venue's JSON. If the current selection is now earlier than that venue's
        /// minimum, date and time both move to the minimum. Deserialization exceptions are
        /// swallowed, so a bad extra leaves the previous venue in place.
        /// </summary>
        protected override void OnActivityResult(Int32 requestCode, [GeneratedEnum] Result resultCode, Intent? data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok && requestCode == RequestCodeTerminalListForm)
            {
                String paramTerminal = data?.GetStringExtra("paramTerminal") ?? string.Empty;
                try
                {
                    
                    UpdateTerminal(JsonConvert.DeserializeObject<DeliveryTerminal>(paramTerminal));
                    DateTime minDate = GetMinBookDateTimeRound();
                    // _time always sits on today's date, so the chosen moment is rebuilt from _date
                    // and _time before it is compared with the new venue's minimum.
                    if (_date.Date.AddHours(_time.Hour).AddMinutes(_time.Minute) < minDate)
                    {
                        BtnDateChange(minDate);
                        BtnTimeChange(minDate);
                    }
                }
                catch { /* ignored */}
            }
        }

        /// <summary>
        /// Finishes the activity and plays the slide-down exit transition.
        /// </summary>
        private void CloseForm()
        {
            Finish();
            this.SlideDownClose();
        }

        /// <summary>
        /// Plays the same exit transition and returns false to BaseBackClickActivity.
        /// </summary>
        protected override bool OnBackClick()
        {
            this.SlideDownClose();
            return false;
        }

        /// <summary>
        /// Sets fonts and captions, prefills name and phone, then loads venues. BtnDateClear and
        /// BtnTimeClear run before the load, so the buttons show now plus one hour meanwhile, and
        /// again after it, so the defaults follow any venue selected automatically.
        /// </summary>
        private async Task OnCreateViewAsync()
        {
            Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.FontSizeFormTitle, AppConfig.CaptionTextBold, lblTitle);
            Util.SetTextFont(AppConfig.FieldCaptionTextFontSize, AppConfig.FieldCaptionTextBold, lblTerminalCaption, lblDateTimeCaption, lblPersonCaption, lblTableCaption, lblCommentCaption);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblTerminalName, btnTime, btnDate, btnBook);
            Util.SetTextFont(AppConfig.FontSizeListItemDesc, lblTerminalDetail);
            Util.SetTextFont(AppConfig.FontSizeMedium, eName, ePhone, eTable, eComment, lblPerson);
            //
            lblTitle.SetText("Забронировать стол".ToUpper(AppConfig.CaptionTextUpper));
            eName.SetHint("Имя*");
            ePhone.SetHint("375**********");

            lblTerminalCaption.SetText("Где".ToUpper(AppConfig.FieldCaptionTextUpper));
            lblTerminalName.SetText("Место не выбрано");
            lblTerminalDetail.SetText("Нажмите для выбора места");
            
            lblDateTimeCaption.SetText("Когда".ToUpper(AppConfig.FieldCaptionTextUpper));
            
            btnDate.SetText("Сегодня");

            lblPersonCaption.SetText("Сколько вас".ToUpper(AppConfig.FieldCaptionTextUpper));

            lblTableCaption.SetText("№ стола".ToUpper(AppConfig.FieldCaptionTextUpper));
            eTable.SetHint("№ стола");

            lblCommentCaption.SetText("Комментарий".ToUpper(AppConfig.FieldCaptionTextUpper));

            btnBook.SetText("Забронировать".ToUpper());
            
            if (AppSettings.OwnerName.IsNotNull())
            {
                eName.SetText(AppSettings.OwnerName);
            }
            // Uses the saved owner phone when there is one, or a "+375" prefix otherwise; either
            // way the TextChanged handler normalizes it.
            ePhone.SetText(AppSettings.OwnerPhone.IsNotNull() ? AppSettings.OwnerPhone : "+375");
            BtnDateClear();
            BtnTimeClear();
            // Raises _person from 0 to 1; the minus button then becomes disabled because 1 is not
            // above 1.
            BtnPlusClick();
            btnTerminal.SetHidden(false);

            List<DeliveryTerminal>? terminalList = await DatabaseHelper.GetTerminalListAsync(AppSettings.Region);
            // Venues flagged IsBookProhibited are dropped. If exactly one is left it is selected,
            // and outside multi-region setups the picker is locked and its hint and arrow are
            // hidden. A null list selects nothing.
            List<DeliveryTerminal>? terminalListFiltered = terminalList?.Where(t => !t.IsBookProhibited).ToList();
            btnTerminal.SetVisible(true, true);

            if (terminalListFiltered is { Count: 1 })
            {
                UpdateTerminal(terminalListFiltered.First());
                if (!AppSettings.IsRegionMulti)
                {
                    lblTerminalDetail.SetHidden(true);
                    imgTerminalSelect.SetHidden(true);
                    btnTerminal.SetEnabled(false);
                }
            }
            BtnDateClear();
            BtnTimeClear();
        }

        /// <summary>
        /// A null venue is ignored, so the previous selection stays. The label shows the address,
        /// or the name when the address is null.
        /// </summary>
        private void UpdateTerminal(DeliveryTerminal? term)
        {
            if (term is null)
            {
                return;
            }
            _terminal = term;
            lblTerminalName.SetText(term.Address.IsNull() ? term.Name ?? term.Name ?? string.Empty : term.Address);
            lblTerminalName.SetTextColor(AppColor.FormText);
            Util.SetTextColor(AppColor.FormText, lblTerminalName);
        }

        /// <summary>
        /// Resets to the day of the earliest allowed booking moment, which can be tomorrow close to
        /// midnight.
        /// </summary>
        private void BtnDateClear()
        {
            _date = GetMinBookDateTimeRound().Date;
            BtnDateChange(_date);
        }

        /// <summary>
        /// Resets to the earliest allowed moment; BtnTimeChange keeps only its hour and minute.
        /// </summary>
        private void BtnTimeClear()
        {
            _time = GetMinBookDateTimeRound();
            BtnTimeChange(_time);
        }

        /// <summary>
        /// Earliest allowed moment. With no venue it is now plus one hour, unrounded. A positive
        /// minimum gap wins: at 14:07 with a 30-minute gap it is 14:37 passed through
        /// RoundToMinute(5). Otherwise a maximum gap under 60 minutes is used, giving the same
        /// value as GetMaxBookDateTimeRound, so the window shrinks to one moment. Anything else
        /// falls back to now plus one hour.
        /// </summary>
        private DateTime GetMinBookDateTimeRound()
        {
            if (_terminal is null)
            {
                return DateTime.Now.AddHours(1);
            }
            if (_terminal.BookTableGapMinInMinute > 0)
            {
                return DateTime.Now.AddMinutes(_terminal.BookTableGapMinInMinute).RoundToMinute(5);
            }
            if (_terminal.BookTableGapMaxInMinute > 0 && _terminal.BookTableGapMaxInMinute < 60)
            {
                return DateTime.Now.AddMinutes(_terminal.BookTableGapMaxInMinute).RoundToMinute(-5);
            }
            return DateTime.Now.AddHours(1);
        }

        /// <summary>
        /// Latest allowed moment from a positive maximum gap. With no venue or no positive gap it
        /// returns DateTime.MaxValue, meaning no upper bound.
        /// </summary>
        private DateTime GetMaxBookDateTimeRound()
        {
            if (_terminal?.BookTableGapMaxInMinute > 0)
            {
                return DateTime.Now.AddMinutes(_terminal.BookTableGapMaxInMinute).RoundToMinute(-5);
            }
            return DateTime.MaxValue;
        }

        /// <summary>
        /// Keeps only the day. Today is shown with a today caption plus "dd.MM", any other day as
        /// "dd.MM" alone.
        /// </summary>
        private void BtnDateChange(DateTime newDate)
        {

            _date = newDate.Date;
            btnDate.SetText(_date == DateTime.Now.Date ? $"{"Сегодня"} ({_date:dd.MM})" : _date.ToString("dd.MM"));
        }

        /// <summary>
        /// Drops newTime's date, so a value two days ahead at 19:35 becomes today 19:35; the day
        /// itself is carried by _date.
        /// </summary>
        private void BtnTimeChange(DateTime newTime)
        {
            _time = DateTime.Now.Date.AddHours(newTime.Hour).AddMinutes(newTime.Minute);
            btnTime.SetText(_time.ToString("HH:mm"));
        }

        /// <summary>
        /// The IsEnabled guard turns calls at the lower bound into no-ops. After each change both
        /// buttons are re-enabled from the 1 to 30 range.
        /// </summary>
        private void BtnMinusClick()
        {
            if (btnMinus.IsEnabled())
            {
                _person--;
                lblPerson.SetText(_person.ToString());
                btnMinus.SetEnabled(_person > 1);
                btnPlus.SetEnabled(_person < 30);
            }
        }

        /// <summary>
        /// At 30 the plus button is disabled, so further calls, including the one from
        /// OnCreateViewAsync, change nothing.
        /// </summary>
        private void BtnPlusClick()
        {
            if (btnPlus.IsEnabled())
            {
                _person++;
                lblPerson.SetText(_person.ToString());
                btnMinus.SetEnabled(_person > 1);
                btnPlus.SetEnabled(_person < 30);
            }
        }

        /// <summary>
        /// Checks in order connectivity, name, phone, venue and time window, and stops at the first
        /// failure. For the name and phone it checks only that they are not empty.
        /// </summary>
        private bool CheckForm()
        {
            if (!Util.IsOnline(this))
            {
                Util.ToastShow("Отсутствует подключение", ToastLength.Short, this);
                return false;
            }
            if (String.IsNullOrEmpty(eName.Text))
            {
                Util.ToastShow("Необходимо ввести имя получателя", ToastLength.Short, this);
                eName.SetFocus();
                return false;
            }
            if (String.IsNullOrEmpty(ePhone.Text))
            {
                Util.ToastShow("Необходимо ввести телефон получателя", ToastLength.Short,this);
                ePhone.SetFocus();
                return false;
            }
            if (_terminal is null)
            {
                Util.ToastShow("Необходимо выбрать ресторан", ToastLength.Short, this);
                return false;
            }
            // Rebuilds the moment: a _date of 12.05 and a _time of today 19:30 give 12.05 19:30.
            DateTime bookTime = _date.Date.AddHours(_time.Hour).AddMinutes(_time.Minute);
            DateTime minBookDate = GetMinBookDateTimeRound();
            if (bookTime < minBookDate)
            {
                // The popup's OK moves date and time to the suggested bound; the user then has to
                // press the book button again.
                ShowPopupTime("К сожаление, выбранное время недоступно. Ближайшее доступное время — {0}".ToFormat(FormatBookingTime(minBookDate)), minBookDate);
                return false;
            }
            // An upper bound applies only when the venue sets a positive maximum gap.
            if (_terminal.BookTableGapMaxInMinute > 0)
            {
                DateTime maxBookDate = GetMaxBookDateTimeRound();
                if (bookTime > maxBookDate)
                {
                    ShowPopupTime("К сожаление, выбранное время недоступно. Доступное время — до {0}".ToFormat(FormatBookingTime(maxBookDate)), maxBookDate);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Today's times show as "HH:mm"; other days also get the date, as in "10:15 (13.05)".
        /// </summary>
        private static string FormatBookingTime(DateTime dtm)
        {
            if (dtm.Date != DateTime.Now.Date)
            {
                return $"{dtm:HH:mm} ({dtm:dd.MM})";
            }
            return dtm.ToString("HH:mm");
        }

        /// <summary>
        /// OK applies the given moment to both the date and the time buttons; Cancel leaves the
        /// selection unchanged.
        /// </summary>
        private void ShowPopupTime(string msg, DateTime datetime)
        {
            PopupSimpleDialog popup = new(this, "Забронировать стол", msg, "OK", "Отмена");
            popup.OkClick += () =>
            {
                BtnDateChange(datetime);
                BtnTimeChange(datetime);
            };
            popup.Show();
        }

        /// <summary>
        /// async void entry point for the button; it swallows every exception so none escapes into
        /// the click callback.
        /// </summary>
        private async void BtnBookClick()
        {
            try
            {
                await BtnBookClickAsync();
            }
            catch
            {
                /* ignore */
            }
        }

        /// <summary>
        /// Validates, shows the wait dialog, and cancels any earlier request before it creates a
        /// new token source. The finally block hides the wait dialog on every path, including the
        /// early returns.
        /// </summary>
        private async Task BtnBookClickAsync()
        {
            if (!CheckForm() || _terminal is null)
            {
                return;
            }
            ShowBusy();
            try
            {
                Util.HideKeyboard(this);
                if (_tokenBookTable != null)
                {
                    await _tokenBookTable.CancelAsync();
                    _tokenBookTable = null;
                }
                _tokenBookTable = new CancellationTokenSource();
                ApiDeliveryWorker.DeliveryResponse? resultSendOrder;
                try
                {
                    // The booking moment sent is the same _date plus _time combination that
                    // CheckForm validated.
                    resultSendOrder = await ApiDeliveryWorker.BookTableAsync(eName.Text, ePhone.Text, _terminal.Id, _date.Date.AddHours(_time.Hour).AddMinutes(_time.Minute), _person, eTable.Text, eComment.Text, _tokenBookTable.Token);
                }
                catch
                {
                    resultSendOrder = null;
                }
                // A null token here means CloseFormRequestAbort ran during the await, so no dialog
                // is shown over a closing screen.
                if (_tokenBookTable is null)
                {
                    return;
                }
                if (resultSendOrder is null || resultSendOrder.ErrorCode == ApiDeliveryWorker.ErrorCode.Error)
                {
                    // The second button, which offers a call, is labelled only when the venue or
                    // the organization has a phone; otherwise its text is empty.
                    PopupSimpleDialog popup = new(this, "Забронировать стол", resultSendOrder?.DisplayMessage ?? "Не удалось забронировать стол. Попробуйте повторить позднее", "OK", _terminal.PhoneList is not null || AppSettings.OrganizationPhone.IsNotNull() ? "Позвонить" : string.Empty);
                    popup.CancelClick -= OpenTerminalPhoneList;
                    popup.CancelClick += OpenTerminalPhoneList;
                    popup.Show();
                    return;
                }
                // On success the server's message is shown when present, and OK closes the form.
                PopupSimpleDialog popupOk = new(this, "Забронировать стол", resultSendOrder.DisplayMessage ?? "Спасибо! Ваша заявка на бронь стола принята", "OK", "");
                popupOk.OkClick -= CloseFormRequestAbort;
                popupOk.OkClick += CloseFormRequestAbort;
                popupOk.Show();
            }
            finally
            {
                HideBusy();
            }
        }

        /// <summary>
        /// Uses the venue's phone list when it has one, otherwise the organization's lists.
        /// </summary>
        private void OpenTerminalPhoneList()
        {
            if (_terminal?.PhoneList is null)
            {
                Util.OpenPhoneList(_organization.PhoneList, _organization.PhoneOriginalList, this);
                return;
            }
            Util.OpenPhoneList(_terminal.PhoneList, _terminal.PhoneList, this);
        }

        /// <summary>
        /// Each call creates a new wait dialog; HideBusy hides it and drops the reference.
        /// </summary>
        private void ShowBusy()
        {
            _popupWaitDialog = new PopupWaitDialog(this, "Ожидайте", "");
            _popupWaitDialog.Show();
        }

        private void HideBusy()
        {
            _popupWaitDialog?.Hide();
            _popupWaitDialog = null;
        }

        /// <summary>
        /// Cancels any request in flight and clears the token so BtnBookClickAsync drops its
        /// result, then closes. Both the close button and the success dialog's OK use it.
        /// </summary>
        private void CloseFormRequestAbort()
        {
            if (_tokenBookTable is not null)
            {
                _tokenBookTable.Cancel();
                _tokenBookTable = null;
            }
            CloseForm();
        }
    }
}
