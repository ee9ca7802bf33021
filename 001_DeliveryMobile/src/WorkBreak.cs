/*
 * A terminal's work break read from JSON, with its start time parsed on demand.
 */
using System;
using Newtonsoft.Json;

namespace DeliveryMobile
{
	public class WorkBreak
	{
		[JsonProperty("terminalId")]
		public Guid TerminalId { get; set; }

		[JsonProperty("serverBreakStart")]
		private string ServerBreakStartStr { get; set; }
		public DateTime ServerBreakStart
		{
			get
			{
				try
				{
					// Null or differently formatted text throws here, and the catch returns
					// DateTime.MinValue.
					return DateTime.ParseExact(ServerBreakStartStr, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					return DateTime.MinValue;
				}
			}
		}

		[JsonProperty("pause")]
		public double Pause { get; set; }
	}
}
