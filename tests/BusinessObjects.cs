/*
 * Gives the tests small in-memory versions of the host's business interfaces and a builder for
 * lookup DataSets. Contact and USAddress are plain property bags, ContactCollection takes Count
 * and its indexer from List, Component keeps properties in a dictionary, and Lookup.Data turns
 * comma-separated text into a one-table DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.Resources.Tests
{
	// The host's business objects, as the tests hand them in.

	internal class AddressCode : IAddressCode
	{
		public string Code { get; set; }
	}

	internal class USAddress : IUSAddress
	{
		public bool AutoLoad { get; set; } = true;
		public int AddressKey { get; set; }
		public string StreetNumber { get; set; }
		/// <summary>
		/// Get-only and preset to an empty AddressCode, so callers set Code on it rather than
		/// replacing the object; Code itself starts null.
		/// </summary>
		public IAddressCode PreDirection { get; } = new AddressCode();
		public string StreetName { get; set; }
		public IAddressCode Suffix { get; } = new AddressCode();
		public string City { get; set; }
		public string State { get; set; }
		public string ZIP { get; set; }
	}

	internal class Contact : IContact
	{
		public int ContactKey { get; set; }
		public string AddressLine1 { get; set; }
		public string AddressLine2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string PostalCode { get; set; }
		public string CarrierRoute { get; set; }
		public string LineOfTravel { get; set; }
		public string DeliveryPoint { get; set; }
		public int CassBarCode { get; set; }
		public DateTime CassValidationDate { get; set; }
		public int CASSVersion { get; set; }
		public string CassValidationStatus { get; set; }
		public string CassValidationDescription { get; set; }
		public string SeasonalAddressLine1 { get; set; }
		public string SeasonalAddressLine2 { get; set; }
		public string SeasonalCity { get; set; }
		public string SeasonalState { get; set; }
		public string SeasonalPostalCode { get; set; }
		public string SeasonalCarrierRoute { get; set; }
		public string SeasonalLineOfTravel { get; set; }
		public string SeasonalDeliveryPoint { get; set; }
		public int SeasCassBarCode { get; set; }
		public DateTime SeasCassValidationDate { get; set; }
		public int SeasonalCASSVersion { get; set; }
		public string SeasonalCassValidationStatus { get; set; }
		public string SeasonalCassValidationDescription { get; set; }
	}

	/// <summary>
	/// List already supplies the Count property and the int indexer that IContactCollection
	/// requires, so no members are written here.
	/// </summary>
	internal class ContactCollection : List<IContact>, IContactCollection
	{
	}

	internal class Component : Dictionary<string, object>, IComponent
	{
		public object GetProperty(string name)
		{
			// The Dictionary indexer throws KeyNotFoundException for a name never set, instead of
			// returning null.
			return this[name];
		}

		public void SetProperty(string name, object value)
		{
			this[name] = value;
		}
	}

	internal static class Lookup
	{
		/// <summary>A lookup DataSet: comma-separated column names, then one comma-separated line a row.</summary>
		public static DataSet Data(string columns, params string[] rows)
		{
			DataTable table = new DataTable();
			// Columns are typed object, so a validator can store ints in them; the tests compare
			// CASSVER and CASSBARCODE with ints such as 1.
			foreach (string column in columns.Split(','))
				table.Columns.Add(column, typeof(object));
			foreach (string row in rows)
				table.Rows.Add(row.Split(','));

			DataSet data = new DataSet();
			data.Tables.Add(table);
			return data;
		}
	}
}
