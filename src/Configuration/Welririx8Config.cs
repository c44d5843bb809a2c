using System.Configuration;

namespace Welririx.Core.ConfigurationNew.Derived.Welririx8
{
	/// <summary>The WELRIRIX8 section of the settings file.</summary>
	public class Welririx8Config : ConfigurationSection
	{
		[ConfigurationProperty("Config")]
		public Welririx8ConfigElement Config
		{
			get { return (Welririx8ConfigElement)this["Config"]; }
		}
	}

	public class Welririx8ConfigElement : ConfigurationElement
	{
		[ConfigurationProperty("NetworkAccess")]
		public NetworkAccessConfigElement NetworkAccess
		{
			get { return (NetworkAccessConfigElement)this["NetworkAccess"]; }
		}
	}

	/// <summary>The account that reaches the presort host's files; its password is stored encrypted.</summary>
	public class NetworkAccessConfigElement : ConfigurationElement
	{
		[ConfigurationProperty("User")]
		public string User
		{
			get { return (string)this["User"]; }
		}

		[ConfigurationProperty("Domain")]
		public string Domain
		{
			get { return (string)this["Domain"]; }
		}

		[ConfigurationProperty("Password")]
		public string Password
		{
			get { return (string)this["Password"]; }
		}
	}
}
