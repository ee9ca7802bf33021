/*
 * Hosts the profile tab's stack of child activities, rooted at MenuForm. Push, pop, collapse and
 * Back handling work as in AboutActivityGroup, through an id list kept for the
 * LocalActivityManager. On top of that it has entry points that first collapse the stack to the
 * root. They then push the history list, a single history entry or the message list, passing data
 * as serialized intent extras, or hand bonus info to MenuForm. GetCurrentActivityType reports the
 * top child's type, and OnActivityResult forwards results the group receives to that child.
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
using Newtonsoft.Json;
using AndroidX.DrawerLayout.Widget;
using Android.Views.Animations;
using Com.Appsflyer.Internal;
using Android.Content.PM;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    //----------------------------------------------------------------
    [Obsolete("obsolete")]
    [Activity(Label = "Профиль", ScreenOrientation = ScreenOrientation.Portrait)]
    //----------------------------------------------------------------
    public class MenuActivityGroup : ActivityGroup
    {
        //----------------------------------------------------------------
        List<string> _idList = new List<string>();
        //----------------------------------------------------------------
        static readonly Type DefaultType = typeof(MenuForm);
        //----------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _idList = new List<string>();
            // The root entry is MenuForm under the id "MenuForm"; every Show method collapses back
            // to it first.
            StartChildActivity(DefaultType.Name, new Intent(this, DefaultType));
        }
        //----------------------------------------------------------------
        public void StartChildActivity(string id, Intent intent) //
        {
            // A request for the id already on top shows that child again without pushing or
            // animating.
            bool navigateNext = (_idList.Count > 0) && (_idList[_idList.Count - 1] == id);
            if (!navigateNext)
            {
                LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_right_to_left_3));
            }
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
            if (_idList.Count <= 0)
                return;
            int idx = _idList.Count - 1;
            // Pops the top child only when it sits above the root. With the root alone, the root
            // is just shown again.
            if (idx > 0)
            {
                LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_left_to_right_4));
                LocalActivityManager?.DestroyActivity(_idList[idx], true);
                _idList.RemoveAt(idx);
                --idx;
            }
            string id = _idList[idx];
            // The child below is restarted with its own stored intent; if the manager has lost it,
            // the view is left unchanged.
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
            // Destroys children from the top down and keeps only the root. When isAnimated is set,
            // only the first, visible child gets the slide.
            if (_idList.Count <= 1)
                return;
            while (_idList.Count > 1)
            {
                if (isAnimated)
                {
                    LocalActivityManager?.CurrentActivity?.Window?.DecorView.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.move_from_left_to_right_4));
                    isAnimated = false;
                }
                LocalActivityManager?.DestroyActivity(_idList[_idList.Count - 1], true);
                _idList.RemoveAt(_idList.Count - 1);
            }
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
            // At the root the press goes to a TabHostForm parent.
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
            // Back is consumed on key down; OnKeyUp performs the back navigation.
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
        public void ShowHistoryList(Message message) //
        {
            // After collapsing, only MenuForm is on the stack, so the new id differs from the top
            // and is pushed with its animation.
            CloseAllChildActivity(false);
            Intent intent = new Intent(this, typeof(HistoryListForm));
            if (message != null)
                intent.PutExtra("paramMessage", message.Serialized());
            // ClearTop is set on the intent handed to the local activity manager.
            intent.AddFlags(ActivityFlags.ClearTop);
            StartChildActivity("HistoryListForm", intent);
        }
        //----------------------------------------------------------------
        public void ShowHistory(History history, Message message = null) //
        {
            CloseAllChildActivity(false);
            Intent intent = new Intent(this, typeof(HistoryForm));
            // The history goes as a Newtonsoft.Json string under "paramHistory".
            intent.PutExtra("paramHistory", JsonConvert.SerializeObject(history));
            if (message != null)
            {
                intent.PutExtra("paramMessage", message.Serialized());
                // With a message, the order state is sent as its int value and the order status as
                // is, next to the serialized message.
                intent.PutExtra("orderState", (int)message.OrderState);
                intent.PutExtra("orderStatus", message.OrderStatus);
            }
            intent.AddFlags(ActivityFlags.ClearTop);
            StartChildActivity("HistoryForm", intent);
        }
        //----------------------------------------------------------------
        public void ShowMessageList(Message message) //
        {
            CloseAllChildActivity(false);
            Intent intent = new Intent(this, typeof(MessageListForm));
            if (message != null)
                intent.PutExtra("paramMessage", message.Serialized());
            // Same pattern as ShowHistoryList, with no intent flags added.
            StartChildActivity("MessageListForm", intent);
        }
        //----------------------------------------------------------------
        public void ShowBonusInfo() //
        {
            CloseAllChildActivity(false);
            // After collapsing, showing bonus info is left to MenuForm.ShowBonusInfo, with this
            // group passed in.
            MenuForm.ShowBonusInfo(this);
        }
        //----------------------------------------------------------------
        public Type GetCurrentActivityType()
        {
            // An empty stack reports the group's own type.
            if (_idList.Count <= 0)
                return (typeof(DeliveryMobile.MenuActivityGroup));

            // If the manager no longer holds the top id, the group's type is returned as well.
            Activity? activity = LocalActivityManager?.GetActivity(_idList[_idList.Count - 1]);
            if (activity != null)
                return (activity.GetType());

            return (typeof(DeliveryMobile.MenuActivityGroup));
        }
        //----------------------------------------------------------------
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent? data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The base handling runs first; with an empty stack the result is not forwarded.
            if (_idList.Count <= 0)
                return;

            Activity? activity = LocalActivityManager?.GetActivity(_idList[_idList.Count - 1]);
            if (activity == null)
                return;

            // Looks up a non-public instance OnActivityResult on the top child's runtime type,
            // which includes the protected Activity override. It is called with the same three
            // arguments; if no method is found, nothing is invoked.
            var methodInfo = (activity.GetType()).GetMethod("OnActivityResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            methodInfo?.Invoke(activity, new Object[] { requestCode, resultCode, data });
            return;
        }
        //----------------------------------------------------------------
    }
    //----------------------------------------------------------------
}
