/*
 * Binds a list of bank cards to ListView rows and turns row taps into card-level events. A row
 * view is inflated once, and a ViewHolder stored in its Tag caches the child views. Later calls to
 * GetView reuse that row, so only its data is rebound. Each row shows an icon for the card type,
 * the name and a marker for the default card. The card Id is stored as the identity of the
 * tappable views, and the click handlers parse it back and raise OnItemClick or OnRemoveClick with
 * the Guid.
 */
using AndroidX.AppCompat.Content.Res;
using DeliveryMobile.Extensions;
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;

namespace DeliveryMobile
{
  public class BankCardListAdapter : BaseAdapter<BankCard>
  {
    private Android.App.Activity _context;
    /// <summary>
    /// This is the caller's own list instance, not a copy, so Count and the row data follow any
    /// change the caller makes to that list.
    /// </summary>
    private List<BankCard> _items;

    public BankCardListAdapter(Android.App.Activity context, List<BankCard> items)
    {
      _context = context;
      _items = items;
    }

    #region Events
    /// <summary>
    /// Both events carry the card Id parsed from the tapped view; the owner must subscribe before
    /// rows are tapped, otherwise taps are dropped.
    /// </summary>
    public event Action<Guid> OnItemClick;
    public event Action<Guid> OnRemoveClick;
    #endregion Events

    /// <summary>
    /// ViewHolder для элементов списка.
    /// </summary>
    private class ViewHolder : Java.Lang.Object
    {
      public LinearLayout vCard;
      public ImageView imgCard;
      public TextView lblName;
      public ImageView imgDefault;
      public LinearLayout btnRemove;
      public TextView separator;
      public TextView vPaddingBottom;
    }
    
    /// <summary>
    /// The id is the row position, not the card Id; cards are identified through the identity set
    /// on each row's views.
    /// </summary>
    public override long GetItemId(int position)
    {
      return position;
    }

    public override BankCard this[int position] => _items[position];

    public override int Count => _items.Count;

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      //Подготовка списка.
      var holder = convertView?.Tag as ViewHolder;
      // The holder is null when there is no view to recycle or its Tag is not a ViewHolder. Only
      // then is the row inflated and its click handlers attached, so a recycled row keeps the same
      // handlers, and they read the identity only when the tap happens.
      if (holder == null)
      {
        convertView = _context.LayoutInflater.Inflate(Resource.Layout.form_bank_card_list_cell, parent, false) ?? throw new NullReferenceException();
        holder = new ViewHolder
        {
          vCard = convertView.FindViewById<LinearLayout>(Resource.Id.vCard),
          imgCard = convertView.FindViewById<ImageView>(Resource.Id.imgCard),
          lblName = convertView.FindViewById<TextView>(Resource.Id.lblName),
          imgDefault = convertView.FindViewById<ImageView>(Resource.Id.imgDefault),
          btnRemove = convertView.FindViewById<LinearLayout>(Resource.Id.btnRemove),
          separator = convertView.FindViewById<TextView>(Resource.Id.separator),
          vPaddingBottom = convertView.FindViewById<TextView>(Resource.Id.vPaddingBottom)
        };
        
        Util.SetTextFontBold(AppConfig.FontSizeMedium, holder.lblName);

        holder.vCard.SetScaleOnClick(VCardClick, 95);
        holder.btnRemove.SetAlphaOnClick(BtnRemoveClick);

        convertView.Tag = holder;
      }
      
      var item = _items[position];

      // The identity is set again on every bind because a recycled row still carries the previous
      // card's Id.
      holder.vCard?.SetIdentity(item.Id);
      holder.btnRemove?.SetIdentity(item.Id);

      switch (item.Type)
      {
        case BankCardTypeEnum.MasterCard:
          holder.imgCard.SetImage(Resource.Drawable.payment_card_icon_mc);
          break;

        case BankCardTypeEnum.Visa:
          holder.imgCard.SetImage(Resource.Drawable.payment_card_icon_visa);
          break;

        case BankCardTypeEnum.Maestro:
          holder.imgCard.SetImage(Resource.Drawable.payment_card_icon_maestro);
          break;

        case BankCardTypeEnum.Belkart:
          holder.imgCard.SetImage(Resource.Drawable.payment_card_icon_belkart);
          break;

        case BankCardTypeEnum.Mir:
          holder.imgCard.SetImage(Resource.Drawable.payment_card_icon_mir);
          break;

        // Any type not listed above, including an unset one, gets the generic card icon.
        default:
          holder.imgCard.SetImage(Resource.Drawable.payment_card_icon_set);
          break;
      }

      holder.lblName.SetText(item.Name);
      holder.imgDefault.SetVisible(item.IsDefault);
      // Bottom padding is shown only on the last row; with three cards, only position 2 shows it.
      holder.vPaddingBottom.SetVisible(position == _items.Count - 1);

      // A separator is shown above every row except the first, and only when the config turns
      // separators on.
      holder.separator.SetVisible(AppConfig.ListItemSeparatorShow && position > 0);

      return convertView;
    }

    /// <summary>
    /// No event is raised when the identity is missing or is not a valid Guid.
    /// </summary>
    private void VCardClick(object sender, EventArgs e)
    {
      if (sender is View view)
      {
        string identity = view.GetIdentity();
        if (!string.IsNullOrEmpty(identity) && Guid.TryParse(identity, out var id))
          OnItemClick?.Invoke(id);
      }
    }

    private void BtnRemoveClick(object sender, EventArgs e)
    {
      if (sender is View view)
      {
        string identity = view.GetIdentity();
        if (!string.IsNullOrEmpty(identity) && Guid.TryParse(identity, out var id))
          OnRemoveClick?.Invoke(id);
      }
    }
  }
}
