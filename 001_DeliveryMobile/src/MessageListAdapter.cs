/*
 * Binds a list of Message objects to list rows and turns touches on a row's card into Guid-based
 * events. Each new row is inflated once, its child views are cached in a ViewHolder kept in the
 * view's Tag, and a ScaleTouchListener is attached to the card. On every bind the card is stamped
 * with the message Id, and the handlers read that identity back when clicked. A footer spacer is
 * shown only under the last row and is pushed above the tab bar by a height measured once in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using DeliveryMobile.Extensions;
using DeliveryMobile.Listeners;

using View = Android.Views.View;

namespace DeliveryMobile
{
  public class MessageListAdapter : BaseAdapter<Message>
  {
    #region Константы и переменные.

    /// <summary>
    /// Held by reference, so Count and the indexer read the caller's list directly.
    /// </summary>
    private readonly List<Message> items;
    private readonly Activity context;

    // Размер нижней панелы. В ней находится кнопки управления формой.
    private readonly int tabWidgetHeight;

    #endregion

    #region Инициализация.

    public delegate void eItemClick(Guid id);
    public delegate void eLongItemClick(Guid id);

    public event eItemClick OnItemClick;
    public event eLongItemClick OnLongItemClick;

    // Конструктор.
    public MessageListAdapter(Activity context, List<Message> items)
    {
      this.context = context;
      this.items = items;

      // Walks two levels of parents up to the hosting TabHost. If any link is missing or the
      // widget has not been measured yet, the height is 0 and rows get only ListItemMarginBottom.
      // It is read once, so later size changes are not picked up.
      tabWidgetHeight = context?.Parent?.Parent?.FindViewById<TabHost>(Android.Resource.Id.TabHost)?.TabWidget?.MeasuredHeight ?? 0;
    }

    #endregion

    #region Методы.

    #region BaseAdapter.

    /// <summary>
    /// The row position is returned, not the message Id. The Id reaches the click events through
    /// the card's identity instead.
    /// </summary>
    public override long GetItemId(int position)
    {
      return position;
    }

    public override Message this[int position] => items[position];

    public override int Count => items.Count;

    public override void NotifyDataSetChanged()
    {
      base.NotifyDataSetChanged();
    }

    #endregion

    #region View list cell.

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      var message = items[position];

      ViewHolder holder;
      if (convertView == null)
      {
        convertView = context.LayoutInflater.Inflate(Resource.Layout.cell_message, null);
        holder = new ViewHolder
        {
          vCard = convertView.FindViewById<LinearLayout>(Resource.Id.vMessageCard),
          lblDate = convertView.FindViewById<TextView>(Resource.Id.lblMessageDate),
          lblTitle = convertView.FindViewById<TextView>(Resource.Id.lblMessageTitle),
          lblBody = convertView.FindViewById<TextView>(Resource.Id.lblMessageBody),
          separator = convertView.FindViewById<TextView>(Resource.Id.listCategorySeparator),

          //Bottom panel
          vPaddingBottom = convertView.FindViewById<TextView>(Resource.Id.vMessagePaddingBottom)
        };

        // Установить настройки шрифтов.
        Util.SetTextFont(AppConfig.ProductTextBold, AppConfig.ProductTextFont, holder.lblTitle);
        Util.SetTextFont(holder.lblDate, holder.lblBody);

        // The listener is created only for new views and stays with them when they are recycled.
        // Click and LongClick therefore read the Id from the card at touch time instead of
        // capturing this position.
        var listener = new ScaleTouchListener(holder.vCard, 95);
        listener.OnClick -= Click;
        listener.OnClick += Click;
        listener.OnLongClick -= LongClick;
        listener.OnLongClick += LongClick;

        holder.vCard.SetOnTouchListener(listener);

        convertView.Tag = holder;
      }
      else
        holder = (ViewHolder)convertView.Tag;

      // Must run on every bind, including reused views, or a click would report the message the
      // view was first built for.
      holder.vCard.SetIdentity(message.Id);

      holder.lblDate.Text = message.Date.ToString("dd.MM.yyyy HH:mm:ss");
      holder.lblTitle.Text = message.Title;
      holder.lblBody.Text = message.Body;

      // OverScroll padding (Navigation bar).
      var lpPressPaddingBottom = (LinearLayout.LayoutParams)holder.vPaddingBottom.LayoutParameters;
      // For example, a tab height of 120 and a ListItemMarginBottom of 16 give a bottom margin of
      // 136.
      lpPressPaddingBottom.BottomMargin = tabWidgetHeight + (int)AppConfig.ListItemMarginBottom;
      holder.vPaddingBottom.LayoutParameters = lpPressPaddingBottom;

      // With 5 items only position 4 shows the footer. The state is set on every bind because
      // views are reused.
      holder.vPaddingBottom.SetVisible(position == items.Count - 1);

      // The first row never shows a separator, and none is shown when the config disables
      // separators.
      holder.separator.SetVisible(AppConfig.ListItemSeparatorShow && position > 0);

      return convertView;
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in View.Tag.
    /// </summary>
    public class ViewHolder : Java.Lang.Object
    {
      public LinearLayout vCard;
      public TextView lblDate;
      public TextView lblTitle;
      public TextView lblBody;
      public TextView separator;

      // OverScroll footer
      public TextView vPaddingBottom;
    }


    /// <summary>
    /// Nothing is raised when the sender is not a LinearLayout or carries no identity.
    /// </summary>
    private void Click(object sender, EventArgs e)
    {
      var id = (sender as LinearLayout)?.GetIdentity();

      if (id.IsNotNull())
        OnItemClick?.Invoke(new Guid(id));
    }

    /// <summary>
    /// Same path as Click, but raises OnLongItemClick.
    /// </summary>
    private void LongClick(object sender,EventArgs e)
    {
      var id = (sender as LinearLayout)?.GetIdentity();

      if (id.IsNotNull())
        OnLongItemClick?.Invoke(new Guid(id));
    }
    #endregion
    #endregion
  }
}
