// Stand-in of Android.Widget.TextView and its buttons (no Android runs here): text, hint, colour, size,
// typeface and line settings are stored; setting or typing text raises TextChanged; compound buttons
// toggle Checked on click.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		string text = "";
		public event EventHandler<TextChangedEventArgs> TextChanged;
		public virtual string Text { get => text; set => Replace(0, text.Length, value ?? ""); }
		public void SetText(string text) => Text = text;

		// Replaces `before` characters at `start` with `inserted` and tells the listeners, as an edit does.
		internal virtual void Replace(int start, int before, string inserted)
		{
			text = text.Substring(0, start) + inserted + text.Substring(start + before);
			OnTextChanged(start, before, inserted.Length);
			TextChanged?.Invoke(this, new TextChangedEventArgs(text, start, before, inserted.Length));
		}
		internal virtual void OnTextChanged(int start, int before, int after) { }

		public string Hint { get; set; }
		public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

		ColorStateList textColors;
		public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
		public ColorStateList TextColors => textColors ?? ColorStateList.ValueOf(new Color(CurrentTextColor));
		public void SetTextColor(Color color) { CurrentTextColor = color.ToArgb(); textColors = null; }
		public void SetTextColor(ColorStateList colors) { textColors = colors; CurrentTextColor = colors?.DefaultColor ?? CurrentTextColor; }

		// Read in pixels, set in sp (14sp by default), as on Android.
		float textSizePx = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14f, new DisplayMetrics());
		public float TextSize { get => textSizePx; set => SetTextSize(ComplexUnitType.Sp, value); }
		public void SetTextSize(ComplexUnitType unit, float size) => textSizePx = TypedValue.ApplyDimension(unit, size, new DisplayMetrics());
		/// <summary>
		/// A fixed ratio of the text size here, e.g. 14px text gives Round(16.38) = 16. Android
		/// derives the line height from the font's metrics and the line spacing.
		/// </summary>
		public int LineHeight => (int)Math.Round(TextSize * 1.17f);

		public Typeface Typeface { get; set; } = Typeface.Default;
		public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

		public int MaxLines { get; private set; } = int.MaxValue;
		public int MinLines { get; private set; }
		public void SetLines(int lines) { MinLines = lines; MaxLines = lines; }
		public void SetMaxLines(int maxLines) => MaxLines = maxLines;
		public void SetMinLines(int minLines) => MinLines = minLines;
		/// <summary>
		/// Only the line counts change here. Android also turns on horizontal scrolling and shows
		/// newlines as spaces.
		/// </summary>
		public void SetSingleLine() => SetLines(1);
		public int MaxWidth { get; private set; } = int.MaxValue;
		public void SetMaxWidth(int maxPixels) => MaxWidth = maxPixels;
		public int MinWidth { get; set; }
		public int MinHeight { get; set; }
		public void SetMinWidth(int minPixels) => MinWidth = minPixels;
		public void SetMinHeight(int minPixels) => MinHeight = minPixels;
		public int MinimumWidth { get; private set; }
		public int MinimumHeight { get; private set; }
		public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;
		public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;
		public TextUtils.TruncateAt Ellipsize { get; set; }

		readonly Drawable[] compound = new Drawable[4];
		public Drawable[] GetCompoundDrawables() => (Drawable[])compound.Clone();
		public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
		{ compound[0] = left; compound[1] = top; compound[2] = right; compound[3] = bottom; }
		public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom)
		{
			foreach (var d in new[] { start, top, end, bottom }) d?.SetBounds(0, 0, Math.Max(0, d.IntrinsicWidth), Math.Max(0, d.IntrinsicHeight));
			SetCompoundDrawables(start, top, end, bottom);
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Focusable = true; Clickable = true; }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; Clickable = true; }

		public int SelectionStart { get; private set; }
		public int SelectionEnd { get; private set; }
		public bool IsCursorVisible { get; private set; } = true;
		public void SetSelection(int index)
		{
			// Throws .NET's IndexOutOfRangeException here; an out-of-range selection on Android
			// throws IndexOutOfBoundsException.
			if (index < 0 || index > Text.Length) throw new IndexOutOfRangeException("setSelection " + index + " out of bounds of length " + Text.Length);
			SelectionStart = SelectionEnd = index;
		}
		public void SetCursorVisible(bool visible) => IsCursorVisible = visible;

		IInputFilter[] filters = Array.Empty<IInputFilter>();
		public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? Array.Empty<IInputFilter>();

		// Setting the text tells the listeners even when nothing changes, as on Android; a keystroke that changes nothing does not.
		public override string Text { get => base.Text; set => Replace(0, base.Text.Length, value ?? "", true); }
		internal override void Replace(int start, int before, string inserted) => Replace(start, before, inserted, false);
		void Replace(int start, int before, string inserted, bool isSetText)
		{
			var rest = Text.Remove(start, before);
			foreach (var f in filters) inserted = f.Filter(inserted, rest);
			if (!isSetText && before == 0 && inserted.Length == 0) return;
			base.Replace(start, before, inserted);
		}
		internal override void OnTextChanged(int start, int before, int after) => SelectionStart = SelectionEnd = Math.Min(start + after, Text.Length);

		// A keystroke: the text goes in at the cursor (the device types one character at a time).
		internal void TypeAtCursor(string s) => Replace(SelectionStart, SelectionEnd - SelectionStart, s);
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; Focusable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; }
	}

	public abstract class CompoundButton : Button
	{
		protected CompoundButton(Context context) : base(context) { }
		protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

		bool isChecked;
		public virtual bool Checked { get => isChecked; set { isChecked = value; OnCheckedChanged(); } }
		internal virtual void OnCheckedChanged() { }
		public void Toggle() => Checked = !Checked;
		/// <summary>
		/// Always returns true here, even with no click listener. Android's CompoundButton returns
		/// what the base click reports.
		/// </summary>
		public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
	}

	public class ToggleButton : CompoundButton
	{
		public ToggleButton(Context context) : base(context) { SyncText(); }
		public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { SyncText(); }

		string textOn = "ON", textOff = "OFF";
		public string TextOn { get => textOn; set { textOn = value; SyncText(); } }
		public string TextOff { get => textOff; set { textOff = value; SyncText(); } }
		internal override void OnCheckedChanged() => SyncText();
		void SyncText() { var t = Checked ? textOn : textOff; if (t != null && Text != t) Text = t; }
	}
}
