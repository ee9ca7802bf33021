// Stand-in device (no Android runs here): the app's SharedPreferences, one JSON file a name in
// <DataDir>/shared_prefs/, written on Commit and Apply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content;

namespace Android.StandIn
{
	public static partial class Device
	{
		static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();

		internal static ISharedPreferences GetSharedPreferences(string name)
		{
			// Android keeps a null name as the file "null".
			name ??= "null";
			lock (preferences)
			{
				if (!preferences.TryGetValue(name, out var p))
					preferences[name] = p = new SharedPreferences(Path.Combine(DataDir ?? Path.GetTempPath(), "shared_prefs", name + ".json"));
				return p;
			}
		}

		sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
		{
			readonly string file;
			readonly Dictionary<string, object> values = new Dictionary<string, object>();

			public SharedPreferences(string file)
			{
				this.file = file;
				if (!File.Exists(file))
					return;
				using var doc = JsonDocument.Parse(File.ReadAllText(file));
				foreach (var p in doc.RootElement.EnumerateObject())
					values[p.Name] = p.Value.ValueKind switch
					{
						JsonValueKind.String => p.Value.GetString(),
						JsonValueKind.True => true,
						JsonValueKind.False => false,
						JsonValueKind.Number when p.Value.TryGetInt32(out int i) => i,
						JsonValueKind.Number when p.Value.TryGetInt64(out long l) => l,
						JsonValueKind.Number => p.Value.GetSingle(),
						_ => null,
					};
			}

			public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
			public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
			/// <summary>
			/// A stored value of another type gives the default here and in GetString, while
			/// Android throws ClassCastException.
			/// </summary>
			public bool GetBoolean(string key, bool defValue) { lock (values) return values.TryGetValue(key, out var v) && v is bool b ? b : defValue; }
			public string GetString(string key, string defValue) { lock (values) return values.TryGetValue(key, out var v) && v is string s ? s : defValue; }
			public ISharedPreferencesEditor Edit() => new Editor(this);

			void Apply(Dictionary<string, object> changes, HashSet<string> removals)
			{
				lock (values)
				{
					foreach (var key in removals)
						values.Remove(key);
					foreach (var kv in changes)
						values[kv.Key] = kv.Value;
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					var tmp = file + ".tmp";
					File.WriteAllText(tmp, JsonSerializer.Serialize(values.Where(kv => kv.Value != null).ToDictionary(kv => kv.Key, kv => kv.Value)));
					File.Move(tmp, file, true);
				}
			}

			sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
			{
				readonly SharedPreferences owner;
				readonly Dictionary<string, object> changes = new Dictionary<string, object>();
				readonly HashSet<string> removals = new HashSet<string>();

				public Editor(SharedPreferences owner) { this.owner = owner; }

				public ISharedPreferencesEditor PutString(string key, string value)
				{
					if (value == null)
						return Remove(key);
					changes[key] = value;
					return this;
				}

				public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }
				public ISharedPreferencesEditor Remove(string key) { removals.Add(key); changes.Remove(key); return this; }
				public bool Commit() { owner.Apply(changes, removals); return true; }
				/// <summary>
				/// Android's Apply changes memory at once and writes the file in the background,
				/// while this stub writes it at once as Commit does. Commit returns true here
				/// whatever happens, where Android returns false on a failed write.
				/// </summary>
				public void Apply() => owner.Apply(changes, removals);
			}
		}
	}
}
