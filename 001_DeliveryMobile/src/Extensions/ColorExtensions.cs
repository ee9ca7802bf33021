/*
 * Colour helpers for comparing ARGB values, setting alpha from a fraction, judging light versus
 * dark, and scaling RGB channels up or down while keeping alpha.
 */
using Android.Graphics;

namespace DeliveryMobile.Extensions;

public static class ColorExtensions
{
    public static bool IsEquals(this Color color1, Color color2)
    {
        return color1.R == color2.R && color1.G == color2.G && color1.B == color2.B && color1.A == color2.A;
    }

    public static Color ColorWithAlpha(this Color color, float alpha)
    {
        // Alpha is a fraction 0..1 truncated to 0..255: 0.5 gives 127.
        return Color.Argb((int)(alpha * 255), color.R, color.G, color.B);
    }

    public static bool IsTransparent(this Color color)
    {
        return color.A.Equals(0);
    }

    public static bool IsLight(this Color color)
    {
        const double L = 179;

        // Transparent counts as light before any brightness is computed.
        if (Color.Transparent == color)
        {
            return true;
        }

        var result = false;
        // Perceived brightness is sqrt(0.241 R² + 0.691 G² + 0.068 B²) against a threshold of 179:
        // white gives 255 (light), pure red about 125 (dark).
        var rgbList = new[] { color.R, color.G, color.B };

        //          GOOGLE_YIG(Perceived Brightness)
        var rgb = (int)Math.Sqrt((rgbList[0] * rgbList[0] * 0.241) + (rgbList[1] * rgbList[1] * 0.691) + (rgbList[2] * rgbList[2] * 0.068));
        if (rgb >= L)
        {
            result = true;
        }

        return result;
    }
    
    public static Color DarkenColor(this Color color, int percent)
    {
        int r = color.R;
        int g = color.G;
        int b = color.B;

        // percent 20 gives a multiplier of 0.8, so a channel of 200 becomes 160; the result is
        // clamped to 0..255.
        double mult = 1.0 - (percent / 100.0);
        
        r = Math.Max(0, Math.Min((int)(r * mult), 255));
        g = Math.Max(0, Math.Min((int)(g * mult), 255));
        b = Math.Max(0, Math.Min((int)(b * mult), 255));

        return Color.Argb(color.A, r, g, b);
    }

    public static Color LightenColor(this Color color, int percent)
    {
        int r = color.R;
        int g = color.G;
        int b = color.B;

        // percent 20 gives 1.2: 200 becomes 240 and 250 clamps to 255; a channel of 0 stays 0.
        double mult = 1.0 + (percent / 100.0);
        
        r = Math.Max(0, Math.Min((int)(r * mult), 255));
        g = Math.Max(0, Math.Min((int)(g * mult), 255));
        b = Math.Max(0, Math.Min((int)(b * mult), 255));

        return Color.Argb(color.A, r, g, b);
    }
}
