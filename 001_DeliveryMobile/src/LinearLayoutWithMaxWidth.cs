/*
 * A LinearLayout whose width can be capped at runtime: before the base layout measures, OnMeasure
 * shrinks the incoming width spec's size to the cap and keeps its mode.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace DeliveryMobile
{
    public class LinearLayoutWithMaxWidth:LinearLayout
    {
        /// <summary>
        /// Zero or negative means no cap, because OnMeasure clamps only when this is positive.
        /// </summary>
        private int _maxWidth;
        public LinearLayoutWithMaxWidth(Context context): base(context)
        {
            
        }
        public LinearLayoutWithMaxWidth(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public LinearLayoutWithMaxWidth(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// This only stores the value, so it applies on the next measure pass.
        /// </summary>
        public void SetMaximumWidth(int maxWidth)
        {
            _maxWidth = maxWidth;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (_maxWidth > 0)
            {
                var width = MeasureSpec.GetSize(widthMeasureSpec);
                var widthMode = MeasureSpec.GetMode(widthMeasureSpec);

                if (width > _maxWidth)
                {
                    width = _maxWidth;

                }
                // For example, a spec size of 900 with a cap of 600 becomes 600, in the same mode.
                widthMeasureSpec = MeasureSpec.MakeMeasureSpec(width, widthMode);
            }

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        
    }
}
