/*
 * Holds the shared UseLimitedRightIsDue flag that the converters check before doing any work. On
 * its first call, InitializeTimers starts a one-second polling timer. While EnableTimer is true,
 * as the static constructor sets it, a stopwatch also runs. The flag turns true after 600 timer
 * ticks or 600000 ms on the stopwatch, whichever comes first. When EnableTimer is false, it turns
 * true after 100 calls instead. No shown code sets it back to false, so after that every call
 * returns true.
 */
using System;
using System.Diagnostics;
using System.Timers;

namespace Converter
{
	public class Constants
	{
		internal static int ElapsedTicks;

		internal static bool EnableTimer;

		internal static Stopwatch ElapsedWatch;

		private static Timer PollingClockTimer;

		private static int HostIdentityShortRatio;

		private static bool IsLocalMachineInitialised;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static bool _UseLimitedRightIsDue;

		public static bool UseLimitedRightIsDue
		{
			get
			{
				return Constants._UseLimitedRightIsDue;
			}
			internal set
			{
				Constants._UseLimitedRightIsDue = value;
			}
		}

		internal static bool InitializeTimers()
		{
			bool flag = Constants.PollingClockTimer == null;
			bool flag2 = flag;
			if (flag2)
			{
				// Elapsed fires every 1000 ms on a thread-pool thread, so HostIdentityShortRatio
				// reaches 600 after about ten minutes, unless the flag is already set.
				Constants.PollingClockTimer = new Timer(1000.0);
				Constants.PollingClockTimer.Elapsed += new ElapsedEventHandler(Constants.OnEventOfPollingClockTimer);
				Constants.PollingClockTimer.Start();
			}
			bool enableTimer = Constants.EnableTimer;
			if (enableTimer)
			{
				bool flag7 = Constants.ElapsedWatch == null;
				if (flag7)
				{
					Constants.ElapsedWatch = new Stopwatch();
					Constants.ElapsedWatch.Restart();
				}
				// The stopwatch is created and started lazily on the first call, so the 600000 ms
				// are measured from that call, not from type load.
				bool flag4 = Constants.ElapsedWatch.ElapsedMilliseconds >= 600000L;
				if (flag4)
				{
					Constants.UseLimitedRightIsDue = true;
					Constants.ElapsedWatch.Stop();
				}
			}
			else
			{
				// On this call-count path each call adds one, and the 100th call sets the flag.
				Constants.ElapsedTicks++;
				bool flag3 = Constants.ElapsedTicks >= 100;
				if (flag3)
				{
					Constants.UseLimitedRightIsDue = true;
					Constants.ElapsedTicks = 0;
				}
			}
			bool result;
			bool flag6 = Constants.UseLimitedRightIsDue;
			if (flag6)
			{
				bool flag9 = !Constants.IsLocalMachineInitialised;
				if (flag9)
				{
					Constants.IsLocalMachineInitialised = true;
				}
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		private static void OnEventOfPollingClockTimer(object Sender, ElapsedEventArgs Arguments)
		{
			bool useLimitedRightIsDue = Constants.UseLimitedRightIsDue;
			if (!useLimitedRightIsDue)
			{
				Constants.HostIdentityShortRatio++;
				bool flag = Constants.HostIdentityShortRatio >= 600;
				if (flag)
				{
					Constants.UseLimitedRightIsDue = true;
					Constants.HostIdentityShortRatio = 0;
					Constants.PollingClockTimer.Stop();
				}
			}
		}

		static Constants()
		{
			Constants.ElapsedTicks = 0;
			Constants.EnableTimer = true;
			Constants.ElapsedWatch = null;
			Constants.PollingClockTimer = null;
			Constants.HostIdentityShortRatio = 0;
			Constants.IsLocalMachineInitialised = false;
		}
	}
}
