namespace DeliveryMobile
{
    /// <summary>
    /// Анимации перехода между формами для OverridePendingTransition; 0 - без анимации.
    /// </summary>
    public static class AppAnimation
    {
        public const int None = 0;

        /// <summary>
        /// Закрытие формы, открытой сдвигом справа (уходит вправо)
        /// </summary>
        public static int Exit => Resource.Animation.anim_screen_close_slide_right;
    }
}
