/*
 * A full-screen popup view that lets the user pick the Delivery, SelfService or SelfInside order
 * type. The host activity constructs it and awaits InitViewAsync, which loads the terminal list,
 * inflates the layout, binds every control, wires the buttons and paints the current state.
 * Delivery opens AddressListForm, and the other two open TerminalListForm. Both are started for a
 * result on the host activity. The public callbacks take the chosen address or terminal, write the
 * choice into AppSettings, close the form through the action given to SetOnClose, and raise the
 * app-wide order-type change event.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views.Animations;
using Android.Widget;
using DeliveryMobile.Extensions;
using LinearLayout = Android.Widget.LinearLayout;
using Color = Android.Graphics.Color;

namespace DeliveryMobile
{
    public class OrderTypeForm : LinearLayout
    {
        /// <summary>
        /// This token is cancelled by CloseForm, so a form closed while terminals are still loading
        /// does not go on to build its views. It is never reset, so it stays cancelled for the life
        /// of this instance.
        /// </summary>
        private readonly CancellationTokenSource _ctsTerminalList = new CancellationTokenSource();
        /// <summary>
        /// This is the host activity. It is used for inflating, loading animations and starting the
        /// address and terminal forms for a result.
        /// </summary>
        private Activity _activity;
        private readonly ConfigExternal _configExternal;
        
        private RelativeLayout vBase;
        private RelativeLayout btnClose;
        
        private ImageView imgClose;
        private TextView lblTitle;
        
        private TextView lblDelivery;
        private TextView lblDeliveryDescription;
        
        private TextView lblSelfService;
        private TextView lblSelfServiceDescription;
        
        private TextView lblSelfInside;
        private TextView lblSelfInsideDescription;
        
        private LinearLayout vDelivery;
        private LinearLayout vSelfService;
        private LinearLayout vSelfInside;

        private RelativeLayout btnDelivery;
        private RelativeLayout btnSelfService;
        private RelativeLayout btnSelfInside;
        
        /// <summary>
        /// Each themed color with alpha 0 counts as unset and falls back to a general app color.
        /// These fields are static, so they are computed once per process.
        /// </summary>
        private static readonly Color OrderTypeFormBg = AppColor.OrderTypeFormBG.A.Equals(0) ? AppColor.PopupBG : AppColor.OrderTypeFormBG;
        private static readonly Color OrderTypeFormText = AppColor.OrderTypeFormText.A.Equals(0) ? AppColor.FormText : AppColor.OrderTypeFormText;
        
        private static readonly Color OrderTypeFormItemBg = AppColor.OrderTypeFormItemBG.A.Equals(0) ? AppColor.PopupBG : AppColor.OrderTypeFormItemBG;
        private static readonly Color OrderTypeFormItemText = AppColor.OrderTypeFormItemText.A.Equals(0) ? AppColor.FormText : AppColor.OrderTypeFormItemText;
        
        /// <summary>
        /// The fallback selected background is FormText at alpha 25 of 255, about 10 percent
        /// opacity, so a selected item is only lightly tinted.
        /// </summary>
        private static readonly Color OrderTypeFormItemSelectBg = AppColor.OrderTypeFormItemSelectBG.A.Equals(0) ? Color.Argb(25, AppColor.FormText.R, AppColor.FormText.G, AppColor.FormText.B) : AppColor.OrderTypeFormItemSelectBG;
        private static readonly Color OrderTypeFormItemSelectText = AppColor.OrderTypeFormItemSelectText.A.Equals(0) ? AppColor.FormText : AppColor.OrderTypeFormItemSelectText;
        private static readonly Color OrderTypeFormItemSelectDescription = AppColor.OrderTypeFormItemSelectDescription.A.Equals(0) ? AppColor.ButtonSelectBG : AppColor.OrderTypeFormItemSelectDescription;
        
        /// <summary>
        /// This stays null until the load finishes. OnCreateForm skips its terminal-based filtering
        /// while it is null.
        /// </summary>
        private List<DeliveryTerminal> _terminalList;
        /// <summary>
        /// The owner supplies this through SetOnClose. It runs on every close, including the close
        /// that follows a completed choice.
        /// </summary>
        private Action _onClose;

        public OrderTypeForm(Activity context) : base(context)
        {
            _activity = context;
            _configExternal = AppConfig.External;
        }
        
        public async Task InitViewAsync()
        {
            // Terminals are loaded before anything is inflated. If the form was closed during the
            // load, the method returns without adding any views.
            _terminalList = await DatabaseHelper.GetTerminalListAsync(null, Guid.Empty, _ctsTerminalList.Token);
            if (_ctsTerminalList.Token.IsCancellationRequested) return;
            
            var layoutInflater = LayoutInflater.From(_activity);
            // The layout is inflated without a parent and then added to this view. This view and
            // the root are then stretched to fill their parent.
            var view = layoutInflater?.Inflate(Resource.Layout.layout_order_type_form, null);
            AddView(view);
            
            SetGravity(GravityFlags.Center);
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            RequestLayout();
            
            // Each lookup throws if the layout lacks that id, so a layout missing any control
            // fails here rather than on a later null access.
            var root = FindViewById<LinearLayout>(Resource.Id.root) ?? throw new NullReferenceException();
            root.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            root.RequestLayout();
            
            vBase = FindViewById<RelativeLayout>(Resource.Id.vBase) ?? throw new NullReferenceException();
            btnClose = FindViewById<RelativeLayout>(Resource.Id.btnClose) ?? throw new NullReferenceException();
            
            imgClose = FindViewById<ImageView>(Resource.Id.imgClose) ?? throw new NullReferenceException();
            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle) ?? throw new NullReferenceException();
            
            lblDelivery = FindViewById<TextView>(Resource.Id.lblDelivery) ?? throw new NullReferenceException();
            lblDeliveryDescription = FindViewById<TextView>(Resource.Id.lblDeliveryDescription) ?? throw new NullReferenceException();

            lblSelfService = FindViewById<TextView>(Resource.Id.lblSelfService) ?? throw new NullReferenceException();
            lblSelfServiceDescription = FindViewById<TextView>(Resource.Id.lblSelfServiceDescription) ?? throw new NullReferenceException();

            lblSelfInside = FindViewById<TextView>(Resource.Id.lblSelfInside) ?? throw new NullReferenceException();
            lblSelfInsideDescription = FindViewById<TextView>(Resource.Id.lblSelfInsideDescription) ?? throw new NullReferenceException();
            
            vDelivery = FindViewById<LinearLayout>(Resource.Id.vDelivery) ?? throw new NullReferenceException();
            vSelfService = FindViewById<LinearLayout>(Resource.Id.vSelfService) ?? throw new NullReferenceException();
            vSelfInside = FindViewById<LinearLayout>(Resource.Id.vSelfInside) ?? throw new NullReferenceException();
            
            btnDelivery = FindViewById<RelativeLayout>(Resource.Id.btnDelivery) ?? throw new NullReferenceException();
            btnSelfService = FindViewById<RelativeLayout>(Resource.Id.btnSelfService) ?? throw new NullReferenceException();
            btnSelfInside = FindViewById<RelativeLayout>(Resource.Id.btnSelfInside) ?? throw new NullReferenceException();

            btnClose.SetScaleOnClick(CloseForm);
            // The close icon is tinted only when the configured back-button color is not
            // transparent. Otherwise it keeps its drawable color.
            if (!AppColor.BackButtonProductText.IsTransparent()) imgClose.SetColor(AppColor.BackButtonProductText);
            
            btnDelivery.SetScaleOnClick(ShowAddressListForm);
            btnSelfService.SetScaleOnClick(() => ShowTerminalListForm(false));
            // Both self-service buttons share one handler, and the flag chooses which order type
            // is sent to the terminal list.
            btnSelfInside.SetScaleOnClick(() => ShowTerminalListForm(true));
            
            // Views are painted from the current settings before the entry animation starts.
            UpdateView();
            ViewInitAnimate();
        }
        
        private void CloseButtonVisible(bool isVisible)
        {
            btnClose.SetVisible(isVisible);
            imgClose.SetVisible(isVisible);
        }
        
        public void UpdateView()
        {
            OnCreateForm();
        }
        
        /// <summary>
        /// Only the selected label gets a new color here. OnCreateForm first resets every label to
        /// the item color, so a label from an earlier selection is cleared.
        /// </summary>
        private static void ButtonSelect(ViewGroup button, TextView label)
        {
            button?.Background?.SetColor(OrderTypeFormItemSelectBg);
            label?.SetTextColor(OrderTypeFormItemSelectText);
        }
        
        private static void ButtonUnSelect(ViewGroup button)
        {
            button?.Background?.SetColor(OrderTypeFormItemBg);
        }
        
        /// <summary>
        /// An already saved address is loaded and passed serialized, so the address list opens with
        /// it. Because this method is async void, an exception from the load reaches the caller's
        /// synchronization context, not the click handler.
        /// </summary>
        private async void ShowAddressListForm()
        {
            var intent = new Intent(_activity, typeof(AddressListForm));
            if (AppSettings.AddressId != Guid.Empty) intent.PutExtra("paramInAddress", (await DatabaseHelper.GetAddressAsync(AppSettings.AddressId)).Serialized());
            
            intent.PutExtra("paramInIsConfirmNeed", true);
            intent.PutExtra("paramOwnerName", "OrderTypeForm");

            // The request code marks the result as coming from the address list. The slide
            // animations match the terminal list transition.
            _activity.StartActivityForResult(intent, (int)Util.FormType.AddressList, ActivityOptions.MakeCustomAnimation(_activity, Resource.Animation.push_left_in, Resource.Animation.push_left_out)?.ToBundle());
        }
        
        public void AddressListFormCallback(Address address, List<AppSettings.TerminalByDepartmentType> terminalByDepartmentList)
        {
            // Only this path passes an address, so only a delivery choice updates the stored
            // address id and name.
            UpdateOrderType(terminalByDepartmentList, OrderTypeEnum.Delivery, address);
        }
        
        private void ShowTerminalListForm(bool isSelfInside)
        {
            var intent = new Intent(_activity, typeof(TerminalListForm));
            // The self-service flag is true for both buttons, and paramOrderType tells SelfService
            // from SelfInside.
            intent.PutExtra("paramIsSelfService", true);
            
            if (isSelfInside) intent.PutExtra("paramOrderType", (int)OrderTypeEnum.SelfInside);
            else intent.PutExtra("paramOrderType", (int)OrderTypeEnum.SelfService);
            
            intent.PutExtra("paramOwnerName", "OrderTypeForm");

            _activity.StartActivityForResult(intent, (int)Util.FormType.TerminalList, ActivityOptions.MakeCustomAnimation(_activity, Resource.Animation.push_left_in, Resource.Animation.push_left_out)?.ToBundle());
        }
        
        public void TerminalListFormCallback(DeliveryTerminal terminal, OrderTypeEnum orderType)
        {
            // A single entry is built with no department and the chosen terminal id. This replaces
            // whatever terminal mapping was stored before.
            var terminalByDepartmentList = new List<AppSettings.TerminalByDepartmentType>
            {
                new() {DepartmentId = null, TerminalId = terminal.Id}
            };
            
            UpdateOrderType(terminalByDepartmentList, orderType);
        }
        
        private void ViewInitAnimate()
        {
            vBase?.StartAnimation(AnimationUtils.LoadAnimation(_activity, Resource.Animation.form_bg_init));
        }
        
        private void CloseForm()
        {
            // Cancelling after the load has finished has no effect, so this is safe to reach from
            // either the close button or a completed choice.
            _ctsTerminalList.Cancel();
            
            _onClose?.Invoke();
        }
        
        public void SetOnClose(Action onClose)
        {
            _onClose = onClose;
        }
        
        private void OnCreateForm()
        {
            Util.SetTextFont(AppConfig.FontSizeSmall, lblDeliveryDescription, lblSelfServiceDescription, lblSelfInsideDescription);
            // The flag passed to SetTextFont is true only for the label of the active order type.
            Util.SetTextFont(AppConfig.FontSizeSmall, AppSettings.OrderTypeActive.Equals(OrderTypeEnum.Delivery), lblDelivery);
            Util.SetTextFont(AppConfig.FontSizeSmall, AppSettings.OrderTypeActive.Equals(OrderTypeEnum.SelfService), lblSelfService);
            Util.SetTextFont(AppConfig.FontSizeSmall, AppSettings.OrderTypeActive.Equals(OrderTypeEnum.SelfInside), lblSelfInside);
            
            vBase?.SetBgColor(OrderTypeFormBg);
            
            Util.SetTextColor(OrderTypeFormText, lblTitle);
            Util.SetTextColor(OrderTypeFormItemText, lblDelivery, lblSelfService, lblSelfInside);
            Util.SetTextColor(OrderTypeFormItemSelectDescription, lblDeliveryDescription, lblSelfServiceDescription, lblSelfInsideDescription);
            
            ButtonUnSelect(btnDelivery);
            ButtonUnSelect(btnSelfService);
            ButtonUnSelect(btnSelfInside);

            // With None, no button is highlighted. The close button is also hidden below, so the
            // form cannot be dismissed until a type is chosen.
            switch (AppSettings.OrderTypeActive)
            {
                case OrderTypeEnum.Delivery:
                    ButtonSelect(btnDelivery, lblDelivery);
                    break;
                
                case OrderTypeEnum.SelfService:
                    ButtonSelect(btnSelfService, lblSelfService);
                    break;
                
                case OrderTypeEnum.SelfInside:
                    ButtonSelect(btnSelfInside, lblSelfInside);
                    break;
                
                case OrderTypeEnum.None:
                    break;
            }
            
            CloseButtonVisible(!AppSettings.OrderTypeActive.Equals(OrderTypeEnum.None));
            
            lblDelivery.SetText("С+ДОСТАВКОЙ".ToUpper());
            lblSelfService.SetText("С+СОБОЙ".ToUpper());
            lblSelfInside.SetText(_configExternal.SelfServiceInsideText.ToUpper());
            
            // Visibility is decided in two passes. First, the external config's list of available
            // types decides which rows are shown. Second, once terminals are loaded, a shown row
            // stays visible only if at least one terminal supports that type.
            vDelivery.SetVisible(_configExternal.OrderTypeListAvailable.Any(x => x.Equals(OrderTypeEnum.Delivery)));
            // A description shows only under the visible row of the active type. Delivery's
            // description is the stored address name.
            lblDeliveryDescription.SetVisible(vDelivery.IsVisible() && AppSettings.OrderTypeActive.Equals(OrderTypeEnum.Delivery));
            if (lblDeliveryDescription.IsVisible()) lblDeliveryDescription.SetText(AppSettings.AddressName);
            
            vSelfService.SetVisible(_configExternal.OrderTypeListAvailable.Any(x => x.Equals(OrderTypeEnum.SelfService)));
            lblSelfServiceDescription.SetVisible(vSelfService.IsVisible() && AppSettings.OrderTypeActive.Equals(OrderTypeEnum.SelfService));
            // The self-service descriptions are blanked in this pass. The terminal pass below
            // fills them with the active terminal's name.
            if (lblSelfServiceDescription.IsVisible()) lblSelfServiceDescription.SetText("");
            
            vSelfInside.SetVisible(_configExternal.OrderTypeListAvailable.Any(x => x.Equals(OrderTypeEnum.SelfInside)));
            lblSelfInsideDescription.SetVisible(vSelfInside.IsVisible() && AppSettings.OrderTypeActive.Equals(OrderTypeEnum.SelfInside));
            if (lblSelfInsideDescription.IsVisible()) lblSelfInsideDescription.SetText("");
            
            // A terminal whose OrderTypeList is null counts as supporting every type. For example,
            // with terminals A offering only SelfService and B with a null list, Delivery stays
            // visible because of B. If B offered only SelfService too, the Delivery row would be
            // hidden.
            if (_terminalList != null)
            {
                if (vDelivery.IsVisible())
                {
                    vDelivery.SetVisible(_terminalList.Exists(t => t.OrderTypeList?.Exists(o => o == OrderTypeEnum.Delivery) ?? true));
                    // Description visibility is recomputed because the row may have just been
                    // hidden.
                    lblDeliveryDescription.SetVisible(vDelivery.IsVisible() && AppSettings.OrderTypeActive.Equals(OrderTypeEnum.Delivery));
                    if (lblDeliveryDescription.IsVisible()) lblDeliveryDescription.SetText(AppSettings.AddressName);
                }
                
                if (vSelfService.IsVisible())
                {
                    vSelfService.SetVisible(_terminalList.Exists(t => t.OrderTypeList?.Exists(o => o == OrderTypeEnum.SelfService) ?? true));
                    lblSelfServiceDescription.SetVisible(vSelfService.IsVisible() && AppSettings.OrderTypeActive.Equals(OrderTypeEnum.SelfService));
                    // The name shown is that of the terminal matching the first active terminal
                    // id. If there is no active id or no matching terminal, the text becomes null.
                    if (lblSelfServiceDescription.IsVisible()) lblSelfServiceDescription.SetText(_terminalList.FirstOrDefault(x => x.Id == AppSettings.TerminalIdActiveList?.FirstOrDefault())?.Name);
                }
                
                if (vSelfInside.IsVisible())
                {
                    vSelfInside.SetVisible(_terminalList.Exists(t => t.OrderTypeList?.Exists(o => o == OrderTypeEnum.SelfInside) ?? true));
                    lblSelfInsideDescription.SetVisible(vSelfInside.IsVisible() && AppSettings.OrderTypeActive.Equals(OrderTypeEnum.SelfInside));
                    if (lblSelfInsideDescription.IsVisible()) lblSelfInsideDescription.SetText(_terminalList.FirstOrDefault(x => x.Id == AppSettings.TerminalIdActiveList?.FirstOrDefault())?.Name);
                }
            }
        }
        
        /// <summary>
        /// The settings are written before the form closes and before the change event is raised,
        /// so handlers of that event read the new order type, terminals and address.
        /// </summary>
        private void UpdateOrderType(List<AppSettings.TerminalByDepartmentType> terminalByDepartmentList, OrderTypeEnum orderType, Address address = null)
        {
            AppSettings.ChkTerminalIdByDepartment = terminalByDepartmentList;
            AppSettings.OrderTypeActive = orderType;

            if (address != null)
            {
                AppSettings.AddressId = address.LocalId;
                // The address name is built from the address itself so that the delivery
                // description shows it the next time the form is painted.
                AppSettings.AddressName = address.GetName(true, true);
            }
            
            CloseForm();
            
            AppDelegate.Sender?.RaiseEventChangeOrderType();
        }
    }
}
