/*
 * Defines the app's colour palette as named static Color values, each built once from a hex string
 * by Util.ColorFromHex. Names pair a screen element with a role such as BG, Text, Stroke, Select
 * or Disable. Many roles come as BG/BG2 pairs, and in this table the two members of a pair mostly
 * hold the same value. Values are written either as six hex digits or as eight, where an extra
 * leading byte comes before the six; Util.ColorFromHex decides how that byte is read. Nothing here
 * is computed or changed at run time, so re-theming means editing these strings.
 */
using Android.Graphics;

namespace DeliveryMobile
{
    /// <summary>
    /// All members are static readonly fields with initialisers, so C# runs every ColorFromHex call
    /// once, before the first field is used. If any one call throws, the type initialiser fails,
    /// and every later access to any AppColor field throws TypeInitializationException, not just
    /// the bad entry.
    /// </summary>
    public static class AppColor
    {
        /// <summary>
        /// Standalone entry, not part of any group below.
        /// </summary>
        public static readonly Color IconBackground = Util.ColorFromHex("#ffffff");

        /// <summary>
        /// TabBarBG and TabBarItemSelect use the eight-digit form with a leading 00 byte ahead of
        /// ordinary RGB digits. If ColorFromHex follows the #AARRGGBB form used by Android's
        /// Color.ParseColor, these two come out fully transparent, and only TabBarItem shows.
        /// </summary>
        public static readonly Color TabBarBG = Util.ColorFromHex("#00f5f5f6");
        public static readonly Color TabBarItem = Util.ColorFromHex("#ffffff");
        public static readonly Color TabBarItemSelect = Util.ColorFromHex("#00f0c100");

        /// <summary>
        /// The start screen group uses plain black and white only: black for the status bar and
        /// background, white for both text roles.
        /// </summary>
        public static readonly Color StartActivityStatusBarBG = Util.ColorFromHex("#000000");
        public static readonly Color StartActivityBG = Util.ColorFromHex("#000000");
        public static readonly Color StartActivityTextVersion = Util.ColorFromHex("#ffffff");
        public static readonly Color StartActivityText = Util.ColorFromHex("#ffffff");

        /// <summary>
        /// StatusBarBG, CaptionBG and CaptionBG2 hold one shared value. Changing the header look
        /// consistently means editing all three.
        /// </summary>
        public static readonly Color StatusBarBG = Util.ColorFromHex("#10181f");
        public static readonly Color CaptionBG = Util.ColorFromHex("#10181f");
        public static readonly Color CaptionBG2 = Util.ColorFromHex("#10181f");

        /// <summary>
        /// The left and right back-button pairs swap their values. BackButtonSelect is #303740 and
        /// BackButtonSelect2 is #50303740, while BackButtonRightSelect and BackButtonRightSelect2
        /// have them the other way round. Keep that mirror in mind if one pair is changed.
        /// </summary>
        public static readonly Color BackButtonSelect = Util.ColorFromHex("#303740");
        public static readonly Color BackButtonSelect2 = Util.ColorFromHex("#50303740");

        public static readonly Color BackButtonRightSelect = Util.ColorFromHex("#50303740");
        public static readonly Color BackButtonRightSelect2 = Util.ColorFromHex("#303740");

        /// <summary>
        /// The product back button uses eight-digit values whose RGB digits are the same (eeeeee)
        /// but whose leading byte differs between the background (c4) and the selected state (62).
        /// </summary>
        public static readonly Color BackButtonProductBG = Util.ColorFromHex("#c4eeeeee");
        public static readonly Color BackButtonProductSelect = Util.ColorFromHex("#62eeeeee");
        public static readonly Color BackButtonProductText = Util.ColorFromHex("#00000000");

        public static readonly Color CaptionText = Util.ColorFromHex("#ffffff");

        /// <summary>
        /// The count badge pair uses plain #e33325. The price badge pair uses the same RGB digits
        /// behind a leading 00 byte, so the two badges differ only in that byte. BasketPriceStroke
        /// shares #f0c100 with SearchStroke.
        /// </summary>
        public static readonly Color BasketCountBG = Util.ColorFromHex("#e33325");
        public static readonly Color BasketCountBG2 = Util.ColorFromHex("#e33325");
        public static readonly Color BasketCountText = Util.ColorFromHex("#ffffff");
        public static readonly Color BasketPriceBG = Util.ColorFromHex("#00e33325");
        public static readonly Color BasketPriceBG2 = Util.ColorFromHex("#00e33325");
        public static readonly Color BasketPriceText = Util.ColorFromHex("#ffffff");
        public static readonly Color BasketPriceStroke = Util.ColorFromHex("#f0c100");

        /// <summary>
        /// DepartmentTagBG uses #bc0000, the same value as ActionIndicatorSelectBG,
        /// IsSelfServiceTag and the various SelectStroke entries.
        /// </summary>
        public static readonly Color DepartmentTagBG = Util.ColorFromHex("#bc0000");
        public static readonly Color DepartmentTagText = Util.ColorFromHex("#ffffff");

        public static readonly Color DepartmentPanelBG = Util.ColorFromHex("#f5f5f6");
        public static readonly Color DepartmentItemBG = Util.ColorFromHex("#ffffff");
        public static readonly Color DepartmentItemText = Util.ColorFromHex("#000000");

        /// <summary>
        /// ListViewBG and its pair use #303740, the same digits as ActionViewBG and
        /// BackButtonSelect.
        /// </summary>
        public static readonly Color ListViewBG = Util.ColorFromHex("#303740");
        public static readonly Color ListViewBG2 = Util.ColorFromHex("#303740");

        /// <summary>
        /// The bottom-panel pair is #303740 behind a leading e6 byte, which ties it to ListViewBG
        /// above. ListItemBottomPanelBG does the same with white digits behind f0.
        /// </summary>
        public static readonly Color ListViewBottomPanelBG = Util.ColorFromHex("#e6303740");
        public static readonly Color ListViewBottomPanelBG2 = Util.ColorFromHex("#e6303740");
        public static readonly Color ListViewBottomPanelText = Util.ColorFromHex("#00000000");
        public static readonly Color ListItemBottomPanelBG = Util.ColorFromHex("#f0ffffff");
        public static readonly Color ListItemBottomPanelBG2 = Util.ColorFromHex("#f0ffffff");

        /// <summary>
        /// The selected indicator swaps both fill and border from white to #bc0000. The unselected
        /// and selected pairs each keep their fill and border equal.
        /// </summary>
        public static readonly Color ActionViewBG = Util.ColorFromHex("#303740");
        public static readonly Color ActionCellBG = Util.ColorFromHex("#00ffffff");
        public static readonly Color ActionNameText = Util.ColorFromHex("#ffffff");
        public static readonly Color ActionIndicatorBG = Util.ColorFromHex("#ffffff");
        public static readonly Color ActionIndicatorBorder = Util.ColorFromHex("#ffffff");
        public static readonly Color ActionIndicatorSelectBG = Util.ColorFromHex("#bc0000");
        public static readonly Color ActionIndicatorSelectBorder = Util.ColorFromHex("#bc0000");

        /// <summary>
        /// ListItemCaptionBG is the only entry in this block with a non-zero leading byte (80) over
        /// black digits. ListItemPhotoEmptyBG matches ProductPhotoEmptyBG.
        /// </summary>
        public static readonly Color ListItemCaptionText = Util.ColorFromHex("#ffffff");
        public static readonly Color ListItemCaptionBG = Util.ColorFromHex("#80000000");
        public static readonly Color ListItemGroupBG = Util.ColorFromHex("#253235");
        public static readonly Color ListItemBG = Util.ColorFromHex("#ffffff");
        public static readonly Color ListItemBG2 = Util.ColorFromHex("#ffffff");
        public static readonly Color ListItemStroke = Util.ColorFromHex("#ffffff");
        public static readonly Color ListItemSeparatorBG = Util.ColorFromHex("#ffffff");
        public static readonly Color ListItemPhotoEmptyBG = Util.ColorFromHex("#fafafa");
        public static readonly Color ListItemOrderTimeTagBG = Util.ColorFromHex("#e4e4e4");
        public static readonly Color ListItemOrderTimeTagTagText = Util.ColorFromHex("#000000");
        public static readonly Color ProductCategoryText = Util.ColorFromHex("#ffffff");
        public static readonly Color ProductCategoryBG = Util.ColorFromHex("#00000000");
        public static readonly Color ProductTabHeaderSelectBG = Util.ColorFromHex("#00000000");
        public static readonly Color ProductTabHeaderSelectText = Util.ColorFromHex("#00000000");

        /// <summary>
        /// The ButtonListCell entries follow the same normal, Select and Disable layout as the
        /// Button block further down, and reuse the same red (#e2231a), lighter red (#fc5b53) and
        /// stroke values. Keep the two blocks in step when re-theming.
        /// </summary>
        public static readonly Color ProductText = Util.ColorFromHex("#2d2b2d");
        public static readonly Color DescriptionText = Util.ColorFromHex("#000000");
        public static readonly Color ButtonListCellBG = Util.ColorFromHex("#e2231a");
        public static readonly Color ButtonListCellBG2 = Util.ColorFromHex("#e2231a");
        public static readonly Color ButtonListCellText = Util.ColorFromHex("#ffffff");
        public static readonly Color ButtonListCellStroke = Util.ColorFromHex("#fdcc05");
        public static readonly Color Weight = Util.ColorFromHex("#909090");
        public static readonly Color Price = Util.ColorFromHex("#e2231a");
        public static readonly Color ListItemSelectBG = Util.ColorFromHex("#d8d8d8");
        public static readonly Color ListItemSelectBG2 = Util.ColorFromHex("#d8d8d8");
        public static readonly Color ButtonListCellSelectBG = Util.ColorFromHex("#fc5b53");
        public static readonly Color ButtonListCellSelectBG2 = Util.ColorFromHex("#fc5b53");
        public static readonly Color ButtonListCellSelectText = Util.ColorFromHex("#ffffff");
        public static readonly Color ButtonListCellSelectStroke = Util.ColorFromHex("#bc0000");
        public static readonly Color ButtonListCellDisableBG = Util.ColorFromHex("#dddddd");
        public static readonly Color ButtonListCellDisableBG2 = Util.ColorFromHex("#dddddd");
        /// <summary>
        /// Count, ModifierText, OrderExDescription and ProductListFooterByCategoryFoodText are
        /// single text colours with no BG2 or state variants.
        /// </summary>
        public static readonly Color Count = Util.ColorFromHex("#000000");
        public static readonly Color ModifierText = Util.ColorFromHex("#e33325");
        public static readonly Color OrderExDescription = Util.ColorFromHex("#686868");
        public static readonly Color ProductListFooterByCategoryFoodText = Util.ColorFromHex("#434343");
        /// <summary>
        /// All three MenuCard entries share one eight-digit value. MenuWalletBG shares #21262c with
        /// the Search background pair.
        /// </summary>
        public static readonly Color MenuCardBG = Util.ColorFromHex("#00000000");
        public static readonly Color MenuCardBG2 = Util.ColorFromHex("#00000000");
        public static readonly Color MenuCardText = Util.ColorFromHex("#00000000");
        public static readonly Color MenuWalletBG = Util.ColorFromHex("#21262c");
        public static readonly Color MenuWalletText = Util.ColorFromHex("#00000001");
        /// <summary>
        /// The Form entries put black text on a white form, while FormTextListView is white.
        /// FormGrayListView repeats the #909090 used by Weight, Gray and TerminalStatusUndefined.
        /// </summary>
        public static readonly Color FormText = Util.ColorFromHex("#000000");
        public static readonly Color FormBG = Util.ColorFromHex("#ffffff");
        public static readonly Color FormBG2 = Util.ColorFromHex("#ffffff");
        public static readonly Color FormTextListView = Util.ColorFromHex("#ffffff");
        public static readonly Color FormGrayListView = Util.ColorFromHex("#909090");
        /// <summary>
        /// Each button state has BG, BG2, Text and, for most states, Stroke. ButtonDisableBG is
        /// ButtonBG's digits with a leading 40 byte, so the disabled fill is derived from the
        /// normal red rather than being a separate hue.
        /// </summary>
        public static readonly Color ButtonBG = Util.ColorFromHex("#e2231a");
        public static readonly Color ButtonBG2 = Util.ColorFromHex("#e2231a");
        public static readonly Color ButtonStroke = Util.ColorFromHex("#fdcc05");
        public static readonly Color ButtonText = Util.ColorFromHex("#ffffff");
        public static readonly Color ButtonSelectBG = Util.ColorFromHex("#fc5b53");
        public static readonly Color ButtonSelectBG2 = Util.ColorFromHex("#fc5b53");
        public static readonly Color ButtonSelectText = Util.ColorFromHex("#ffffff");
        public static readonly Color ButtonSelectStroke = Util.ColorFromHex("#bc0000");
        public static readonly Color ButtonDisableBG = Util.ColorFromHex("#40e2231a");
        public static readonly Color ButtonDisableBG2 = Util.ColorFromHex("#40e2231a");
        public static readonly Color ButtonDisableText = Util.ColorFromHex("#ffffff");
        /// <summary>
        /// The title-bar button copies the main button's normal and select colours except its
        /// stroke, which is #f9b314 instead of #fdcc05.
        /// </summary>
        public static readonly Color ButtonOnTitleBG = Util.ColorFromHex("#e2231a");
        public static readonly Color ButtonOnTitleBG2 = Util.ColorFromHex("#e2231a");
        public static readonly Color ButtonOnTitleText = Util.ColorFromHex("#ffffff");
        public static readonly Color ButtonOnTitleStroke = Util.ColorFromHex("#f9b314");
        public static readonly Color ButtonOnTitleSelectBG = Util.ColorFromHex("#fc5b53");
        public static readonly Color ButtonOnTitleSelectBG2 = Util.ColorFromHex("#fc5b53");
        public static readonly Color ButtonOnTitleSelectText = Util.ColorFromHex("#ffffff");
        public static readonly Color ButtonOnTitleSelectStroke = Util.ColorFromHex("#bc0000");
        /// <summary>
        /// The switcher inverts its colours between states: selected is red fill with white text,
        /// unselected is white fill with red text. ButtonSwitcherStroke carries a leading 00 byte.
        /// </summary>
        public static readonly Color ButtonSwitcherSelectBG = Util.ColorFromHex("#e2231a");
        public static readonly Color ButtonSwitcherSelectText = Util.ColorFromHex("#ffffff");
        public static readonly Color ButtonSwitcherBG = Util.ColorFromHex("#ffffff");
        public static readonly Color ButtonSwitcherStroke = Util.ColorFromHex("#00fdcc05");
        public static readonly Color ButtonSwitcherText = Util.ColorFromHex("#e2231a");
        public static readonly Color FloatingButtonBG = Util.ColorFromHex("#00bc0000");
        public static readonly Color FloatingButtonText = Util.ColorFromHex("#00ffffff");
        /// <summary>
        /// WarningText and Link reuse the main button red.
        /// </summary>
        public static readonly Color WarningText = Util.ColorFromHex("#e2231a");
        /// <summary>
        /// Bonus and Discount use six-digit values, while their ListView variants use a leading 00
        /// byte.
        /// </summary>
        public static readonly Color Bonus = Util.ColorFromHex("#289448");
        public static readonly Color BonusListView = Util.ColorFromHex("#00ffffff");
        public static readonly Color Discount = Util.ColorFromHex("#e16464");
        public static readonly Color DiscountListView = Util.ColorFromHex("#00bc0000");
        public static readonly Color HintBG = Util.ColorFromHex("#00e2eee4");
        public static readonly Color HintText = Util.ColorFromHex("#004a8046");
        public static readonly Color Card = Util.ColorFromHex("#2196F3");
        public static readonly Color Link = Util.ColorFromHex("#e2231a");
        /// <summary>
        /// LinkSelect and LinkSelectBG share the RGB digits 0277bd and differ only in the leading
        /// byte (80 versus 00).
        /// </summary>
        public static readonly Color LinkSelect = Util.ColorFromHex("#800277bd");
        public static readonly Color LinkSelectBG = Util.ColorFromHex("#000277bd");
        public static readonly Color LinkDisableText = Util.ColorFromHex("#808080");
        public static readonly Color PopupBG = Util.ColorFromHex("#ffffff");
        public static readonly Color PopupBG2 = Util.ColorFromHex("#ffffff");
        public static readonly Color ProductPhotoEmptyBG = Util.ColorFromHex("#fafafa");
        public static readonly Color DescriptionOnCardText = Util.ColorFromHex("#000000");
        public static readonly Color PhotoFullscreenBG = Util.ColorFromHex("#000000");
        /// <summary>
        /// The edit-field group uses light greys. The search group below uses a dark #21262c fill
        /// with a #f0c100 stroke.
        /// </summary>
        public static readonly Color EditBG = Util.ColorFromHex("#f7f7f9");
        public static readonly Color EditHint = Util.ColorFromHex("#cccccc");
        public static readonly Color EditStroke = Util.ColorFromHex("#f7f7f7");
        public static readonly Color SearchBG = Util.ColorFromHex("#21262c");
        public static readonly Color SearchBG2 = Util.ColorFromHex("#21262c");
        public static readonly Color SearchText = Util.ColorFromHex("#ffffff");
        public static readonly Color SearchHint = Util.ColorFromHex("#aaaaaa");
        public static readonly Color SearchStroke = Util.ColorFromHex("#f0c100");
        /// <summary>
        /// FieldCaptionBG reuses the #f5f5f6 digits of DepartmentPanelBG behind a leading 00 byte.
        /// </summary>
        public static readonly Color FieldCaptionBG = Util.ColorFromHex("#00f5f5f6");
        public static readonly Color FieldCaptionText = Util.ColorFromHex("#a1a1a1");
        /// <summary>
        /// There is one colour per order status name, all in six-digit form. The Cooked colour
        /// #2196f3 matches Card apart from letter case.
        /// </summary>
        public static readonly Color OrderStatusNotSent = Util.ColorFromHex("#f44336");
        public static readonly Color OrderStatusNew = Util.ColorFromHex("#4caf50");
        public static readonly Color OrderStatusCook = Util.ColorFromHex("#fb8c00");
        public static readonly Color OrderStatusCooked = Util.ColorFromHex("#2196f3");
        public static readonly Color OrderStatusTransferred = Util.ColorFromHex("#673ab7");
        public static readonly Color OrderStatusClosed = Util.ColorFromHex("#9e9e9e");
        /// <summary>
        /// There is one colour per terminal status. Undefined falls back to the shared grey
        /// #909090.
        /// </summary>
        public static readonly Color TerminalStatusAvailable = Util.ColorFromHex("#8BC34A");
        public static readonly Color TerminalStatusNotAvailable = Util.ColorFromHex("#e2231a");
        public static readonly Color TerminalStatusUndefined = Util.ColorFromHex("#909090");
        public static readonly Color IsSelfServiceTag = Util.ColorFromHex("#bc0000");
        public static readonly Color IsSelfServiceTagText = Util.ColorFromHex("#ffffff");
        /// <summary>
        /// Every OrderTypeForm entry uses the eight-digit form with a leading 00 byte.
        /// </summary>
        public static readonly Color OrderTypeFormBG = Util.ColorFromHex("#00fdcc05");
        public static readonly Color OrderTypeFormText = Util.ColorFromHex("#00000000");
        public static readonly Color OrderTypeFormItemBG = Util.ColorFromHex("#00fdcc05");
        public static readonly Color OrderTypeFormItemText = Util.ColorFromHex("#00000000");
        public static readonly Color OrderTypeFormItemSelectBG = Util.ColorFromHex("#00bc0000");
        public static readonly Color OrderTypeFormItemSelectText = Util.ColorFromHex("#00ffffff");
        public static readonly Color OrderTypeFormItemSelectDescription = Util.ColorFromHex("#00ffffff");
        /// <summary>
        /// ToastButtonPressedText is ToastButtonText's digits behind a leading 80 byte, so the
        /// pressed state differs only in that byte.
        /// </summary>
        public static readonly Color ToastBG = Util.ColorFromHex("#282c32");
        public static readonly Color ToastText = Util.ColorFromHex("#ffffff");
        /// <summary>
        /// Gray and Black are generic entries whose values also appear under specific names above.
        /// </summary>
        public static readonly Color Gray = Util.ColorFromHex("#909090");
        public static readonly Color Black = Util.ColorFromHex("#000000");
        public static readonly Color ButtonModifierBG = Util.ColorFromHex("#828282");
        public static readonly Color ButtonModifierBG2 = Util.ColorFromHex("#828282");
        public static readonly Color ToastButtonText = Util.ColorFromHex("#3adaff");
        public static readonly Color ToastButtonPressedText = Util.ColorFromHex("#803adaff");

    }
}
