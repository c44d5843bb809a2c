/*
 * Declares what the host calls on an address-validation component: an error text, counters of
 * validated contacts, seasonals and addresses, and validation entry points for single objects,
 * collections and lookup DataSets, each returning a Result. The example host calls
 * LoadConfiguration before any job and reads the counters once the job returns.
 */
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace CASS.USPS
{
	/// <summary>
	/// An address-validation component as the host loads and calls it.
	/// </summary>
	public interface ICASSInterface
	{
		string Error { get; }
		int ContactsValidated { get; }
		int SeasonalsValidated { get; }
		int AddressesValidated { get; }
		bool SupportsMoveUpdates { get; }

		/// <summary>
		/// The ref parameter lets the call replace the caller's DataSet, and the example host
		/// prints whichever set it holds after the call.
		/// </summary>
		Result MailPresort(ref DataSet presortData);
		Result ProcessMoves(DataSet moveData, DataSet moveSeasonal);
		Result ValidateAddress(Welririx.Property.IAddress addr);
		Result ValidateContact(IContact contact, string type);
		Result ValidateBillCollection(DataSet uncertifiedBillData);
		Result ValidateComponent(IComponent component, bool validateCarrierRoute, params string[] args);
		Result ValidateContactCollection(IContactCollection contactCollection, string type);
		Result ValidateContactCollection(DataSet lookupData, string type);
		Result ValidateAddressCollection(DataSet lookupData);
		Result LoadConfiguration();
	}
}
