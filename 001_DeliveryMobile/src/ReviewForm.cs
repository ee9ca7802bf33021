/*
 * Runs a portrait review screen where the user sets a star rating, types text, attaches up to four
 * photos and, when the external config enables it, picks a restaurant, then sends it all through
 * ApiDeliveryWorker.SendReviewAsync. OnCreate binds every view, wires the handlers, sizes the
 * photo tiles and then calls OnCreateView to apply fonts, captions and the default rating. Photo
 * picks and the restaurant pick come back through OnActivityResult, which uses the request code to
 * tell them apart. Photos live in _imageList, with filled slots kept at the front, and UpdateImage
 * redraws the tile grid from that array after every add or remove. Only a successful send calls
 * CloseForm, which returns the rating to the caller.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Provider;
using Android.Util;
using Android.Views;
using DeliveryMobile.Dialogs.PopupWait;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile;

[Activity(Label = "Оставить отзыв", ScreenOrientation = ScreenOrientation.Portrait)]
public class ReviewForm : Activity
{
    #region FormControl

    private LinearLayout? svBaseContent;
    private ScrollView? svBase;
    /// <summary>
    /// vImage12 and vImage34 are the two rows that hold tiles 1–2 and 3–4; a row is shown or hidden
    /// together with its tiles.
    /// </summary>
    private LinearLayout? vImage12, vImage34;
    private LinearLayout? vImageDesc1, vImageDesc2, vImageDesc3, vImageDesc4;
    private EditText? eText;
    private ImageView? imgRate1, imgRate2, imgRate3, imgRate4, imgRate5;
    private ImageView? imgImage1, imgImage2, imgImage3, imgImage4;
    private ImageView? imgImageRemove1, imgImageRemove2, imgImageRemove3, imgImageRemove4;
    private TextView? lblTitle, lblRate, lblTextCaption, lblDescription, lblImageCaption;
    private TextView? lblImageDesc1, lblImageDesc2, lblImageDesc3, lblImageDesc4;
    private LinearLayout? vTerminal;
    private TextView? lblTerminalCaption, lblTerminalName, lblTerminalDetail;
    private RelativeLayout? vImage1, vImage2, vImage3, vImage4;
    private RelativeLayout? btnImageRemove1, btnImageRemove2, btnImageRemove3, btnImageRemove4;
    private RelativeLayout? btnTerminal;
    private Button? btnSend;

    #endregion

    /// <summary>
    /// Request code for the restaurant picker; photo picks use the slot numbers 1–4 as request
    /// codes, so this value must stay outside that range.
    /// </summary>
    private const int RequestCodeTerminalListForm = 1000;
    /// <summary>
    /// Cap in pixels used by OnActivityResultImage to pick a target width before resizing a chosen
    /// photo.
    /// </summary>
    private const int ImageMaxWidth = 720;
    private const int ImageMaxHeight = 720;
    /// <summary>
    /// Four photo slots, indexed by tile number minus one; BtnImageRemoveX_Click keeps filled slots
    /// packed at the front, which UpdateImage relies on when it stops at the first empty slot.
    /// </summary>
    private readonly Bitmap[] _imageList = new Bitmap[4];
    private readonly ConfigExternal _configExternal = AppConfig.External;
    /// <summary>
    /// Star count from 0 to 5; it starts at 1 but OnCreateView replaces it with the configured
    /// default before the user sees it.
    /// </summary>
    private int _rate = 1;
    private string? _title;
    private string? _description;

    /// <summary>
    /// Throws instead of returning null so the metric calculations in OnCreate can use the
    /// resources without null checks.
    /// </summary>
    private Android.Content.Res.Resources AppResources => Resources ?? throw new InvalidOperationException();
    private DisplayMetrics AppDisplayMetrics => AppResources.DisplayMetrics ?? throw new InvalidOperationException();

    // PopupWaitDialog
    private PopupWaitDialog? _popupWaitDialog;

    //-- Action ---------------------------------------------------------------//
    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Without a window the status and navigation bar colours cannot be set, so creation stops
        // before any layout is inflated.
        if (Window is null) return;

        //-- FormSetting
        SetContentView(Resource.Layout.FormReview);

        //-- StatusBarColor
        if (AppColor.StatusBarBG.IsLight())
        {
            // ORs the light-status-bar flag into the current flags so the bar's icons suit a light
            // background while other flags set on the decor view are kept.
            var flags = (int)Window.DecorView.SystemUiVisibility;
            flags |= (int)SystemUiFlags.LightStatusBar;
            Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
        }

        //-- NavigationBarColor
        if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
        {
            // Same flag merge for the navigation bar, guarded by the API level 27 check above.
            var flags = (int)Window.DecorView.SystemUiVisibility;
            flags |= (int)SystemUiFlags.LightNavigationBar;
            Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
        }

        this.SetStatusBarColor(AppColor.StatusBarBG);
        Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
        this.ApplyInsetsWithStatusAndNavigationBar();

        // Points Util's static context at this activity before the helpers below are called.
        Util.UtilContext = this;

        try
        {
            // Missing extras, and any exception while reading them, leave the title and
            // description as empty strings rather than null.
            _title = Intent?.GetStringExtra("paramTitle") ?? string.Empty;
        }
        catch
        {
            _title = string.Empty;
        }

        try
        {
            _description = Intent?.GetStringExtra("paramDescription") ?? string.Empty;
        }
        catch
        {
            _description = string.Empty;
        }

        //-- viewList
        svBase = FindViewById<ScrollView>(Resource.Id.svBase) ?? throw new NullReferenceException();
        // Every lookup throws at once if the layout lacks the id, so the handlers can use these
        // fields without checks later on.
        svBaseContent = FindViewById<LinearLayout>(Resource.Id.svBaseContent) ?? throw new NullReferenceException();
        var btnBack = FindViewById<ImageButton>(Resource.Id.btnBack) ?? throw new NullReferenceException();
        lblTitle = FindViewById<TextView>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
        lblDescription = FindViewById<TextView>(Resource.Id.lblDescription) ?? throw new NullReferenceException();
        eText = FindViewById<EditText>(Resource.Id.eText) ?? throw new NullReferenceException();
        lblRate = FindViewById<TextView>(Resource.Id.lblRate) ?? throw new NullReferenceException();
        imgRate1 = FindViewById<ImageView>(Resource.Id.imgRate1) ?? throw new NullReferenceException();
        imgRate2 = FindViewById<ImageView>(Resource.Id.imgRate2) ?? throw new NullReferenceException();
        imgRate3 = FindViewById<ImageView>(Resource.Id.imgRate3) ?? throw new NullReferenceException();
        imgRate4 = FindViewById<ImageView>(Resource.Id.imgRate4) ?? throw new NullReferenceException();
        imgRate5 = FindViewById<ImageView>(Resource.Id.imgRate5) ?? throw new NullReferenceException();
        lblTextCaption = FindViewById<TextView>(Resource.Id.lblTextCaption) ?? throw new NullReferenceException();
        btnSend = FindViewById<Button>(Resource.Id.btnSend) ?? throw new NullReferenceException();

        lblImageCaption = FindViewById<TextView>(Resource.Id.lblImageCaption) ?? throw new NullReferenceException();
        vImage12 = FindViewById<LinearLayout>(Resource.Id.vImage12) ?? throw new NullReferenceException();
        vImage1 = FindViewById<RelativeLayout>(Resource.Id.vImage1) ?? throw new NullReferenceException();
        imgImage1 = FindViewById<ImageView>(Resource.Id.imgImage1) ?? throw new NullReferenceException();
        var imgImage1Photo = FindViewById<ImageView>(Resource.Id.imgImagePhoto1) ?? throw new NullReferenceException();
        imgImageRemove1 = FindViewById<ImageView>(Resource.Id.imgImageRemove1) ?? throw new NullReferenceException();
        btnImageRemove1 = FindViewById<RelativeLayout>(Resource.Id.btnImageRemove1) ?? throw new NullReferenceException();
        vImageDesc1 = FindViewById<LinearLayout>(Resource.Id.vImageDesc1) ?? throw new NullReferenceException();
        lblImageDesc1 = FindViewById<TextView>(Resource.Id.lblImageDesc1) ?? throw new NullReferenceException();
        vImage2 = FindViewById<RelativeLayout>(Resource.Id.vImage2) ?? throw new NullReferenceException();
        imgImage2 = FindViewById<ImageView>(Resource.Id.imgImage2) ?? throw new NullReferenceException();
        var imgImage2Photo = FindViewById<ImageView>(Resource.Id.imgImagePhoto2) ?? throw new NullReferenceException();
        imgImageRemove2 = FindViewById<ImageView>(Resource.Id.imgImageRemove2) ?? throw new NullReferenceException();
        btnImageRemove2 = FindViewById<RelativeLayout>(Resource.Id.btnImageRemove2) ?? throw new NullReferenceException();
        vImageDesc2 = FindViewById<LinearLayout>(Resource.Id.vImageDesc2) ?? throw new NullReferenceException();
        lblImageDesc2 = FindViewById<TextView>(Resource.Id.lblImageDesc2) ?? throw new NullReferenceException();
        vImage34 = FindViewById<LinearLayout>(Resource.Id.vImage34) ?? throw new NullReferenceException();
        vImage3 = FindViewById<RelativeLayout>(Resource.Id.vImage3) ?? throw new NullReferenceException();
        imgImage3 = FindViewById<ImageView>(Resource.Id.imgImage3) ?? throw new NullReferenceException();
        var imgImage3Photo = FindViewById<ImageView>(Resource.Id.imgImagePhoto3) ?? throw new NullReferenceException();
        imgImageRemove3 = FindViewById<ImageView>(Resource.Id.imgImageRemove3) ?? throw new NullReferenceException();
        btnImageRemove3 = FindViewById<RelativeLayout>(Resource.Id.btnImageRemove3) ?? throw new NullReferenceException();
        vImageDesc3 = FindViewById<LinearLayout>(Resource.Id.vImageDesc3) ?? throw new NullReferenceException();
        lblImageDesc3 = FindViewById<TextView>(Resource.Id.lblImageDesc3) ?? throw new NullReferenceException();
        vImage4 = FindViewById<RelativeLayout>(Resource.Id.vImage4) ?? throw new NullReferenceException();
        imgImage4 = FindViewById<ImageView>(Resource.Id.imgImage4) ?? throw new NullReferenceException();
        var imgImage4Photo = FindViewById<ImageView>(Resource.Id.imgImagePhoto4) ?? throw new NullReferenceException();
        imgImageRemove4 = FindViewById<ImageView>(Resource.Id.imgImageRemove4) ?? throw new NullReferenceException();
        btnImageRemove4 = FindViewById<RelativeLayout>(Resource.Id.btnImageRemove4) ?? throw new NullReferenceException();
        vImageDesc4 = FindViewById<LinearLayout>(Resource.Id.vImageDesc4) ?? throw new NullReferenceException();
        lblImageDesc4 = FindViewById<TextView>(Resource.Id.lblImageDesc4) ?? throw new NullReferenceException();

        vTerminal = FindViewById<LinearLayout>(Resource.Id.vTerminal) ?? throw new NullReferenceException();
        btnTerminal = FindViewById<RelativeLayout>(Resource.Id.btnTerminal) ?? throw new NullReferenceException();
        lblTerminalCaption = FindViewById<TextView>(Resource.Id.lblTerminalCaption) ?? throw new NullReferenceException();
        lblTerminalName = FindViewById<TextView>(Resource.Id.lblTerminalName) ?? throw new NullReferenceException();
        lblTerminalDetail = FindViewById<TextView>(Resource.Id.lblTerminalDetail) ?? throw new NullReferenceException();

        //-- Event
        svBaseContent.Click -= SvBase_Click;
        // Removing the handler before adding it keeps one subscription even if this code runs
        // twice on the same view.
        svBaseContent.Click += SvBase_Click;
        btnBack.Click -= btnBack_Click;
        btnBack.Click += btnBack_Click;
        imgRate1.SetScaleOnClick(ImgRate1_Click);
        imgRate2.SetScaleOnClick(ImgRate2_Click);
        imgRate3.SetScaleOnClick(ImgRate3_Click);
        imgRate4.SetScaleOnClick(ImgRate4_Click);
        imgRate5.SetScaleOnClick(ImgRate5_Click);

        eText.Hint = "Текст...";
        Util.ShowKeyboard(this);

        // The 95 passed here differs from the other SetScaleOnClick calls, which leave that
        // argument out.
        btnTerminal.SetScaleOnClick(BtnTerminal_Click, 95);
        btnSend.SetButtonOnClick(BtnSend_Click);

        //-- ImageList
        eText.RequestFocus();
        var layoutDensity = AppDisplayMetrics.Density;
        // Tile height is half the screen width less 60 dp, at a 4:3 ratio; for a 1080 px wide
        // screen at density 2.75: (1080 − 165) / 2 = 457.5, then × 3 / 4 ≈ 343 px, and the margin
        // is 27 px.
        var layoutPreferredHeight = ((AppDisplayMetrics.WidthPixels - 60f * layoutDensity) / 2f) / 4f * 3f;
        var layoutMargin = (int)(10f * layoutDensity);
        // All four tiles share one LayoutParams object with weight 1, so the two tiles in a row
        // split its width evenly.
        var vImageLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)layoutPreferredHeight) { Weight = 1 } ;
        vImageLayoutParams.LeftMargin = layoutMargin;
        vImageLayoutParams.RightMargin = layoutMargin;
        vImageLayoutParams.TopMargin = layoutMargin;
        vImageLayoutParams.BottomMargin = layoutMargin;
        vImage1.LayoutParameters = vImageLayoutParams;
        vImage1.RequestLayout();
        vImage2.LayoutParameters = vImageLayoutParams;
        vImage2.RequestLayout();
        vImage3.LayoutParameters = vImageLayoutParams;
        vImage3.RequestLayout();
        vImage4.LayoutParameters = vImageLayoutParams;
        vImage4.RequestLayout();

        // The identity 1–4 on each image view is read back in ImgImage1_Click as the request code,
        // which later becomes the slot index.
        imgImage1.SetIdentity(1);
        imgImage1.SetScaleOnClick(vImage1, ImgImage1_Click);
        imgImage2.SetIdentity(2);
        // All four tiles share the ImgImage1_Click handler; the slot is told apart only by the
        // identity set just before.
        imgImage2.SetScaleOnClick(vImage2, ImgImage1_Click);
        imgImage3.SetIdentity(3);
        imgImage3.SetScaleOnClick(vImage3, ImgImage1_Click);
        imgImage4.SetIdentity(4);
        imgImage4.SetScaleOnClick(vImage4, ImgImage1_Click);

        imgImage1Photo.SetColor(AppColor.FormText);
        imgImage2Photo.SetColor(AppColor.FormText);
        imgImage3Photo.SetColor(AppColor.FormText);
        imgImage4Photo.SetColor(AppColor.FormText);

        vImage1.OutlineProvider = new RoundedOutlineProvider(8 * layoutDensity);
        vImage2.OutlineProvider = new RoundedOutlineProvider(8 * layoutDensity);
        vImage3.OutlineProvider = new RoundedOutlineProvider(8 * layoutDensity);
        vImage4.OutlineProvider = new RoundedOutlineProvider(8 * layoutDensity);

        // Remove buttons carry the same 1–4 identities so BtnImageRemoveX_Click knows which slot
        // to clear.
        btnImageRemove1.SetIdentity(1);
        btnImageRemove1.SetScaleOnClick(BtnImageRemoveX_Click);
        btnImageRemove2.SetIdentity(2);
        btnImageRemove2.SetScaleOnClick(BtnImageRemoveX_Click);
        btnImageRemove3.SetIdentity(3);
        btnImageRemove3.SetScaleOnClick(BtnImageRemoveX_Click);
        btnImageRemove4.SetIdentity(4);
        btnImageRemove4.SetScaleOnClick(BtnImageRemoveX_Click);

        // The configured remove-icon tint is applied only when it is not transparent; otherwise
        // each icon keeps its own colour.
        if (!AppColor.BackButtonProductText.IsTransparent()) imgImageRemove1.SetColor(AppColor.BackButtonProductText);
        if (!AppColor.BackButtonProductText.IsTransparent()) imgImageRemove2.SetColor(AppColor.BackButtonProductText);
        if (!AppColor.BackButtonProductText.IsTransparent()) imgImageRemove3.SetColor(AppColor.BackButtonProductText);
        if (!AppColor.BackButtonProductText.IsTransparent()) imgImageRemove4.SetColor(AppColor.BackButtonProductText);

        // With every slot empty, this shows only the first tile as an add-photo placeholder.
        UpdateImage();

        OnCreateView();
    }

    /// <summary>
    /// Reached only after a successful send; it returns Result.Ok with the final rating under
    /// "paramRate". The back paths finish without setting a result.
    /// </summary>
    private void CloseForm()
    {
        SetResult(Result.Ok, new Intent().PutExtra("paramRate", _rate));
        Finish();
        this.SlideDownClose();
    }

    private void btnBack_Click(object? sender, EventArgs e)
    {
        Finish();
    }

    public override void OnBackPressed()
    {
        Finish();
        this.SlideDownClose();
    }

    /// <summary>
    /// Only OK results that carry data are handled; cancelled pickers leave the photos and the
    /// restaurant as they were.
    /// </summary>
    protected override void OnActivityResult(int requestCode, Result resultCode, Intent? data)
    {
        base.OnActivityResult(requestCode, resultCode, data);

        switch (resultCode)
        {
            case Result.Ok when data is not null:
                // Any request code other than the restaurant one is treated as a photo slot number
                // from 1 to 4.
                if (requestCode == RequestCodeTerminalListForm)
                    OnActivityResultTerminal(data);
                else
                    OnActivityResultImage(data, requestCode);

                break;
        }
    }

    /// <summary>
    /// Reads the picked restaurant as JSON from "paramTerminal"; malformed JSON or a null result is
    /// ignored, so the label keeps its last value.
    /// </summary>
    private void OnActivityResultTerminal(Intent data)
    {
        var paramData = data.GetStringExtra("paramTerminal") ?? string.Empty;

        DeliveryTerminal? resultMenu;
        try
        {
            resultMenu = JsonConvert.DeserializeObject<DeliveryTerminal>(paramData);
        }
        catch
        {
            return;
        }

        if (resultMenu is null)
            return;

        UpdateTerminal(resultMenu);
    }

    /// <summary>
    /// Loads the chosen image, works out a target width within the 720 px cap and stores the
    /// resized bitmap in the slot given by the request code.
    /// </summary>
    private void OnActivityResultImage(Intent data, int index)
    {
        var uri = data.Data;
        // A null bitmap leaves the slot and the tiles unchanged.
        var bitmap = MediaStore.Images.Media.GetBitmap(ContentResolver, uri);
        if (bitmap is null)
            return;

        var imgWidth = (float)bitmap.Width;
        var imgHeight = (float)bitmap.Height;
        if (imgWidth > ImageMaxWidth || imgHeight > ImageMaxHeight)
        {
            // Landscape images get the full 720 px width; portrait and square images get the width
            // that keeps a 720 px height at the same aspect ratio. For 1080×1920: 720 / (1920 /
            // 1080) = 405. For 1920×1080: 720. Images within 720×720 keep their width.
            if (imgWidth > imgHeight)
            {
                imgWidth = ImageMaxWidth;
            }
            else
            {
                imgWidth = ImageMaxHeight / (imgHeight / imgWidth);
            }
        }

        // The target is passed as a width only. Picking from a tile that already holds a photo
        // replaces that slot's bitmap.
        _imageList[index - 1] = Util.ResizeImage(bitmap, (int)imgWidth, 0);
        UpdateImage();

        // Scrolls down by 1000 px after 100 ms, once the redrawn tiles have had a chance to lay
        // out.
        svBase?.PostDelayed(() =>
        {
            if (svBase is not null)
                svBase.SmoothScrollBy(0, 1000);
        }, 100);
    }

    /// <summary>
    /// Second stage of setup, run at the end of OnCreate once all fields are bound: fonts,
    /// captions, terminal visibility and the default rating.
    /// </summary>
    private void OnCreateView()
    {
        Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.CaptionTextBold, new TextView[] { lblTitle });
        Util.SetTextFont(AppConfig.FontSizeSmall, new TextView[] { lblImageCaption });
        Util.SetTextFont(AppConfig.FontSizeListItemMod, new TextView[] { lblImageDesc1, lblImageDesc2, lblImageDesc3, lblImageDesc4 });
        Util.SetTextFont(AppConfig.FontSizeSmall, new TextView[] { eText, btnSend, lblRate });
        Util.SetTextFont(AppConfig.FieldCaptionTextFontSize, AppConfig.FieldCaptionTextBold, new TextView[] { lblTextCaption });
        Util.SetTextFont(AppConfig.FieldCaptionTextFontSize, AppConfig.FieldCaptionTextBold, new TextView[] { lblTerminalCaption });
        Util.SetTextFont(AppConfig.FontSizeSmall, new TextView[] { lblTerminalName });
        Util.SetTextFont(AppConfig.FontSizeListItemDesc, new TextView[] { lblTerminalDetail });

        lblImageCaption.SetText("Фото");

        lblImageDesc1.SetText("Добавить фото");
        lblImageDesc2.SetText("Добавить фото");
        lblImageDesc3.SetText("Добавить фото");
        lblImageDesc4.SetText("Добавить фото");

        lblTitle.SetTextColor(AppColor.CaptionText);
        // A missing title falls back to the default caption; the config flag decides whether the
        // caption is upper-cased.
        lblTitle.SetText(_title.IsNull() ? "Оставить отзыв".ToUpper(AppConfig.CaptionTextUpper) : _title.ToUpper(AppConfig.CaptionTextUpper));
        lblDescription.SetVisible(_description.IsNotNull());
        lblDescription.SetText(_description);

        lblRate.SetText("Оценка");
        lblRate.SetTextColor(AppColor.FormText);
        lblTextCaption.SetTextColor(AppColor.FieldCaptionText);
        lblTextCaption.SetText("Текст отзыва".ToUpper(AppConfig.FieldCaptionTextUpper));
        eText.SetTextColor(AppColor.FormText);

        // The restaurant block shows only when the external config enables it, and its placeholder
        // texts are set only in that case.
        vTerminal.SetVisible(_configExternal.ReviewTerminalVisible);
        if (vTerminal.IsVisible())
        {
            lblTerminalCaption.SetText("Ресторан".ToUpper(AppConfig.FieldCaptionTextUpper));
            // This placeholder stays on the label until a restaurant is picked, and BtnSendClick
            // sends whatever the label holds.
            lblTerminalName.SetText("Ресторан не выбран");
            lblTerminalDetail.SetText("Нажмите для выбора ресторана");
        }

        btnSend.SetText("Отправить".ToUpper());

        // Overrides the field's initial 1 with the configured default before the stars are first
        // drawn.
        _rate = AppConfig.External.FeedbackRankDefault;
        SetRate();

        // Closes any wait dialog left open; at this point none is normally shown.
        HideBusy();
    }

    //-- PopupWaitDialog
    private void ShowBusy()
    {
        // Each call creates a new dialog and overwrites the reference, so calls must be paired
        // with HideBusy.
        _popupWaitDialog = new PopupWaitDialog(this, "Ожидайте", "", false);
        _popupWaitDialog.Show();
    }

    private void HideBusy()
    {
        _popupWaitDialog?.Hide();
        _popupWaitDialog = null;
    }

    /// <summary>
    /// Tapping empty content hides the keyboard and drops focus from whichever field holds it.
    /// </summary>
    private void SvBase_Click(object? sender, EventArgs e)
    {
        Util.HideKeyboard(this);
        svBaseContent?.FindFocus()?.ClearFocus();
    }

    /// <summary>
    /// Lights stars 1 to _rate and dims the rest; a rating of 0 dims all five.
    /// </summary>
    private void SetRate()
    {
        imgRate1.SetImage(_rate < 1 ? Util.ResourceRateOff : Util.ResourceRateOn);
        imgRate2.SetImage(_rate < 2 ? Util.ResourceRateOff : Util.ResourceRateOn);
        imgRate3.SetImage(_rate < 3 ? Util.ResourceRateOff : Util.ResourceRateOn);
        imgRate4.SetImage(_rate < 4 ? Util.ResourceRateOff : Util.ResourceRateOn);
        imgRate5.SetImage(_rate < 5 ? Util.ResourceRateOff : Util.ResourceRateOn);
    }

    /// <summary>
    /// Tapping the star that equals the current rating lowers it by one; any other star sets the
    /// rating to that star. From 3, tapping star 3 gives 2 and tapping star 5 gives 5. Only star 1
    /// can bring it to 0.
    /// </summary>
    private void ImgRate1_Click(object? sender, EventArgs e)
    {
        _rate = _rate == 1 ? 0 : 1;
        SetRate();
    }

    private void ImgRate2_Click(object? sender, EventArgs e)
    {
        _rate = _rate == 2 ? 1 : 2;
        SetRate();
    }

    private void ImgRate3_Click(object? sender, EventArgs e)
    {
        _rate = _rate == 3 ? 2 : 3;
        SetRate();
    }

    private void ImgRate4_Click(object? sender, EventArgs e)
    {
        _rate = _rate == 4 ? 3 : 4;
        SetRate();
    }

    private void ImgRate5_Click(object? sender, EventArgs e)
    {
        _rate = _rate == 5 ? 4 : 5;
        SetRate();
    }

    /// <summary>
    /// Opens the restaurant list for a result under RequestCodeTerminalListForm, passing a caption,
    /// the self-service flag, an order type of 3 and this form's name as the owner.
    /// </summary>
    private void BtnTerminal_Click()
    {
        var intent = new Intent(this, typeof(TerminalListForm));
        intent.PutExtra("paramCaption", "Где");
        intent.PutExtra("paramCaption", "Где");
        intent.PutExtra("paramIsSelfService", true);
        intent.PutExtra("paramOrderType", 3);
        intent.PutExtra("paramOwnerName", "ReviewForm");

        var options = ActivityOptions.MakeCustomAnimation(this, Resource.Animation.push_left_in, Resource.Animation.push_left_out)?.ToBundle();
        StartActivityForResult(intent, RequestCodeTerminalListForm, options);
    }

    /// <summary>
    /// Adapts the awaited task to the parameterless void handler passed to SetButtonOnClick.
    /// </summary>
    private async void BtnSend_Click() => await BtnSendClick();

    /// <summary>
    /// Checks run in order, text first and then connectivity; each failure shows a toast and
    /// returns before anything is sent or the busy dialog appears.
    /// </summary>
    private async Task BtnSendClick()
    {
        // Text made only of whitespace counts as empty.
        if (string.IsNullOrEmpty(eText?.GetText().Trim()))
        {
            Util.ToastShow("Необходимо ввести текст отзыва", 0, this);
            eText?.SetFocus();
            return;
        }

        // Определим что устройство онлайн
        if (!Util.IsOnline(this))
        {
            Util.ToastShow("Отсутствует подключение", 0, this);
            return;
        }

        // Скроем клавиатуру при нажати на кнопку
        Util.HideKeyboard(this);

        // Builds the body as "[description. ][Ресторан: name\n]text"; with description "D", the
        // restaurant block shown and text "T", the result is "D. Ресторан: <name>\nT".
        var sendText = string.Empty;
        if (_configExternal.ReviewTerminalVisible)
            sendText += "Ресторан: " + lblTerminalName.GetText() + "\n";

        sendText += eText.GetText();
        if (_description.IsNotNull())
            sendText = _description + ". " + sendText;

        // Photos go out as Base64 strings in slot order, and empty slots are skipped.
        var imageList = new List<string>();
        foreach (var img in _imageList)
            if (img is not null)
                imageList.Add(Util.ImageToBase64(img));

        ShowBusy();
        // Any exception from the API call counts as a failed send, and the finally block hides the
        // wait dialog on both paths.
        bool success;
        try
        {
            success = await ApiDeliveryWorker.SendReviewAsync(AppSettings.OwnerPhone, AppSettings.OwnerName, _rate, sendText, imageList);
        }
        catch
        {
            success = false;
        }
        finally
        {
            HideBusy();
        }

        // On failure the form stays open with the text and photos intact, so the user can retry.
        if (!success)
        {
            Util.ToastShow("Не удалось отправить отзыв. Попробуйте повторить позднее", 0, this);
            return;
        }

        Util.ToastShow("Ваш отзыв принят. Спасибо", 0, this);
        CloseForm();
    }

    /// <summary>
    /// Shared by all four tiles; it opens a gallery chooser whose request code is the tile's
    /// identity, so OnActivityResultImage can tell which slot to fill.
    /// </summary>
    private void ImgImage1_Click(object? sender, EventArgs e)
    {
        eText?.ClearFocus();
        svBase?.PostDelayed(() =>
        {
            if (svBase is not null)
                svBase.SmoothScrollBy(0, 1000);
        }, 100);

        // Вызывает фотогалерею для выбора изображения
        var intent = new Intent();
        intent.SetType("image/*");
        intent.SetAction(Intent.ActionGetContent);
        // The identity is set with SetIdentity(1..4) in OnCreate, so the value comes back within
        // the photo range, below RequestCodeTerminalListForm.
        var photoGalleryIndex = Convert.ToInt16((sender as View).GetIdentity());
        StartActivityForResult(Intent.CreateChooser(intent, "Select image"), photoGalleryIndex);
    }

    /// <summary>
    /// Clears the chosen slot and shifts every later slot one place left, so the filled slots stay
    /// packed at the front. With photos in slots 1–3, removing 2 leaves old 1, old 3, empty, empty.
    /// </summary>
    private void BtnImageRemoveX_Click(object? sender, EventArgs e)
    {
        eText?.ClearFocus();
        svBase?.PostDelayed(() =>
        {
            if (svBase is not null)
                svBase.SmoothScrollBy(0, 1000);
        }, 100);

        var index = Convert.ToInt16((sender as RelativeLayout).GetIdentity());
        _imageList[index - 1] = null;
        // The loop starts at the removed slot number, so element i moves to i − 1 from that slot
        // on; the removed bitmap is overwritten by the next one.
        for (short i = index; i < _imageList.Length; i++)
            _imageList[i - 1] = _imageList[i];
        // Clears the last slot, which would otherwise still hold a copy of the bitmap that moved
        // one place left.
        _imageList[_imageList.Length - 1] = null;
        UpdateImage();
    }

    /// <summary>
    /// With isVisible false, this tile, its row and every later tile are hidden. With isLoaded
    /// false, the tile shows the add-photo prompt; with true, it shows the bitmap from slot 0 and
    /// its remove button.
    /// </summary>
    private void Image1UpdateUi(bool isVisible, bool isLoaded)
    {
        if (!isVisible)
        {
            vImage12?.SetHidden(true);
            vImage1?.SetHidden(false);
            Image2UpdateUi(false, false);
            Image3UpdateUi(false, false);
            Image4UpdateUi(false, false);
            return;
        }

        vImage12?.SetVisible(true);
        vImage1?.SetVisible(true);
        if (!isLoaded)
        {
            imgImage1?.ClearImage();
            vImageDesc1?.SetVisible(true);
            btnImageRemove1?.SetHidden(false);
            imgImageRemove1?.SetHidden(false);
        }
        else
        {
            imgImage1?.SetImage(_imageList[0]);
            vImageDesc1?.SetHidden(true);
            btnImageRemove1?.SetVisible(true);
            imgImageRemove1?.SetVisible(true);
        }
    }

    private void Image2UpdateUi(bool isVisible, bool isLoaded)
    {
        if (!isVisible)
        {
            // Row 1–2 stays visible as long as tile 1 is, even when tile 2 is hidden.
            vImage12?.SetVisible(vImage1.IsVisible());
            vImage2?.SetHidden(false);
            Image3UpdateUi(false, false);
            Image4UpdateUi(false, false);
            return;
        }

        vImage12?.SetVisible(true);
        vImage2?.SetVisible(true);
        if (!isLoaded)
        {
            imgImage2?.ClearImage();
            vImageDesc2?.SetVisible(true);
            btnImageRemove2?.SetHidden(false);
            imgImageRemove2?.SetHidden(false);
        }
        else
        {
            imgImage2?.SetImage(_imageList[1]);
            vImageDesc2?.SetHidden(true);
            btnImageRemove2?.SetVisible(true);
            imgImageRemove2?.SetVisible(true);
        }
    }

    /// <summary>
    /// Hiding tile 3 also hides row 3–4 and tile 4, so the second row appears only once two photos
    /// are loaded.
    /// </summary>
    private void Image3UpdateUi(bool isVisible, bool isLoaded)
    {
        if (!isVisible)
        {
            vImage34?.SetHidden(true);
            vImage3?.SetHidden(false);
            Image4UpdateUi(false, false);
            return;
        }

        vImage34?.SetVisible(true);
        vImage3?.SetVisible(true);
        if (!isLoaded)
        {
            imgImage3?.ClearImage();
            vImageDesc3?.SetVisible(true);
            btnImageRemove3?.SetHidden(false);
            imgImageRemove3?.SetHidden(false);
        }
        else
        {
            imgImage3?.SetImage(_imageList[2]);
            vImageDesc3?.SetHidden(true);
            btnImageRemove3?.SetVisible(true);
            imgImageRemove3?.SetVisible(true);
        }
    }

    private void Image4UpdateUi(bool isVisible, bool isLoaded)
    {
        if (!isVisible)
        {
            // Row 3–4 follows tile 3, so a visible third tile keeps the row on screen.
            vImage34?.SetVisible(vImage3.IsVisible());
            vImage4?.SetHidden(false);
            return;
        }

        vImage34?.SetVisible(true);
        vImage4?.SetVisible(true);
        if (!isLoaded)
        {
            imgImage4?.ClearImage();
            vImageDesc4?.SetVisible(true);
            btnImageRemove4?.SetHidden(false);
            imgImageRemove4?.SetHidden(false);
        }
        else
        {
            imgImage4?.SetImage(_imageList[3]);
            vImageDesc4?.SetHidden(true);
            btnImageRemove4?.SetVisible(true);
            imgImageRemove4?.SetVisible(true);
        }
    }

    /// <summary>
    /// Shows every filled slot as loaded, then one empty add-photo tile after the last filled slot,
    /// and hides the rest. With two photos: tiles 1–2 are loaded, tile 3 is empty and tile 4 is
    /// hidden. With four photos there is no empty tile. Each Image*UpdateUi call is made before the
    /// next so that row visibility settles in order.
    /// </summary>
    private void UpdateImage()
    {
        // Stopping at the first empty slot is correct only because removals keep the filled slots
        // packed at the front.
        if (_imageList[0] is null)
        {
            Image1UpdateUi(true, false);
            Image2UpdateUi(false, false);
            Image3UpdateUi(false, false);
            Image4UpdateUi(false, false);
            return;
        }

        Image1UpdateUi(true, true);
        if (_imageList[1] is null)
        {
            Image2UpdateUi(true, false);
            Image3UpdateUi(false, false);
            Image4UpdateUi(false, false);
            return;
        }

        Image2UpdateUi(true, true);
        if (_imageList[2] is null)
        {
            Image3UpdateUi(true, false);
            Image4UpdateUi(false, false);
            return;
        }

        Image3UpdateUi(true, true);
        if (_imageList[3] is null)
        {
            Image4UpdateUi(true, false);
            return;
        }

        Image4UpdateUi(true, true);
    }

    /// <summary>
    /// Shows the restaurant's address on the label, or its name when the address is missing, and
    /// switches the label from placeholder styling to the form text colour.
    /// </summary>
    private void UpdateTerminal(DeliveryTerminal term)
    {
        lblTerminalName.SetText(term.Address.IsNull() ? term.Name ?? term.Name ?? string.Empty : term.Address);
        lblTerminalName.SetTextColor(AppColor.FormText);
    }
}
