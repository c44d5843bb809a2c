// Stand-in for the address vendor's presort job, which is not here. It takes no arguments and works
// on the files beside it, as the shipped settings name them: it reads the records of input.csv,
// writes those with a valid postal code (ZIP or ZIP+4) to sorted.csv ordered by ZIP and numbered
// 1..n in a 15th field, and the others unchanged to exceptions.csv. It exits with 1 when it cannot
// read its input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;

namespace Presort
{
	internal static class Program
	{
		private static readonly Regex PostalCode = new Regex(@"^\d{5}(-?\d{4})?$");

		private static int Main()
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			List<string[]> records = new List<string[]>();
			try
			{
				using (TextFieldParser parser = new TextFieldParser(Path.Combine(folder, "input.csv")))
				{
					parser.SetDelimiters(",");
					while (!parser.EndOfData)
						records.Add(parser.ReadFields());
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Unable to read the presort input: " + e.Message);
				return 1;
			}

			List<string[]> sorted = records.Where(r => PostalCode.IsMatch(r[10])).OrderBy(r => r[10], StringComparer.Ordinal).ToList();
			Write(Path.Combine(folder, "sorted.csv"), sorted.Select((r, i) => r.Concat(new[] { (i + 1).ToString() })));
			Write(Path.Combine(folder, "exceptions.csv"), records.Where(r => !PostalCode.IsMatch(r[10])));
			Console.WriteLine("Presorted {0} records, {1} exceptions.", sorted.Count, records.Count - sorted.Count);
			return 0;
		}

		// Every field wrapped in quotes, with its quotes doubled, as the component writes its input.
		private static void Write(string path, IEnumerable<IEnumerable<string>> records)
		{
			File.WriteAllLines(path, records.Select(r => "\"" + string.Join("\",\"", r.Select(f => f.Replace("\"", "\"\""))) + "\""));
		}
	}
}
