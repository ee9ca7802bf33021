/*
 * Supplies a view's outline as a rounded rectangle over the view's current width and height, with
 * a fixed radius in pixels, for the shadows or clipping that use that outline.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace DeliveryMobile
{
    public class RoundedOutlineProvider : ViewOutlineProvider
    {
        private float _radius;

        public RoundedOutlineProvider(float radiusPx)
        {
            _radius = radiusPx;
        }

        public override void GetOutline(View view, Outline outline)
        {
            if (view == null)
                return;

            var rect = new Rect(0, 0, view.Width, view.Height);
            outline?.SetRoundRect(rect, _radius);
        }
    }
}
