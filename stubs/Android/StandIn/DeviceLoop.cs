// Stand-in device (no Android runs here): the one UI thread of the app, its message queue, the clock
// that delayed messages go by, and the SynchronizationContext that brings `await` back to the thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;

namespace Android.StandIn
{
	public static partial class Device
	{
		sealed class Message
		{
			public long Due;
			public long Seq;
			public Action Action;
			public object Owner;
		}

		sealed class UiContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state), 0, null);
			public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
			public override void OperationStarted() => Interlocked.Increment(ref operations);
			public override void OperationCompleted() => Interlocked.Decrement(ref operations);
			public override SynchronizationContext CreateCopy() => this;
		}

		static readonly object gate = new object();
		static readonly List<Message> queue = new List<Message>();
		static readonly Stopwatch realClock = Stopwatch.StartNew();
		static long clockOffset, seq, lastActivity;
		static int operations;
		static bool busy, stopping;
		static Thread uiThread;

		public static Looper MainLooper { get; private set; } = new Looper();
		public static bool IsUiThread => Thread.CurrentThread == uiThread;

		// The device's clock in milliseconds: real time plus whatever AdvanceClock added.
		public static long UptimeMillis => realClock.ElapsedMilliseconds + Interlocked.Read(ref clockOffset);

		// With async operations pending (async void methods not yet finished), the loop also counts as
		// idle once nothing has happened on it for this long.
		public static TimeSpan QuietPeriod { get; set; } = TimeSpan.FromSeconds(1.5);

		public static List<Exception> Errors { get; } = new List<Exception>();

		public static void Post(Action action) => Enqueue(action, 0, null);
		public static void PostDelayed(Action action, long delayMillis) => Enqueue(action, delayMillis, null);

		internal static void Enqueue(Action action, long delayMillis, object owner)
		{
			if (action == null)
				throw new ArgumentNullException(nameof(action));
			lock (gate)
			{
				var m = new Message { Due = UptimeMillis + Math.Max(0, delayMillis), Seq = ++seq, Action = action, Owner = owner };
				int i = queue.Count;
				while (i > 0 && queue[i - 1].Due > m.Due)
					i--;
				queue.Insert(i, m);
				lastActivity = realClock.ElapsedMilliseconds;
				Monitor.PulseAll(gate);
			}
		}

		internal static void RemoveQueued(Action action, object owner)
		{
			lock (gate)
				queue.RemoveAll(m => m.Owner == owner && Equals(m.Action, action));
		}

		// Runs the function on the UI thread and returns its result (at once when already there).
		public static T Invoke<T>(Func<T> func)
		{
			if (IsUiThread || uiThread == null)
				return func();
			var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			Enqueue(() =>
			{
				try { done.SetResult(func()); }
				catch (Exception e) { done.SetException(e); }
			}, 0, null);
			return done.Task.GetAwaiter().GetResult();
		}

		public static void Invoke(Action action) => Invoke(() => { action(); return true; });

		// Moves the device's clock on: delayed messages due in that span run now, in their order.
		public static void AdvanceClock(TimeSpan span)
		{
			lock (gate)
			{
				clockOffset += (long)span.TotalMilliseconds;
				Monitor.PulseAll(gate);
			}
			RunUntilIdle();
		}

		// Lets the UI thread run for this span of real time (timers, delays and messages all go on).
		public static void Wait(TimeSpan span)
		{
			Thread.Sleep(span);
			RunUntilIdle();
		}

		// Waits until the UI thread has nothing left to do soon: no message due within half a second,
		// and no async work pending (or none for QuietPeriod). False when the timeout came first.
		public static bool RunUntilIdle(TimeSpan? timeout = null)
		{
			if (IsUiThread)
				throw new InvalidOperationException("RunUntilIdle waits for the UI thread, so it can not run on it.");
			long end = realClock.ElapsedMilliseconds + (long)(timeout ?? TimeSpan.FromSeconds(30)).TotalMilliseconds;
			lock (gate)
			{
				while (true)
				{
					long now = realClock.ElapsedMilliseconds;
					if (IsIdle(now))
						return true;
					if (now >= end || uiThread == null)
						return false;
					Monitor.Wait(gate, 20);
				}
			}
		}

		static bool IsIdle(long now)
		{
			if (busy || (queue.Count > 0 && queue[0].Due <= UptimeMillis + 500))
				return false;
			long quiet = now - lastActivity;
			return (Volatile.Read(ref operations) <= 0 && quiet >= 50) || quiet >= (long)QuietPeriod.TotalMilliseconds;
		}

		static void StartLoop()
		{
			var started = new ManualResetEventSlim();
			stopping = false;
			uiThread = new Thread(() =>
			{
				SynchronizationContext.SetSynchronizationContext(new UiContext());
				started.Set();
				Loop();
			}) { IsBackground = true, Name = "main" };
			uiThread.Start();
			started.Wait();
		}

		static void Loop()
		{
			while (true)
			{
				Message m;
				lock (gate)
				{
					while (true)
					{
						if (stopping)
							return;
						if (queue.Count > 0 && queue[0].Due <= UptimeMillis)
						{
							m = queue[0];
							queue.RemoveAt(0);
							busy = true;
							break;
						}
						long wait = queue.Count > 0 ? queue[0].Due - UptimeMillis : 1000;
						Monitor.Wait(gate, (int)Math.Clamp(wait, 1, 1000));
					}
				}
				try
				{
					m.Action();
				}
				catch (Exception e)
				{
					lock (Errors)
						Errors.Add(e);
					Console.Error.WriteLine("[device] unhandled on the UI thread: " + e);
				}
				finally
				{
					lock (gate)
					{
						busy = false;
						lastActivity = realClock.ElapsedMilliseconds;
						Monitor.PulseAll(gate);
					}
				}
			}
		}

		static void StopLoop()
		{
			var t = uiThread;
			if (t == null)
				return;
			lock (gate)
			{
				stopping = true;
				Monitor.PulseAll(gate);
			}
			if (t != Thread.CurrentThread)
				t.Join(TimeSpan.FromSeconds(5));
			lock (gate)
			{
				queue.Clear();
				uiThread = null;
				busy = false;
				operations = 0;
				clockOffset = 0;
			}
		}
	}
}
