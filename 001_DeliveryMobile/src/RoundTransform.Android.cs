/*
 * Picasso transformation that draws a bitmap into a new one with rounded corners, scaling the
 * radius by the screen density. The round type chooses which side is rounded. For left, right, top
 * or bottom, the rectangle is stretched past the opposite edge by twice the radius, so only the
 * chosen side's corners show as rounded. Any other value rounds all four corners. Key combines the
 * radius and the type into the cache key.
 */
using System;
using Android.Graphics;
using Square.Picasso;

namespace DeliveryMobile
{
    public class RoundTransform : Java.Lang.Object, ITransformation
    {
        readonly float _radius;
        readonly string _roundType;

        public RoundTransform(float radius, string roundType)
        {
            // The radius is scaled by the display density. For example, 8 at density 2.0 gives 16
            // pixels, and the density falls back to 1 when resources are missing.
            var scale = AppDelegate.Sender.Resources?.DisplayMetrics?.Density ?? 1.0f;

            _radius = radius * scale;
            _roundType = roundType;
        }

        public Bitmap Transform(Bitmap source)
        {
            // A zero radius returns the input unchanged, without a copy.
            if (_radius.Equals(0))
            {
                return source;
            }

            var target = Bitmap.CreateBitmap(source);
            if (target != source)
            {
                source.Recycle();
            }

            var newBitmap = Bitmap.CreateBitmap(source.Width, source.Height, source.GetConfig());

            var paint = new Paint();
            // The shader paints the bitmap at its own coordinates, so the rounded rectangle acts
            // as a mask over it.
            var shader = new BitmapShader(target, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
            paint.SetShader(shader);
            paint.AntiAlias = true;

            var canvas = new Canvas(newBitmap);

            var widthExpansionAmount = 0;
            var heightExpansionAmount = 0;

            var endWidth = source.Width;
            var endHeight = source.Height;

            // Matching is done on the lowercased type. For example, a 16-pixel radius with "Left"
            // on a 100x100 image draws the rectangle from 0,0 to 132,100, which pushes the right
            // corners off the canvas.
            switch (_roundType.ToLower())
            {
                case Type.Left:
                    endWidth += (int)(_radius * 2);
                    break;

                case Type.Right:
                    widthExpansionAmount -= (int)(_radius * 2);
                    break;

                case Type.Top:
                    endHeight += (int)(_radius * 2);
                    break;

                case Type.Bottom:
                    heightExpansionAmount -= (int)(_radius * 2);
                    break;
            }

            canvas.DrawRoundRect(new RectF(widthExpansionAmount, heightExpansionAmount, endWidth, endHeight), _radius, _radius, paint);

            if (source != newBitmap)
            {
                target.Recycle();
            }

            return newBitmap;
        }

        public string Key
        {

            // The cache key holds the radius and the round type, so transforms that differ only in
            // round type get separate cache entries.
            get { return "rounded(radius=" + _radius + ", type=" + _roundType + ")"; }
        }

        /// <summary>
        /// These are the accepted round-type values. All needs no case of its own, because the
        /// default rectangle already rounds every corner.
        /// </summary>
        public struct Type
        {
            public const string All = "all";
            public const string Left = "left";
            public const string Right = "right";
            public const string Top = "top";
            public const string Bottom = "bottom";
        }

    }
}
