// Stand-in for the address server's client API (g1client): the ValidateAddress service. It parses
// and standardizes each address row and checks it against the small ZIP reference table that ships
// with it (ZipReference.csv).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace g1client {
	public class Service {
		private static readonly string[] OutputColumns = { "AddressLine1", "AddressLine2", "City", "StateProvince", "PostalCode",
			"LeadingDirectional", "HouseNumber", "StreetName", "StreetSuffix", "TrailingDirectional", "ApartmentNumber",
			"USCarrierRouteCode", "USLOTCode", "DPVFootnote", "PostalBarCode", "Status", "Status.Code", "Status.Description" };

		private static readonly Dictionary<string, string> Directionals = new Dictionary<string, string> {
			{ "NORTH", "N" }, { "SOUTH", "S" }, { "EAST", "E" }, { "WEST", "W" },
			{ "NORTHEAST", "NE" }, { "NORTHWEST", "NW" }, { "SOUTHEAST", "SE" }, { "SOUTHWEST", "SW" },
			{ "N", "N" }, { "S", "S" }, { "E", "E" }, { "W", "W" }, { "NE", "NE" }, { "NW", "NW" }, { "SE", "SE" }, { "SW", "SW" } };

		private static readonly Dictionary<string, string> Suffixes = new Dictionary<string, string> {
			{ "STREET", "ST" }, { "ST", "ST" }, { "AVENUE", "AVE" }, { "AVE", "AVE" }, { "AV", "AVE" },
			{ "ROAD", "RD" }, { "RD", "RD" }, { "DRIVE", "DR" }, { "DR", "DR" }, { "LANE", "LN" }, { "LN", "LN" },
			{ "BOULEVARD", "BLVD" }, { "BLVD", "BLVD" }, { "COURT", "CT" }, { "CT", "CT" }, { "PLACE", "PL" }, { "PL", "PL" },
			{ "PARKWAY", "PKWY" }, { "PKWY", "PKWY" }, { "CIRCLE", "CIR" }, { "CIR", "CIR" }, { "HIGHWAY", "HWY" }, { "HWY", "HWY" } };

		// ZIP -> ZIP, city, state, carrier route, line-of-travel code
		private static readonly Dictionary<string, string[]> ZipTable = LoadZipTable();

		public Message Process(Message request) {
			Message response = new Message();
			DataTable output = response.GetDataTable();
			foreach (string name in OutputColumns) {
				output.Columns.Add(name);
			}

			string casing = request.GetOption("OutputCasing");
			if (casing != "U" && casing != "M") {
				response._error = "Invalid OutputCasing '" + casing + "': use U or M.";
			}

			foreach (DataRow input in request.GetDataTable().Rows) {
				DataRow row = output.NewRow();
				foreach (DataColumn column in input.Table.Columns) {
					if (output.Columns.Contains(column.ColumnName)) {
						row[column.ColumnName] = input[column];
					}
				}
				if (response._error == null) {
					Validate(input, row, request);
				}
				output.Rows.Add(row);
			}
			return response;
		}

		private static void Validate(DataRow input, DataRow row, Message request) {
			string[] words = Words(Text(input, "AddressLine1"));
			if (words.Length == 0 || !char.IsDigit(words[0][0])) {
				Fail(row, "E101", "The address line has no house number.");
				return;
			}

			string digits = Digits(Text(input, "PostalCode"));
			string[] zip;
			if ((digits.Length != 5 && digits.Length != 9) || !ZipTable.TryGetValue(digits.Substring(0, 5), out zip)) {
				Fail(row, "E302", "ZIP Code not found.");
				return;
			}
			if (Text(input, "StateProvince").Trim().ToUpperInvariant() != zip[2]) {
				Fail(row, "E303", "The state does not match the state of the ZIP Code.");
				return;
			}

			// words: house number, [pre-directional], street name, [suffix], [post-directional]
			int first = 1, last = words.Length - 1;
			string pre = Lookup(Directionals, last > first ? words[first] : "");
			bool lineHasPre = pre != "";
			if (lineHasPre)
				first++;
			else
				pre = Lookup(Directionals, Text(input, "LeadingDirectional").Trim().ToUpperInvariant().Replace(".", ""));
			string post = Lookup(Directionals, last > first ? words[last] : "");
			if (post != "")
				last--;
			string suffix = Lookup(Suffixes, last > first ? words[last] : "");
			if (suffix != "")
				last--;

			bool mixed = request.GetOption("OutputCasing") == "M";
			bool plain = request.GetOption("OutputMultinationalCharacters") == "N";
			string house = words[0];
			string name = Format(string.Join(" ", words, first, Math.Max(0, last - first + 1)), mixed, plain);
			suffix = Format(suffix, mixed, plain);
			string unit = Format(string.Join(" ", Words(Text(input, "AddressLine2"))), mixed, plain);
			string plus4 = digits.Length == 9 ? request.GetOption("OutputPostalCodeSeparator") + digits.Substring(5) : "";
			string houseDigits = "00" + Digits(house);

			List<string> line1 = new List<string>();
			foreach (string part in new[] { house, lineHasPre ? pre : "", name, suffix, post }) {
				if (part != "")
					line1.Add(part);
			}

			row["AddressLine1"] = string.Join(" ", line1);
			row["AddressLine2"] = unit;
			row["City"] = Format(zip[1], mixed, plain);
			row["StateProvince"] = zip[2];
			row["PostalCode"] = zip[0] + plus4;
			row["LeadingDirectional"] = pre;
			row["HouseNumber"] = house;
			row["StreetName"] = name;
			row["StreetSuffix"] = suffix;
			row["TrailingDirectional"] = post;
			row["ApartmentNumber"] = unit;
			row["USCarrierRouteCode"] = zip[3];
			row["USLOTCode"] = zip[4];
			row["DPVFootnote"] = "AA";
			row["PostalBarCode"] = houseDigits.Substring(houseDigits.Length - 2);
			row["Status"] = "";
			row["Status.Code"] = "";
			row["Status.Description"] = "";
		}

		private static void Fail(DataRow row, string code, string description) {
			row["Status"] = "F";
			row["Status.Code"] = code;
			row["Status.Description"] = description;
		}

		private static string Text(DataRow row, string column) {
			return row.Table.Columns.Contains(column) ? row[column].ToString() : "";
		}

		// Upper-cased words without periods, split on any run of spaces.
		private static string[] Words(string text) {
			return text.Replace(".", "").ToUpperInvariant().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}

		private static string Digits(string text) {
			return new string(text.Where(char.IsDigit).ToArray());
		}

		private static string Lookup(Dictionary<string, string> table, string word) {
			string value;
			return table.TryGetValue(word, out value) ? value : "";
		}

		// Mixed case capitalizes each word; plain drops the accents from accented letters.
		private static string Format(string text, bool mixed, bool plain) {
			if (plain) {
				StringBuilder stripped = new StringBuilder();
				foreach (char c in text.Normalize(NormalizationForm.FormD)) {
					if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
						stripped.Append(c);
				}
				text = stripped.ToString().Normalize(NormalizationForm.FormC);
			}
			return mixed ? CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant()) : text.ToUpperInvariant();
		}

		private static Dictionary<string, string[]> LoadZipTable() {
			Dictionary<string, string[]> table = new Dictionary<string, string[]>();
			using (StreamReader reader = new StreamReader(typeof(Service).Assembly.GetManifestResourceStream("g1client.ZipReference.csv"))) {
				reader.ReadLine();
				string line;
				while ((line = reader.ReadLine()) != null) {
					string[] fields = line.Split(',');
					if (line.Trim() != "")
						table[fields[0]] = fields;
				}
			}
			return table;
		}
	}
}
