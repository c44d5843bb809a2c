// Stand-in for the address server's client API (g1client): a request or response, a table of
// address rows with its options.
using System.Collections.Generic;
using System.Data;

namespace g1client
{
	public class Message
	{
		private readonly DataTable _table = new DataTable("Message");
		private readonly Dictionary<string, string> _options = new Dictionary<string, string>();
		internal string _error;

		public DataTable GetDataTable()
		{
			return _table;
		}

		public void PutOption(string name, string value)
		{
			_options[name] = value;
		}

		internal string GetOption(string name)
		{
			string value;
			return _options.TryGetValue(name, out value) ? value : "";
		}

		/// <summary>Null unless the server rejected the request as a whole; then it names the fault.</summary>
		public string GetError()
		{
			return _error;
		}
	}
}
