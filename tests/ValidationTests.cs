/*
 * Tests ValidateAddress, ValidateContact and ValidateComponent against the Group1 server named in
 * the shipped settings, which the constructor loads unchanged into a new folder for each test. A
 * successful validation rewrites the fields in place: upper case, abbreviated suffixes and
 * directions, single spaces, hyphenated ZIP+4, and carrier-route and CASS data where the target
 * has fields for them. ValidateContact works on either the main address or the seasonal address. A
 * rejected address, or one that fails under a changed OutputCasing, leaves its input as given and
 * returns 13350006. An empty Host returns 13350005 instead.
 */
using System;
using Welririx.Core;
using Xunit;

namespace Welririx.Resources.Tests
{
	public class ValidationTests
	{
		private readonly Group1Component _component = new Group1Component();

		public ValidationTests()
		{
			// Settings.Use with no pairs still gives each test its own settings folder and resets
			// ServerApplication.Path, undoing changes made by earlier tests.
			Settings.Use();
		}

		[Fact]
		public void ValidateAddressStandardizesAUSAddress()
		{
			// The misspelt city, lower-case street and spelled-out suffix and direction let the
			// asserts show each correction: Sprngfield to SPRINGFIELD, street to ST, north to N.
			USAddress address = new USAddress { StreetNumber = "123", StreetName = "main", City = "Sprngfield", State = "IL", ZIP = "62701" };
			address.Suffix.Code = "street";
			address.PreDirection.Code = "north";

			Assert.True(_component.ValidateAddress(address).IsSuccess);

			// A successful validation leaves AutoLoad false.
			Assert.False(address.AutoLoad);
			Assert.Equal(new[] { "123", "N", "MAIN", "ST", "SPRINGFIELD", "IL", "62701" },
				new[] { address.StreetNumber, address.PreDirection.Code, address.StreetName, address.Suffix.Code, address.City, address.State, address.ZIP });

			// A pre-direction in the standardized line and a street name of several words.
			address = new USAddress { StreetNumber = "9", StreetName = "n martin luther king", City = "seattle", State = "WA", ZIP = "98101" };
			// The leading "n" goes into PreDirection as "N", and the remaining three words stay
			// together as the street name.
			address.Suffix.Code = "boulevard";
			Assert.True(_component.ValidateAddress(address).IsSuccess);
			Assert.Equal(new[] { "9", "N", "MARTIN LUTHER KING", "BLVD" },
				new[] { address.StreetNumber, address.PreDirection.Code, address.StreetName, address.Suffix.Code });
		}

		[Fact]
		public void ValidateContactStandardizesTheContactOrTheSeasonalAddress()
		{
			// Runs of spaces collapse, so "456  oak   avenue" becomes "456 OAK AVE", and the
			// nine-digit 606011234 comes back as 60601-1234.
			Contact contact = new Contact { AddressLine1 = "456  oak   avenue", AddressLine2 = "apt 4", City = "chicago", State = "IL", PostalCode = "606011234",
				SeasonalAddressLine1 = "7 pine road", SeasonalCity = "atlanta", SeasonalState = "GA", SeasonalPostalCode = "30301" };

			// "contact" selects the main address; the seasonal fields stay untouched, as the null
			// SeasonalCarrierRoute assert shows.
			Assert.True(_component.ValidateContact(contact, "contact").IsSuccess);
			Assert.Equal(new[] { "456 OAK AVE", "APT 4", "CHICAGO", "IL", "60601-1234", "C004", "0045A", "AA" },
				new[] { contact.AddressLine1, contact.AddressLine2, contact.City, contact.State, contact.PostalCode, contact.CarrierRoute, contact.LineOfTravel, contact.DeliveryPoint });
			Assert.Equal(56, contact.CassBarCode);
			Assert.Equal(1, contact.CASSVersion);
			Assert.True(DateTime.Now - contact.CassValidationDate < TimeSpan.FromMinutes(1));
			Assert.Null(contact.SeasonalCarrierRoute);

			// "Seasonal" selects the seasonal fields and fills their own CASS version, bar code
			// and date.
			Assert.True(_component.ValidateContact(contact, "Seasonal").IsSuccess);
			// SeasonalAddressLine2 was never set but comes back as an empty string.
			Assert.Equal(new[] { "7 PINE RD", "", "ATLANTA", "GA", "30301", "C007", "0077A", "AA" },
				new[] { contact.SeasonalAddressLine1, contact.SeasonalAddressLine2, contact.SeasonalCity, contact.SeasonalState, contact.SeasonalPostalCode, contact.SeasonalCarrierRoute, contact.SeasonalLineOfTravel, contact.SeasonalDeliveryPoint });
			Assert.Equal(7, contact.SeasCassBarCode);
			Assert.Equal(1, contact.SeasonalCASSVersion);
			Assert.True(DateTime.Now - contact.SeasCassValidationDate < TimeSpan.FromMinutes(1));
		}

		[Fact]
		public void ValidateComponentWritesTheCarrierRouteFieldsOnlyWhenAsked()
		{
			// The first five names are the address fields given to the component; the last four
			// take the carrier-route results.
			string[] names = { "Line1", "Line2", "City", "State", "Zip", "Route", "Lot", "Footnote", "Validated" };
			foreach (bool carrierRoute in new[] { false, true })
			{
				Component component = new Component { { "Line1", "9 w elm st" }, { "Line2", "" }, { "City", "seattle" }, { "State", "wa" }, { "Zip", "98101" } };

				Assert.True(_component.ValidateComponent(component, carrierRoute, names).IsSuccess);

				Assert.Equal("9 W ELM ST", component["Line1"]);
				Assert.Equal("SEATTLE", component["City"]);
				Assert.Equal("WA", component["State"]);
				// Without carrierRoute the component keeps its five input fields, and with it all
				// nine names are present.
				Assert.Equal(carrierRoute ? 9 : 5, component.Count);
				if (carrierRoute)
				{
					Assert.Equal("C003", component["Route"]);
					Assert.Equal("0033D", component["Lot"]);
					Assert.Equal("AA", component["Footnote"]);
					// Validated is stored as the integer 1, not a string.
					Assert.Equal(1, component["Validated"]);
				}
			}
		}

		[Fact]
		public void AFailedOrRejectedValidationKeepsTheInputAndGivesTheAddressException()
		{
			// Chicago with state NY and ZIP 60601 is expected to be rejected with E303 for the
			// state mismatch.
			Contact contact = new Contact { AddressLine1 = "1 main st", City = "Chicago", State = "NY", PostalCode = "60601" };
			Result result = _component.ValidateContact(contact, "contact");

			Assert.Equal(13350006, result.Code);
			Assert.Equal(ResultSeverity.Error, result.Severity);
			Assert.Equal("1 main st", contact.AddressLine1);
			// The failure is recorded as status "F" while the address fields keep their original
			// text.
			Assert.Equal("F", contact.CassValidationStatus);
			Assert.Equal("E303: The state does not match the state of the ZI", contact.CassValidationDescription);

			// ZIP 00000 is expected to be rejected, leaving the street name in lower case.
			USAddress address = new USAddress { StreetNumber = "5", StreetName = "main", City = "x", State = "IL", ZIP = "00000" };
			address.Suffix.Code = "st";
			Assert.Equal(13350006, _component.ValidateAddress(address).Code);
			Assert.Equal("main", address.StreetName);

			// With OutputCasing set to X, even the otherwise valid 62701 address fails with the
			// same code and keeps its input.
			Settings.Use("OutputCasing", "X");
			address.ZIP = "62701";
			Assert.Equal(13350006, _component.ValidateAddress(address).Code);
			Assert.Equal("main", address.StreetName);
		}

		[Fact]
		public void AServerThatCannotBeReachedGivesTheGeneralException()
		{
			// An empty Host gives 13350005, and the message names url.host.
			Settings.Use("Host", "");
			USAddress address = new USAddress { StreetNumber = "5", StreetName = "main", City = "x", State = "IL", ZIP = "62701" };
			address.Suffix.Code = "st";

			Result result = _component.ValidateAddress(address);

			Assert.Equal(13350005, result.Code);
			Assert.Contains("url.host", result.Message);
		}
	}
}
