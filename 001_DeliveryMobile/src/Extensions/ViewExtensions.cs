using Android.Animation;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Java.Lang;
using Object = Java.Lang.Object;

namespace DeliveryMobile.Extensions;

/// <summary>
/// Most helpers here ignore a null view.
/// </summary>
public static class ViewExtensions
{
    /// <summary>
    /// Проверка видимости объекта
    /// </summary>
    /// <param name="view">Проверяемый объект</param>
    /// <returns>True - объект видимый (visibility='visible')</returns>
    public static bool GetVisible(this View view)
    {
        return view != null && view.Visibility == ViewStates.Visible;
    }

    /// <summary>
    /// Управление видимостью объекта
    /// </summary>
    /// <param name="view">Объект</param>
    /// <param name="isVisible">Видимость объекта</param>
    /// <param name="isGone">
    /// Как объект будет скрыт:
    /// True - объект будет свернут (visibility='gone')
    /// False - объект будет невидимый (visibility='invisible') с сохранением свободного места
    /// </param>
    public static void SetVisible(this View view, bool isVisible = true, bool isGone = true)
    {
        if (view == null)
        {
            return;
        }

        // When hiding, Gone is the default, so the view gives up its space.
        view.Visibility = isVisible
            ? ViewStates.Visible
            : isGone
                ? ViewStates.Gone
                : ViewStates.Invisible;
    }

    /// <summary>
    /// Скрыть объект.
    /// Это эквивалентно вызову Visible = false, isGone = true
    /// </summary>
    /// <param name="view">Объект</param>
    /// <param name="isGone">
    /// Как объект будет скрыт:
    /// True - объект будет свернут (visibility='gone')
    /// False - объект будет невидимый (visibility='invisible') с сохранением свободного места
    /// </param>
    public static void SetHidden(this View view, bool isGone = true)
    {
        if (view == null)
        {
            return;
        }

        view.Visibility = isGone
            ? ViewStates.Gone
            : ViewStates.Invisible;
    }

    /// <summary>
    /// Возвразает видимость объекта
    /// </summary>
    /// <param name="view">Объект</param>
    /// <returns>True - объект видимый (visibility='visible')</returns>
    public static bool IsVisible(this View view)
    {
        return view != null && view.Visibility == ViewStates.Visible;
    }

    /// <summary>
    /// Возвразает идентификатор объекта в формате строки.
    /// Данное свойство в Android недоступно, поэтому используется свойство Tag для хранения идентификатора.
    /// </summary>
    /// <param name="view">Объект</param>
    /// <returns>Идентификатор объекта</returns>
    public static string GetIdentity(this View view)
    {
        // Returns an empty string when there is no tag.
        return view?.Tag?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Устанавливает идентификатор объекта
    /// </summary>
    /// <param name="view">Устанавливаемый объект</param>
    /// <param name="id">Идентификатор объекта</param>
    public static void SetIdentity(this View view, string id)
    {
        if (view == null)
        {
            return;
        }

        view.Tag = id;
    }

    /// <summary>
    /// Устанавливает идентификатор объекта
    /// </summary>
    /// <param name="view">Устанавливаемый объект</param>
    /// <param name="id">Идентификатор объекта</param>
    public static void SetIdentity(this View view, int id)
    {
        if (view == null)
        {
            return;
        }

        // Tag holds a Java object, so the int is boxed as a Java Integer; GetIdentity returns its
        // string form.
        view.Tag = new Integer(id);
    }

    /// <summary>
    /// Устанавливает идентификатор объекта
    /// </summary>
    /// <param name="view">Устанавливаемый объект</param>
    /// <param name="id">Идентификатор объекта</param>
    public static void SetIdentity(this View view, Guid id)
    {
        if (view == null)
        {
            return;
        }

        // Stored as a string, the same as the string overload.
        view.SetIdentity(id.ToString());
    }

    /// <summary>
    /// Устанавливает идентификатор объекта
    /// </summary>
    /// <param name="view">Устанавливаемый объект</param>
    /// <param name="id">Идентификатор объекта</param>
    public static void SetIdentity(this View view, bool id)
    {
        if(view == null)
        {
            return;
        }

        view.Tag = new Java.Lang.Boolean(id);
    }

    /// <summary>
    /// Установка текста объекта
    /// </summary>
    /// <param name="view">Объект</param>
    /// <param name="text">Текст объекта</param>
    public static void SetText(this View view, string text)
    {
        text ??= string.Empty;

        // All three texts are set so the label does not change with the checked state.
        if (view is ToggleButton button)
        {
            button.TextOn = text;
            button.TextOff = text;
            button.Text = text;
        }
        else if (view is TextView view1)
        {
            view1.Text = text;
        }
    }

    /// <summary>
    /// Возвращает текст объекта
    /// </summary>
    /// <param name="view">Объект</param>
    /// <returns>Текст объекта</returns>
    public static string GetText(this View view)
    {
        return view is TextView view1 ? view1.Text ?? string.Empty : string.Empty;
    }

    /// <summary>
    /// Установка текста по умолчанию.
    /// Текст по умолчанию отображается при IsEmpty = true
    /// </summary>
    /// <param name="view">Объект</param>
    /// <param name="hint">Текст по умолчанию</param>
    public static void SetHint(this View view, string hint)
    {
        if (view is TextView view1)
        {
            view1.Hint = hint;
        }
    }

    /// <summary>
    /// Установка заливки объекта.
    /// Если объект уже имеет заливку, то она будет заменена новой заливкой.
    /// </summary>
    /// <param name="view">Объект</param>
    /// <param name="color">Цвет заливки</param>
    public static void SetBgColor(this View view, Color color)
    {
        // Only acts when a background exists. A shape or a plain colour gets the new fill; any
        // other drawable is left as it is.
        if (view?.Background is not { } background)
        {
            return;
        }

        if (background is ColorDrawable colorDrawable)
        {
            colorDrawable.Color = color;
        }
        else
        {
            (background as GradientDrawable)?.SetColor(color);
        }
    }

    public static void SetBackgroundColorWithAnimation(this View view, Color newColor, int durationMillis)
    {
        // Starts from the current ColorDrawable colour, or from transparent for any other
        // background.
        var currentColor = (int)((view?.Background as ColorDrawable)?.Color ?? Color.Transparent);

        // Создаем встроенный ValueAnimator с двумя значениями
        var valueAnimator = ValueAnimator.OfInt(currentColor, newColor.ToArgb());
        if (valueAnimator == null)
        {
            return;
        }

        valueAnimator.SetDuration(durationMillis);

        // ArgbEvaluator blends each channel separately; plain int interpolation would pass through
        // unrelated colours.
        valueAnimator.SetEvaluator(new ArgbEvaluator());

        valueAnimator.Update += (_, e) =>
        {
            if (e.Animation.AnimatedValue != null)
            {
                var value = (int)e.Animation.AnimatedValue;
                view?.SetBackgroundColor(new Color(value));
            }
        };

        valueAnimator.Start();
    }

    /// <summary>
    /// Запрос включено ли иеню
    /// </summary>
    /// <param name="view">Иеню</param>
    /// <returns>True - Иеню включено</returns>
    public static bool IsEnabled(this View view)
    {
        return view != null && view.Enabled;
    }

    /// <summary>
    /// Включение/выключение возможности выбора объекта
    /// </summary>
    /// <param name="view">Объект</param>
    /// <param name="isEnabled">Возможности выбора объекта</param>
    public static void SetEnabled(this View view, bool isEnabled = true)
    {
        if (view == null)
        {
            return;
        }

        view.Enabled = isEnabled;
    }

    /// <summary>
    /// Установка фокуса на объекта для ввода информации
    /// </summary>
    /// <param name="view">Объект</param>
    public static void SetFocus(this View view)
    {
        view?.RequestFocus();
    }

    #region SetScaleOnClick

    public static void SetScaleOnClick(this View view, Action callback)
    {
        if (view == null)
        {
            return;
        }

        // Default scaleDown is 90. Each call installs a new touch listener and replaces the
        // previous one.
        view.SetScaleOnClick(view, new EventHandler((_, _) => { callback.Invoke(); }), 90);
    }

    public static void SetScaleOnClick(this View view, EventHandler callback)
    {
        if (view == null)
        {
            return;
        }

        view.SetScaleOnClick(view, callback, 90);
    }

    public static void SetScaleOnClick(this View view, Action callback, int scaleDown)
    {
        if (view == null)
        {
            return;
        }

        view.SetScaleOnClick(view, new EventHandler((_, _) => { callback.Invoke(); }), scaleDown);
    }

    public static void SetScaleOnClick(this View view, EventHandler callback, int scaleDown)
    {
        if (view == null)
        {
            return;
        }

        view.SetScaleOnClick(view, callback, scaleDown);
    }

    public static void SetScaleOnClick(this View view, View animatedView, Action callback)
    {
        if (view == null)
        {
            return;
        }

        view.SetScaleOnClick(animatedView, new EventHandler((_, _) => { callback.Invoke(); }), 90);
    }

    public static void SetScaleOnClick(this View view, View animatedView, EventHandler callback)
    {
        if (view == null)
        {
            return;
        }

        view.SetScaleOnClick(animatedView, callback, 90);
    }

    public static void SetScaleOnClick(this View view, View animatedView, Action callback, int scaleDown)
    {
        if (view == null)
        {
            return;
        }

        view.SetScaleOnClick(animatedView, new EventHandler((_, _) => { callback.Invoke(); }), scaleDown);
    }

    private static void SetScaleOnClick(this View view, View animatedView, EventHandler callback, int scaleDown)
    {
        if (view == null)
        {
            return;
        }

        view.Clickable = true;

        var listener = new Listeners.ScaleTouchListener(view, scaleDown, animatedView);
        // Removing before adding keeps the handler subscribed only once.
        listener.OnClick -= callback;
        listener.OnClick += callback;

        view.SetOnTouchListener(listener);
    }

    #endregion

    #region SetAlphaOnClick

    public static void SetAlphaOnClick(this View view, Action callback)
    {
        if (view == null)
        {
            return;
        }

        // Default alphaPercent is 50.
        view.SetAlphaOnClick(view, new EventHandler((_, _) => { callback.Invoke(); }), 50);
    }

    public static void SetAlphaOnClick(this View view, EventHandler callback)
    {
        if (view == null)
        {
            return;
        }

        view.SetAlphaOnClick(view, callback, 50);
    }

    public static void SetAlphaOnClick(this View view, Action callback, int alphaPercent)
    {
        if (view == null)
        {
            return;
        }

        view.SetAlphaOnClick(view, new EventHandler((_, _) => { callback.Invoke(); }), alphaPercent);
    }

    public static void SetAlphaOnClick(this View view, EventHandler callback, int alphaPercent)
    {
        if (view == null)
        {
            return;
        }

        view.SetAlphaOnClick(view, callback, alphaPercent);
    }

    public static void SetAlphaOnClick(this View view, View animatedView, Action callback)
    {
        if (view == null)
        {
            return;
        }

        view.SetAlphaOnClick(animatedView, new EventHandler((_, _) => { callback.Invoke(); }), 50);
    }

    public static void SetAlphaOnClick(this View view, View animatedView, EventHandler callback)
    {
        if (view == null)
        {
            return;
        }

        view.SetAlphaOnClick(animatedView, callback, 50);
    }

    public static void SetAlphaOnClick(this View view, View animatedView, Action callback, int alphaPercent)
    {
        if (view == null)
        {
            return;
        }

        view.SetAlphaOnClick(animatedView, new EventHandler((_, _) => { callback.Invoke(); }), alphaPercent);
    }

    private static void SetAlphaOnClick(this View view, View animatedView, EventHandler callback, int alphaPercent)
    {
        if (view == null)
        {
            return;
        }

        var listener = new Listeners.AlphaTouchListener(animatedView, alphaPercent);
        listener.OnClick -= callback;
        listener.OnClick += callback;

        view.SetOnTouchListener(listener);
    }

    #endregion

    #region SetButtonOnClick

    public static void SetButtonOnClick(this View view, Action callback)
    {
        if (view == null)
        {
            return;
        }

        view.SetButtonOnClick(new EventHandler((_, _) => { callback.Invoke(); }));
    }

    public static void SetButtonOnClick(this View view, EventHandler callback)
    {
        if (view == null)
        {
            return;
        }

        // Removing before adding stops the same delegate being attached twice by repeated calls.
        view.Click -= callback;
        view.Click += callback;
    }

    #endregion

    #region Animation Rotation

    public static void AnimationRotateStart(this View view)
    {
        if (view == null) { return; }

        // One full turn per second around the centre, repeating until AnimationRotateStop clears
        // it.
        var animationRotate = new RotateAnimation(0f, 360f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
        {
            Duration= 1000,
            RepeatCount = -1
        };
        view.StartAnimation(animationRotate);
    }

    public static void AnimationRotateStop(this View view)
    {
        view?.ClearAnimation();
    }

    #endregion

    #region Animation

    public static void AnimationScale(this View view, float percent)
    {
        if (view == null)
        {
            return;
        }

        // 100 is normal size, so 90 gives 0.9. Animates from the current scale over 100 ms.
        var scaleValue = percent / 100f;

        var scaleXAnim = ObjectAnimator.OfFloat(view, "scaleX", new[] { scaleValue });
        if (scaleXAnim == null)
        {
            return;
        }

        var scaleYAnim = ObjectAnimator.OfFloat(view, "scaleY", new[] { scaleValue });
        if (scaleYAnim == null)
        {
            return;
        }

        var scaleDown = new AnimatorSet();
        scaleDown.PlayTogether(scaleXAnim, scaleYAnim);
        scaleDown.SetDuration(100);

        scaleDown.SetInterpolator(new LinearInterpolator());
        scaleDown.Start();
    }

    #endregion

    #region Corner

    /// <summary>
    /// Скруглить углы представления.
    /// Скругляются все углы сразу
    /// </summary>
    /// <param name="view">Объект</param>
    /// <param name="radiusPx">Радиус скругления углов</param>
    public static void SetCornerRadius(this View view, float radiusPx)
    {
        if (view == null)
        {
            return;
        }

        view.OutlineProvider = new RoundedOutlineProvider(radiusPx);
        // The outline provider alone does not clip; ClipToOutline is what applies the rounding.
        view.ClipToOutline = true; // чтобы фон тоже обрезался
    }

    #endregion
}
