namespace Welririx.Property
{
	/// <summary>A property address of the host's business layer.</summary>
	public interface IAddress
	{
	}

	/// <summary>A coded part of an address, such as a street suffix or a direction.</summary>
	public interface IAddressCode
	{
		string Code { get; set; }
	}

	public interface IUSAddress : IAddress
	{
		bool AutoLoad { get; set; }
		int AddressKey { get; set; }
		string StreetNumber { get; set; }
		IAddressCode PreDirection { get; }
		string StreetName { get; set; }
		IAddressCode Suffix { get; }
		string City { get; set; }
		string State { get; set; }
		string ZIP { get; set; }
	}
}
