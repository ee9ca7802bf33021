/*
 * Calls a callback again and again, each time after the given delay, until StopTimer cancels the
 * loop; the first call comes after one delay.
 */
using System;
using System.Threading.Tasks;

namespace DeliveryMobile {

	public class TimerService {

		private bool _isRunning;
		private System.Threading.CancellationTokenSource _cts;

		public async void StartTimer(TimeSpan delay, Action callback) {

			// A second start is ignored while a loop is running.
			if ((_isRunning) || (callback == null))
				return;

			_isRunning = true;
			_cts = new System.Threading.CancellationTokenSource();

			try {

				while (_cts?.Token.IsCancellationRequested == false) {
					await Task.Delay(delay, _cts.Token);
					callback.Invoke();
				}
			}
			catch (TaskCanceledException) {
			}
		}

		public void StopTimer() {
			if (!_isRunning)
				return;

			_cts?.Cancel();
			_cts?.Dispose();
			_cts = null;

			_isRunning = false;
		}

	}

}
