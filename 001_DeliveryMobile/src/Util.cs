/*
 * Collects static helpers for an Android app. They apply bundled fonts and colours to text views,
 * open other apps through URI or component intents (maps, dialer, Telegram, a payment app),
 * decode, scale and encode bitmaps, and persist settings in one private SharedPreferences file.
 * Every preference helper reaches that file through AppDelegate.Sender.ApplicationContext, and the
 * encrypting setters and decrypting getters share one AesCrypt key, so values only round-trip
 * through matching pairs. Non-boolean values are stored as strings and parsed back with separator
 * normalisation. ShowBusy and HideBusy cooperate through a view tag, and many helpers swallow
 * exceptions and return false, null or a default.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Barcoder;
using DeliveryMobile.Extensions;
using Java.IO;
using Java.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using View = Android.Views.View;

namespace DeliveryMobile
{
    public static class Util
    {
        /// <summary>
        /// Коды запросов StartActivityForResult для форм выбора адреса и точки.
        /// </summary>
        public enum FormType
        {
            /// <summary>
            /// Without explicit values these are 0 and 1, the numbers passed as request codes.
            /// </summary>
            AddressList,
            TerminalList
        }

        /// <summary>
        /// Each property reads the id from the generated Resource.Drawable class on every access.
        /// </summary>
        public static int ResourceRadioButtonOn { get { return Resource.Drawable.radiobtn_on; } }
        public static int ResourceRadioButtonOff { get { return Resource.Drawable.radiobtn_off; } }
        public static int ResourceCheckButtonBonusOn { get { return Resource.Drawable.check_btn_bonus_on; } }
        public static int ResourceCheckButtonBonusOff { get { return Resource.Drawable.check_btn_bonus_off; } }

        public static int ResourceCheckButtonOn { get { return Resource.Drawable.check_btn_on; } }
        public static int ResourceCheckButtonOff { get { return Resource.Drawable.check_btn_off; } }

        public static int ResourceRateOff { get { return Resource.Drawable.rate_off; } }
        public static int ResourceRateOn { get { return Resource.Drawable.rate_on; } }

        public static int ResourcePayMCard { get { return Resource.Drawable.pay_mcard; } }
        public static int ResourcePayMCardPayme { get { return Resource.Drawable.pay_mobile_mcard; } }
        public static int ResourcePayMasterCard { get { return Resource.Drawable.pay_mastercard; } }
        public static int ResourcePayVisa { get { return Resource.Drawable.pay_visa; } }
        public static int ResourcePayMaestro { get { return Resource.Drawable.pay_maestro; } }
        public static int ResourcePayBelkart { get { return Resource.Drawable.pay_belkart; } }
        public static int ResourcePayMir { get { return Resource.Drawable.pay_mir; } }

        public static Activity UtilContext { get; set; }
        /// <summary>
        /// Loads the typeface once from the assets of the first view's context and applies it to
        /// every non-null view. A size of -1 or below keeps each view's current text size; any
        /// other value, including 0, is applied in sp.
        /// </summary>
        private static void SetFont(string fontFullName, float size, params TextView[] views)
        {
            // Only the first element is checked here: a null first view stops all work, but null
            // views later in the array are skipped one by one.
            if (views == null || (views.Length == 0) || views[0] == null)
                return;
            var typeFace = Typeface.CreateFromAsset(views[0].Context.Assets, fontFullName);
            foreach (TextView tv in views)
            {
                if (tv != null)
                {
                    tv.SetTypeface(typeFace, TypefaceStyle.Normal);
                    if (size > -1)
                        tv.SetTextSize(ComplexUnitType.Sp, size);
                }
            }
        }

        private static void SetFont(string fontFullName, params TextView[] views)
        {
            SetFont(fontFullName, -1, views);
        }

        /// <summary>
        /// Builds an asset path from two switches. "font1" gives "fonts/dm_font.ttf" and bold gives
        /// "fonts/dm_font_bold.ttf"; any other font string, not only "font2", maps to
        /// "fonts/dm_font2.ttf" or "fonts/dm_font2_bold.ttf".
        /// </summary>
        private static string GetFontFullName(bool isBold, string font)
        {
            return string.Format("fonts/dm_{0}{1}.ttf", (font == "font1" ? "font" : "font2"), (isBold ? "_bold" : ""));
        }

        /// <summary>
        /// All SetTextFont, SetTextFontBold and SetTextFont2 overloads differ only in which font
        /// key, bold flag and size they pass on; omitted font defaults to "font1", omitted bold to
        /// false and omitted size to -1 (keep size).
        /// </summary>
        public static void SetTextFont(params TextView[] views)
        {
            SetFont(GetFontFullName(false, "font1"), views);
        }

        public static void SetTextFont(bool isBold, params TextView[] views)
        {
            SetFont(GetFontFullName(isBold, "font1"), views);
        }

        public static void SetTextFont(bool isBold, string font, params TextView[] views)
        {
            SetFont(GetFontFullName(isBold, font), views);
        }

        public static void SetTextFont(float size, bool isBold, params TextView[] views)
        {
            SetFont(GetFontFullName(isBold, "font1"), size, views);
        }

        public static void SetTextFont(float size, params TextView[] views)
        {
            SetFont(GetFontFullName(false, "font1"), size, views);
        }

        public static void SetTextFont(string font, params TextView[] views)
        {
            SetFont(GetFontFullName(false, font), views);
        }

        public static void SetTextFont(string font, bool isBold, params TextView[] views)
        {
            SetFont(GetFontFullName(isBold, font), views);
        }

        public static void SetTextFont(string font, float size, params TextView[] views)
        {
            SetFont(GetFontFullName(false, font), size, views);
        }

        public static void SetTextFont(string font, float size, bool isBold, params TextView[] views)
        {
            SetFont(GetFontFullName(isBold, font), size, views);
        }

        public static void SetTextFontBold(params TextView[] views)
        {
            SetFont(GetFontFullName(true, "font1"), views);
        }

        public static void SetTextFontBold(float size, params TextView[] views)
        {
            SetFont(GetFontFullName(true, "font1"), size, views);
        }

        public static void SetTextFontBold(string font, float size, params TextView[] views)
        {
            SetFont(GetFontFullName(true, font), size, views);
        }

        public static void SetTextFont2(params TextView[] views)
        {
            SetFont(GetFontFullName(false, "font2"), views);
        }

        public static void SetTextFont2(bool isBold, params TextView[] views)
        {
            SetFont(GetFontFullName(isBold, "font2"), views);
        }

        public static void SetTextFont2Bold(params TextView[] views)
        {
            SetFont(GetFontFullName(true, "font2"), views);
        }

        /// <summary>
        /// Uses the same guard as SetFont: a null or empty array, or a null first view, returns
        /// without changes.
        /// </summary>
        public static void SetTextColor(Color color, params TextView[] views)
        {
            if (views == null || (views.Length == 0) || views[0] == null)
                return;
            foreach (TextView tv in views)
            {
                if (tv != null)
                    tv.SetTextColor(color);
            }
        }

        public static void SetBGColor(Color color, params TextView[] views)
        {
            if (views == null || (views.Length == 0) || views[0] == null)
                return;
            foreach (TextView tv in views)
            {
                if (tv != null)
                    tv.SetBackgroundColor(color);
            }
        }

        /// <summary>
        /// Marked async without any await, so the call runs synchronously on the caller's thread
        /// and yields an already completed task.
        /// </summary>
        public static async Task<bool> OpenAppByUrlAsync(string url, Context context) => OpenAppByUrl(url, context);

        /// <summary>
        /// Fires an ACTION_VIEW intent for the URI; any exception from parsing or from no app
        /// handling it is reported as false instead of thrown.
        /// </summary>
        public static bool OpenAppByUrl(string url, Context context)
        {
            try
            {
                context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a geo URI with a q= search query; the address is passed through
        /// HttpUtility.HtmlEncode before being placed in the URI.
        /// </summary>
        public static void OpenMapsApp(string address, Context context)
        {
            OpenAppByUrl($"geo:0,0?q={HttpUtility.HtmlEncode(address)}", context);
        }

        public static void OpenMapsApp(double latitude, double longitude, Context context)
        { 
            // double.ToString uses the current culture, so a comma separator is swapped for a dot:
            // 53,9 and 27,56 become "geo:53.9,27.56".
            OpenAppByUrl($"geo:{latitude.ToString().Replace(',', '.')},{longitude.ToString().Replace(',', '.')}", context);
        }

        public static async Task<bool> OpenPhoneAppAsync(string phone, Context context, bool isShowError = false) 
            => OpenPhoneApp(phone, context, isShowError);

        /// <summary>
        /// Opens the dialer through a tel: URI. The toast is shown only when isShowError is set;
        /// the 0 passed as length converts to ToastLength.Short.
        /// </summary>
        private static bool OpenPhoneApp(string phone, Context context, bool isShowError = false)
        {
            if (!OpenAppByUrl($"tel:{phone}", context))
            {
                if (isShowError)
                    ToastShow("Не удается вызвать номер", 0, context);
                return false;
            }
            return true;
        }

        /// <summary>
        /// One number is dialled straight away; two or more show a menu whose labels come from
        /// phoneFormattedList while the selected index dials the matching entry of phoneList.
        /// </summary>
        public static void OpenPhoneList(List<string> phoneList, List<string> phoneFormattedList, Context context)
        {
            if (phoneList == null || phoneList.Count == 0)
                return;
            if (phoneList.Count == 1)
                OpenPhoneApp(phoneList[0], context);
            else
            {

                var popupMenuListDialog = new PopupMenuListDialog(context, "Осуществить вызов?", phoneFormattedList, -1);
                popupMenuListDialog.OnItemClick -= (index) =>
                {
                    // Guards against a label list longer than the number list, so an index without
                    // a number does nothing.
                    if (index < phoneList.Count)
                        OpenPhoneApp(phoneList[index], context);
                };
                popupMenuListDialog.OnItemClick += (index) =>
                {
                   if (index < phoneList.Count)
                        OpenPhoneApp(phoneList[index], context);
                };
                popupMenuListDialog.Show();
            }
        }

        /// <summary>
        /// PNG is lossless, so the quality argument 100 has no effect on the output; returns null
        /// when no bitmap is given.
        /// </summary>
        public static byte[] BitmapToByteArray(Bitmap bitmap)
        {
            if (bitmap == null || Bitmap.CompressFormat.Png == null)
                return null;
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Only downscales by width and only when height is 0; a non-zero height returns the bitmap
        /// untouched. The height follows the aspect ratio, e.g. 1000x500 with width 400 gives
        /// newHeight 500*400/1000 = 200 and ratios 0.4 and 0.4.
        /// </summary>
        public static Bitmap ResizeImage(Bitmap bitmap, int width, int height = 0)
        {
            if (bitmap == null)
                return null;
            try
            {
                int imgW = bitmap.Width;
                int imgH = bitmap.Height;
                if (imgW > 0 && imgH > 0 && height == 0)
                {
                    int newWidth = width;
                    // Integer division truncates, so 333x100 at width 100 gives 100*100/333 = 30.
                    int newHeight = imgH * width / imgW;
                    // An image narrower than the target gets a computed height larger than its
                    // own, so neither test holds and no enlargement happens.
                    if (imgW > newWidth || imgH>newHeight)
                    {
                        float ratioWidth = (float)newWidth / (float)imgW;
                        float ratioHeight = (float)newHeight / (float)imgH;
                        Matrix matrix = new Matrix();
                        matrix.PostScale(ratioWidth, ratioHeight);
                        bitmap = Bitmap.CreateBitmap(bitmap, 0, 0, imgW, imgH, matrix, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported through ApiDeliveryWorker.SendError and the caller gets
                // null, not the input bitmap.
                ApiDeliveryWorker.SendError("Ошибка resize", new string[] { "Util.ResizeBitmap", ex.Message });
                return null;
            }
            return bitmap;
        }

        /// <summary>
        /// Two passes over the file: the first reads only the dimensions, the second decodes with a
        /// power-of-two sample size. Any failure returns null.
        /// </summary>
        private static Bitmap DecodeFile(Java.IO.File file, int requiredSize)
        {
            try
            {
                Bitmap bitmap;
                BitmapFactory.Options options = new BitmapFactory.Options();
                // With InJustDecodeBounds set, DecodeStream fills OutWidth and OutHeight without
                // allocating pixels.
                options.InJustDecodeBounds = true;
                options.InPurgeable = true;
                using (var boundsStream = new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    BitmapFactory.DecodeStream(boundsStream, null, options);
                int width = options.OutWidth;
                int height = options.OutHeight;
                int scale = 1;
                // Keeps halving while both halves stay at or above requiredSize. For 4000x3000 and
                // 800: 2000x1500 passes (scale 2), then 1500/2 = 750 < 800 stops, so the image
                // decodes at about 2000x1500.
                while (true)
                {
                    if (width / 2 < requiredSize || height / 2 < requiredSize)
                        break;
                    width = width / 2;
                    height = height / 2;
                    scale = scale * 2;
                }
                // Fresh options without InJustDecodeBounds, so this pass returns real pixels; the
                // file is reopened because the first stream was consumed.
                BitmapFactory.Options options2 = new BitmapFactory.Options();
                options2.InSampleSize = scale;
                using (var imageStream = new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    bitmap = BitmapFactory.DecodeStream(imageStream, null, options2);
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps the aspect ratio: 800x600 scaled to width 400 uses factor 0.5 and height 300. On
        /// any exception, such as a null bitmap, the input is returned unchanged.
        /// </summary>
        public static Bitmap ScaleToFitWidth(Bitmap bitmap, int width)
        {
            try
            {
                float factor = width / (float)bitmap.Width;
                return Bitmap.CreateScaledBitmap(bitmap, width, (int)(bitmap.Height * factor), true);
            }
            catch
            {
                return bitmap;
            }
        }

        /// <summary>
        /// Height-based counterpart of ScaleToFitWidth: 800x600 to height 300 gives width 400;
        /// exceptions return the input bitmap.
        /// </summary>
        public static Bitmap ScaleToFitHeight(Bitmap b, int height)
        {
            try
            {
                float factor = height / (float)b.Height;
                return Bitmap.CreateScaledBitmap(b, (int)(b.Width * factor), height, true);
            }
            catch
            {
                return b;
            }
        }

        /// <summary>
        /// Encodes as JPEG at quality 80, so transparency is not kept; the Base64 text holds the
        /// compressed bytes.
        /// </summary>
        public static string ImageToBase64(Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 80, stream);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Malformed Base64 throws FormatException, which is logged to the console and turned into
        /// null; bytes that are valid Base64 but not an image make DecodeByteArray return null.
        /// </summary>
        public static Bitmap Base64ToImage(string base64String)
        {
            try
            {
                var bytes = Convert.FromBase64String(base64String);
                return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Ошибка при преобразовании Base64 в Bitmap: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns a Bitmap sampled down by DecodeFile toward size, or null when the path does not
        /// exist or decoding fails.
        /// </summary>
        public static object GetPhoto(string fileName, int size)
        {
            if (!System.IO.File.Exists(fileName))
                return null;
            return DecodeFile(new Java.IO.File(fileName), size);
        }

        /// <summary>
        /// Makes a ListView tall enough to show every row, by measuring each adapter item and
        /// writing the sum into its layout height.
        /// </summary>
        public static void SetListViewHeightBasedOnChildren(ListView listView)
        {
            IListAdapter listAdapter = listView.Adapter;
            if (listAdapter == null)
                return;
            int totalHeight = listView.PaddingTop + listView.PaddingBottom;
            // Every row is inflated with no recycled view and measured unconstrained (0, 0 means
            // UNSPECIFIED); iteration order does not affect the sum.
            for (int i = listAdapter.Count - 1; i >= 0; i--)
            {
                View listItem = listAdapter.GetView(i, null, listView);
                if (listItem != null)
                {
                    // Row containers get MATCH_PARENT/WRAP_CONTENT params so Measure has layout
                    // params to work with.
                    if (listItem is ViewGroup)
                        listItem.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    listItem.Measure(0, 0);
                    totalHeight += listItem.MeasuredHeight;
                }
            }
            if (listView.LayoutParameters != null)
            {
                // Dividers sit between rows, so there are Count - 1 of them. Example: three 100px
                // rows, padding 10+10 and a 2px divider give 320 + 4 = 324.
                if (listView.DividerHeight > 0)
                    totalHeight += listView.DividerHeight * (listView.Count - 1);
                listView.LayoutParameters.Height = totalHeight;
            }
            listView.RequestLayout();
        }

        /// <summary>
        /// Passing null as the name opens one shared private preferences file used by every helper
        /// below. Returns value when the key is absent.
        /// </summary>
        public static string GetSharedString(string key, string value = null)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            return preferences.GetString(key, value);
        }

        /// <summary>
        /// A missing key reads as an empty string; decryption runs only if IsNotNull accepts it,
        /// and the default comes back when either the stored or the decrypted text fails that test.
        /// </summary>
        public static string GetSharedStringDecrypt(string key, string value = null)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var cryptValue = preferences.GetString(key, string.Empty);
            if (cryptValue.IsNotNull())
                cryptValue=AesCrypt.DecryptString(cryptValue, UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR"));
            if (cryptValue.IsNotNull())
                return cryptValue;
            return value;
        }

        /// <summary>
        /// Collects decrypted values for every key containing partialKey (case-sensitive
        /// substring). Returns null, not an empty list, when no key matches; empty stored or
        /// decrypted values are skipped.
        /// </summary>
        public static List<string> GetSharedStringListDecrypt(string partialKey)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            // Order follows the key enumeration of the preferences map, which this code does not
            // sort.
            var keyList = preferences.All.Keys.Where(key => key.Contains(partialKey)).ToList();
            if (keyList == null || !keyList.Any())
                return null;
            var list = new List<string>();
            foreach (var key in keyList)
            {
                string cryptValue = preferences.GetString(key, null);
                if (!string.IsNullOrEmpty(cryptValue))
                {
                    cryptValue = AesCrypt.DecryptString(cryptValue, UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR"));
                    if (!string.IsNullOrEmpty(cryptValue))
                        list.Add(cryptValue);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the matching key names themselves, or null when none contain partialKey.
        /// </summary>
        public static List<string> GetSharedKeyList(string partialKey)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var keyList = preferences.All.Keys.Where(key => key.Contains(partialKey)).ToList();
            if (keyList == null || !keyList.Any())
                return null;
            var list = new List<string>();
            foreach (var key in keyList)
            {
                list.Add(key);
            }
            return list;
        }

        /// <summary>
        /// Accepts both '.' and ',' by replacing each with the current culture's separator. In a
        /// comma culture "12.5" becomes "12,5" and parses to 12.5; a string holding both, such as
        /// "1,234.5", fails and yields the default.
        /// </summary>
        private static decimal GetDecimal(string strValue, decimal defaultValue)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            try
            {
                // A null string is replaced by the default's own text, so it parses back to the
                // default.
                return decimal.Parse((strValue ?? defaultValue.ToString()).Replace(".", separator).Replace(",", separator));
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Numbers are stored as strings; the default is also passed to GetString so a missing key
        /// parses back to value.
        /// </summary>
        public static decimal GetSharedDecimal(string key, decimal value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var strValue = preferences.GetString(key, value.ToString());
            if (strValue.IsNotNull())
                return GetDecimal(strValue, value);
            return value;
        }

        /// <summary>
        /// Same flow as GetSharedStringDecrypt, then GetDecimal turns the plain text into a number,
        /// falling back to value on a missing key or unparsable text.
        /// </summary>
        public static decimal GetSharedDecimalDecrypt(string key, decimal value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            string cryptValue = preferences.GetString(key, string.Empty);
            if (cryptValue.IsNotNull())
                cryptValue = AesCrypt.DecryptString(cryptValue, UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR"));
            if (cryptValue.IsNotNull())
                return GetDecimal(cryptValue, value);
            return value;
        }

        /// <summary>
        /// Reads through GetSharedDecimal, which pairs with SetSharedValue(int). A stored value
        /// outside the Int32 range makes Convert.ToInt32 throw OverflowException, which is not
        /// caught here.
        /// </summary>
        public static int GetSharedInt(string key, int value)
        {
            // A fractional stored value is rounded to the nearest even integer.
            return Convert.ToInt32(GetSharedDecimal(key, Convert.ToDecimal(value)));
        }

        /// <summary>
        /// Parses with double.Parse after the same separator normalisation as GetDecimal; any
        /// exception returns value.
        /// </summary>
        public static double GetSharedDouble(string key, double value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            try
            {
                return double.Parse(preferences.GetString(key, value.ToString()).Replace(".", separator).Replace(",", separator));
            }
            catch
            {
                return value;
            }
        }

        /// <summary>
        /// Pairs only with SetSharedValue(bool), the sole setter that stores a real boolean instead
        /// of a string.
        /// </summary>
        public static bool GetSharedBoolean(string key, bool value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            return preferences.GetBoolean(key, value);
        }

        /// <summary>
        /// True when the key is stored at all, even when its value is an empty string.
        /// </summary>
        public static bool IsSharedExist(string key)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            return preferences.Contains(key);
        }

        /// <summary>
        /// Commit writes synchronously, so a read right after this call sees the new value.
        /// </summary>
        public static void SetSharedValue(string key, string value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var editor = preferences.Edit();
            editor.PutString(key, value);
            editor.Commit();
        }

        /// <summary>
        /// Values that fail IsNotNull are stored as an empty string without encryption, which the
        /// decrypting getters turn back into their default.
        /// </summary>
        public static void SetSharedValueEncrypt(string key, string value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var editor = preferences.Edit();
            if (value.IsNotNull())
                editor.PutString(key, AesCrypt.EncryptString(value, UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR")));
            else
                editor.PutString(key, string.Empty);
            editor.Commit();
        }

        /// <summary>
        /// Stored with decimal.ToString in the current culture; GetDecimal's separator
        /// normalisation lets it parse back if the culture changes.
        /// </summary>
        public static void SetSharedValue(string key, decimal value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var editor = preferences.Edit();
            editor.PutString(key, value.ToString());
            editor.Commit();
        }

        public static void SetSharedValueEncrypt(string key, decimal value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var editor = preferences.Edit();
            editor.PutString(key, AesCrypt.EncryptString(value.ToString(), UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR")));
            editor.Commit();
        }

        /// <summary>
        /// Goes through the decimal overload so GetSharedInt can read it back via GetSharedDecimal.
        /// </summary>
        public static void SetSharedValue(string key, int value)
        {
            SetSharedValue(key, Convert.ToDecimal(value));
        }

        /// <summary>
        /// Stored with double.ToString in the current culture and read by GetSharedDouble.
        /// </summary>
        public static void SetSharedValue(string key, double value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var editor = preferences.Edit();
            editor.PutString(key, value.ToString());
            editor.Commit();
        }

        /// <summary>
        /// Stored as a real boolean, so only GetSharedBoolean can read it back.
        /// </summary>
        public static void SetSharedValue(string key, bool value)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var editor = preferences.Edit();
            editor.PutBoolean(key, value);
            editor.Commit();
        }

        public static void RemoveKey(string key)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            var editor = preferences.Edit();
            // Both edits go into the same pending editor; the later Remove replaces the pending
            // string for this key, so the commit deletes it.
            editor.PutString(key, string.Empty);
            editor.Remove(key);
            editor.Commit();
        }

        /// <summary>
        /// Deletes every key containing partialKey in one editor; nothing is written when no key
        /// matches.
        /// </summary>
        public static void RemoveKeyList(string partialKey)
        {
            var preferences = AppDelegate.Sender.ApplicationContext.GetSharedPreferences(null, FileCreationMode.Private);
            
            var keyList = preferences.All.Keys.Where(key => key.Contains(partialKey)).ToList();
            if (keyList == null || !keyList.Any())
                return;
            var editor =  preferences.Edit();
            foreach (var key in keyList)
            {
                editor.Remove(key);
            }
            editor.Apply();
            editor.Commit();
        }

        /// <summary>
        /// Does nothing unless context is an Activity, because RunOnUiThread needs one; that also
        /// lets callers on background threads use it.
        /// </summary>
        public static void ToastShow(string message, ToastLength length = ToastLength.Short, object context = null)
        {
            if (context == null || !(context is Activity))
                return;
            var activity = (Activity)context;
            activity.RunOnUiThread(() =>
            {
                // Any length other than Long falls back to Short.
                Toast toast = Toast.MakeText(activity, message, length == ToastLength.Long ? ToastLength.Long : ToastLength.Short);
                // Anchored bottom-centre and lifted 400 px above the bottom edge.
                toast.SetGravity(Android.Views.GravityFlags.Bottom | Android.Views.GravityFlags.CenterHorizontal, 0, 400);

                if (context != null && (context is Activity))
                {
                    // Replaces the stock toast look with a padded TextView on the toast_bg
                    // drawable, coloured and sized from AppColor and AppConfig, wrapped in a
                    // LinearLayout.
                    TextView view = new TextView(activity);

                    view.SetText(message);
                    view.SetBackgroundResource(Resource.Drawable.toast_bg);
                    view.SetTextColor(AppColor.ToastText);
                    view.SetPadding(40, 30, 40, 30);
                    view.Gravity = Android.Views.GravityFlags.Center;
                    Util.SetTextFont(AppConfig.FontSizeSmall, view);
                    LinearLayout layout = new LinearLayout((activity as Activity))
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
                    };
                    layout.RequestLayout();
                    layout.AddView(view);
                    toast.View = layout;
                }
                toast.Show();
            });
        }

        /// <summary>
        /// ToggleSoftInput flips the keyboard state, so calling this while the keyboard is shown
        /// may hide it.
        /// </summary>
        public static void ShowKeyboard(Context context)
        {
            var inputMethodManager = (InputMethodManager) context.GetSystemService(Context.InputMethodService);
            if (inputMethodManager != null)
                inputMethodManager.ToggleSoftInput(ShowFlags.Implicit, HideSoftInputFlags.NotAlways);
        }

        /// <summary>
        /// Focus is requested before ShowSoftInput because the input method only attaches to a
        /// focused view.
        /// </summary>
        public static void ShowKeyboard(EditText editText)
        {
            var inputMethodManager = (InputMethodManager)editText.Context.GetSystemService(Context.InputMethodService);
            editText.RequestFocus(); 
            if (inputMethodManager != null)
                inputMethodManager.ShowSoftInput(editText, ShowFlags.Implicit);
        }

        /// <summary>
        /// Needs a focused view to get a window token; with nothing focused the call does nothing.
        /// </summary>
        public static void HideKeyboard(Activity context)
        {
            var inputMethodManager = (InputMethodManager) context.GetSystemService(Context.InputMethodService);
            if (inputMethodManager != null && context.CurrentFocus != null)
                inputMethodManager.HideSoftInputFromWindow(context.CurrentFocus.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// The context argument must be a Context. A network that is still connecting counts as
        /// online.
        /// </summary>
        public static bool IsOnline(object context)
        {
            var connectivityManager = (ConnectivityManager)(context as Context)
                .GetSystemService(Context.ConnectivityService);
            if (connectivityManager != null)
            {
                var networkInfo = connectivityManager.ActiveNetworkInfo;
                if (networkInfo != null && networkInfo.IsConnectedOrConnecting)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Needs a RelativeLayout with id main in the activity. Adds an overlay tagged
        /// "busy_dynamic" that HideBusy looks for; each call adds another overlay.
        /// </summary>
        public static void ShowBusy(Activity activity)
        {
            var mainLayout = activity.FindViewById<RelativeLayout>(Resource.Id.main);
            //помещаем в отдельную панель чтобы можно было более гибко настраивать обводку чтобы не перекрывала кнопки
            var busyLayout = new RelativeLayout(mainLayout.Context) { Tag = "busy_dynamic" };
            // The overlay fills the main layout so it covers all content below it.
            busyLayout.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent); ;
            var darkLayout = new RelativeLayout(busyLayout.Context);
            darkLayout.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            darkLayout.SetBackground(mainLayout.Background);
            // A clickable, half-transparent copy of the main background swallows touches so
            // controls underneath cannot be used while busy.
            darkLayout.Clickable = true;
            darkLayout.Alpha = 0.5f;
            var progressLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            progressLayoutParams.AddRule(LayoutRules.CenterInParent);
            var progressBar = new ProgressBar(mainLayout.Context);
            progressBar.IndeterminateDrawable = activity.Resources.GetDrawable(Resource.Drawable.progress_drawable, null);
            progressBar.LayoutParameters = progressLayoutParams;
            busyLayout.AddView(darkLayout);
            busyLayout.AddView(progressBar);
            mainLayout.AddView(busyLayout);
        }

        /// <summary>
        /// Removes every child tagged "busy_dynamic", so one call clears overlays stacked by
        /// repeated ShowBusy calls.
        /// </summary>
        public static void HideBusy(Activity activity)
        {
            var mainLayout = activity.FindViewById<RelativeLayout>(Resource.Id.main);
            //удаляем панель обводки
            for (int index = 0; index < mainLayout.ChildCount; index++)
            {
                if (mainLayout.GetChildAt(index).Tag != null && mainLayout.GetChildAt(index).Tag.ToString() == "busy_dynamic")
                {
                    mainLayout.RemoveViewAt(index);
                    // RemoveViewAt shifts later children down by one, so the index is stepped back
                    // to check the child that moved into this slot.
                    index--;
                }
            }
        }

        /// <summary>
        /// A null GoogleApiAvailability instance gives a null result and false. Status 0 is
        /// ConnectionResult.Success; then the result compares GooglePlayServicesVersionCode with
        /// the numeric SDK level.
        /// </summary>
        public static bool CheckGooglePlayServiceAvailability(Context context)
        {
            int? googleResult = Android.Gms.Common.GoogleApiAvailability.Instance?.IsGooglePlayServicesAvailable(context);
            if (googleResult != null && googleResult == 0)
                return (Android.Gms.Common.GooglePlayServicesUtil.GooglePlayServicesVersionCode >= (int)Android.OS.Build.VERSION.SdkInt);
            return false;
        }

        /// <summary>
        /// Accepts only "#RRGGBB" or "#AARRGGBB"; anything else, including null, gives opaque
        /// black. Non-hex digits make int.Parse throw FormatException.
        /// </summary>
        public static Color ColorFromHex(string hex)
        {
            if (!hex.IsNotNull() || (hex.Length != 7 && hex.Length != 9) ||  hex[0] != '#')
                return Color.Rgb(0, 0, 0);
            // Six-digit colours get an ff alpha inserted: "#1A2B3C" becomes "#ff1A2B3C", giving
            // a=255, r=26, g=43, b=60.
            if (hex.Length == 7)
                hex = hex.Substring(0, 1) + "ff" + hex.Substring(1);
            int value = int.Parse(hex.Replace("#", ""),  System.Globalization.NumberStyles.HexNumber);
            // Eight hex digits parse as a two's-complement int, so high alpha values are negative;
            // masking against the unsigned literal still extracts the top byte correctly.
            byte a = (byte)((value & 0xff000000) >> 24);
            byte r = (byte)((value & 0x00ff0000) >> 16);
            byte g = (byte)((value & 0x0000ff00) >> 8);
            byte b = (byte)(value & 0x000000ff);
            return Color.Argb(a, r, g, b);
        }

        /// <summary>
        /// A solid shape is a gradient whose two colours are the same.
        /// </summary>
        public static Drawable GetCornerRadiusShape(Color color, float radiusPx)
        {
            return GetCornerRadiusShapeGradient(color, color, radiusPx, 90);
        }

        public static Drawable GetCornerRadiusShapeGradient(
            Color color1,
            Color color2,
            float radiusPx,
            int angleDegrees = 90)
        {
            // The radius is enlarged by a quarter before drawing, e.g. 16 px becomes 20 px;
            // RebuildIfNeeded later caps it at half the shorter side.
            radiusPx += radiusPx * 0.25f;
            return new ContinuousCornerGradientDrawable(
                color1.ToArgb(),
                color2.ToArgb(),
                angleDegrees,
                radiusPx);
        }

        public static string GetDeviceInfo()
        {
            return $"device:{Build.Fingerprint ?? String.Empty}";
        }

        /// <summary>
        /// Rounded-rectangle drawable filled with a linear gradient, whose corners are cubic Bézier
        /// curves rather than circular arcs. Path and shader are rebuilt lazily on draw after the
        /// bounds change.
        /// </summary>
        private class ContinuousCornerGradientDrawable : Drawable
        {
            private int _startColor;
            private int _endColor;
            private float _radiusPx;

            private readonly Paint _paint;
            private readonly Android.Graphics.Path _path;
            private readonly float _angleRad;

            /// <summary>
            /// Set by the constructor and by OnBoundsChange; RebuildIfNeeded clears it, so the path
            /// is rebuilt once per size rather than every frame.
            /// </summary>
            private bool _dirty;
            private RectF _bounds;

            public ContinuousCornerGradientDrawable(
                int startColor,
                int endColor,
                int angleDegrees,
                float radiusPx)
            {
                _startColor = startColor;
                _endColor = endColor;
                _radiusPx = radiusPx;
                _paint = new Paint(PaintFlags.AntiAlias);
                _path = new Android.Graphics.Path();

                _angleRad = (float)(Math.PI * angleDegrees / 180.0);
                _dirty = true;
            }

            /// <summary>
            /// Stores the new bounds as a RectF and marks the shape for rebuilding on the next
            /// Draw.
            /// </summary>
            protected override void OnBoundsChange(Rect bounds)
            {
                base.OnBoundsChange(bounds);
                _dirty = true;
                _bounds = new RectF(bounds);
            }

            private void RebuildIfNeeded()
            {
                if (!_dirty)
                    return;

                _dirty = false;

                var r = _bounds;
                var w = r.Width();
                var h = r.Height();

                // Определяем вектор градиента по углу
                var dx = w * (float)Math.Cos(_angleRad);
                // The gradient vector runs from canvas origin (0,0) to (w·cos, h·sin). At the
                // default 90 degrees dx is about 0 and dy is h, so colours run top to bottom, and
                // Clamp holds the end colours past the vector.
                var dy = h * (float)Math.Sin(_angleRad);

                // Направленный градиент под заданный угол
                _paint.SetShader(new LinearGradient(
                    0, 0, dx, dy, new[] { _startColor, _endColor},null, Shader.TileMode.Clamp));

                // Построение path с плавными углами (Continuous Corners, Apple supercircle стиль)
                _path.Reset();
                // The radius cannot exceed half the shorter side, so a 100x30 drawable with radius
                // 20 uses 15 and the ends form full half-curves.
                var rad = Math.Min(_radiusPx, Math.Min(w, h) / 2f);

                // Контроль "выпуклости" — в Figma/Sketch это обычно выглядит мягко
                // Чем выше, тем плавнее переход между линией и дугой
                var handleSize = rad * 0.3f;     // радиус дублирующихся дуг
                // Control points sit 0.3 of the radius from each corner; with rad 20 they are 6 px
                // in, giving a softer join than a circular arc.
                var pullFactor = rad * 0.3f;     // уровень скругления внутренних точек

                var left = r.Left;
                var top = r.Top;
                var right = r.Right;
                var bottom = r.Bottom;
                // The path starts after the top-left curve and goes clockwise: top edge, top-right
                // curve, right edge, and so on, until Close joins it.
                _path.MoveTo(left + rad, top);
                _path.LineTo(right - rad, top);
                _path.CubicTo(right - handleSize, top, right, top + pullFactor, right, top + rad);
                _path.LineTo(right, bottom - rad);
                _path.CubicTo(right, bottom - handleSize, right - pullFactor, bottom, right - rad, bottom);
                _path.LineTo(left + rad, bottom);
                _path.CubicTo(left + handleSize, bottom, left, bottom - pullFactor, left, bottom - rad);
                _path.LineTo(left, top + rad);
                _path.CubicTo(left, top + handleSize, left + pullFactor, top, left + rad, top);
                _path.Close();
            }

            /// <summary>
            /// Rebuilding here means the path is built with the bounds in force at the first draw
            /// after a size change.
            /// </summary>
            public override void Draw(Canvas canvas)
            {
                RebuildIfNeeded();
                canvas.DrawPath(_path, _paint);
            }

            /// <summary>
            /// Alpha and colour filters act on the shared Paint, so they apply to the whole
            /// gradient fill.
            /// </summary>
            public override void SetAlpha(int alpha) => _paint.Alpha = alpha;
            public override void SetColorFilter(ColorFilter cf) => _paint.SetColorFilter(cf);
            /// <summary>
            /// Reported as translucent because the rounded corners leave transparent pixels inside
            /// the bounds.
            /// </summary>
            public override int Opacity => (int)Format.Translucent;
        }

        /// <summary>
        /// Shows a non-cancelable message dialog; with isCall the second button, labelled to place
        /// a call, opens the organisation's phone list through OpenPhoneList.
        /// </summary>
        public static void ShowPopupDialog(Context context, string title, string message, bool isCall = false) 
        {
            var popupDialog = new DeliveryMobile.Dialogs.PopupSimpleDialog(context, title, message, "OK", isCall ? "Позвонить" : string.Empty, "");
            if (isCall)
            {
                popupDialog.CancelClick -= () =>
                {
                    var organizationInfo = AppSettings.OrganizationInfo;
                    Util.OpenPhoneList(organizationInfo?.PhoneList, organizationInfo?.PhoneOriginalList, context);
                };
                // PhoneList supplies the numbers to dial and PhoneOriginalList the menu labels; a
                // null OrganizationInfo gives a null list, which OpenPhoneList ignores.
                popupDialog.CancelClick += () =>
                {
                    var organizationInfo = AppSettings.OrganizationInfo;
                    Util.OpenPhoneList(organizationInfo?.PhoneList, organizationInfo?.PhoneOriginalList, context);
                };
            }
            // SetCancelable(false) blocks back-button and outside-tap dismissal, so a button press
            // is needed to close it.
            popupDialog.SetCancelable(false);
            popupDialog.Show();
        }

        /// <summary>
        /// A versionCode of -1 means any installed version is enough once services report Success.
        /// </summary>
        public static bool isGooglePlayServiceAvailability(Context context, int versionCode = -1)
        {
            if (Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context) == Android.Gms.Common.ConnectionResult.Success)
            {
                if (versionCode == -1)
                    return true;
                return Android.Gms.Common.GoogleApiAvailability.GooglePlayServicesVersionCode >= versionCode;
            }
            else
                return false;
        }

        /// <summary>
        /// Uses GetInstallSourceInfo from API 30 on and the older GetInstallerPackageName below it;
        /// either can give null.
        /// </summary>
        private static string GetInstallerPackageName(Android.Content.PM.PackageManager packageManager, string packageName)
        {
            if ((int)Build.VERSION.SdkInt < 30) // Android 10 (API 29) and lower
                return packageManager.GetInstallerPackageName(packageName);
            else // Android 11 (API 30) and above
                return packageManager.GetInstallSourceInfo(packageName)?.InstallingPackageName;
        }

        /// <summary>
        /// Returns the package names of the installed apps, or null when the package manager
        /// returns no list.
        /// </summary>
        private static List<string> GetInstalledPackages(Android.Content.PM.PackageManager packageManager)
        {
            IList<PackageInfo> result = packageManager.GetInstalledPackages(Android.Content.PM.PackageInfoFlags.Activities);
            if (result == null)
                return null;
            return result.Select(x => x.PackageName).ToList();
        }

        /// <summary>
        /// Maps the installer package to a store; any exception, a null context, or an unknown or
        /// null installer gives Undefined.
        /// </summary>
        public static AppStoreType GetAppStore(object context)
        {
            string installer;
            try
            {
                installer = GetInstallerPackageName((context as Context).PackageManager, AppConfig.PackageName);
            }
            catch
            {
                installer = string.Empty;
            }
            if ("com.android.vending".Equals(installer))
                return AppStoreType.GooglePlay;
            if ("com.huawei.appmarket".Equals(installer))
                return AppStoreType.AppGallery;
            return AppStoreType.Undefined;
        }

        /// <summary>
        /// Looks for either Telegram package name among the installed apps; a null context throws
        /// inside the try and yields false.
        /// </summary>
        public static bool AppExternalTelegramAvailable(Context context = null)
        {
            List<string> packageList = null;
            try
            {
                packageList = GetInstalledPackages(context.PackageManager);
            }
            catch
            {
                packageList = null;
            }
            if (packageList != null)
                return packageList.Any(x => x == "org.telegram.messenger" || x == "org.telegram.messenger.web");
            return false;
        }

        public static async Task<bool> AppExternalTelegramCallAsync(string hash, Context context = null) => AppExternalTelegramCall(hash, context);

        private static bool AppExternalTelegramCall(string hash, Context context = null)
        {
            try
            {
                OpenAppByUrl($"tg://resolve?domain=deliverymobile_bot&start={hash}", context);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only OnlinePayType.Payme is checked; every other type returns false. Either of the two
        /// listed package names counts as installed.
        /// </summary>
        public static bool PaymentApplicationAvailable(OnlinePayType onlinePayType, Context context = null)
        {
            if (onlinePayType == OnlinePayType.Payme)
            {
                List<string> packageList = null;
                try
                {
                    packageList = GetInstalledPackages(context.PackageManager);
                }
                catch
                {
                    packageList = null;
                }
                if (packageList != null)
                    return packageList.Any(x => x == "uz.dida.payme" || x == "uz.dida.p2me");
            }
            return false;
        }

        public static async Task<bool> PaymentApplicationCallAsync(OnlinePayType onlinePayType, Context context = null) => PaymentApplicationCall(onlinePayType, context);

        /// <summary>
        /// Starts the payment app by explicit component. The first package is tried first; if
        /// starting it throws, the second package is tried with the same activity class, and false
        /// is returned only when both fail or the type is not Payme.
        /// </summary>
        public static bool PaymentApplicationCall(OnlinePayType onlinePayType, Context context = null)
        {
            if (onlinePayType == OnlinePayType.Payme)
            {
                try
                {
                    var intent = new Intent();
                    intent.SetComponent(new ComponentName("uz.dida.payme", "uz.dida.payme.ui.activities.SplashActivity"));
                    context.StartActivity(intent);
                    return true;
                }
                catch
                {
                }
                try
                {
                    var intent = new Intent();
                    intent.SetComponent(new ComponentName("uz.dida.p2me", "uz.dida.payme.ui.activities.SplashActivity"));
                    context.StartActivity(intent);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Falls back to the list bottom-panel colour when the tab bar colour is transparent.
        /// </summary>
        public static Color GetTabBarBgColor()
        {
            return !AppColor.TabBarBG.IsTransparent() ? AppColor.TabBarBG : AppColor.ListViewBottomPanelBG;
        }

        /// <summary>
        /// From API 31 the vibrator comes from VibratorManager, below that from the older system
        /// service.
        /// </summary>
        private static void Vibrate(Context context, int milliseconds, int amplitude = -1)
        {
            Vibrator vibrator;
            if ((int)Android.OS.Build.VERSION.SdkInt >= 31)
            {
                var vibrationManager = (VibratorManager)context.GetSystemService(Context.VibratorManagerService);
                vibrator = vibrationManager.DefaultVibrator;
            }
            else
                vibrator = (Vibrator)context.GetSystemService(Context.VibratorService);

            if (vibrator != null)
            {
                // From API 26 a one-shot effect is used; an amplitude of 0 becomes -1, the
                // platform default amplitude, and -1 passes through.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                    vibrator.Vibrate(VibrationEffect.CreateOneShot(milliseconds, amplitude == 0 ? -1 : amplitude));
                else
                    vibrator.Vibrate(milliseconds / 10);
            }
        }

        /// <summary>
        /// 40 ms at the maximum amplitude of 255.
        /// </summary>
        public static void VibrateLight(Context context)
        {
            Vibrate(context, 40, 255);
        }

        /// <summary>
        /// 100 ms at the maximum amplitude of 255.
        /// </summary>
        public static void VibrateHeavy(Context context)
        {
            Vibrate(context, 100, 255);
        }

        /// <summary>
        /// Replaces the primary clip with plain text under the fixed label "label".
        /// </summary>
        public static void SetClipboard(string text, Context context)
        {
            ClipboardManager clipboardManager = (ClipboardManager)context.GetSystemService(Context.ClipboardService);
            ClipData clip = ClipData.NewPlainText("label", text);
            clipboardManager.PrimaryClip = clip;
        }

        /// <summary>
        /// Divides out the user's font scale. With density 2 and scaledDensity 2.5 (font scale
        /// 1.25), 10 dp becomes 10*2/2.5 = 8 sp, which renders at the same pixel size as 10 dp.
        /// </summary>
        public static float ConvertDpToSp(float dp, Context context)
        {
            var density = context.Resources.DisplayMetrics.Density;
            var scaledDensity = context.Resources.DisplayMetrics.ScaledDensity;
            return dp * density / scaledDensity;
        }
    }
}
