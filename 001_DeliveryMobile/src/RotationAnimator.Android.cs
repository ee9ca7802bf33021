/*
 * Spins a view without end and lets callers stop it only at the end of a full turn. StartAnimation
 * starts a one-second, 360-degree linear rotation about the view's center and creates a completion
 * source. Each repeat completes the current source and replaces it with a new one.
 * StopAnimationAsync waits for the next repeat when the view is animating and shown, then clears
 * the animation.
 */
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using System.Threading.Tasks;
using System;

namespace DeliveryMobile
{
    public class RotationAnimator
    {
        private readonly View _view;
        private RotateAnimation _rotateAnimation;
        private TaskCompletionSource<bool> _cycleCompletionSource;

        public RotationAnimator(View view)
        {
            _view = view;
            InitializeAnimation();
        }

        private void InitializeAnimation()
        {
            _rotateAnimation = new RotateAnimation(0f, 360f,
                                                   Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
            {
                Duration = 1000,
                Interpolator = new LinearInterpolator(),
                RepeatCount = Animation.Infinite
            };
            

            // The listener holds the animator and reports each repeat, which marks a finished
            // turn.
            _rotateAnimation.SetAnimationListener(new AnimationListener(this));
        }

        public void StartAnimation()
        {
            // Each start gets a new source, so a later wait never uses a source left from an
            // earlier run.
            _cycleCompletionSource = new TaskCompletionSource<bool>();
            _view.StartAnimation(_rotateAnimation);
        }

        public async Task StopAnimationAsync()
        {
            // With no source, no running animation or a view that isn't shown, the animation is
            // cleared at once without waiting.
            if (_cycleCompletionSource != null && _view.Animation != null && _view.IsShown)
            {
                await _cycleCompletionSource.Task;
            }

            _view.ClearAnimation();
        }

        private void OnCycleCompleted()
        {
            // Completing the source before replacing it lets a caller waiting on this turn resume,
            // while the next turn gets a fresh source. TrySetResult ignores a source that is
            // already completed.
            _cycleCompletionSource.TrySetResult(true);

            _cycleCompletionSource = new TaskCompletionSource<bool>();
        }

        private class AnimationListener : Java.Lang.Object, Animation.IAnimationListener
        {
            private RotationAnimator _animator;

            public AnimationListener(RotationAnimator animator)
            {
                _animator = animator;
            }

            public void OnAnimationStart(Animation animation) { }

            public void OnAnimationEnd(Animation animation) { }

            public void OnAnimationRepeat(Animation animation)
            {
                _animator.OnCycleCompleted();
            }
        }
    }
}
