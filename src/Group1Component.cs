using System;
using System.Data;
using CASS.USPS;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	/// <summary>
	/// Adapter that forwards every ICASSInterface call to a new Group1USComponent per call, so no
	/// validator state carries over between calls; only the counters, the error text and the
	/// move-update flag persist here.
	/// </summary>
	public class Group1Component : ICASSInterface
	{

		#region Member Variables

		/// <summary>Actually stores the error message, if an <see cref="Error"/> is thrown.</summary>
		protected string _error;

		/// <summary>Stores the number of contacts that were validated.</summary>
		protected int _contactsValidated = 0;

		/// <summary>Stores the number of Seasonal contacts that were validated.</summary>
		protected int _seasonalsValidated = 0;

		/// <summary>Stores the number of Addresses (from addressdata) that were validated.</summary>
		protected int _addressesValidated = 0;

		/// <summary>Stores whether a Component supports Address Validation, but not Move-Updates (like Group1) </summary>
		protected bool _supportsMoveUpdates = false;

		#endregion

		#region Constructors

		public Group1Component()
		{
			
		}

		#endregion

		#region Properties

		/// <summary>
		/// The error thrown in ICassInterface methods
		/// </summary>
		public string Error
		{
			get { return _error; }
		}

		/// <summary>
		/// How many rows in a ValidateContactCollection method were validated
		/// </summary>
		public int ContactsValidated
		{
			get { return _contactsValidated; }
		}

		/// <summary>
		/// How many rows in a ValidateContactCollection method were validated by
		/// seasonal means
		/// </summary>
		public int SeasonalsValidated
		{
			get { return _seasonalsValidated; }
		}

		/// <summary>
		/// How many rows in a ValidateAddressCollectiom method were validated
		/// </summary>
		public int AddressesValidated
		{
			get { return _addressesValidated; }
		}

		/// <summary>
		/// Set to true if there's some configuration that requires AV, but not allows
		/// for any kind of move recognition
		/// </summary>
		public bool SupportsMoveUpdates
		{
			get { return _supportsMoveUpdates; }
		}

		#endregion

		#region Exposed Methods		

		/// <summary>
		/// Take the result of the MailPresort method and validate the data from a DataSet
		/// </summary>
		/// <param name="presortData">A DataSet consisting of filtered results from the
		/// MailPresort method</param>
		public Result MailPresort(ref DataSet presortData)
		{
			Result r = Result.Success;

			Group1USComponent comp = new Group1USComponent();
			r = comp.MailPresort(ref presortData);
			// Presort reports through the contact counter, so a later presort replaces the count
			// left by a contact-collection run.
			this._contactsValidated = comp.ContactsValidated;

			return r;
		}

		/// <summary>
		/// Move updates are not supported by this component; an error result is returned.
		/// </summary>
		public Result ProcessMoves(System.Data.DataSet moveData, DataSet moveSeasonal)
		{
			Result r = Result.Success;
			_error = "Move Update functionality is not implemented for Group1 application";
			r = new Result(0, ResultSeverity.Error, _error);
			return r;
		}

		/// <summary>
		/// Validate an address
		/// </summary>
		/// <param name="addr">A BFC specific creation of a property address</param>
		public Result ValidateAddress(global::Welririx.Property.IAddress addr)
		{
			Result r = Result.Success;

            Group1USComponent ccp = new Group1USComponent();
            // The cast throws InvalidCastException for any address that isn't an IUSAddress; that
            // exception is not turned into a Result here.
            r = ccp.ValidateUSAddress((Welririx.Property.IUSAddress)addr);

			return r;
		}

		/// <summary>
		/// Validate a contact or seasonal object
		/// </summary>
		/// <param name="type">"seasonal" or "contact"</param>
		public Result ValidateContact(IContact contact, string type)
		{
			Result r = Result.Success;
			
			Group1USComponent ccp = new Group1USComponent();
			
			// ToLower makes "Seasonal" and "SEASONAL" take the seasonal path, and any other value,
			// including "contact", falls back to plain contact validation. A null type throws
			// before validation.
			if(type.ToLower() == "seasonal")
			{
				// call the SeasonalMailing method and populate the second table
				r = ccp.ValidateUSContactSeasonal(contact);
			}
			else if(type.ToLower() == "contact")
			{
				// call the ContactMailing method and populate the first table
				r = ccp.ValidateUSContact(contact);
			}
			else
			{
				 // no flag was passed in, try validating
				r = ccp.ValidateUSContact(contact);
			}
			

			return r;
		}

		/// <summary>
		/// Validate a whole invoice collection. This has no implementation and
		/// should not be called.
		/// </summary>
		public Result ValidateBillCollection(System.Data.DataSet uncertifiedBillData)
		{
			// Returns success without touching the data or any counter.
			Result r = Result.Success;
			return r;
		}

		/// <summary>
		/// Validate a component
		/// </summary>
		public Result ValidateComponent(IComponent component, bool validateCarrierRoute, params string[] args)
		{
			Result r = Result.Success;

			Group1USComponent ccp = new Group1USComponent();
			r = ccp.ValidateUSComponent(component, validateCarrierRoute, args);
			

			return r;
		}

		/// <summary>
		/// Validate a collection of contacts. This collection contains records from
		/// AddressData.
		/// </summary>
		public Result ValidateContactCollection(IContactCollection contactCollection, string type)
		{
			Result r = Result.Success;

			Group1USComponent ccp = new Group1USComponent();
			r = ccp.ValidateUSContactCollection(contactCollection, type);

			// record how many where handled
			if (type == "Seasonal")
				this._seasonalsValidated = ccp.SeasonalsValidated;
			else
				this._contactsValidated = ccp.ContactsValidated;

			return r;
		}

		/// <summary>
		/// Validate a collection of contacts. This collection is in the form of a dataset
		/// from an addressData lookup. The client does not need to return a record
		/// to the user.
		/// </summary>
		public Result ValidateContactCollection(DataSet lookupData, string type)
		{
			Result r = Result.Success;

			// protect against an empty recordset
			if(lookupData.Tables[0].Rows.Count > 0)
			{
				Group1USComponent ccp = new Group1USComponent();
				r = ccp.ValidateUSContactCollection(lookupData, type);

				// record how many where handled
				if (type == "Seasonal")
					this._seasonalsValidated = ccp.SeasonalsValidated;
				else
					this._contactsValidated = ccp.ContactsValidated;
			}
			return r;
		}

		/// <summary>
		/// Validate a collection of addresses. This collection is in the form of a DataSet.
		/// </summary>
		public Result ValidateAddressCollection(DataSet lookupData)
		{
			Result r = Result.Success;

			// protect against an empty recordset
			if (lookupData.Tables[0].Rows.Count > 0)
			{
				Group1USComponent ccp = new Group1USComponent();
				r = ccp.ValidateUSAddressCollection(lookupData);

				// record how many where handled
				_addressesValidated = ccp.AddressesValidated;
			}
			return r;
		}

		/// <summary>
		/// Load configuration options
		/// </summary>
		public Result LoadConfiguration()
		{
			Result r = Result.Success;

			// we only care about move update config
			Group1USComponent comp = new Group1USComponent();
			// Only the validator's move-update flag is read. Until this runs, SupportsMoveUpdates
			// stays false.
			this._supportsMoveUpdates = comp.SupportsMoveUpdates;

			return r;
		}


		#endregion

		#region Protected Methods

		/// <summary>
		/// Generate a Result of an "invalid address" error
		/// </summary>
		protected Result GetAddressException()
		{
			// A message already set by an earlier call is kept, so the default text appears only
			// when no error has been recorded on this instance.
			if(string.IsNullOrEmpty(this._error))
				this._error = "Specify a valid address.";

			return new Result(13350006, ResultSeverity.Error, this._error);
		}

		/// <summary>
		/// Generate a Result of a "general" error
		/// </summary>
		protected Result GetGeneralException(Exception ex)
		{
			// This overwrites any earlier message, so Error always shows the most recent
			// exception.
			this._error = ex.Message;
			
			return new Result(13350005, ResultSeverity.Error, this._error);
		}

		/// <summary>
		/// Generate a Result of a "US" error
		/// </summary>
		protected Result GetUSException(Exception ex)
		{
			// there is never an internal us error, since it's handled
			// in the UsValidation code
			this._error = ex.Message;

			return new Result(13350007, ResultSeverity.Error, this._error);
		}

		#endregion
	}
}
