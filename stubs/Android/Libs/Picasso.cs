// Stand-in of Picasso (Square.Picasso; no Android runs here): loads a file into an ImageView on the
// UI loop: decodes it with BitmapFactory, resizes, applies the transformations, sets the bitmap and
// records the loaded path in Picasso.LoadedUrls (a stand-in hook for the device's screen dump).
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Widget;

namespace Square.Picasso
{
    public interface ITransformation
    {
        Bitmap Transform(Bitmap source);
        string Key { get; }
    }

    public sealed class Picasso : Java.Lang.Object
    {
        static readonly Picasso Singleton = new Picasso();

        Picasso() { }

        // The path or URL each ImageView was last loaded from (stand-in hook; UI thread only).
        public static Dictionary<ImageView, string> LoadedUrls { get; } = new Dictionary<ImageView, string>();

        public static Picasso Get() => Singleton;

        public RequestCreator Load(Java.IO.File file) => new RequestCreator(file?.Path);

        // The request each ImageView waits for; a newer request or CancelRequest replaces it.
        internal static Dictionary<ImageView, RequestCreator> Pending { get; } = new Dictionary<ImageView, RequestCreator>();

        public void CancelRequest(ImageView view) => Pending.Remove(view);
    }

    public sealed class RequestCreator : Java.Lang.Object
    {
        readonly string _path;
        readonly List<ITransformation> _transformations = new List<ITransformation>();
        int _targetWidth, _targetHeight;
        bool _centerCrop, _centerInside;

        internal RequestCreator(string path) => _path = path;

        public RequestCreator Resize(int targetWidth, int targetHeight)
        {
            if (targetWidth < 0 || targetHeight < 0 || targetWidth == 0 && targetHeight == 0)
                throw new ArgumentException("Width and height must be positive numbers, one of them may be 0.");
            _targetWidth = targetWidth;
            _targetHeight = targetHeight;
            return this;
        }

        public RequestCreator CenterCrop() { _centerCrop = true; return this; }
        public RequestCreator CenterInside() { _centerInside = true; return this; }

        public RequestCreator Transform(ITransformation transformation)
        {
            _transformations.Add(transformation);
            return this;
        }

        public void Into(ImageView target) => Into(target, null, null);

        public void Into(ImageView target, Action onSuccess, Action<Java.Lang.Exception> onError)
        {
            if (target == null)
                throw new ArgumentException("Target must not be null.");
            Picasso.Pending[target] = this;
            // Decoding, resizing and transformations all run in this callback on the main looper,
            // and nothing is cached. Picasso, by contrast, decodes off the main thread and keeps a
            // memory cache.
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                if (!Picasso.Pending.TryGetValue(target, out var pending) || pending != this)
                    return;
                Picasso.Pending.Remove(target);
                Bitmap bitmap;
                try
                {
                    bitmap = Decode();
                }
                catch (Exception e)
                {
                    onError?.Invoke(e as Java.Lang.Exception ?? new Java.Lang.Exception(e.Message));
                    return;
                }
                target.SetImageBitmap(bitmap);
                Picasso.LoadedUrls[target] = _path;
                onSuccess?.Invoke();
            });
        }

        Bitmap Decode()
        {
            var bitmap = _path == null ? null : BitmapFactory.DecodeFile(_path);
            if (bitmap == null)
                throw new Java.Lang.Exception("Failed to decode " + _path);
            if (_targetWidth > 0 || _targetHeight > 0)
            {
                float sx = _targetWidth > 0 ? (float)_targetWidth / bitmap.Width : (float)_targetHeight / bitmap.Height;
                float sy = _targetHeight > 0 ? (float)_targetHeight / bitmap.Height : sx;
                if (_centerInside)
                    sx = sy = Math.Min(sx, sy);
                // CenterCrop here only scales to the target size and crops nothing, and neither
                // flag is checked against a missing Resize or against the other flag. Picasso
                // instead crops, and throws in those cases.
                int width = _centerCrop ? (_targetWidth > 0 ? _targetWidth : (int)Math.Round(bitmap.Width * sx)) : (int)Math.Round(bitmap.Width * sx);
                int height = _centerCrop ? (_targetHeight > 0 ? _targetHeight : (int)Math.Round(bitmap.Height * sy)) : (int)Math.Round(bitmap.Height * sy);
                bitmap = Bitmap.CreateScaledBitmap(bitmap, Math.Max(1, width), Math.Max(1, height), true);
            }
            foreach (var transformation in _transformations)
                bitmap = transformation.Transform(bitmap) ?? throw new Java.Lang.Exception("Transformation " + transformation.Key + " returned null.");
            return bitmap;
        }
    }
}
