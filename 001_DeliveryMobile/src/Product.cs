/*
 * Menu product read from JSON, plus values the app derives or sets: measure type, menu visibility,
 * last image, order-time availability and terminal-specific prices. Prices depend on the static
 * AppSettings.TerminalIdActiveList. GetPriceByTerminal and the nested
 * ModifierPrice.GetModifierPriceByTerminal take the first active terminal override, then an
 * order-type entry in its list. Failing that they use the override's flat price, else the base
 * price. The two Update methods compute once and cache. The matching Calc methods compute afresh
 * until their Update is called, then return the cached value.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    public class Product
    {
        #region NEW

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; init; }

        [JsonProperty(PropertyName = "name")]
        public string? Name { get; init; }

        [JsonProperty(PropertyName = "code")]
        public string? Code { get; init; }

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; init; }

        [JsonProperty(PropertyName = "order")]
        public int Order { get; init; }

        [JsonProperty(PropertyName = "parentGroup")]
        public Guid? ParentGroup { get; init; }

        [JsonProperty(PropertyName = "images")]
        public List<ImageInfo>? Images { get; init; }

        [JsonProperty(PropertyName = "stickerImages")]
        public List<ImageInfo>? StickerImages { get; init; }

        [JsonProperty(PropertyName = "groupId")]
        public Guid? GroupId { get; init; }

        [JsonProperty(PropertyName = "price")]
        public decimal Price { get; init; }

        [JsonProperty(PropertyName = "carbohydrateAmount")]
        public decimal CarbohydrateAmount { get; init; }

        [JsonProperty(PropertyName = "carbohydrateFullAmount")]
        public decimal CarbohydrateFullAmount { get; init; }

        [JsonProperty(PropertyName = "energyAmount")]
        public decimal EnergyAmount { get; init; }

        [JsonProperty(PropertyName = "energyFullAmount")]
        public decimal EnergyFullAmount { get; init; }

        [JsonProperty(PropertyName = "fatAmount")]
        public decimal FatAmount { get; init; }

        [JsonProperty(PropertyName = "fatFullAmount")]
        public decimal FatFullAmount { get; init; }

        [JsonProperty(PropertyName = "fiberAmount")]
        public decimal FiberAmount { get; init; }

        [JsonProperty(PropertyName = "fiberFullAmount")]
        public decimal FiberFullAmount { get; init; }

        /// <summary>
        /// Весовой товар
        /// </summary>
        [JsonProperty(PropertyName = "weight")]
        public decimal Weight { get; set; }

        /// <summary>
        /// Raw measure text; MeasureType lowercases it before matching, so "KG" gives Kilogram, any
        /// other unknown text gives Undefined, and text the IsNull extension accepts gives null.
        /// </summary>
        [JsonProperty(PropertyName = "measureType")]
        private string? MeasureTypePrivate { get; init; }

        /// <summary>
        /// Весовой товар и тип измерения
        /// </summary>
        public MeasureTypeEnum? MeasureType =>
            MeasureTypePrivate.IsNull() ? (MeasureTypeEnum?) null : MeasureTypePrivate.ToLower() switch
            {
                "gr" => MeasureTypeEnum.Gram,
                "kg" => MeasureTypeEnum.Kilogram,
                "ml" => MeasureTypeEnum.Milliliter,
                "l" => MeasureTypeEnum.Liter,
                _ => MeasureTypeEnum.Undefined
            };

        /// <summary>
        /// Inverts the private isntIncludedInMenu flag, so a product whose JSON lacks that key
        /// counts as included in the menu.
        /// </summary>
        public bool IsIncludedInMenu => !IsNotIncludedInMenu;

        [JsonProperty(PropertyName = "isntIncludedInMenu")]
        private bool IsNotIncludedInMenu { get; init; }

        [JsonProperty(PropertyName = "modifiers")]
        public List<Modifer>? Modifiers { get; init; }

        [JsonProperty(PropertyName = "groupModifiers")]
        public List<Modifer>? GroupModifiers { get; init; }

        [JsonProperty(PropertyName = "prohibitedToSaleOn")]
        public List<ProhibitedToSaleOn>? ProhibitedToSaleOn { get; init; }

        [JsonProperty(PropertyName = "differentPricesOn")]
        public List<CustomTerminalPriceInfo>? DifferentPricesOn { get; init; }

        /// <summary>
        /// Цены товара по типам заказа
        /// </summary>
        [JsonProperty(PropertyName = "prices")]
        public List<PriceListOrderType>? Prices { get; init; }

        [JsonProperty(PropertyName = "category")]
        public string? Category { get; init; }

        [JsonProperty(PropertyName = "orderTypeTagList")]
        public List<OrderTypeEnum>? OrderTypeTagList { get; init; }

        [JsonProperty(PropertyName = "isDeliveryService")]
        public bool IsDeliveryService { get; init; }

        [JsonProperty(PropertyName = "isServiceFee")]
        public bool IsServiceFee { get; init; }

        /// <summary>
        /// Минимальный вес товара (только для весовых товаров)
        /// </summary>
        [JsonProperty(PropertyName = "minWeight")]
        public decimal MinWeight { get; init; }

        /// <summary>
        /// Показатель для измерения цены за грамм или килограмм
        /// </summary>
        public decimal WeightScale => MinWeight > decimal.Zero ? MinWeight : decimal.One;

        [JsonProperty(PropertyName = "promoCodeList")]
        public List<string>? PromoCodeList { get; init; }

        [JsonProperty(PropertyName = "isModifierSwitcher")]
        public bool IsModifierSwitcher { get; init; }

        [JsonProperty(PropertyName = "openCardBeforeBasket")]
        public bool OpenCardBeforeBasket { get; init; }

        [JsonProperty(PropertyName = "duration")]
        public int Duration { get; init; }

        [JsonProperty(PropertyName = "orderTypeList")]
        public List<OrderTypeEnum>? OrderTypeList { get; init; }

        [JsonProperty(PropertyName = "vatCode")]
        public int? VatCode { get; init; }

        [JsonProperty(PropertyName = "maxCountInOrder")]
        public int MaxCountInOrder { get; init; }

        [JsonProperty(PropertyName = "orderTimeAvailable")]
        public List<AvailableDayTime>? OrderTimeAvailable { get; set; }

        /// <summary>
        /// Returns true when no windows are set. Otherwise a window must exist for the same weekday
        /// whose From and To, compared as minutes since midnight with both ends inclusive, enclose
        /// the time. Example: 14:30 on a Wednesday is minute 870 of day 3, so a window for day 3
        /// from 600 to 900 matches. A window with From greater than To never matches.
        /// </summary>
        public bool IsOrderTimeAvailable(DateTime dateTime)
        {
            int minuteNow = dateTime.Hour * 60 + dateTime.Minute;
            // System.DayOfWeek gives Sunday 0 and Monday to Saturday 1 to 6, so only Sunday needs
            // remapping.
            int dayOfWeek = dateTime.DayOfWeek == DayOfWeek.Sunday ? 7 : (int) dateTime.DayOfWeek; // 1 - Monday; 7 - Sunday

            return OrderTimeAvailable == null || OrderTimeAvailable.Count == 0 || OrderTimeAvailable.Exists((wt) => wt.DayOfWeek == dayOfWeek && minuteNow >= wt.From && minuteNow <= wt.To);
        }

        /// <summary>
        /// Joins this weekday's windows as "FromStr-ToStr" pairs separated by ", ", e.g. two
        /// windows give "A-B, C-D". With no windows at all it returns an empty string. When windows
        /// exist but none fall on this weekday, it returns the fixed unavailability text.
        /// </summary>
        public string GetOrderTimeAvailableStr(DateTime dateTime)
        {
            if (OrderTimeAvailable != null && OrderTimeAvailable.Count > 0)
            {
                string result = string.Empty;
                int dayOfWeek = dateTime.DayOfWeek == DayOfWeek.Sunday ? 7 : (int) dateTime.DayOfWeek; // 1 - Monday; 7 - Sunday

                foreach (AvailableDayTime availableDayTime in OrderTimeAvailable.Where((wt) => wt.DayOfWeek == dayOfWeek))
                {
                    // The separator is added only once result already holds text, as judged by the
                    // IsNotNull extension, so the first pair has no leading comma.
                    result += (result.IsNotNull() ? ", " : "") + availableDayTime.FromStr + "-" + availableDayTime.ToStr;
                }

                if (result.IsNull())
                {
                    result = "недоступно";
                }

                return result;
            }
            else
            {
                return string.Empty;
            }
        }

        //Продукт для которого необходимо показать сообщение об ошибке времени
        [JsonProperty(PropertyName = "orderTimeRejectMessage")]
        public string? OrderTimeRejectMessage { get; set; }

        [JsonProperty(PropertyName = "weightHidden")]
        public bool WeightHidden { get; init; }
        [JsonProperty(PropertyName = "kodIkpu")]
        public string? KodIkpu { get; init; }

        [JsonProperty(PropertyName = "packageCode")]
        public string? PackageCode { get; init; }

        /// <summary>
        /// Static and fixed at false, so every product reports the same value.
        /// </summary>
        [JsonProperty(PropertyName = "isExcise")]
        public static bool IsExcise => false;

        //костыль для отображения в меню
        public bool Unavailable { get; set; }

        #endregion


        public List<ModifierEx>? ModifierExList { get; set; }

        public bool IsPriceModifier { get; set; }

        /// <summary>
        /// Before ModifierDefaultSumByTerminalUpdate runs, it computes the sum for the given order
        /// type on each call. After the update it returns the cached sum computed for the order
        /// type passed to the update, whatever orderType is given here.
        /// </summary>
        public decimal ModifierDefaultSumByTerminalCalc(OrderTypeEnum orderType)
        {
            if (!_isModifierDefaultSumByTerminalUpdate)
            {
                return GetModifierDefaultSumByTerminal(orderType);
            }

            return _modifierDefaultSumByTerminalCalc;
        }

        /// <summary>
        /// Set only by the update method and never cleared here, so the cached sum persists for the
        /// object's lifetime.
        /// </summary>
        private bool _isModifierDefaultSumByTerminalUpdate;
        private decimal _modifierDefaultSumByTerminalCalc;

        public void ModifierDefaultSumByTerminalUpdate(OrderTypeEnum orderType)
        {
            _modifierDefaultSumByTerminalCalc = GetModifierDefaultSumByTerminal(orderType);
            _isModifierDefaultSumByTerminalUpdate = true;
        }

        /// <summary>
        /// Sums each default modifier's terminal-dependent unit price times its chargeable count; a
        /// null or empty list gives zero.
        /// </summary>
        public decimal GetModifierDefaultSumByTerminal(OrderTypeEnum orderType)
        {
            return ModifierDefaultPriceList?.Count > 0
                ? ModifierDefaultPriceList.Sum((x) => x.GetModifierPriceByTerminal(orderType))
                : decimal.Zero;
        }

        public List<ModifierPrice>? ModifierDefaultPriceList { get; set; }

        public string? DefaultModifierStr { get; set; }

        public string? WeightWithModifier { get; set; }
        
        public string? ParentGroupName { get; set; }
        
        public int ParentGroupOrder { get; set; }

        /// <summary>
        /// Используется только при детализации модификаторов
        /// Определяет принадлежность блюда к определённой группе модификаторов
        /// </summary>
        public Guid Key { get; set; }

        /// <summary>
        /// Используется только при детализации модификаторов
        /// Используется как идентификатор для фонового использования, используется при определении типа отображения выбора модификаторов (CheckBox || RadioButton)
        /// </summary>
        public string? KeyName { get; set; }

        public bool WithModifierSwitcher { get; set; }

        /// <summary>
        /// The image getters read the last entry of Images, not the first; a null or empty list
        /// gives null, or Guid.Empty for the id.
        /// </summary>
        [JsonIgnore] 
        public string? ImageUrl => Images is { Count: > 0 }
            ? Images[^1].ImageUrl
            : null;

        [JsonIgnore]
        public Guid ImageId => Images is { Count: > 0 }
            ? Images[^1].ImageId
            : Guid.Empty;

        [JsonIgnore]
        public string? UploadDate => Images is { Count: > 0 }
            ? Images[^1].UploadDate
            : null;

        /// <summary>
        /// The sticker getters apply the same last-entry rule to StickerImages.
        /// </summary>
        [JsonIgnore] 
        public string? StickerImageUrl => StickerImages is { Count: > 0 }
            ? StickerImages[^1].ImageUrl
            : null;

        [JsonIgnore]
        public Guid StickerImageId => StickerImages is { Count: > 0 }
            ? StickerImages[^1].ImageId
            : Guid.Empty;

        [JsonIgnore]
        public string? StickerImageUploadDate => StickerImages is { Count: > 0 }
             ? StickerImages[^1].UploadDate
             : null;

        /// <summary>
        /// Same caching rule as ModifierDefaultSumByTerminalCalc: afresh before
        /// PriceByTerminalUpdate, the cached price for the update's order type after it.
        /// </summary>
        public decimal PriceByTerminalCalc(OrderTypeEnum orderType)
        {
            if (!_isPriceByTerminalUpdate)
            {
                return GetPriceByTerminal(orderType);
            }

            return _priceByTerminalCalc;
        }

        private bool _isPriceByTerminalUpdate;
        private decimal _priceByTerminalCalc;

        public void PriceByTerminalUpdate(OrderTypeEnum orderType)
        {
            _priceByTerminalCalc = GetPriceByTerminal(orderType);
            _isPriceByTerminalUpdate = true;
        }

        /// <summary>
        /// Returns the base Price when there are no overrides or no active terminals. Otherwise it
        /// takes the first override, in list order, whose terminal is active and not Guid.Empty,
        /// and later overrides are never checked. Example: active {A}, overrides [B: 100, A: 120
        /// with order type X at 130]. Order type X gives 130, any other type gives 120, and without
        /// the A override the result is Price.
        /// </summary>
        public decimal GetPriceByTerminal(OrderTypeEnum orderType)
        {
            if (DifferentPricesOn == null || DifferentPricesOn.Count == 0 || AppSettings.TerminalIdActiveList == null || AppSettings.TerminalIdActiveList.Count == 0)
            {
                return Price;
            }

            // Built on each call so that each override's terminal check is a constant-time lookup.
            var activeTerminalHashset = new HashSet<Guid>(AppSettings.TerminalIdActiveList);

            foreach (var dp in DifferentPricesOn)
            {
                // An override for Guid.Empty is skipped even if the active list contains
                // Guid.Empty.
                if (!activeTerminalHashset.Contains(dp.TerminalId) || dp.TerminalId == Guid.Empty)
                {
                    continue;
                }

                // With no PriceList, the terminal's flat price applies to every order type.
                if (dp.PriceList == null)
                {
                    return dp.Price;
                }

                foreach (var priceList in dp.PriceList)
                {
                    if (priceList.OrderTypeList != null && priceList.OrderTypeList.Contains(orderType))
                    {
                        return priceList.Price;
                    }
                }

                // Reached when the PriceList is empty or has no entry for this order type.
                return dp.Price;
            }

            return Price;
        }

        /// <summary>
        /// True when no active terminals are set, when there are no prohibitions, or when at least
        /// one active terminal is not prohibited. Example: active {A, B} with a prohibition on A
        /// gives true; prohibitions on both A and B give false.
        /// </summary>
        [JsonIgnore]
        public bool IsSaleByTerminal
        {
            get
            {
                if (AppSettings.TerminalIdActiveList != null && AppSettings.TerminalIdActiveList.Count > 0)
                {
                    return this.ProhibitedToSaleOn is not { Count: > 0 } ||
                           AppSettings.TerminalIdActiveList.Except(this.ProhibitedToSaleOn.Select(p => p.TerminalId))
                               .Any();
                }

                return true;
            }
        }

        [JsonIgnore]
        public bool IsImageExist => !string.IsNullOrEmpty(ImageUrl);

        [JsonIgnore]
        public bool IsStickerImageExist => !string.IsNullOrEmpty(StickerImageUrl);

        /// <summary>
        /// A modifier price entry. The charge is the unit price times the count above FreeQuantity,
        /// floored at zero. Example: count 3, free 1, price 50 gives 100; count 1, free 2 gives 0.
        /// </summary>
        public class ModifierPrice
        {
            [JsonProperty(PropertyName = "count")]
            public decimal Count { get; init; }

            [JsonProperty(PropertyName = "freeQuantity")]
            public int FreeQuantity { get; init; }

            [JsonProperty(PropertyName = "price")]
            public decimal Price { get; init; }

            [JsonProperty(PropertyName = "differentPricesOn")]
            public List<CustomTerminalPriceInfo>? DifferentPricesOn { get; init; }

            /// <summary>
            /// Picks the unit price by the same override rules as Product.GetPriceByTerminal, then
            /// multiplies it by the chargeable count on every return path.
            /// </summary>
            public decimal GetModifierPriceByTerminal(OrderTypeEnum orderType)
            {
                if (DifferentPricesOn == null || DifferentPricesOn.Count == 0 || AppSettings.TerminalIdActiveList == null || AppSettings.TerminalIdActiveList.Count == 0)
                {
                    return Price * Math.Max(decimal.Zero, Count - FreeQuantity);
                }

                var activeTerminalHashset = new HashSet<Guid>(AppSettings.TerminalIdActiveList);

                foreach (var dp in DifferentPricesOn)
                {
                    if (!activeTerminalHashset.Contains(dp.TerminalId) || dp.TerminalId == Guid.Empty)
                    {
                        continue;
                    }

                    if (dp.PriceList == null)
                    {
                        return dp.Price * Math.Max(decimal.Zero, Count - FreeQuantity);
                    }

                    foreach (var priceList in dp.PriceList)
                    {
                        if (priceList.OrderTypeList != null && priceList.OrderTypeList.Contains(orderType))
                        {
                            return priceList.Price * Math.Max(decimal.Zero, Count - FreeQuantity);
                        }
                    }

                    return dp.Price * Math.Max(decimal.Zero, Count - FreeQuantity);
                }

                return Price * Math.Max(decimal.Zero, Count - FreeQuantity);
            }
        }
    }
}
