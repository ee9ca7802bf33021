/*
 * Runs the Android screen where a customer reviews one order, with a 0–5 star rating, a positive
 * or negative mark on each survey question, a free-text comment and up to four photos. OnCreate
 * binds the views, reads the order id, order number and any saved opinion JSON from the intent,
 * and wires the handlers. It then awaits OnCreateViewAsync, which restores the saved state, loads
 * the question list from the API and builds one survey block per question through LoadReviewList
 * and AddReview. The handlers share three pieces of state: _rate, the Positive/Negative flags on
 * _reviewList items, and the _imageList photo slots, which DeleteImage and UpdateImage keep packed
 * from slot 0. SendReviewAsync turns that state into a ReviewOrderOpinion. It stores the opinion
 * in the local order history, sends it, marks it as sent and closes the screen with Result.Ok.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Dialogs.PopupWait;
using System.Threading.Tasks;
using System.Linq;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    /// <summary>
    /// Locked to portrait. The photo tile heights in OnCreate are computed from the screen width.
    /// </summary>
    [Activity(Label = "Отзыв", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ReviewOrderForm : Activity
    {
        /// <summary>
        /// Bounds used in OnActivityResult to choose the width passed to Util.ResizeImage. A picked
        /// image within both bounds keeps its own width.
        /// </summary>
        private const int ImageMaxWidth = 720;
        private const int ImageMaxHeight = 720;
        private EditText eComment;
        private Button btnSend;
        private ImageButton btnClose;
        private TextView lblTitle;
        private TextView lblRate;
        /// <summary>
        /// The numeric values matter. GetImageView uses (int)markType as the child index inside a
        /// question's answer row, so Positive (0) must stay the first column and Negative (1) the
        /// second, matching the order in which AddReview adds ll21 and ll22.
        /// </summary>
        private enum ImageKind { Positive, Negative }
        private ImageView imgRate1, imgRate2, imgRate3, imgRate4, imgRate5;
        private LinearLayout vSurveyList;
        private RelativeLayout vBusy;
        private ImageView pbBusy;
        private ScrollView svBase;
        
        /* Photo loading */
        private LinearLayout vImage12, vImage34;
        private LinearLayout vImageDesc1, vImageDesc2, vImageDesc3, vImageDesc4;
        private TextView lblImageCaption;
        private RelativeLayout vImage1, vImage2, vImage3, vImage4;
        private ImageView imgImage1, imgImage2, imgImage3, imgImage4;
        private ImageView imgImageRemove1, imgImageRemove2, imgImageRemove3, imgImageRemove4;
        private RelativeLayout btnImageRemove1, btnImageRemove2, btnImageRemove3, btnImageRemove4;
        private TextView lblImageDesc1, lblImageDesc2, lblImageDesc3, lblImageDesc4;
        /// <summary>
        /// Photo slots 0–3 map to tiles 1–4. A tile's identity minus one gives its slot. Slots are
        /// kept packed: DeleteImage shifts later photos left, and UpdateImage treats the first null
        /// slot as the end of the list.
        /// </summary>
        private readonly Bitmap[] _imageList = new Bitmap[4];

        /// <summary>
        /// The comment focus handler scrolls so that this view's top edge is at the top of the
        /// scroll view.
        /// </summary>
        private View vRate;

        /// <summary>
        /// Set to Guid.Empty when the intent extra is missing or is not a valid GUID. That case
        /// closes the form.
        /// </summary>
        private Guid _orderId;
        private string _orderNumber;
        /// <summary>
        /// Questions returned by the API. The flags on each item are changed directly by the emoji
        /// click handlers. An item's position in this list is the Tag stored on its answer row and
        /// images.
        /// </summary>
        private List<ReviewQuestionItem> _reviewList;
        /// <summary>
        /// Number of active stars, from 0 to 5. It comes from the saved opinion or the configured
        /// default, and the star taps change it.
        /// </summary>
        private int _rate;
        /// <summary>
        /// Opinion passed in by the caller as JSON, or null. When its IsSend is true, the send
        /// button only closes the form.
        /// </summary>
        private ReviewOrderOpinion _opinionSave;
        private PopupWaitDialog _popupWaitDialog;

        /// <summary>
        /// Setup is synchronous up to the final await. The question list is loaded after the views
        /// and handlers are in place, so taps during loading already reach working handlers.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Bails out before SetContentView when there is no window, because the status and
            // navigation bar setup below needs Window.
            if (Window == null) { return; }
            SetContentView(Resource.Layout.activity_review_order_form);
            // Light status bar icons become dark, so they stay readable on a light configured
            // background.
            if (AppColor.StatusBarBG.IsLight())
            {
                var flags = Window.DecorView.SystemUiVisibility;
                flags |= StatusBarVisibility.LightStatusBar;
                Window.DecorView.SystemUiVisibility = flags;
            }
            // The light navigation bar flag is only applied from API level 27, and only when the
            // bottom panel colour is light.
            if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListItemBottomPanelBG.IsLight())
            {
                var flags = Window.DecorView.SystemUiVisibility;
                flags |= StatusBarVisibility.LightNavigationBar;
                Window.DecorView.SystemUiVisibility = flags;
            }
            this.SetStatusBarColor(AppColor.StatusBarBG);
            Window.SetNavigationBarColor(AppColor.ListItemBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();
            Util.UtilContext = this;
            svBase = FindViewById<ScrollView>(Resource.Id.svBase);
            btnClose = FindViewById<ImageButton>(Resource.Id.btnClose);
            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
            vSurveyList = FindViewById<LinearLayout>(Resource.Id.vSurveyList);
            vBusy = FindViewById<RelativeLayout>(Resource.Id.vBusy);
            pbBusy = FindViewById<ImageView>(Resource.Id.pbBusy);
            eComment = FindViewById<EditText>(Resource.Id.eComment);
            vRate = FindViewById<View>(Resource.Id.vRate);
            lblRate = FindViewById<TextView>(Resource.Id.lblRate);
            imgRate1 = FindViewById<ImageView>(Resource.Id.imgRate1);
            imgRate2 = FindViewById<ImageView>(Resource.Id.imgRate2);
            imgRate3 = FindViewById<ImageView>(Resource.Id.imgRate3);
            imgRate4 = FindViewById<ImageView>(Resource.Id.imgRate4);
            imgRate5 = FindViewById<ImageView>(Resource.Id.imgRate5);
            btnSend = FindViewById<Button>(Resource.Id.btnSend);
            var svBaseContent = FindViewById<LinearLayout>(Resource.Id.svBaseContent);

            /* Photo loading */
            lblImageCaption = FindViewById<TextView>(Resource.Id.lblImageCaption);
            vImage12 = FindViewById<LinearLayout>(Resource.Id.vImage12);
            vImage1 = FindViewById<RelativeLayout>(Resource.Id.vImage1);
            imgImage1 = FindViewById<ImageView>(Resource.Id.imgImage1);
            // The imgPhoto views are kept as locals because they are only tinted here and never
            // changed later.
            ImageView imgPhoto1 = FindViewById<ImageView>(Resource.Id.imgPhoto1);
            imgImageRemove1 = FindViewById<ImageView>(Resource.Id.imgImageRemove1);
            btnImageRemove1 = FindViewById<RelativeLayout>(Resource.Id.btnImageRemove1);
            vImageDesc1 = FindViewById<LinearLayout>(Resource.Id.vImageDesc1);
            lblImageDesc1 = FindViewById<TextView>(Resource.Id.lblImageDesc1);
            vImage2 = FindViewById<RelativeLayout>(Resource.Id.vImage2);
            ImageView imgPhoto2 = FindViewById<ImageView>(Resource.Id.imgPhoto2);
            imgImage2 = FindViewById<ImageView>(Resource.Id.imgImage2);
            imgImageRemove2 = FindViewById<ImageView>(Resource.Id.imgImageRemove2);
            btnImageRemove2 = FindViewById<RelativeLayout>(Resource.Id.btnImageRemove2);
            vImageDesc2 = FindViewById<LinearLayout>(Resource.Id.vImageDesc2);
            lblImageDesc2 = FindViewById<TextView>(Resource.Id.lblImageDesc2);
            vImage34 = FindViewById<LinearLayout>(Resource.Id.vImage34);
            vImage3 = FindViewById<RelativeLayout>(Resource.Id.vImage3);
            ImageView imgPhoto3 = FindViewById<ImageView>(Resource.Id.imgPhoto3);
            imgImage3 = FindViewById<ImageView>(Resource.Id.imgImage3);
            imgImageRemove3 = FindViewById<ImageView>(Resource.Id.imgImageRemove3);
            btnImageRemove3 = FindViewById<RelativeLayout>(Resource.Id.btnImageRemove3);
            vImageDesc3 = FindViewById<LinearLayout>(Resource.Id.vImageDesc3);
            lblImageDesc3 = FindViewById<TextView>(Resource.Id.lblImageDesc3);
            vImage4 = FindViewById<RelativeLayout>(Resource.Id.vImage4);
            imgImage4 = FindViewById<ImageView>(Resource.Id.imgImage4);
            ImageView imgPhoto4 = FindViewById<ImageView>(Resource.Id.imgPhoto4);
            imgImageRemove4 = FindViewById<ImageView>(Resource.Id.imgImageRemove4);
            btnImageRemove4 = FindViewById<RelativeLayout>(Resource.Id.btnImageRemove4);
            vImageDesc4 = FindViewById<LinearLayout>(Resource.Id.vImageDesc4);
            lblImageDesc4 = FindViewById<TextView>(Resource.Id.lblImageDesc4);
            
            // Tapping empty content closes the keyboard and drops focus from the comment field.
            svBaseContent.Click += (_, _) =>
            {
                Util.HideKeyboard(this);
                svBaseContent.FindFocus()?.ClearFocus();
            };
            // The Guid constructor throws on a null or malformed string. The catch turns both
            // cases into Guid.Empty.
            try { _orderId = new Guid(Intent.GetStringExtra("paramOrderId")); } catch { _orderId = Guid.Empty; }
            // CloseForm only asks the activity to finish. Execution still continues through the
            // rest of OnCreate and into OnCreateViewAsync.
            if (_orderId == Guid.Empty) { CloseForm(false); }
            _orderNumber = Intent.GetStringExtra("paramOrderNumber");
            // A missing or unparsable opinion extra leaves _opinionSave null, which the rest of
            // the form treats as a fresh review.
            try { _opinionSave = Newtonsoft.Json.JsonConvert.DeserializeObject<ReviewOrderOpinion>(Intent.GetStringExtra("paramOpinion")); } catch { _opinionSave = null; }
            // Tapping the star that equals the current rating lowers the rating by one, and any
            // other star sets the rating to its own number. For example, at rating 3, tapping star
            // 3 gives 2 and tapping star 5 gives 5. Star 1 toggles between 0 and 1, which is the
            // only way to reach 0.
            imgRate1.SetScaleOnClick(delegate(object sender, EventArgs e) { _rate = _rate == 1 ? 0 : 1; SetRate(); });
            imgRate2.SetScaleOnClick(delegate (object sender, EventArgs e) { _rate = _rate == 2 ? 1 : 2; SetRate(); });
            imgRate3.SetScaleOnClick(delegate (object sender, EventArgs e) { _rate = _rate == 3 ? 2 : 3; SetRate(); });
            imgRate4.SetScaleOnClick(delegate (object sender, EventArgs e) { _rate = _rate == 4 ? 3 : 4; SetRate(); });
            imgRate5.SetScaleOnClick(delegate (object sender, EventArgs e) { _rate = _rate == 5 ? 4 : 5; SetRate(); });
            btnClose.Click += delegate { CloseForm(false); };
            // The returned task is discarded. SendReviewAsync reports its outcome itself, through
            // toasts and by closing the form.
            btnSend.SetButtonOnClick(delegate () { _ = SendReviewAsync(); });

            vSurveyList.RequestFocus();
            eComment.FocusChange += (_, e) =>
            {
                if (e.HasFocus)
                {
                    // The 400 ms delay gives the layout time to change after focus arrives before
                    // scrolling. The comment area is brought into view from the top of the rating
                    // block.
                    svBase.PostDelayed(() => { svBase.SmoothScrollTo(0, vRate.Top); }, 400);
                }
            };
            eComment.SetHint("Комментарий…");

            float density = ApplicationContext.Resources.DisplayMetrics.Density;
            // Two tiles share each row, so the usable width (screen width minus 60 dp) is halved
            // and then scaled by 3/4 to give a 4:3 tile. Example: 1080 px wide at density 3 gives
            // (1080 − 180) / 2 = 450, and 450 / 4 * 3 = 337.5, so the height is 337 px.
            float height = (ApplicationContext.Resources.DisplayMetrics.WidthPixels - 60 * density) / 2 / 4 * 3;
            // A 10 dp margin on each side of a tile.
            int margin = (int)(10 * density);
                            
            vImage1.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, (int)height)
            {
                Weight = 1,
                LeftMargin = margin,
                RightMargin = margin,
                TopMargin = margin,
                BottomMargin = margin
            };
            vImage1.RequestLayout();
            // All four tiles share one LayoutParams instance, so they always have the same size
            // and margins.
            vImage2.LayoutParameters = vImage1.LayoutParameters;
            vImage2.RequestLayout();
            vImage3.LayoutParameters = vImage1.LayoutParameters;
            vImage3.RequestLayout();
            vImage4.LayoutParameters = vImage1.LayoutParameters;
            vImage4.RequestLayout();

            // Identities 1–4 become the request codes in OpenImage, which OnActivityResult maps
            // back to slots 0–3. A loaded tile stays clickable, so picking again replaces that
            // photo.
            imgImage1.SetIdentity(1);
            imgImage1.SetScaleOnClick(vImage1, OpenImage);
            imgImage2.SetIdentity(2);
            imgImage2.SetScaleOnClick(vImage2, OpenImage);
            imgImage3.SetIdentity(3);
            imgImage3.SetScaleOnClick(vImage3, OpenImage);
            imgImage4.SetIdentity(4);
            imgImage4.SetScaleOnClick(vImage4, OpenImage);
            
            imgPhoto1.SetColor(AppColor.FormText);
            imgPhoto2.SetColor(AppColor.FormText);
            imgPhoto3.SetColor(AppColor.FormText);
            imgPhoto4.SetColor(AppColor.FormText);

            // Gives each tile an 8 dp rounded outline.
            vImage1.OutlineProvider = new RoundedOutlineProvider(8 * Resources.DisplayMetrics.Density);
            vImage2.OutlineProvider = new RoundedOutlineProvider(8 * Resources.DisplayMetrics.Density);
            vImage3.OutlineProvider = new RoundedOutlineProvider(8 * Resources.DisplayMetrics.Density);
            vImage4.OutlineProvider = new RoundedOutlineProvider(8 * Resources.DisplayMetrics.Density);

            // The remove buttons use the same identities 1–4. DeleteImage reads them to know which
            // slot to clear.
            btnImageRemove1.SetIdentity(1);
            btnImageRemove1.SetScaleOnClick(DeleteImage);
            btnImageRemove2.SetIdentity(2);
            btnImageRemove2.SetScaleOnClick(DeleteImage);
            btnImageRemove3.SetIdentity(3);
            btnImageRemove3.SetScaleOnClick(DeleteImage);
            btnImageRemove4.SetIdentity(4);
            btnImageRemove4.SetScaleOnClick(DeleteImage);
            // The remove icon is tinted only when the configured colour is not transparent.
            // Otherwise the drawable keeps its own colours.
            if (!AppColor.BackButtonProductText.IsTransparent()) { imgImageRemove1.SetColor(AppColor.BackButtonProductText); }
            if (!AppColor.BackButtonProductText.IsTransparent()) { imgImageRemove2.SetColor(AppColor.BackButtonProductText); }
            if (!AppColor.BackButtonProductText.IsTransparent()) { imgImageRemove3.SetColor(AppColor.BackButtonProductText); }
            if (!AppColor.BackButtonProductText.IsTransparent()) { imgImageRemove4.SetColor(AppColor.BackButtonProductText); }
            await OnCreateViewAsync();
        }

        /// <summary>
        /// Handles the image picker started by OpenImage. requestCode is the tapped tile's identity
        /// (1–4), and any Ok result with data is stored in slot requestCode − 1.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok && data != null)
            {
                Android.Net.Uri selectedImage = data.Data;
                // Loads the full picked image before it is scaled down.
                Bitmap image = MediaStore.Images.Media.GetBitmap(ContentResolver, selectedImage);
                if (image == null) { return; }
                // Only a width is passed to ResizeImage. A landscape image over the bounds gets
                // 720. A portrait or square image over the bounds gets 720 / (height / width).
                // Example: 3000×4000 gives 720 / 1.333 = 540, and 540 is the width that yields
                // height 720 at that aspect ratio.
                float width = image.Width, height = image.Height;
                if (width > ImageMaxWidth || height > ImageMaxHeight)
                {
                    if (width > height)
                    {
                        width = ImageMaxWidth;
                    }
                    else
                    {
                        width = ImageMaxWidth / (height / width);
                    }
                }
                // Writes the slot directly. The picker can only be opened from a visible tile, and
                // visible tiles are the loaded ones plus at most one empty tile right after them,
                // so the slots stay packed.
                _imageList[requestCode - 1] = Util.ResizeImage(image, (int)width);
                UpdateImage();
                // Scrolls well down after a short delay so the updated photo area is in view.
                svBase.PostDelayed(() => { svBase.SmoothScrollBy(0, 1000); }, 100);
            }
        }

        /// <summary>
        /// Puts tile 1 into one of three states. Hidden also hides tiles 2–4. Empty shows the "add
        /// photo" caption and no remove button. Loaded shows _imageList[0] with its remove button.
        /// </summary>
        private void Image1UpdateUi(bool isVisible, bool isLoaded)
        {
            if (!isVisible)
            {
                vImage12.SetHidden(true);
                vImage1.SetHidden(false);
                // Hiding tile 1 also hides the later tiles, so a later photo can never show
                // without the ones before it.
                Image2UpdateUi(false, false);
                Image3UpdateUi(false, false);
                Image4UpdateUi(false, false);
                return;
            }
            vImage12.SetVisible(true, true);
            vImage1.SetVisible(true, true);
            if (!isLoaded)
            {
                imgImage1.SetImageBitmap(null);
                vImageDesc1.SetVisible(true, true);
                btnImageRemove1.SetHidden(true);
                imgImageRemove1.SetHidden(true);
            }
            else
            {
                imgImage1.SetImageBitmap(_imageList[0]);
                vImageDesc1.SetHidden(true);
                btnImageRemove1.SetVisible(true, true);
                imgImageRemove1.SetVisible(true, true);
            }
        }

        /// <summary>
        /// Tile 2 handler. When tile 2 is hidden, the first row stays visible only if tile 1 is
        /// still visible, because both tiles share that row.
        /// </summary>
        private void Image2UpdateUi(bool isVisible, bool isLoaded)
        {
            if (!isVisible)
            {
                vImage12.SetVisible(vImage1.IsVisible(), true);
                vImage2.SetHidden(false);
                Image3UpdateUi(false, false);
                Image4UpdateUi(false, false);
                return;
            }
            vImage12.SetVisible(true, true);
            vImage2.SetVisible(true, true);
            if (!isLoaded)
            {
                imgImage2.SetImageBitmap(null);
                vImageDesc2.SetVisible(true, true);
                btnImageRemove2.SetHidden(true);
                imgImageRemove2.SetHidden(true);
            }
            else
            {
                imgImage2.SetImageBitmap(_imageList[1]);
                vImageDesc2.SetHidden(true);
                btnImageRemove2.SetVisible(true, true);
                imgImageRemove2.SetVisible(true, true);
            }
        }
        
        /// <summary>
        /// Tile 3 opens the second row. Hiding it hides that row and also tile 4.
        /// </summary>
        private void Image3UpdateUi(bool isVisible, bool isLoaded)
        {
            if (!isVisible)
            {
                vImage34.SetHidden(true);
                vImage3.SetHidden(false);
                Image4UpdateUi(false, false);
                return;
            }
            vImage34.SetVisible(true, true);
            vImage3.SetVisible(true, true);
            if (!isLoaded)
            {
                imgImage3.SetImageBitmap(null);
                vImageDesc3.SetVisible(true, true);
                btnImageRemove3.SetHidden(true);
                imgImageRemove3.SetHidden(true);
            }
            else
            {
                imgImage3.SetImageBitmap(_imageList[2]);
                vImageDesc3.SetHidden(true);
                btnImageRemove3.SetVisible(true, true);
                imgImageRemove3.SetVisible(true, true);
            }
        }
        
        /// <summary>
        /// Last tile, so hiding it cascades no further. Its row stays visible only while tile 3 is
        /// visible.
        /// </summary>
        private void Image4UpdateUi(bool isVisible, bool isLoaded)
        {
            if (!isVisible)
            {
                vImage34.SetVisible(vImage3.IsVisible(), true);
                vImage4.SetHidden(false);
                return;
            }
            vImage34.SetVisible(true, true);
            vImage4.SetVisible(true, true);
            if (!isLoaded)
            {
                imgImage4.SetImageBitmap(null);
                vImageDesc4.SetVisible(true, true);
                btnImageRemove4.SetHidden(true);
                imgImageRemove4.SetHidden(true);
            }
            else
            {
                imgImage4.SetImageBitmap(_imageList[3]);
                vImageDesc4.SetHidden(true);
                btnImageRemove4.SetVisible(true, true);
                imgImageRemove4.SetVisible(true, true);
            }
        }

        /// <summary>
        /// Reports Ok or Canceled to the calling activity, then finishes with a slide-out animation
        /// to the right and no enter animation.
        /// </summary>
        private void CloseForm(bool result)
        {
            if (result) { SetResult(Result.Ok); } else { SetResult(Result.Canceled); }
            Finish();
            OverridePendingTransition(0, Resource.Animation.pull_to_right);
        }
        /// <summary>
        /// Stars 1 to _rate show as active and the rest as inactive. Example: _rate 3 gives three
        /// active stars and two inactive ones, and _rate 0 leaves all five inactive.
        /// </summary>
        private void SetRate()
        {
            imgRate1.SetImageResource(_rate < 1 ? Resource.Drawable.star_inactive : Resource.Drawable.star_active);
            imgRate2.SetImageResource(_rate < 2 ? Resource.Drawable.star_inactive : Resource.Drawable.star_active);
            imgRate3.SetImageResource(_rate < 3 ? Resource.Drawable.star_inactive : Resource.Drawable.star_active);
            imgRate4.SetImageResource(_rate < 4 ? Resource.Drawable.star_inactive : Resource.Drawable.star_active);
            imgRate5.SetImageResource(_rate < 5 ? Resource.Drawable.star_inactive : Resource.Drawable.star_active);
        }

        /// <summary>
        /// Appends the views for one question to vSurveyList. A category header is added when the
        /// question's Type differs from the previous item's, so consecutive items of one type share
        /// a header. Then come the question text and an answer row holding the positive and
        /// negative emoji.
        /// </summary>
        private void AddReview(int index)
        {
            float density = Resources.DisplayMetrics.Density;
            // The index == 0 test short-circuits, so _reviewList[index − 1] is never read for the
            // first item.
            if (index == 0 || _reviewList[index - 1].Type != _reviewList[index].Type)
            {
                ImageView iv = new ImageView(this);
                int width = (int)(24 * density);
                iv.LayoutParameters = new ViewGroup.LayoutParams(width, width);
                iv.SetPadding(5, 5, 5, 5);
                TextView tv = new TextView(this);
                tv.SetPadding(5, 0, 0, 0);
                tv.Alpha = 0.7f;
                Util.SetTextFontBold(AppConfig.FontSizeButtonListCell, tv);
                Util.SetTextColor(AppColor.FormText, tv);
                // Known Type strings map to their own icon and caption. Any other value, including
                // null, falls back to the general-impressions header.
                switch (_reviewList[index].Type)
                {
                    case "Courier":
                        iv.SetImage(Resource.Drawable.ico_review_courier);
                        tv.Text = "Скорость".ToUpper();
                        break;
                    case "DeliveryOperator":
                        iv.SetImage(Resource.Drawable.ico_review_operator);
                        tv.Text = "Колл-центр".ToUpper();
                        break;
                    case "DeliveryFood":
                        iv.SetImage(Resource.Drawable.ico_review_food);
                        tv.Text = "Качество еды".ToUpper();
                        break;
                    default:
                        iv.SetImage(Resource.Drawable.ico_review_app);
                        tv.Text = "Общие впечатления".ToUpper();
                        break;
                }
                LinearLayout ll = new LinearLayout(this);
                ll.Orientation = Orientation.Horizontal;
                ll.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                ll.SetGravity(GravityFlags.CenterVertical);
                ll.AddView(iv);
                ll.AddView(tv);
                vSurveyList.AddView(ll);
            }
            TextView tvQ = new TextView(this) { Text = _reviewList[index].Question, Alpha = 0.6f };
            tvQ.SetPadding(5, 5, 0, 0);
            Util.SetTextFont(AppConfig.FontSizeSmall, tvQ);
            Util.SetTextColor(AppColor.FormText, tvQ);
            vSurveyList.AddView(tvQ);
            LinearLayout ll2 = new LinearLayout(this);
            ll2.SetPadding(0, 5, 0, 15);
            ll2.Orientation = Orientation.Horizontal;
            ll2.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // The Tag marks this row as the answer row for the question at this index. Header rows
            // and question texts carry no such tag, which is how GetImageView tells them apart.
            ll2.Tag = index;
            // Both halves share one weight-1 LayoutParams, so the two emoji columns split the row
            // width equally.
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) { Weight = 1 };
            LinearLayout ll21 = new LinearLayout(this);
            ll21.Orientation = Orientation.Horizontal;
            ll21.SetGravity(GravityFlags.CenterHorizontal);
            ll21.LayoutParameters = layoutParams;
            ll21.RequestLayout();
            LinearLayout ll22 = new LinearLayout(this);
            ll22.Orientation = Orientation.Horizontal;
            ll22.SetGravity(GravityFlags.CenterHorizontal);
            ll22.LayoutParameters = layoutParams;
            ll22.RequestLayout();
            // Each emoji is a 42 dp square.
            int iv2InnerWidth = (int)(42 * density);
            ImageView iv21 = new ImageView(this) { LayoutParameters = new ViewGroup.LayoutParams(iv2InnerWidth, iv2InnerWidth) };
            if (_reviewList[index].Positive) iv21.SetImage(Resource.Drawable.emoji_active);
            else iv21.SetImage(Resource.Drawable.emoji_inactive);
            // Removing before adding keeps a single subscription even if this code runs on a view
            // that was already wired.
            iv21.Click -= ImgPositiveClick; iv21.Click += ImgPositiveClick;
            // The click handlers read this index to find the question in _reviewList.
            iv21.Tag = index;
            ImageView iv22 = new ImageView(this) { LayoutParameters = new ViewGroup.LayoutParams(iv2InnerWidth, iv2InnerWidth) };
            if (_reviewList[index].Negative) iv22.SetImage(Resource.Drawable.emoji_active2);
            else iv22.SetImage(Resource.Drawable.emoji_inactive2);
            iv22.Click -= ImgNegativeClick; iv22.Click += ImgNegativeClick;
            iv22.Tag = index;
            ll21.AddView(iv21);
            ll22.AddView(iv22);
            ll2.AddView(ll21);
            ll2.AddView(ll22);
            vSurveyList.AddView(ll2);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060", Justification = "Parameter 'e' not used")]
        private void ImgPositiveClick(object sender, EventArgs e)
        {
            ImageView imageView = (ImageView)sender;
            // The index comes from the Tag set in AddReview.
            short index = Convert.ToInt16(imageView.Tag);
            if (!_reviewList[index].Positive)
            {
                _reviewList[index].Positive = true;
                imageView.SetImage(Resource.Drawable.emoji_active);
                ImageView imageViewClear = GetImageView(index, ImageKind.Negative);
                // The negative flag is cleared only when its image is found, so the flag and the
                // shown image always change together.
                if (imageViewClear != null)
                {
                    _reviewList[index].Negative = false;
                    imageViewClear.SetImage(Resource.Drawable.emoji_inactive2);
                }
            }
            else
            {
                _reviewList[index].Positive = false;
                imageView.SetImage(Resource.Drawable.emoji_inactive);
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060", Justification = "Parameter 'e' not used")]
        private void ImgNegativeClick(object sender, EventArgs e)
        {
            ImageView imageView = (ImageView)sender;
            short index = Convert.ToInt16(imageView.Tag);
            if (!_reviewList[index].Negative)
            {
                _reviewList[index].Negative = true;
                imageView.SetImage(Resource.Drawable.emoji_active2);
                ImageView imageViewClear = GetImageView(index, ImageKind.Positive);
                if (imageViewClear != null)
                {
                    _reviewList[index].Positive = false;
                    imageViewClear.SetImage(Resource.Drawable.emoji_inactive);
                }
            }
            else
            {
                _reviewList[index].Negative = false;
                imageView.SetImage(Resource.Drawable.emoji_inactive2);
            }
        }

        /// <summary>
        /// Scans vSurveyList for the answer row whose Tag equals index and which has the exact
        /// shape AddReview builds: two LinearLayouts holding one ImageView each. It returns the
        /// ImageView in column (int)markType, or null when no row matches.
        /// </summary>
        private ImageView GetImageView(int index, ImageKind markType)
        {
            for (int i = 0; i < vSurveyList.ChildCount; i++)
            {
                if (vSurveyList.GetChildAt(i) is LinearLayout && 
                    vSurveyList.GetChildAt(i).Tag != null &&
                    Convert.ToInt16(vSurveyList.GetChildAt(i).Tag) == index && 
                    (vSurveyList.GetChildAt(i) as LinearLayout).ChildCount == 2 && 
                    (vSurveyList.GetChildAt(i) as LinearLayout).GetChildAt(0) is LinearLayout && 
                    (vSurveyList.GetChildAt(i) as LinearLayout).GetChildAt(1) is LinearLayout && 
                    ((vSurveyList.GetChildAt(i) as LinearLayout).GetChildAt(0) as LinearLayout).ChildCount == 1 && 
                    ((vSurveyList.GetChildAt(i) as LinearLayout).GetChildAt(1) as LinearLayout).ChildCount == 1 && 
                    ((vSurveyList.GetChildAt(i) as LinearLayout).GetChildAt(0) as LinearLayout).GetChildAt(0) is ImageView && 
                    ((vSurveyList.GetChildAt(i) as LinearLayout).GetChildAt(1) as LinearLayout).GetChildAt(0) is ImageView)
                {
                    // Column 0 is the positive emoji and column 1 the negative emoji, following
                    // the ImageKind values.
                    return ((vSurveyList.GetChildAt(i) as LinearLayout).GetChildAt((int)markType) as LinearLayout).GetChildAt(0) as ImageView;
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the system chooser for any image type. The tapped tile's identity (1–4) is the
        /// request code, and OnActivityResult uses it to choose the slot.
        /// </summary>
        private void OpenImage(object sender, EventArgs e)
        {
            // Drops focus from the comment field and scrolls down before the picker opens.
            eComment.ClearFocus();
            svBase.PostDelayed(() => { svBase.SmoothScrollBy(0, 1000); }, 100);
            Intent intent = new Intent();
            intent.SetType("image/*");
            intent.SetAction(Intent.ActionGetContent);
            StartActivityForResult(Intent.CreateChooser(intent, "Select image"), Convert.ToInt16((sender as ImageView).GetIdentity()));
        }
        
        /// <summary>
        /// Removes the photo of the tapped tile and shifts later photos left, so the slots stay
        /// packed. Example: [A, B, C, D] with tile 2 removed becomes [A, C, D, null]. Removing tile
        /// 4 skips the loop and only clears slot 3.
        /// </summary>
        private void DeleteImage(object sender, EventArgs e)
        {
            eComment.ClearFocus();
            svBase.PostDelayed(() => { svBase.SmoothScrollBy(0, 1000); }, 100);
            short imageIndex = Convert.ToInt16(((RelativeLayout)sender).GetIdentity());
            _imageList[imageIndex - 1] = null;
            for (short i = imageIndex; i < 4; i++)
            {
                _imageList[i - 1] = _imageList[i];
            }
            _imageList[3] = null;
            UpdateImage();
        }
        
        /// <summary>
        /// Applies fonts and captions, then restores the comment, rating and photos from the saved
        /// opinion. It loads the question list behind a busy overlay and then builds the survey.
        /// </summary>
        private async Task OnCreateViewAsync()
        {
            Util.SetTextFont(AppConfig.FontSizeFormTitle, lblTitle);
            Util.SetTextFont(AppConfig.FontSizeMedium, eComment);
            Util.SetTextFont(AppConfig.FontSizeSmall, btnSend);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblRate);
            Util.SetTextFont(AppConfig.FontSizeSmall, lblImageCaption);
            Util.SetTextFont(AppConfig.FontSizeListItemMod, lblImageDesc1, lblImageDesc2, lblImageDesc3, lblImageDesc4);
            lblTitle.SetText("Оставить отзыв".ToUpper(AppConfig.CaptionTextUpper));
            lblRate.SetText("Общая оценка");
            lblImageCaption.SetText("Фото");
            lblImageDesc1.SetText("Добавить фото");
            lblImageDesc2.SetText("Добавить фото");
            lblImageDesc3.SetText("Добавить фото");
            lblImageDesc4.SetText("Добавить фото");
            // ?? binds tighter than ?:, so the condition reads (IsSend ?? false). An already-sent
            // opinion gets "Close" and everything else gets "Send".
            btnSend.SetText(_opinionSave?.IsSend ?? false ? "Закрыть".ToUpper() : "Отправить".ToUpper());
            if (_opinionSave != null && _opinionSave.Comment.IsNotNull())
            {
                eComment.Text = _opinionSave.Comment;
            }
            // A saved opinion's rating wins, even when it is 0. Otherwise the configured default
            // rating is used.
            if (_opinionSave != null)
            {
                _rate = _opinionSave.Rate;
            }
            else
            {
                _rate = AppConfig.External.FeedbackRankDefault;
            }
            SetRate();
            // Saved photos are decoded into consecutive slots. An image that fails to decode is
            // skipped without leaving a gap.
            if (_opinionSave?.Image64List?.Any() == true)
            {
                int imageListIndex = 0;
                foreach (string image64 in _opinionSave.Image64List)
                {
                    Bitmap image = Util.Base64ToImage(image64); if (image == null) { continue; }
                    _imageList[imageListIndex] = image;
                    imageListIndex++;
                }
            }
            UpdateImage();
            vBusy.SetVisible(true, true); pbBusy.StartProgressBar();
            // The finally block removes the busy overlay even when the request throws. In that
            // case the exception propagates and LoadReviewList is not reached.
            try { _reviewList = await ApiDeliveryWorker.GetReviewQuestionListAsync(); } finally { pbBusy.StopProgressBar(); vBusy.SetHidden(true); }
            LoadReviewList();
        }

        /// <summary>
        /// Shows all loaded tiles plus exactly one empty "add photo" tile after them, unless all
        /// four slots are full. Example: two photos give tiles 1 and 2 loaded, tile 3 empty and
        /// tile 4 hidden.
        /// </summary>
        private void UpdateImage()
        {
            if (_imageList[0] == null)
            {
                Image1UpdateUi(true, false);
                Image2UpdateUi(false, false);
                Image3UpdateUi(false, false);
                Image4UpdateUi(false, false);
            }
            else
            {
                Image1UpdateUi(true, true);
                if (_imageList[1] == null)
                {
                    Image2UpdateUi(true, false);
                    Image3UpdateUi(false, false);
                    Image4UpdateUi(false, false);
                }
                else
                {
                    Image2UpdateUi(true, true);
                    if (_imageList[2] == null)
                    {
                        Image3UpdateUi(true, false);
                        Image4UpdateUi(false, false);
                    }
                    else
                    {
                        Image3UpdateUi(true, true);
                        if (_imageList[3] == null)
                        {
                            Image4UpdateUi(true, false);
                        }
                        else
                        {
                            Image4UpdateUi(true, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The survey block is shown only when at least one question was loaded. Then each
        /// question's marks are restored from the saved opinion before its views are built.
        /// </summary>
        private void LoadReviewList()
        {
            vSurveyList.SetVisible(_reviewList != null && _reviewList.Count() > 0, true);
            if (vSurveyList.IsVisible() && _reviewList != null)
            {
                for (int i = 0; i < _reviewList.Count; i++)
                {
                    if (_opinionSave?.Marks != null)
                    {
                        // A saved positive mark is checked first, and the negative one is checked
                        // only when there is no positive mark, so at most one flag is set. Without
                        // saved marks, the flags stay as the API returned them.
                        _reviewList[i].Positive = _opinionSave.Marks.Exists(x => x.ReviewItemId == _reviewList[i].Id && x.Mark == ReviewOrderOpinionMark.MarkType.Positive);
                        if (!_reviewList[i].Positive)
                        {
                            _reviewList[i].Negative = _opinionSave.Marks.Exists(x => x.ReviewItemId == _reviewList[i].Id && x.Mark == ReviewOrderOpinionMark.MarkType.Negative);
                        }
                    }
                    AddReview(i);
                }
            }
        }

        /// <summary>
        /// Builds the opinion from the current marks, comment and rating. It stores the opinion in
        /// the local history, then sends it if the device is online, and marks it as sent on
        /// success.
        /// </summary>
        private async Task SendReviewAsync()
        {
            // A review that was already sent is not sent again. The button just closes the form
            // with Result.Ok.
            if (_opinionSave?.IsSend ?? false) { CloseForm(true); return; }
            List<ReviewOrderOpinionMark> list = new List<ReviewOrderOpinionMark>();
            foreach (ReviewQuestionItem item in _reviewList)
            {
                // Positive is checked first. Unanswered questions are left out of the list.
                if (item.Positive) { list.Add(new ReviewOrderOpinionMark(item.Id, ReviewOrderOpinionMark.MarkType.Positive, item)); }
                else if (item.Negative) { list.Add(new ReviewOrderOpinionMark(item.Id, ReviewOrderOpinionMark.MarkType.Negative, item)); }
            }
            // Sending requires at least one answered question, and nothing is stored or sent
            // without one.
            if (list.Count == 0) { Util.ToastShow("Необходимо ответить на один из вопросов", ToastLength.Short, this); return; }
            ReviewOrderOpinion opinion = new ReviewOrderOpinion(_orderId, list)
            {
                Comment = eComment.Text,
                Rate = _rate,
                Phone = AppSettings.OwnerPhone,
                Name = AppSettings.OwnerName,
                OrderNumber = _orderNumber,
            };
            // The opinion is written to history before the connectivity check. The review is
            // therefore kept on the order even when the device is offline or the send fails, with
            // IsSend still false.
            var historyList = await DatabaseHelper.GetHistoryListAsync();
            // History is updated only when this order is present in it. Otherwise the opinion is
            // only sent.
            int index = historyList.FindIndex(x => x.OrderId == _orderId);
            if (index >= 0)
            {
                historyList[index].Opinion = opinion;
                await DatabaseHelper.SaveHistoryListAsync(historyList);
                AppDelegate.Sender?.RaiseEventChangeOrder(historyList[index], AppProcessStatusType.Success);
            }
            // When offline, the method stops after the local save and the form stays open.
            if (!Util.IsOnline(this)) { Util.ToastShow("Отсутствует подключение", ToastLength.Short, this); return; }
            // Photos are encoded in slot order. Image64List stays null when no photos were chosen.
            foreach (Bitmap image in _imageList)
            {
                if (image != null)
                {
                    if (opinion.Image64List == null) { opinion.Image64List = new List<string>(); }
                    opinion.Image64List.Add(Util.ImageToBase64(image));
                }
            }
            ShowBusy();
            bool isSend;
            // Any exception from the request counts as a failed send. The wait dialog is hidden in
            // every case.
            try { isSend = await ApiDeliveryWorker.SendReviewOrderAsync(opinion); } catch { isSend = false; } finally { HideBusy(); }
            if (!isSend) { Util.ToastShow("Не удалось отправить отзыв. Попробуйте повторить позднее", ToastLength.Short, this); return; }
            Util.ToastShow("Ваш отзыв принят. Спасибо", ToastLength.Short, this);
            // historyList[index].Opinion refers to the same opinion object built above. Setting
            // IsSend and saving again records the successful send, and the change event lets
            // listeners refresh the order.
            if (index >= 0)
            {
                historyList[index].Opinion.IsSend = true;
                await DatabaseHelper.SaveHistoryListAsync(historyList);
                AppDelegate.Sender?.RaiseEventChangeOrder(historyList[index], AppProcessStatusType.Success);
            }
            CloseForm(true);
        }
        
        /// <summary>
        /// Shows a wait dialog during the network send and keeps a reference so that HideBusy can
        /// close it.
        /// </summary>
        private void ShowBusy()
        {
            _popupWaitDialog = new PopupWaitDialog(this, "Ожидайте", "", false);
            _popupWaitDialog.Show();
        }

        /// <summary>
        /// Hides the dialog if one is shown and drops the reference. A second call does nothing.
        /// </summary>
        private void HideBusy()
        {
            _popupWaitDialog?.Hide(); _popupWaitDialog = null;
        }
    }
}
