/*
 * Static log hub: every call compares its level with CurrentLogLevel, formats with string.Format
 * when arguments are given, and passes the text to the matching event. With no subscriber, nothing
 * is output.
 */
namespace ElmeNex.Core.Debug
{
	public static class Logger
	{
		/// <summary>
		/// The current log level.
		/// </summary>
		public static LogLevel CurrentLogLevel = LogLevel.INFO;

		public delegate void DelegateLogInfo(string info);
		public static event DelegateLogInfo OnLogInfo;
		public static void LogInfo(LogLevel logLevel, string info)
		{
			// Messages ranked below the current level are dropped, using the enum's numeric order.
			if (logLevel < CurrentLogLevel)
				return;

			if (OnLogInfo != null)
				OnLogInfo(info);
		}
		public static void LogInfo(LogLevel logLevel, string info, params object[] args)
		{
			if (logLevel < CurrentLogLevel)
				return;

			// Formatting only happens after both the level check and the subscriber check pass.
			if (OnLogInfo != null)
				OnLogInfo(string.Format(info, args));
		}

		public delegate void DelegateLogWarning(string warning);
		public static event DelegateLogWarning OnLogWarning;
		public static void LogWarning(string warning)
		{
			// Warnings pass only while CurrentLogLevel is at or below WARNING; errors follow the
			// same rule with ERROR.
			if (LogLevel.WARNING < CurrentLogLevel)
				return;

			if (OnLogWarning != null)
				OnLogWarning(warning);
		}
		public static void LogWarning(string warning, params object[] args)
		{
			if (LogLevel.WARNING < CurrentLogLevel)
				return;

			if (OnLogWarning != null)
				OnLogWarning(string.Format(warning, args));
		}

		public delegate void DelegateLogError(string error);
		public static event DelegateLogError OnLogError;
		public static void LogError(string err)
		{
			if (LogLevel.ERROR < CurrentLogLevel)
				return;

			if (OnLogError != null)
				OnLogError(err);
		}
		public static void LogError(string error, params object[] args)
		{
			if (LogLevel.ERROR < CurrentLogLevel)
				return;

			if (OnLogError != null)
				OnLogError(string.Format(error, args));
		}
	}
}
