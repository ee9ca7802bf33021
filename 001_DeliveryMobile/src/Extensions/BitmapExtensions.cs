/*
 * Writes a bitmap to a file and checks whether a rectangle of a bitmap is dark on average.
 */
using Android.Graphics;

namespace DeliveryMobile.Extensions;

public static class BitmapExtensions
{
    /// <summary>
    /// A null bitmap writes nothing; otherwise the file is created or overwritten.
    /// </summary>
    public static void SaveImageToFile(this Bitmap bitmap, string fileName, bool isPng, bool isCompress = true)
    {
        if (bitmap is null)
        {
            return;
        }
        using FileStream fs = new(fileName, FileMode.Create);
        // Quality is 50 when compressing and 100 otherwise; the PNG format ignores quality because
        // it is lossless.
        _ = bitmap.Compress((isPng ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg) ?? throw new InvalidOperationException(), isCompress ? 50 : 100, fs);
        fs.Flush();
        fs.Close();
    }
    
    public static bool IsDarkArea(this Bitmap bitmap, Rect area)
    {
        if (bitmap == null) return false;

        // The area size is clamped to fit within the bitmap. Left and Top are used as given, so the area
        // must start inside the bitmap.
        var areaWidth  = area.Width();
        var areaHigh   = area.Height();

        // Example: a 100 px wide bitmap with Left 80 and width 40 gives areaWidth 20.
        if (bitmap.Width  - area.Left < areaWidth)  areaWidth  = bitmap.Width  - area.Left;
        if (bitmap.Height - area.Top  < areaHigh)   areaHigh   = bitmap.Height - area.Top;

        var cropBmp = Bitmap.CreateBitmap(bitmap, area.Left, area.Top, areaWidth, areaHigh);

        double totalLuminance = 0;
        var pixelCount = 0;
        for (var y = 0; y < areaHigh; y++)
        {
            for (var x = 0; x < areaWidth; x++)
            {
                var pixel = cropBmp.GetPixel(x, y);
                var r = Color.GetRedComponent(pixel);
                var g = Color.GetGreenComponent(pixel);
                var b = Color.GetBlueComponent(pixel);
                var a = Color.GetAlphaComponent(pixel);

                //      Учитываем прозрачность
                var luminance = (0.299 * r + 0.587 * g + 0.114 * b) * (a / 255.0) + 255 * (1.0 - a / 255.0);
                totalLuminance += luminance;
                pixelCount++;
            }
        }

        var avgLuminance = totalLuminance / pixelCount;
        // An average below 128, the midpoint of 0..255, counts as dark.
        return avgLuminance < 128;
    }
}
