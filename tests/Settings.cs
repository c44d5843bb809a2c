using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Welririx.Core;

namespace Welririx.Resources.Tests
{
	internal static class Settings
	{
		/// <summary>
		/// Points ServerApplication.Path at a new folder holding the shipped settings, with the named
		/// settings changed: each name is an attribute (Group1, NetworkAccess) or an appSettings key,
		/// and {Path} in a value stands for the folder.
		/// </summary>
		public static string Use(params string[] namesAndValues)
		{
			string folder = Path.Combine(Path.GetTempPath(), "welririx-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			XDocument settings = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServerApplication.SettingsFileName));
			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				string name = namesAndValues[i];
				string value = namesAndValues[i + 1].Replace("{Path}", folder);
				XElement element = settings.Descendants().FirstOrDefault(e => e.Attribute(name) != null);
				if (element != null)
					element.SetAttributeValue(name, value);
				else
					settings.Descendants("add").Single(e => (string)e.Attribute("key") == name).SetAttributeValue("value", value);
			}
			settings.Save(Path.Combine(folder, ServerApplication.SettingsFileName));
			ServerApplication.Path = folder;
			return folder;
		}
	}
}
