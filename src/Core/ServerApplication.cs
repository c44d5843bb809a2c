using System;
using System.Configuration;
using System.Diagnostics;

namespace Welririx.Core
{
	/// <summary>
	/// The host's application context: the application folder, the settings file read from it
	/// (Welririx.config) and the log.
	/// </summary>
	public static class ServerApplication
	{
		public const string SettingsFileName = "Welririx.config";

		/// <summary>The application folder, set by the host.</summary>
		public static string Path { get; set; } = NullDefault.StringDefault;

		private static Configuration OpenSettings()
		{
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			map.ExeConfigFilename = System.IO.Path.Combine(Path, SettingsFileName);
			return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
		}

		private static string GetSetting(string key)
		{
			KeyValueConfigurationElement setting = OpenSettings().AppSettings.Settings[key];
			return setting == null ? NullDefault.StringDefault : setting.Value;
		}

		public static class ConfigContext
		{
			/// <summary>The settings section of that name, or null when there is none.</summary>
			public static object GetConfig(string name)
			{
				return OpenSettings().GetSection(name);
			}
		}

		/// <summary>The system's network-access account.</summary>
		public static class SysConfig
		{
			public static string NetworkAccessDomain
			{
				get { return GetSetting("NetworkAccessDomain"); }
			}

			public static string NetworkAccessUser
			{
				get { return GetSetting("NetworkAccessUser"); }
			}

			public static string NetworkAccessPassword
			{
				get { return GetSetting("NetworkAccessPassword"); }
			}
		}

		/// <summary>
		/// True when the severity is at or above the LogLevel that the settings name; nothing is
		/// logged when they name none.
		/// </summary>
		public static bool IsLogging(ResultSeverity severity)
		{
			ResultSeverity level;
			return Enum.TryParse(GetSetting("LogLevel"), out level) && severity >= level;
		}

		public static void LogEntry(string source, ResultSeverity severity, long code, string message)
		{
			if (IsLogging(severity))
				Trace.WriteLine(string.Format("{0} {1} [{2}] {3}", severity, source, code, message));
		}
	}
}
