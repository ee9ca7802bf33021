/*
 * Holds the look-and-feel half of the static partial AppConfig class: font sizes and font names,
 * angles, corner radii, margins, paddings, alignment words and on/off flags for screens such as
 * the caption bar, lists, product cards, buttons, search and form fields. Every member here is a
 * public static readonly field with a literal initializer, so each is set once when the type is
 * first initialized and cannot be reassigned afterward. No methods are declared here and no value
 * is computed from another, so changing one field changes only that field. The #region blocks only
 * fold code in the editor and add no scope, so every field here shares one member namespace with
 * the part of AppConfig in AppConfig.cs, and any name repeated across the two parts is a compile
 * error.
 */
using DeliveryMobile;
using System;


namespace DeliveryMobile
{
	public static partial class AppConfig
    {
		/// <summary>
		/// These float fields take int literals such as 16 and 14 through C#'s implicit
		/// int-to-float conversion. Because they are static readonly rather than const, their
		/// values are read from the field at run time instead of being copied into calling code at
		/// compile time, as happens with the const members declared in the other part of AppConfig.
		/// </summary>
		public static readonly float FontSizeLarge = 16;
		public static readonly float FontSizeMedium = 14;
		/// <summary>
		/// The f suffix is required here: a bare 12.2 is a double literal, and C# has no implicit
		/// conversion from double to float, so the line would not compile without it.
		/// </summary>
		public static readonly float FontSizeSmall = 12.2f;

		public static readonly string FontNameIos = "Geometria";
		public static readonly string FontNameBoldIos = "Geometria-Bold";
		public static readonly string FontName2Ios = "DINPro-Bold";
		public static readonly string FontNameBold2Ios = "DINPro-Bold";

		#region StartActivity

		/// <summary>
		/// This setting is a plain string rather than an enum, so the compiler does not check it
		/// against any set of allowed words, and a misspelt value still compiles.
		/// </summary>
		public static readonly string StartActivityImageAspect = "centerCrop";
		public static readonly bool StartActivityCustomPreloader = true;

		#endregion


		#region Form & Caption

			public static readonly bool CaptionImageBG = false;
			public static readonly int CaptionBGAngle = 270;

			public static readonly bool LogoVisible = true;
			public static readonly bool SearchVisible = true;
			public static readonly int BackButtonSelectAngle = 0;
			public static readonly int BackButtonRightSelectAngle = 0;
			/// <summary>
			/// The tokens "font1" and "font2" recur in many fields across the regions below. Each
			/// field is set on its own, so moving every element from one token to the other means
			/// editing each field separately.
			/// </summary>
			public static readonly string CaptionTextFont = "font2";
			public static readonly bool CaptionTextBold = false;
			public static readonly float FontSizeFormTitle = 16;
			public static readonly bool CaptionTextUpper = true;

			/// <summary>
			/// The alignment settings in this file, here and in later regions, are free-form
			/// strings, and so they get no compile-time check either.
			/// </summary>
			public static readonly string BasketCountAlign = "right";
			public static readonly string BasketCountAlignVertical = "top";
			public static readonly float BasketCountMargin = 7;

			public static readonly int BasketPriceBGAngle = 270;
			public static readonly string BasketPriceTextFont = "font1";
			public static readonly bool BasketPriceTextBold = true;
			public static readonly float FontSizeBasketSum = 14;
			public static readonly float BasketPriceRound = 0;
			public static readonly float BasketPriceVerticalPadding = 5;
			public static readonly float BasketPriceHorizontalPadding = 0;
			public static readonly float BasketPriceStrokeWidth = 0;

		#endregion


		#region Department

			public static readonly string DepartmentTagTextFont = "font1";
			public static readonly float DepartmentTagRound = 10;
			public static readonly float DepartmentPanelRound = 5;
			public static readonly float DepartmentItemRound = 0;
			public static readonly float DepartmentItemMargin = 14;
			public static readonly bool ShowDepartmentIsFromSlidingMenu = false;

		#endregion


		#region BG

		public static readonly int ListViewBGAngle = 0;

		#endregion


		#region Action

			public static readonly float ActionMarginRight = 0;
			public static readonly float ActionCellMarginTop = 12;
			public static readonly float ActionCellMarginBottom = 0;
			public static readonly float ActionCellMarginLeft = 12;
			public static readonly float ActionCellMarginRight = 12;
			public static readonly float ActionCellRound = 12;

			public static readonly float ActionPhotoRound = 12;
			public static readonly string ActionPhotoRoundType = "all";
			/// <summary>
			/// This ratio is written as 2.7f because the field is a float, and a double literal
			/// would not convert to it implicitly.
			/// </summary>
			public static readonly float ActionPhotoHeightAspect = 2.7f;
			public static readonly bool ActionPhotoCenterCrop = true;

			public static readonly float ActionNameHeight = 0;
			public static readonly float ActionNameTextFontSize = 12;
			public static readonly bool ActionNameTextFontBold = false;
			public static readonly bool ActionNameTextUpper = false;

			public static readonly float ActionIndicatorViewHeight = 25;
			public static readonly float ActionIndicatorSize = 8;

		#endregion


		#region ListItemCaption

		public static readonly string ListItemCaptionTextFont = "font2";
		public static readonly float FontSizeListItemCaptionText = 12;
		public static readonly bool ListItemCaptionTextBold = false;
		public static readonly string ListItemCaptionTextAlign = "center";
		public static readonly float ListItemCaptionHorizontalPadding = 6;
		public static readonly float ListItemCaptionVerticalPadding = 6;

		public static readonly string ListItemCaptionHorizontalAlign = "left";
		public static readonly string ListItemCaptionVerticalAlign = "bottom";
		public static readonly float ListItemCaptionMarginTop = 0;
		public static readonly float ListItemCaptionMarginBottom = 0;
		public static readonly float ListItemCaptionMarginLeft = 0;
		public static readonly float ListItemCaptionMarginRight = 0;
		public static readonly float ListItemCaptionWidth = -1;
		public static readonly float ListItemCaptionRound = 8;
		public static readonly string ListItemCaptionRoundType = "bottom";

		#endregion


		#region ListItemGroup

		public static readonly bool CategoryTextUpper = true;
		public static readonly float ListItemGroupMarginLeft = 12;
		public static readonly float ListItemGroupMarginRight = 12;
		public static readonly float ListItemGroupMarginTop = 12;
		public static readonly float ListItemGroupMarginBottom = 12;
		public static readonly string ListItemGroupPhotoRoundType = "all";
		public static readonly float ListItemGroupPhotoRound = 12;
		public static readonly bool ListItemGroupPhotoCenterCrop = true;

		#endregion

		#region ListItem

		/// <summary>
		/// ListItem is a region name that also appears further down, as do Product and
		/// MenuItemName. Regions only group lines for folding, so a field's region tells nothing
		/// about where it is used, and a field can be moved between regions without any effect on
		/// the code.
		/// </summary>
		public static readonly float ListItemMarginLeft = 12;
		public static readonly float ListItemMarginRight = 12;
		public static readonly float ListItemMarginTop = 12;
		public static readonly float ListItemMarginBottom = 12;
		public static readonly float ListItemPaddingTop = 12;
		public static readonly float ListItemPaddingLeft = 12;
		public static readonly float ListItemPaddingRight = 12;
		public static readonly float ListItemPaddingBottom = 12;
		public static readonly int ListItemBGAngle = 0;
		public static readonly float ListItemStrokeWidth = 0;
		public static readonly float ListItemHeight = 96;
		public static readonly float ListItemRound = 12;
		public static readonly bool ListItemSeparatorShow = false;

		#endregion


		#region ListItemPhoto

		public static readonly bool ListItemPhotoWidthFullScreen = false;
		public static readonly float ListItemPhotoWidth = 124;
		public static readonly float ListItemPhotoHeight = 124;
		public static readonly float ListItemPhotoAspect = 1;
		public static readonly float ListItemPhotoMarginTop = 0;
		public static readonly float ListItemPhotoMarginLeft = 0;
		public static readonly float ListItemPhotoMarginRight = 6;
		public static readonly float ListItemPhotoMarginBottom = 0;
		public static readonly float ListItemPhotoRound = 12;
		public static readonly string ListItemPhotoRoundType = "left";
		public static readonly bool ListItemPhotoCenterCrop = true;

		#endregion


		#region ListItemSticker

		public static readonly float ListItemStickerSize = 20;
		public static readonly string ListItemStickerHorizontalAlign = "right";
		public static readonly string ListItemStickerVerticalAlign = "top";
		public static readonly float ListItemStickerMarginTop = 8;
		public static readonly float ListItemStickerMarginLeft = 8;
		public static readonly float ListItemStickerMarginRight = 8;
		public static readonly float ListItemStickerMarginBottom = 8;

		#endregion


		#region ProductCategory

		public static readonly float ProductCategoryTextSize = 10;
		public static readonly string ProductCategoryTextFont = "font1";
		public static readonly bool ProductCategoryTextBold = true;
		public static readonly bool ProductCategoryTextUpper = true;
		public static readonly float ProductCategoryRound = 10;
		public static readonly string ProductCategoryAlignHorizontal = "left";

		#endregion


		#region Product

		public static readonly string ProductTextFont = "font2";
		public static readonly bool ProductTextBold = false;
		public static readonly float FontSizeListItemName = 15;
		public static readonly bool ProductTextUpper = true;
		public static readonly int ProductTextMaxLines = 0;
		public static readonly float FontSizeListItemDesc = 14;

		#endregion


		#region ButtonListCell

		public static readonly int ButtonListCellBGAngle = 180;
		public static readonly bool ButtonListCellTextBold = false;
		public static readonly float ButtonListCellStrokeWidth = 0;

		#endregion


		#region Weight

		public static readonly bool WeightVisible = true;
		public static readonly bool WeightTextBold = false;

		#endregion


		#region Price

		public static readonly string PriceTextFont = "font1";
		public static readonly bool PriceTextBold = true;
		public static readonly float FontSizeListItemPrice = 14;
		public static readonly float FontSizeButtonListCell = 10;
		public static readonly float FontSizeButtonPriceListCell = 13;

		public static readonly float ButtonListCellSelectStrokeWidth = 0;
		public static readonly float ButtonListCellVerticalPadding = 6;
		public static readonly float ButtonListCellHorizontalPadding = 12;

		#endregion


		#region ListItem

		/// <summary>
		/// This region holds only one field. Like the others, it is independent of the ListItem
		/// region above despite sharing its name.
		/// </summary>
		public static readonly float FontSizeListItemMod = 11;

		#endregion


		#region MenuItemName

		/// <summary>
		/// The label MenuItemName on this region has no tie to the field inside it. The field's own
		/// name is the only thing that identifies it.
		/// </summary>
		public static readonly bool ProductListFooterByCategoryFoodVisible = false;

		#endregion


		#region MenuItemName

		public static readonly bool MenuItemNameTextUpper = false;

		#endregion


		#region FormBG

		public static readonly int FormBGAngle = 0;

		#endregion


		#region Button

		public static readonly int ButtonBGAngle = 180;
		public static readonly float ButtonRound = 15;
		public static readonly float ButtonStrokeWidth = 0;
		public static readonly float ButtonSelectStrokeWidth = 0;

		public static readonly int ButtonOnTitleBGAngle = 180;
		public static readonly float ButtonOnTitleStrokeWidth = 0;
		public static readonly float ButtonOnTitleSelectStrokeWidth = 0;

		public static readonly float ButtonSwitcherRound = 12;

		/// <summary>
		/// The result of the product in the trailing comment is stored as a literal rather than
		/// computed, so if either factor changes, this value must be recalculated by hand; no field
		/// here derives it.
		/// </summary>
		public static readonly float ButtonSwitcherBGRound = 15.36f; //0.16*96=15.36
		public static readonly float ButtonSwitcherHeight = 28;

		#endregion


		#region Product

		public static readonly float ProductFullImageMaxHeightAspect = 1.5f;
		public static readonly bool ProductPhotoCenterCrop = true;
		public static readonly float ProductOnCardTextSize = 16;
		public static readonly bool ProductOnCardTextBold =false;
		public static readonly float PriceOnCardTextSize = 20;
		public static readonly bool WeightOnCardTextBold = false;

		public static readonly bool ViewFoodIsHidden = true;
		public static readonly bool PhotoFullscreenDisable = false;

		#endregion


		#region Edit

		public static readonly float EditRound = 12;
		public static readonly float EditStrokeWidth = 0;

		#endregion


		#region Search

		public static readonly int SearchBGAngle = 270;

		/// <summary>
		/// The f suffix on a whole number like 15f yields the same float as a bare 15 would through
		/// implicit conversion, so writing 15 or 15f makes no difference.
		/// </summary>
		public static readonly float SearchRound = 15f;
		public static readonly float SearchStrokeWidth = 0;

		#endregion


		#region Field

		// Параметры для текста лейблов (Login,Password и тд на форме OrderSendForm)
		public static readonly bool FieldCaptionTextBold = true;
		public static readonly bool FieldCaptionTextUpper = true;
		/// <summary>
		/// The f suffixes in this region match float fields. Whole values such as 13f and 10f would
		/// compile without them, but a fractional value would need one.
		/// </summary>
		public static readonly float FieldCaptionTextFontSize = 13f;
		public static readonly float FieldCaptionRound = 10f;
		public static readonly float FieldCaptionPaddingHorizontal = 5f;
		public static readonly float FieldCaptionPaddingVertical = 5f;

		#endregion

		#region BasketCount

		public static readonly bool BasketCountFooterVisible = false;

		#endregion

		/// <summary>
		/// These last fields sit outside any region. This scale is a float, and it is 1, the value
		/// at which multiplying by it changes nothing.
		/// </summary>
		public static readonly float BarcodeQRSizeScale = 1;

		/// <summary>
		/// The two status-bar flags are separate fields with no link between them. Changing one
		/// does not change the other, so both must be set when the status-bar text should look the
		/// same everywhere.
		/// </summary>
		public static readonly bool StartActivityStatusBarTextLight = true;
		public static readonly bool StatusBarTextLight = true;
	}
}
