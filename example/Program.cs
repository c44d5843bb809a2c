using System;
using System.Data;
using Microsoft.VisualBasic.FileIO;
using Welririx.Core;
using Welririx.Resources;

namespace Example
{
	/// <summary>
	/// The example host: points ServerApplication.Path at its own folder, which holds the shipped
	/// settings, loads Group1Component and runs one job on the rows of a CSV file.
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: Example.exe contacts|seasonal|addresses|presort file.csv");
				return 2;
			}

			ServerApplication.Path = AppDomain.CurrentDomain.BaseDirectory;
			DataSet data = ReadCsv(args[1]);
			Group1Component component = new Group1Component();
			component.LoadConfiguration();

			Result result;
			switch (args[0])
			{
				case "contacts":
					result = component.ValidateContactCollection(data, "Contact");
					break;
				case "seasonal":
					result = component.ValidateContactCollection(data, "Seasonal");
					break;
				case "addresses":
					result = component.ValidateAddressCollection(data);
					break;
				case "presort":
					result = component.MailPresort(ref data);
					break;
				default:
					Console.Error.WriteLine("unknown job: " + args[0]);
					return 2;
			}

			Console.WriteLine("Result: {0} {1} {2}", result.Severity, result.Code, result.Message);
			Console.WriteLine("ContactsValidated={0} SeasonalsValidated={1} AddressesValidated={2}",
				component.ContactsValidated, component.SeasonalsValidated, component.AddressesValidated);
			DataTable table = data.Tables[0];
			string[] names = new string[table.Columns.Count];
			for (int i = 0; i < names.Length; i++)
				names[i] = table.Columns[i].ColumnName;
			Console.WriteLine(string.Join(" | ", names));
			foreach (DataRow row in table.Rows)
				Console.WriteLine(string.Join(" | ", row.ItemArray));

			return result.IsSuccess ? 0 : 1;
		}

		// The header line gives the column names; every row becomes a row of the one table.
		private static DataSet ReadCsv(string path)
		{
			DataTable table = new DataTable();
			using (TextFieldParser parser = new TextFieldParser(path))
			{
				parser.SetDelimiters(",");
				foreach (string name in parser.ReadFields())
					table.Columns.Add(name);
				while (!parser.EndOfData)
					table.Rows.Add(parser.ReadFields());
			}

			DataSet data = new DataSet();
			data.Tables.Add(table);
			return data;
		}
	}
}
