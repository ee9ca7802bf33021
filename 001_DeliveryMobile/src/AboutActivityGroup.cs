/*
 * Keeps a stack of child activities inside one tab, started through the ActivityGroup's
 * LocalActivityManager, and shows the top child's decor view as this group's content. The private
 * _idList holds the child ids in push order. The navigation methods treat its last entry as the
 * visible child and its first entry as the root, which OnCreate starts from AboutForm. A Back key
 * press is caught on key up and sent to OnBackPressed. That method pops one child, or at the root
 * hands the press to a TabHostForm parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;


namespace DeliveryMobile
{
    //----------------------------------------------------------------
    [Obsolete("obsolete")]
    [Activity(Label = "Контакты", ScreenOrientation = ScreenOrientation.Portrait)]
    //----------------------------------------------------------------
    public class AboutActivityGroup : ActivityGroup
    {
        //----------------------------------------------------------------
        List<string> _idList = new List<string>();
        //----------------------------------------------------------------
        static readonly Type DefaultType = typeof(AboutForm);
        //----------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _idList = new List<string>();
            // Starts AboutForm as the root under the id "AboutForm". If the manager returns no
            // Window, the id is not recorded and the stack stays empty.
            StartChildActivity(DefaultType.Name, new Intent(this, DefaultType));
        }
        //----------------------------------------------------------------
        public void StartChildActivity(string id, Intent intent) //
        {
            // navigateNext is true only when the requested id is already on top. That child is
            // then started and shown again with no animation and no second stack entry. Example:
            // with stack [AboutForm], requesting "AboutForm" re-shows it, while any other id is
            // pushed.
            bool navigateNext = (_idList.Count > 0) && (_idList[_idList.Count - 1] == id);
            if (!navigateNext)
            {
                // The outgoing view starts its slide before the manager swaps in the new child's
                // window.
                LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_right_to_left_3));
            }
            // If the manager is null or returns no Window, nothing is shown and the id is not
            // added.
            if (LocalActivityManager?.StartActivity(id, intent) is Window window)
            {
                if (!navigateNext)
                {
                    window.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_left_to_right_3));
                    _idList.Add(id);
                }
                SetContentView(window.DecorView);
            }
        }
        //----------------------------------------------------------------
        public override void FinishActivityFromChild(Activity child, int requestCode)
        {
            // With an empty stack there is no child to return to.
            if (_idList.Count <= 0)
                return;
            int idx = _idList.Count - 1;
            // The child argument is not used; the top entry is always the one popped. Example:
            // [AboutForm, X] destroys X and leaves idx 0. With only the root left, nothing is
            // destroyed and the root is just shown again.
            if (idx > 0)
            {
                LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_left_to_right_4));
                LocalActivityManager?.DestroyActivity(_idList[idx], true);
                _idList.RemoveAt(idx);
                --idx;
            }
            string id = _idList[idx];
            // The child below is restarted with the intent it was first started with. If the
            // manager no longer holds it, the method returns without changing the view.
            Intent intent = LocalActivityManager?.GetActivity(id)?.Intent;
            if (intent == null)
            {
                return;
            }
            if (LocalActivityManager?.StartActivity(id, intent) is Window window)
            {
                window.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_right_to_left_4));
                SetContentView(window.DecorView);
            }
        }
        //----------------------------------------------------------------
        public void CloseAllChildActivity(bool isAnimated = false)
        {
            // Only a stack holding children above the root is collapsed. Unlike
            // FinishActivityFromChild, a lone root is not shown again here.
            if (_idList.Count <= 1)
                return;
            while (_idList.Count > 1)
            {
                // Only the first destroyed child, the visible one, gets the slide-out, because
                // isAnimated is cleared after it.
                if (isAnimated)
                {
                    LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_left_to_right_4));
                    isAnimated = false;
                }
                LocalActivityManager?.DestroyActivity(_idList[_idList.Count - 1], true);
                _idList.RemoveAt(_idList.Count - 1);
            }
            // After the loop only the root remains. It is restarted from its stored intent and
            // slid in.
            string id = _idList[0];
            Intent intent = LocalActivityManager?.GetActivity(id)?.Intent;
            if (intent == null)
            {
                return;
            }
            if (LocalActivityManager?.StartActivity(id, intent) is Window window)
            {
                window.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_right_to_left_4));
                SetContentView(window.DecorView);
            }
        }
        //----------------------------------------------------------------
        public override void OnBackPressed()
        {
            int idx = _idList.Count;
            // A child above the root can be popped; if the manager cannot find that child, the
            // press is dropped. At the root the press goes to the parent if it is a TabHostForm,
            // and is dropped otherwise.
            if (idx > 1)
            {
                if (!(LocalActivityManager?.GetActivity(_idList[idx - 1]) is Activity activity))
                    return;
                FinishActivityFromChild(activity, 0);
            }
            else
            {
                (Parent as TabHostForm)?.OnBackPressed();
            }
        }
        //----------------------------------------------------------------
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back is consumed on key down, so only OnKeyUp acts on it, once per press.
            if (keyCode == Keycode.Back)
                return true;
            else
                return base.OnKeyDown(keyCode, e);
        }
        //----------------------------------------------------------------
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            else
                return base.OnKeyUp(keyCode, e);
        }
        //----------------------------------------------------------------
    }
    //----------------------------------------------------------------
}
