// Stand-in of Android.Text (no Android runs here): text-change event data and the length filter.
using System;
using System.Collections.Generic;

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
		{ Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public interface IInputFilter
	{
		// The part of the insertion the filter lets through (the stand-in's plain-string form of Filter).
		string Filter(string inserted, string current);
	}

	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter(int max) { Max = max; }
		public int Max { get; }
		public string Filter(string inserted, string current)
		{
			int room = Max - (current?.Length ?? 0);
			return room <= 0 ? "" : inserted.Length <= room ? inserted : inserted.Substring(0, room);
		}
	}

	public static class TextUtils
	{
		public sealed class TruncateAt : Java.Lang.Object
		{
			TruncateAt() { }
			public static TruncateAt Start { get; } = new TruncateAt();
			public static TruncateAt Middle { get; } = new TruncateAt();
			public static TruncateAt End { get; } = new TruncateAt();
		}
	}
}
