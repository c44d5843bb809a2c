/*
 * Exercises Group1Component's batch entry points against the ZIP reference of the stub address
 * service. It covers contact and seasonal validation of business objects and of lookup DataSets,
 * address validation from split street parts, and empty input. Each test calls Settings.Use first,
 * some with a name and a value. It then checks the counters and the values written back, including
 * the status columns of rows that fail.
 */
using System.Data;
using Xunit;

namespace Welririx.Resources.Tests
{
	public class CollectionTests
	{
		private const string ContactColumns = "CNTCTKEY,ADDR1,ADDR2,CITY,STATE,ZIP,CARRT,DPC,LOT,CASSBARCODE,CASSVALIDATIONDT,CASSVER,CASSVALIDATIONSTATUS,CASSVALIDATIONDESC";
		/// <summary>
		/// xUnit builds a new instance of the class for each fact, so each test starts with a fresh
		/// component and fresh counters.
		/// </summary>
		private readonly Group1Component _component = new Group1Component();

		[Fact]
		public void ValidateContactCollectionOfContactsCountsContactsOrSeasonals()
		{
			Settings.Use();
			ContactCollection contacts = new ContactCollection {
				new Contact { ContactKey = 1, AddressLine1 = "123 main street", City = "springfield", State = "IL", PostalCode = "62701", SeasonalAddressLine1 = "9 elm st", SeasonalState = "WA", SeasonalPostalCode = "98101" },
				new Contact { ContactKey = 2, AddressLine1 = "456 oak ave", City = "chicago", State = "IL", PostalCode = "60601", SeasonalAddressLine1 = "7 pine rd", SeasonalState = "GA", SeasonalPostalCode = "30301" } };

			Assert.True(_component.ValidateContactCollection(contacts, "Contact").IsSuccess);
			Assert.Equal(2, _component.ContactsValidated);
			// The stub splits "123 main street" into 123, MAIN, STREET; STREET is a suffix and
			// becomes ST, which leaves MAIN as the street name.
			Assert.Equal("123 MAIN ST", contacts[0].AddressLine1);
			Assert.Equal("CHICAGO", contacts[1].City);
			// The carrier route is taken from the ZIP reference row for 60601, not from the
			// contact.
			Assert.Equal("C004", contacts[1].CarrierRoute);
			Assert.Equal(1, contacts[1].CASSVersion);

			Assert.True(_component.ValidateContactCollection(contacts, "Seasonal").IsSuccess);
			Assert.Equal(2, _component.SeasonalsValidated);
			Assert.Equal("9 ELM ST", contacts[0].SeasonalAddressLine1);
			Assert.Equal("ATLANTA", contacts[1].SeasonalCity);
		}

		[Fact]
		public void ValidateContactCollectionOfLookupDataRunsInBlocksAndRecordsFailedRows()
		{
			// Five rows with a block size of 2 means blocks of 2, 2 and 1. Only four count as
			// validated, because the 99999 row fails; the call still succeeds as a whole.
			Settings.Use("RecordBlockCount", "2");
			DataSet data = Lookup.Data(ContactColumns, "1,123 main street,,springfield,IL,62701", "2,456 oak ave,,chicago,IL,60601",
				"3,10 5th avenue,,new york,NY,10001", "4,77 peach lane,,atlanta,GA,99999", "5,1 pine st,apt 2,seattle,WA,98101");

			Assert.True(_component.ValidateContactCollection(data, "Contact").IsSuccess);

			Assert.Equal(4, _component.ContactsValidated);
			DataRowCollection rows = data.Tables[0].Rows;
			Assert.Equal("123 MAIN ST", rows[0]["ADDR1"]);
			Assert.Equal("SPRINGFIELD", rows[0]["CITY"]);
			// CASSBARCODE 1 traces to the stub's PostalBarCode: house "1" becomes "001", whose
			// last two digits "01" read as 1. DPC is AA because the stub sets DPVFootnote to AA on
			// every address it accepts.
			Assert.Equal(new object[] { "1 PINE ST", "APT 2", "SEATTLE", "98101", "C003", "AA", "0033D", 1, 1, "" },
				new[] { rows[4]["ADDR1"], rows[4]["ADDR2"], rows[4]["CITY"], rows[4]["ZIP"], rows[4]["CARRT"], rows[4]["DPC"], rows[4]["LOT"], rows[4]["CASSBARCODE"], rows[4]["CASSVER"], rows[4]["CASSVALIDATIONSTATUS"] });
			// 99999 has five digits, so E302 here means that ZIP is absent from the reference. The
			// row keeps its input text, CASSVER is 0, and the description column holds the code.
			Assert.Equal(new object[] { "77 peach lane", 0, "F", "E302" },
				new[] { rows[3]["ADDR1"], rows[3]["CASSVER"], rows[3]["CASSVALIDATIONSTATUS"], rows[3]["CASSVALIDATIONDESC"] });
		}

		[Fact]
		public void ValidateContactCollectionOfSeasonalLookupDataCountsSeasonals()
		{
			Settings.Use();
			DataSet data = Lookup.Data("CNTCTKEY,SEASADDR1,SEASADDR2,SEASCITY,SEASSTATE,SEASZIP,SEASCARRT,SEASDPC,SEASLOT,SEASCASSBARCODE,SEASCASSVALIDATIONDT,SEASCASSVER,SEASCASSVALIDATIONSTATUS,SEASCASSVALIDATIONDESC",
				"1,9 elm st,,x,WA,98101", "2,3 peachtree road,,atlanta,GA,30301");

			Assert.True(_component.ValidateContactCollection(data, "Seasonal").IsSuccess);

			Assert.Equal(2, _component.SeasonalsValidated);
			DataRow row = data.Tables[0].Rows[1];
			// "3 peachtree road" becomes 3 PEACHTREE RD; the bar code is the last two digits of
			// "003", read as 3.
			Assert.Equal(new object[] { "3 PEACHTREE RD", "ATLANTA", "C007", "0077A", 3, 1 },
				new[] { row["SEASADDR1"], row["SEASCITY"], row["SEASCARRT"], row["SEASLOT"], row["SEASCASSBARCODE"], row["SEASCASSVER"] });
			// The input city "x" is replaced by the city in the ZIP reference row for 98101.
			Assert.Equal("SEATTLE", data.Tables[0].Rows[0]["SEASCITY"]);
		}

		[Fact]
		public void ValidateAddressCollectionStandardizesTheStreetParts()
		{
			Settings.Use();
			DataSet data = Lookup.Data("STNO,PREDIR,STNAME,SUFFIX,POSTDIR,STSUB,CITY,STATE,ZIP,CASSISVALID,CASSVALIDATIONSTATUS,CASSVALIDATIONDESC,CASSVALIDATIONDT",
				"12,north,oak,street,,unit 3,springfield,IL,62701", "8,,elm,st,northeast,,chicago,IL,60601", "9,,birch,rd,,,atlanta,IL,30301");

			Assert.True(_component.ValidateAddressCollection(data).IsSuccess);

			Assert.Equal(2, _component.AddressesValidated);
			DataRowCollection rows = data.Tables[0].Rows;
			Assert.Equal(new object[] { "12", "N", "OAK", "ST", "", "UNIT 3", "SPRINGFIELD", "Y" },
				new[] { rows[0]["STNO"], rows[0]["PREDIR"], rows[0]["STNAME"], rows[0]["SUFFIX"], rows[0]["POSTDIR"], rows[0]["STSUB"], rows[0]["CITY"], rows[0]["CASSISVALID"] });
			Assert.Equal("NE", rows[1]["POSTDIR"]);
			// 30301 belongs to GA, so state IL fails with E303. That row's street name stays in
			// its input case and CASSISVALID is N, which is why AddressesValidated is 2 of 3.
			Assert.Equal(new object[] { "birch", "N", "F", "E303" },
				new[] { rows[2]["STNAME"], rows[2]["CASSISVALID"], rows[2]["CASSVALIDATIONSTATUS"], rows[2]["CASSVALIDATIONDESC"] });
		}

		[Fact]
		public void AnEmptyLookupReturnsSuccessAndCountsNothing()
		{
			// The stub Server's Connect throws when url.host is empty, yet both calls on row-less
			// lookups are expected to succeed and count nothing.
			Settings.Use("Host", "");

			Assert.True(_component.ValidateContactCollection(Lookup.Data(ContactColumns), "Contact").IsSuccess);
			Assert.True(_component.ValidateAddressCollection(Lookup.Data("STNO")).IsSuccess);
			Assert.Equal(0, _component.ContactsValidated);
			Assert.Equal(0, _component.AddressesValidated);
		}
	}
}
