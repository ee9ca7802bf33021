namespace DeliveryMobile.Extensions;

public static class AnimationExtensions
{
    /// <summary>
    /// Анимация закрытия формы, открытой поверх остальных (уходит вниз)
    /// </summary>
    public static int FormAnimationExtra => Resource.Animation.anim_screen_close_slide_down;
}
