/*
 * Decodes raw image bytes into an ARGB_8888 bitmap, optionally resized, and returns null on null
 * input or on any failure, reporting the error.
 */
using Android.Graphics;

namespace DeliveryMobile.Extensions;

public static class ByteExtensions
{
    public static Bitmap ByteArrayToImage(this byte[] data, int size = 0) 
    {
        if (data == null)
        {
            return null;
        }

        Bitmap bitmap;
        try 
        {
            //          Проверяем размер изображения
            var stream = new MemoryStream(data);

            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            // A bounds-only pass reads just the image header; it returns no pixels, and its stream
            // is closed before the full decode.
            _  = BitmapFactory.DecodeStream(stream, null, options);
            stream.Close();
            
            //          Перекачиваем изображение. Android отказывается декодировать изображения без перекодирования
            options = new BitmapFactory.Options
            {
                InPreferredConfig = Bitmap.Config.Argb8888
            };
            // A new MemoryStream is needed because the first one is closed.
            bitmap = BitmapFactory.DecodeStream(new MemoryStream(data), null, options);
            
            if (size != 0)
            {
                // Resizing happens only when a nonzero size is given; 0 keeps the decoded size.
                bitmap = Util.ResizeImage(bitmap, size, 0);
            }
        }
        catch (Exception e)
        {
            // Failures are reported and turned into a null result, so callers must handle null.
            ApiDeliveryWorker.SendError("Ошибка конвертации byte[]->bitmap", "Util.ByteArrayToBitmap", e.Message);
            return null;
        }
        return bitmap;
    }
}
