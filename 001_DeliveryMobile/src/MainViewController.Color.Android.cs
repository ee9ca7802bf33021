/*
 * Derives the menu and hint colors from the app palette in AppColor. Each property returns its
 * configured color when one is set. Otherwise it falls back to a caption or list color, either as
 * it is, lightened or darkened by a fixed amount, or with a reduced alpha.
 */
using Android.Graphics;
using static DeliveryMobile.AppColorMain;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    public struct AppColorMain
    {
        public static Color MenuCardBg
        {
            get
            {
                if (!AppColor.MenuCardBG.IsTransparent())
                    return AppColor.MenuCardBG;

                // An unset card background takes the caption background.
                return AppColor.CaptionBG;
            }
        }

        public static Color MenuCardBg2
        {
            get
            {
                if (!AppColor.MenuCardBG2.IsTransparent())
                    return AppColor.MenuCardBG2;

                // With no second card color set, the card background is shifted by 20 toward the
                // opposite end. A dark card is lightened and a light card is darkened, so the two
                // backgrounds differ.
                if (!MenuCardBg.IsLight())
                    return MenuCardBg.LightenColor(20);
                else
                    return MenuCardBg.DarkenColor(20);
            }
        }

        public static Color MenuCardText
        {
            get
            {
                if (!AppColor.MenuCardText.IsTransparent())
                    return AppColor.MenuCardText;

                // An unset card text color takes the caption text color.
                return AppColor.CaptionText;
            }
        }

        public static Color MenuWalletBg
        {
            get
            {
                //фон по умолчанию
                if (AppColor.MenuWalletBG.IsTransparent() && (AppColor.MenuWalletBG.R > 0 || AppColor.MenuWalletBG.G > 0 || AppColor.MenuWalletBG.B > 0))
                {
                    //по задумке должен быть фон чуть отличный от шапки
                    if (!AppColor.CaptionBG.IsLight())
                        return AppColor.CaptionBG.LightenColor(10);
                    else
                        return AppColor.CaptionBG.DarkenColor(10);
                }

                return AppColor.MenuWalletBG;
            }
        }

        public static Color MenuWalletText
        {
            get
            {
                //цвет текста по умолчанию
                if (AppColor.MenuWalletText.IsTransparent() && (AppColor.MenuWalletText.R > 0 || AppColor.MenuWalletText.G > 0 || AppColor.MenuWalletText.B > 0))
                    return AppColor.CaptionText; //по задумке цвет текста должен быть идентичен тексту в шапке

                return AppColor.MenuWalletText;
            }
        }

        public static Color HintBg
        {
            get
            {
                if (!AppColor.HintBG.IsTransparent())
                    return AppColor.HintBG;

                // The fallback is the list text color with its alpha set to 0.05.
                return AppColor.FormTextListView.ColorWithAlpha(0.05f);//по дизайну 5%
            }
        }

        public static Color HintText
        {
            get
            {
                if (!AppColor.HintText.IsTransparent())
                    return AppColor.HintText;

                // The fallback is the list text color with its alpha set to 0.6.
                return AppColor.FormTextListView.ColorWithAlpha(0.6f);//по дизайну 60%
            }
        }
    }
}
