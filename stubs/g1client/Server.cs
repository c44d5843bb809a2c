// Stand-in for the address server's client API (g1client): a connection to the address server.
// It holds the connection properties and hands out the in-process ValidateAddress service.
using System;
using System.Collections.Generic;

namespace g1client
{
	public class Server
	{
		private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

		public void SetConnectionProperty(string name, string value)
		{
			_properties[name] = value;
		}

		public void Connect()
		{
			string host, port;
			_properties.TryGetValue("url.host", out host);
			_properties.TryGetValue("url.port", out port);
			if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(port))
				throw new InvalidOperationException("Unable to connect to the address server: url.host and url.port must be set.");
		}

		public Service GetService(string name)
		{
			if (name != "ValidateAddress")
				throw new ArgumentException("The address server has no service named '" + name + "'.");

			return new Service();
		}

		public void Disconnect()
		{
		}
	}
}
