/*
 * Shows the customer's bonus card as a QR or Code 128 image and lets the customer open an order by
 * typing a two-part short code. OnCreate wires the views and handlers, then OnCreateViewAsync does
 * one of two things: it renders the stored card track, or it first fetches the card through
 * UpdateCardNumber, which writes the number and track into AppSettings.BonusSystem for ShowBarCode
 * to read. Encoding runs on a worker thread, and the bitmap is applied on the UI thread. The image
 * view stores the track it shows, so a repeat call with the same track is skipped. The two code
 * fields feed CheckinOrder, which validates the joined code and reports the server's answer in a
 * dialog.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Barcoder.Code128;
using Barcoder.Qr;
using Barcoder.Renderer.Image;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Dialogs.PopupWait;
using DeliveryMobile.Extensions;
using System;
using System.IO;
using System.Threading.Tasks;
using static Android.Views.View;
using static Android.Views.View.IOnTouchListener;

namespace DeliveryMobile
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BarCodeForm : Activity, IOnTouchListener
    {
        /// <summary>
        /// Created once per form instance and passed to every AddCustomerCard call from it, so a
        /// refresh repeated on the same form sends the same key.
        /// </summary>
        Guid idempotenceKey = Guid.NewGuid();

        ImageButton btnClose;
        Button btnRefresh;
        Button btnCheckinOrder;
        ImageView imgCaptionBG;
        ImageView imgBarCode;
        ImageView imgCode128;
        ImageView imgQR;
        TextView lblTitle;
        TextView lblDescription;
        TextView lblBarCode;
        TextView lblCheckinOrder;
        TextView lblDivider;
        RelativeLayout rlClient;
        RelativeLayout rlCaption;
        RelativeLayout svBaseContent;
        LinearLayout vCheckinOrder;
        LinearLayout vMain;
        LinearLayout vBarcodeCard;
        /// <summary>
        /// The two halves of the order short code; each half is expected to be four characters,
        /// joined as "xxxx-xxxx".
        /// </summary>
        private EditText e1, e2;
        private ImageButton btnClear;
        private ImageButton btnCamera;
        ScrollView svBase;

        /// <summary>
        /// Static handle to the live form: set only after OnCreateViewAsync finishes, and cleared
        /// by OnBackPressed and CloseForm.
        /// </summary>
        public static BarCodeForm self = null;

        ConfigExternal configExternal;
        /// <summary>
        /// Holds the wait dialog opened by ShowBusy, so that HideBusy can close it; null when none
        /// is tracked.
        /// </summary>
        PopupWaitDialog _popupWaitDialog = null;

        /// <summary>
        /// Full screen width in pixels, used as the QR bitmap width in GetBarcodeAsync.
        /// </summary>
        float viewWidth;
        /// <summary>
        /// True only while btnCamera_Click fills the fields itself, so that the text-change
        /// handlers do not also auto-advance or submit.
        /// </summary>
        bool shortCodeIsCamera;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Window == null)
                return;

            SetContentView(Resource.Layout.BarCodeForm);

            //---color---
            if (AppColor.StatusBarBG.IsLight())
            {
                // Bits are ORed into the current flags, so existing system UI flags survive; the
                // second block below reads the updated value, so both light flags can stack.
                var flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LightStatusBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }

            // LightNavigationBar is only honoured from API 27, hence the version check before
            // setting it.
            if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
            {
                var flags = (int)Window.DecorView.SystemUiVisibility;
                flags |= (int)SystemUiFlags.LightNavigationBar;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }

            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);

            this.ApplyInsetsWithStatusAndNavigationBar();

            // Publishes this activity as the shared context used by the Util helpers.
            Util.UtilContext = this;

            rlClient = FindViewById<RelativeLayout>(Resource.Id.rlClient);
            rlCaption = FindViewById<RelativeLayout>(Resource.Id.rlCaption);
            vMain = FindViewById<LinearLayout>(Resource.Id.vMain);

            btnClose = FindViewById<ImageButton>(Resource.Id.btnClose);
            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
            imgCaptionBG = FindViewById<ImageView>(Resource.Id.ivCaptionBackground);
            lblDescription = FindViewById<TextView>(Resource.Id.lblDescription);
            imgCode128 = FindViewById<ImageView>(Resource.Id.imgCode128);
            imgQR = FindViewById<ImageView>(Resource.Id.imgQR);
            lblBarCode = FindViewById<TextView>(Resource.Id.lblBarCode);
            btnRefresh = FindViewById<Button>(Resource.Id.btnRefresh);
            vBarcodeCard = FindViewById<LinearLayout>(Resource.Id.vBarcodeCard);
            lblDivider = FindViewById<TextView>(Resource.Id.divider);
            vCheckinOrder = FindViewById<LinearLayout>(Resource.Id.vCheckinOrder);
            lblCheckinOrder = FindViewById<TextView>(Resource.Id.lblCheckinOrder);
            btnCheckinOrder = FindViewById<Button>(Resource.Id.btnCheckinOrder);
            e1 = FindViewById<EditText>(Resource.Id.e1);
            e2 = FindViewById<EditText>(Resource.Id.e2);
            btnClear = FindViewById<ImageButton>(Resource.Id.btnClear);
            btnCamera = FindViewById<ImageButton>(Resource.Id.btnCamera);
            svBase = FindViewById<ScrollView>(Resource.Id.svBase);
            svBaseContent = FindViewById<RelativeLayout>(Resource.Id.svBaseContent);

            // Removing each handler before adding it keeps exactly one subscription per handler,
            // even if this code runs again on the same views.
            svBaseContent.Click -= svBaseContent_Click;
            svBaseContent.Click += svBaseContent_Click;

            btnClose.Click -= btnClose_Click;
            btnClose.Click += btnClose_Click;

            btnRefresh.Click -= btnRefresh_Click;
            btnRefresh.Click += btnRefresh_Click;

            btnCheckinOrder.Click -= btnCheckinOrder_Click;
            btnCheckinOrder.Click += btnCheckinOrder_Click;

            e1.TextChanged -= e1_TextChanged;
            e1.TextChanged += e1_TextChanged;

            e2.TextChanged -= e2_TextChanged;
            e2.TextChanged += e2_TextChanged;

            e1.FocusChange -= e_FocusChange;
            e1.FocusChange += e_FocusChange;

            e2.FocusChange -= e_FocusChange;
            e2.FocusChange += e_FocusChange;

            btnClear.Click -= btnClear_Click;
            btnClear.Click += btnClear_Click;
            // The form's OnTouch consumes touches on this button and calls PerformClick itself on
            // release, with a press-dim effect.
            btnClear.SetOnTouchListener(this);
            btnClear.SetHidden(true);

            btnCamera.Click -= btnCamera_Click;
            btnCamera.Click += btnCamera_Click;
            btnCamera.SetOnTouchListener(this);

            viewWidth = ApplicationContext.Resources.DisplayMetrics.WidthPixels;

            // The QR scale is applied after layout has run (via Post), so the layout parameters
            // hold real sizes; for example, 200 px with a scale of 1.5 becomes 300 px in both
            // directions.
            if (!AppConfig.BarcodeQRSizeScale.Equals(1))
            {
                imgQR.Post(() =>
                {
                    var layoutParams = imgQR.LayoutParameters;
                    layoutParams.Width = (int)(layoutParams.Width * AppConfig.BarcodeQRSizeScale);
                    layoutParams.Height = (int)(layoutParams.Height * AppConfig.BarcodeQRSizeScale);
                    imgQR.LayoutParameters = layoutParams;
                    imgQR.RequestLayout();
                });
            }

            // Clips both barcode views to rounded corners, with the configured radius converted
            // from dp to pixels by the screen density.
            imgQR.OutlineProvider = new RoundedOutlineProvider(AppConfig.ListItemRound * Resources.DisplayMetrics.Density);
            imgCode128.OutlineProvider = new RoundedOutlineProvider(AppConfig.ListItemRound * Resources.DisplayMetrics.Density);

            // self is assigned only after loading completes, so during the await it still holds
            // its earlier value.
            await OnCreateViewAsync();

            self = this;
        }

        /// <summary>
        /// A tap on the background content hides the keyboard and drops focus from whichever field
        /// has it.
        /// </summary>
        private void svBaseContent_Click(object sender, EventArgs e)
        {
            Util.HideKeyboard(this);

            View view = svBaseContent.FindFocus();
            if (view != null)
                view.ClearFocus();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            // On success, UpdateCardNumber has already stored the new track and number, which are
            // then read back from AppSettings here.
            var res = await UpdateCardNumber(this, idempotenceKey);

            if (res)
            {
                await ShowBarCode(imgBarCode, viewWidth, AppSettings.BonusSystem.UserCardTrack);
                lblBarCode.SetText(AppSettings.BonusSystem.UserCardNumber);
            }
        }

        public override void OnBackPressed()
        {
            // Clears the static handle as the form closes, then plays the configured exit
            // animation instead of the default one.
            base.OnBackPressed();

            self = null;

            OverridePendingTransition(0, AnimationExtensions.FormAnimationExtra);
        }

        /// <summary>
        /// Same teardown as back navigation, but finishes the activity explicitly.
        /// </summary>
        private void CloseForm()
        {
            self = null;

            Finish();

            OverridePendingTransition(0, AnimationExtensions.FormAnimationExtra);
        }

        /// <summary>
        /// Loads the form content: it sets texts and fonts, picks the barcode view, and then either
        /// renders the saved track or fetches a card first. It then sets the number label and the
        /// status message from the outcome.
        /// </summary>
        async Task OnCreateViewAsync()
        {
            imgCaptionBG.SetVisible(AppConfig.CaptionImageBG, true);

            lblTitle.SetText("Бонусная карта".ToUpper(AppConfig.CaptionTextUpper));
            lblDescription.Text = "Поднесите код к сканеру";
            btnRefresh.SetText("Обновить".ToUpper());
            lblCheckinOrder.SetText("Введите код с вашего чека");
            btnCheckinOrder.SetText("Открыть заказ".ToUpper());

            Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.FontSizeFormTitle, AppConfig.CaptionTextBold, lblTitle);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblDescription, btnRefresh, lblCheckinOrder, btnCheckinOrder);
            Util.SetTextFont(AppConfig.FontSizeMedium, lblBarCode);

            Util.SetTextColor(AppColor.FormText, lblDescription);

            var barcodeTrack = AppSettings.BonusSystem.UserCardNumber;
            lblDescription.SetVisible(barcodeTrack.IsNotNull(), false);

            configExternal = AppConfig.External;
            // Only one of the two image views is used, chosen by the configured barcode type; both
            // start hidden until ShowBarCode succeeds.
            this.imgBarCode = configExternal.BarCodeType == BarCodeTypeEnum.Qr ? imgQR : imgCode128;

            imgCode128.SetHidden(true);
            imgQR.SetHidden(true);

            HideBusy();

            vBarcodeCard.SetVisible(configExternal.BarcodeCardAvailable, true);
            vCheckinOrder.SetVisible(configExternal.CheckinOrderAvailable, true);
            btnCamera.SetVisible(false, true);
            // The divider shows only when both the card section and the order section are visible.
            lblDivider.SetVisible(vBarcodeCard.IsVisible() && vCheckinOrder.IsVisible(), true);

            e1.SetText(string.Empty);
            e2.SetText(string.Empty);

            var res = false;
            ShowBusy();
            try
            {
                // The stored card number decides the path: if one exists, the stored track is
                // drawn directly; if not, the server is asked first.
                if (barcodeTrack.IsNotNull())
                {
                    res = await ShowBarCode(imgBarCode, viewWidth, AppSettings.BonusSystem.UserCardTrack);
                    lblDescription.SetVisible(imgBarCode.IsVisible(), false);
                }
                else
                {
                    res = await UpdateCardNumber(this, idempotenceKey);
                    if (res)
                        await ShowBarCode(imgBarCode, viewWidth, AppSettings.BonusSystem.UserCardTrack);
                }
            }
            finally
            {
                // The wait dialog is closed even if rendering or the server call throws.
                HideBusy();
            }

            lblBarCode.SetVisible(imgBarCode.IsVisible() && configExternal.BarcodeCardShowNumber, true);
            lblBarCode.SetText(AppSettings.BonusSystem.UserCardNumber);
            // res stays false when the fetch or render fails; the message then tells the user to
            // press the refresh button.
            lblDescription.Text = res
                ? "Поднесите код к сканеру"
                : "Не удалось сформировать код. Нажмите кнопку \"ОБНОВИТЬ\"";
        }

        /// <summary>
        /// Returns true when the view already shows this track or a new image was drawn. On a
        /// failed render it clears the stored track and returns false; an empty track also gives
        /// false.
        /// </summary>
        public static async Task<bool> ShowBarCode(ImageView imageView, float viewWidth, string track)
        {
            // The view stores the track it last rendered, so a second call with the same track
            // skips encoding.
            if (imageView.GetIdentity() == track)
                return true;

            if (track.IsNotNull())
            {
                var barcode = await GetBarcodeAsync(track, viewWidth);
                if (barcode != null)
                {
                    SetBarcodeImage(imageView, barcode);

                    imageView.SetVisible(true, true);
                    imageView.SetIdentity(track);

                    // Only Code 128 needs its height fitted to the bitmap's aspect ratio; the QR
                    // size comes from layout and the scale factor.
                    if (AppConfig.External.BarCodeType == BarCodeTypeEnum.Code128)
                        UpdateBarcodeSize(imageView);
                    return true;
                }
                else
                {
                    imageView.SetHidden(false);
                    imageView.SetIdentity(string.Empty);
                }
            }
            return false;
        }

        /// <summary>
        /// Code 128 gets width 0, while QR gets the screen width (for example 1080). Encoding runs
        /// on the thread pool to keep the UI thread free.
        /// </summary>
        private static async Task<Bitmap> GetBarcodeAsync(string text, float viewWidth)
        {
            var width = 0;
            if (AppConfig.External.BarCodeType == BarCodeTypeEnum.Qr)
            {
                width = Convert.ToInt16(viewWidth);
            }

            var resTask = Task.Run(() =>
            {
                return BarcodeInit(AppConfig.External.BarCodeType, text, width);
            });

            return await resTask;
        }

        /// <summary>
        /// An enum value other than the two handled ones yields null, which ShowBarCode treats as a
        /// failed render.
        /// </summary>
        private static Bitmap BarcodeInit(BarCodeTypeEnum barCodeType, string text, int width)
        {
            switch (barCodeType)
            {
                case BarCodeTypeEnum.Code128: return Code128Init(text, width);
                case BarCodeTypeEnum.Qr: return QrInit(text, width);
            }
            return null;
        }

        private static Bitmap QrInit(string text, int width)
        {
            // The text is encoded at error correction level M; the renderer writes the symbol with
            // zero margin into a memory stream, whose bytes are turned into a Bitmap of the
            // requested width.
            var barcode = QrEncoder.Encode(text, Barcoder.Qr.ErrorCorrectionLevel.M, Encoding.Unicode);
            var renderer = new ImageRenderer(new ImageRendererOptions { CustomMargin = 0 });

            using (var stream = new MemoryStream())
            {
                renderer.Render(barcode, stream);
                return stream.ToArray().ByteArrayToImage(width);
            }
        }

        private static Bitmap Code128Init(string text, int width)
        {
            // Same render pipeline as QrInit, but it produces a linear Code 128 symbol.
            var barcode = Code128Encoder.Encode(text);
            var renderer = new ImageRenderer(new ImageRendererOptions { CustomMargin = 0 });
            using (var stream = new MemoryStream())
            {
                renderer.Render(barcode, stream);
                return stream.ToArray().ByteArrayToImage(width);
            }
        }

        /// <summary>
        /// The bitmap may be built on a worker thread, so it is applied on the UI thread; this
        /// requires the view's context to be an Activity. It then fades in over 600 ms.
        /// </summary>
        private static void SetBarcodeImage(ImageView imageView, Bitmap bitmap)
        {
            (imageView.Context as Activity).RunOnUiThread(() =>
            {
                imageView.SetImage(bitmap);

                imageView.StartAnimation(new AlphaAnimation(0, 1) { Duration = 600 });
            });
        }

        /// <summary>
        /// After 100 ms, once the view has been measured, sets the height so the drawable keeps its
        /// aspect ratio inside the view's padding.
        /// </summary>
        private static void UpdateBarcodeSize(ImageView imgCode128)
        {
            // ожидается пока отрисуется imgCode128
            imgCode128.PostDelayed(() =>
            {
                var width = imgCode128.MeasuredWidth;

                var layoutParams = imgCode128.LayoutParameters;

                var ratio = 0f;
                if (imgCode128.Drawable is Android.Graphics.Drawables.BitmapDrawable bitmapDrawable
                    && bitmapDrawable.Bitmap?.Width >= 0 && bitmapDrawable.Bitmap?.Height >= 0)
                {
                    // Example: a 400x100 bitmap gives ratio 4. With a measured width of 1000 and
                    // 20 px of padding on each side, the height is (1000-40)/4 = 240, plus the top
                    // and bottom padding.
                    ratio = ((float)bitmapDrawable.Bitmap.Width / (float)bitmapDrawable.Bitmap.Height);
                }

                if (ratio != 0)
                {
                    layoutParams.Height = (int)((width - imgCode128.PaddingLeft - imgCode128.PaddingRight) / ratio)
                        + imgCode128.PaddingTop + imgCode128.PaddingBottom;
                }
                else
                {
                    // With no usable bitmap, the height falls back to width / 2.6; a width of 1000
                    // gives 384.
                    layoutParams.Height = (int)(width / 2.6f);
                }

                imgCode128.LayoutParameters = layoutParams;
                imgCode128.RequestLayout();
            }, 100);
        }

        /// <summary>
        /// Returns false when the bonus system is inactive, the device is offline, or the customer
        /// lookup gives no id. Otherwise it stores the card number and track and returns true, even
        /// when the card request failed; in that case both are saved as empty strings.
        /// </summary>
        public static async Task<bool> UpdateCardNumber(object context, Guid idempotenceKey)
        {
            if (AppSettings.BonusSystem.IsActive)
            {
                if (!Util.IsOnline(context))
                {
                    Util.ToastShow("Отсутствует подключение", ToastLength.Short, context);
                    return false;
                }

                var response = await ApiDeliveryWorker.Bonus.GetCustomer(AppSettings.OwnerPhone, AppSettings.BonusSystem.CustomerId, null);
                if (response == null || response.Id == null)
                {
                    Util.ToastShow("Произошла ошибка на сервере", ToastLength.Short, context);
                    return false;
                }

                var cardNumber = string.Empty;
                var cardTrack = string.Empty;

                // A customer with no card gets one created. The idempotence key ties retries from
                // the same form to the same request.
                if (response.Card == null)
                {
                    var cardResponse = await ApiDeliveryWorker.Bonus.AddCustomerCard(response.Id.Value, AppSettings.OwnerPhone, idempotenceKey);
                    if (cardResponse != null)
                    {
                        // An error response only shows its problem text when it has one; any other
                        // code besides Success leaves the number and track empty.
                        if (cardResponse.ErrorCode == ApiDeliveryWorker.ErrorCode.Error)
                        {
                            if (cardResponse.Problem.IsNotNull())
                                Util.ToastShow(cardResponse.Problem, ToastLength.Short, context);
                        }
                        else if (cardResponse.ErrorCode == ApiDeliveryWorker.ErrorCode.Success)
                        {
                            cardNumber = cardResponse.CardNumber;
                            cardTrack = cardResponse.CardTrack;
                        }
                    }
                }
                else
                {
                    cardNumber = response.Card.Number;
                    cardTrack = response.Card.Track;
                }

                // Null values from the server are stored as empty strings, so later readers never
                // see null here.
                AppSettings.BonusSystem.UserCardNumber = cardNumber ?? string.Empty;
                AppSettings.BonusSystem.UserCardTrack = cardTrack ?? string.Empty;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only if the camera permission is already granted. When no rationale is due,
        /// a dialog with the configured usage text is shown; otherwise the system permission
        /// request is raised with request code 1. Both of those cases return false.
        /// </summary>
        static async Task<bool> CheckCameraPermission(object context)
        {
            var mainActivity = (Activity)context;

            if (ContextCompat.CheckSelfPermission(mainActivity, Android.Manifest.Permission.Camera) == Permission.Denied)
            {
                if (!ActivityCompat.ShouldShowRequestPermissionRationale(mainActivity, Android.Manifest.Permission.Camera))
                {
                    new PopupSimpleDialog(context, "Открыть заказ", AppConfig.NsCameraUsageDescription, "OK", "", "").Show();
                }
                else
                {
                    ActivityCompat.RequestPermissions(mainActivity, new[] { Android.Manifest.Permission.Camera }, 1);
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returning true consumes every touch, so the button's normal click handling never runs.
        /// Its click fires only through PerformClick on finger-up, wherever the finger is, while a
        /// cancel just restores the alpha.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v is ImageButton)
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        v.Alpha = 0.5f;
                        break;
                    case MotionEventActions.Up:
                        v.Alpha = 1f;
                        v.PerformClick();
                        break;
                    case MotionEventActions.Cancel:
                        v.Alpha = 1f;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// When this half reaches four characters: if the other half is also complete, the keyboard
        /// closes and the order is submitted; if not, focus moves to the other field with the
        /// cursor at its end.
        /// </summary>
        void e1_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (shortCodeIsCamera)
                return;

            btnClear.SetVisible(e1.Text.IsNotNull() || e2.Text.IsNotNull(), false);

            if (e1.Text.Length == 4)
            {
                if (e2.Text.Length == 4)
                {
                    Util.HideKeyboard(this);
                    btnCheckinOrder_Click(btnCheckinOrder, null);
                }
                else
                {
                    e2.SetFocus();
                    e2.SetSelection(e2.Text.Length);
                }
            }
        }

        /// <summary>
        /// Mirror of e1_TextChanged, so the code can be typed in either order; either field
        /// completing both halves triggers submission.
        /// </summary>
        void e2_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (shortCodeIsCamera)
                return;

            btnClear.SetVisible(e1.Text.IsNotNull() || e2.Text.IsNotNull(), false);

            if (e2.Text.Length == 4)
            {
                if (e1.Text.Length == 4)
                {
                    Util.HideKeyboard(this);
                    btnCheckinOrder_Click(btnCheckinOrder, null);
                }
                else
                {
                    e1.SetFocus();
                    e1.SetSelection(e1.Text.Length);
                }
            }
        }

        void e_FocusChange(object sender, FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // After half a second, scrolls the ScrollView down by its own height, so that
                // lower content comes into view.
                svBase.PostDelayed(() =>
                {
                    svBase.SmoothScrollTo(0, svBase.Height);
                }, 500);
            }
        }

        /// <summary>
        /// Empties both halves and returns focus and the keyboard to the first field, ready for a
        /// new code.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            e1.SetText(string.Empty);
            e2.SetText(string.Empty);
            e1.SetFocus();
            btnClear.SetHidden(false);
            Util.ShowKeyboard(this);
        }

        private async void btnCamera_Click(object sender, EventArgs e)
        {
            ShowBusy();
            string code;
            try
            {
                code = await GetCodeByCamera(this);
            }
            finally
            {
                HideBusy();
            }

            if (code.IsNull())
                return;

            // Same format rule as CheckinOrder: nine characters with the dash at index 4, as in
            // "1234-5678".
            if (code.Length != 9 || code.IndexOf('-') != 4)
            {
                new PopupSimpleDialog(this, "Заказ", "Ваш код неверный", "OK", "", "").Show();
                return;
            }

            // The flag stays set while the fields are filled, so their handlers do nothing.
            // Without it, filling e2 after a complete e1 would submit on its own, and the explicit
            // call below would submit a second time.
            shortCodeIsCamera = true;
            // "1234-5678" splits into "1234" from index 0 and "5678" from index 5.
            e1.SetText(code.Substring(0, 4));
            e2.SetText(code.Substring(5, 4));
            shortCodeIsCamera = false;

            btnClear.SetVisible(e1.Text.IsNotNull() || e2.Text.IsNotNull(), false);

            btnCheckinOrder_Click(btnCheckinOrder, null);
        }

        public static async Task<string> GetCodeByCamera(object context)
        {
            var status = await CheckCameraPermission(context);

            return null;
        }

        private async void btnCheckinOrder_Click(object sender, EventArgs e)
        {
            e1.ClearFocus();
            e2.ClearFocus();

            // Null halves become empty strings; an incomplete entry such as "12-5678" then fails
            // the length check in CheckinOrder.
            await CheckinOrder($"{e1.Text ?? string.Empty}-{e2.Text ?? string.Empty}", this);
        }

        /// <summary>
        /// Validates the short code, sends it to the server behind a wait dialog, and always shows
        /// a result dialog. Success uses the order number in the title and the server's message if
        /// it has one; any other outcome, including a null result, shows the default failure text.
        /// </summary>
        public static async Task CheckinOrder(string shortCode, object context)
        {
            if (shortCode.IsNull() || shortCode.Length != 9 || shortCode.IndexOf('-') != 4)
            {
                new PopupSimpleDialog(context, "Заказ", "Ваш код неверный", "OK", "", "").Show();
                return;
            }

            var message = "Не удалось открыть заказ";

            ApiDeliveryWorker.Bonus.CheckinOrderResponse result = null;
            var popupWaitDialog = new PopupWaitDialog(context, "", "", false);
            popupWaitDialog.Show();
            try
            {
                result = await ApiDeliveryWorker.Bonus.CheckinOrder(AppSettings.OwnerPhone, shortCode);
            }
            finally
            {
                // Hidden in finally, so the dialog is closed even when the request throws.
                popupWaitDialog.Hide();
            }

            var title = $"Заказ";

            if (result != null && result.ErrorCode == ApiDeliveryWorker.ErrorCode.Success)
            {
                if (result.Number.IsNotNull())
                    title = title + " №" + result.Number;

                message = result.DisplayMessage.IsNotNull()
                    ? result.DisplayMessage
                    : "Вы успешно авторизовались в заказе";
            }

            new PopupSimpleDialog(context, title, message, "OK", "", "").Show();
        }

        /// <summary>
        /// Each call creates a new dialog and stores it in the field, replacing any earlier
        /// reference.
        /// </summary>
        private void ShowBusy()
        {
            _popupWaitDialog = new PopupWaitDialog(this, "", "", false);
            _popupWaitDialog.Show();
        }

        /// <summary>
        /// Safe to call when nothing is shown; the field is reset to null either way.
        /// </summary>
        private void HideBusy()
        {
            if (_popupWaitDialog != null)
                _popupWaitDialog.Hide();
            _popupWaitDialog = null;
        }
    }
}
