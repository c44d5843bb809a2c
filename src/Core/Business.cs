/*
 * Declares the business-layer shapes the validators work on: a contact with two parallel sets of
 * address and CASS-result fields (one mailing, one seasonal), a read-only indexed collection of
 * contacts, and a component whose properties are read and written by name.
 */
using System;

namespace Welririx.Core.Business
{
	/// <summary>
	/// A contact of the host's business layer, with its mailing and seasonal addresses.
	/// </summary>
	public interface IContact
	{
		int ContactKey { get; }

		string AddressLine1 { get; set; }
		string AddressLine2 { get; set; }
		string City { get; set; }
		string State { get; set; }
		string PostalCode { get; set; }
		string CarrierRoute { get; set; }
		string LineOfTravel { get; set; }
		string DeliveryPoint { get; set; }
		int CassBarCode { get; set; }
		DateTime CassValidationDate { get; set; }
		int CASSVersion { get; set; }
		string CassValidationStatus { get; set; }
		string CassValidationDescription { get; set; }

		/// <summary>
		/// Mirrors the mailing fields above one for one. The tests expect a Seasonal run to fill
		/// these in the way a Contact run fills those.
		/// </summary>
		string SeasonalAddressLine1 { get; set; }
		string SeasonalAddressLine2 { get; set; }
		string SeasonalCity { get; set; }
		string SeasonalState { get; set; }
		string SeasonalPostalCode { get; set; }
		string SeasonalCarrierRoute { get; set; }
		string SeasonalLineOfTravel { get; set; }
		string SeasonalDeliveryPoint { get; set; }
		int SeasCassBarCode { get; set; }
		DateTime SeasCassValidationDate { get; set; }
		int SeasonalCASSVersion { get; set; }
		string SeasonalCassValidationStatus { get; set; }
		string SeasonalCassValidationDescription { get; set; }
	}

	public interface IContactCollection
	{
		int Count { get; }
		IContact this[int index] { get; }
	}

	/// <summary>
	/// A business object whose properties are read and written by name.
	/// </summary>
	public interface IComponent
	{
		object GetProperty(string name);
		void SetProperty(string name, object value);
	}
}
