/*
 * Maps the CASS section of the settings file onto typed, read-only accessors. The section holds a
 * Config element, which holds a Group1 element. Group1's attributes give the address server and
 * its account, the record block size, the presort file paths and the output options. Each getter
 * reads the attribute named in its ConfigurationProperty and casts it, so the two names must
 * match. The configuration system converts the attribute text to the property's type, and text
 * that does not convert raises a configuration error.
 */
using System.Configuration;

namespace Welririx.Core.ConfigurationNew.Derived.Cass
{
	/// <summary>The CASS section of the settings file.</summary>
	public class CassConfig : ConfigurationSection
	{
		[ConfigurationProperty("Config")]
		public CassConfigElement Config
		{
			get { return (CassConfigElement)this["Config"]; }
		}
	}

	public class CassConfigElement : ConfigurationElement
	{
		[ConfigurationProperty("Group1")]
		public Group1ConfigElement Group1
		{
			get { return (Group1ConfigElement)this["Group1"]; }
		}
	}

	/// <summary>The address server, the presort job and the output options.</summary>
	public class Group1ConfigElement : ConfigurationElement
	{
		[ConfigurationProperty("Host")]
		public string Host
		{
			get { return (string)this["Host"]; }
		}

		/// <summary>
		/// Kept as text, not a number; the stub Server's Connect throws when either url.host or
		/// url.port is empty.
		/// </summary>
		[ConfigurationProperty("Port")]
		public string Port
		{
			get { return (string)this["Port"]; }
		}

		[ConfigurationProperty("AccountId")]
		public string AccountId
		{
			get { return (string)this["AccountId"]; }
		}

		[ConfigurationProperty("AccountPassword")]
		public string AccountPassword
		{
			get { return (string)this["AccountPassword"]; }
		}

		[ConfigurationProperty("RecordBlockCount")]
		public int RecordBlockCount
		{
			get { return (int)this["RecordBlockCount"]; }
		}

		[ConfigurationProperty("InputFilePath")]
		public string InputFilePath
		{
			get { return (string)this["InputFilePath"]; }
		}

		[ConfigurationProperty("OutputFilePath")]
		public string OutputFilePath
		{
			get { return (string)this["OutputFilePath"]; }
		}

		[ConfigurationProperty("OutputExceptionFilePath")]
		public string OutputExceptionFilePath
		{
			get { return (string)this["OutputExceptionFilePath"]; }
		}

		[ConfigurationProperty("JobBatchFilePath")]
		public string JobBatchFilePath
		{
			get { return (string)this["JobBatchFilePath"]; }
		}

		[ConfigurationProperty("LocalPresort")]
		public bool LocalPresort
		{
			get { return (bool)this["LocalPresort"]; }
		}

		[ConfigurationProperty("SupportsMoveUpdates")]
		public bool SupportsMoveUpdates
		{
			get { return (bool)this["SupportsMoveUpdates"]; }
		}

		[ConfigurationProperty("ConnectionTimeout")]
		public int ConnectionTimeout
		{
			get { return (int)this["ConnectionTimeout"]; }
		}

		/// <summary>
		/// The address service in this document accepts only U (upper case) or M (mixed case) for
		/// an option of this name. For any other value, an unset one included, it fails the whole
		/// request and leaves every row unvalidated.
		/// </summary>
		[ConfigurationProperty("OutputCasing")]
		public string OutputCasing
		{
			get { return (string)this["OutputCasing"]; }
		}

		/// <summary>
		/// The value N for an option of this name makes that service strip accents from each part
		/// it formats, for example turning é into e.
		/// </summary>
		[ConfigurationProperty("OutputMultinationalCharacters")]
		public string OutputMultinationalCharacters
		{
			get { return (string)this["OutputMultinationalCharacters"]; }
		}

		/// <summary>
		/// That service puts an option of this name between the five ZIP digits and the four extra
		/// ones: 627011234 with "-" gives 62701-1234. A five-digit code gets no separator.
		/// </summary>
		[ConfigurationProperty("OutputPostalCodeSeparator")]
		public string OutputPostalCodeSeparator
		{
			get { return (string)this["OutputPostalCodeSeparator"]; }
		}
	}
}
