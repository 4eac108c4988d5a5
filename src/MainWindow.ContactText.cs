/*
 * Turns one MapiContact into a single row of comma-separated text, using one of four column
 * layouts chosen by ContactFormat values 1 to 4. BuildContactText reads the contact's NameInfo,
 * ElectronicAddresses, Telephones, PhysicalAddresses, ProfessionalInfo and PersonalInfo groups in
 * the exact order of the target layout. It passes each value through CsvText, wraps it in double
 * quotes and appends a comma. Columns with no source value are written as an empty quoted pair or
 * a bare comma, so that later values keep their positions. No header row and no line terminator is
 * written here.
 */
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Security;

using System.Security.Cryptography;

using Codec;
using Aspose.Email;
using Aspose.Email.Mapi;
using System.Linq;

using Encoding = System.Text.Encoding;

namespace WLMConverter
	{
	public partial class MainWindow : Form
		{
		/// <summary>
		/// Builds the row by appending to one string in column order, so the order of statements is
		/// the column order of the chosen layout. Swapping two statements swaps two output columns.
		/// A ContactFormat outside 1 to 4 matches no branch, and the method returns the empty
		/// string it started with.
		/// </summary>
		private string BuildContactText(MapiContact mapiContact, int ContactFormat)
			{
			// Accumulates the row. It is returned as it stands, including any partial text left
			// after an exception.
			string CSV = string.Empty;

				// This outer try only sees exceptions raised outside the inner try blocks, such as
				// a failing StringDecoder.DecodeString call in the format 1 branch. It discards
				// the exception and the text built up to that point is returned.
				try
				{
				// Each field is the quote, the value, the quote, then the comma, so every row ends
				// with a trailing comma.
				string cSep = "\"";
				string cDelimeter = ",";

				// When no group throws part-way through, this layout writes 33 quoted fields
				// followed by 21 bare commas, which is 54 commas in all.
				if (ContactFormat == 4) //converting as Outlook CSV
					{

					// The statements in one try share one catch. If the first property access
					// throws, for example because NameInfo is null, the catch writes one empty
					// quoted field per column of the group. The column count then matches the
					// success path.
					try
							{
						CSV += cSep + CsvText(mapiContact.NameInfo.GivenName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.MiddleName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.Surname) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.Nickname) + cSep + cDelimeter;
							}
						catch
							{
							CSV += cSep + cSep + cDelimeter;
							CSV += cSep + cSep + cDelimeter;
							CSV += cSep + cSep + cDelimeter;
							CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.Email1.EmailAddress) + cSep + cDelimeter;
							}
						catch
							{
							CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						// Placeholder columns are always written as an empty quoted field. The
						// layout has a slot here but no contact property is mapped to it.
						CSV += cSep + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.Telephones.HomeTelephoneNumber) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.Telephones.BusinessTelephoneNumber) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						// Fax numbers come from ElectronicAddresses, not Telephones, in every
						// layout.
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.BusinessFax.FaxNumber) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.Telephones.MobileTelephoneNumber) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.Telephones.OtherTelephoneNumber) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						// DefaultEmailAddress is written as its own column, separate from the
						// Email1, Email2 and Email3 columns.
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.DefaultEmailAddress.EmailAddress) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.Email2.EmailAddress) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.Email3.EmailAddress) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.Title) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.CompanyName) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						// This layout reads the Address property of the work and home addresses.
						// The Mac and Windows Live Mail layouts read Street instead.
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.Address) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.City) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.PostalCode) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.Country) + cSep + cDelimeter;
							}
						catch
							{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
							}

						try
							{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.Address) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.City) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.PostalCode) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.Country) + cSep + cDelimeter;
							}
							catch
							{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
							}

						// Two more empty quoted columns are followed by 21 bare commas. The bare
						// commas produce unquoted empty fields that fill out the rest of the
						// layout's column count.
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						CSV += cDelimeter;
						}

					else if (ContactFormat == 3) //converting as Mac CSV
						{
					// When no group throws part-way through, this layout writes 29 commas. It puts
					// the home block before the work block, and inside each address block it
					// places PostalCode before StateOrProvince.
					try
						{
						CSV += cSep + CsvText(mapiContact.NameInfo.GivenName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.Surname) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.MiddleName) + cSep + cDelimeter;
						// DisplayName sits between MiddleName and Nickname here. The Outlook
						// layout has no display-name column.
						CSV += cSep + CsvText(mapiContact.NameInfo.DisplayName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.Nickname) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.Email1.EmailAddress) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.Street) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.City) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.PostalCode) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.Country) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.Telephones.HomeTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						// Only this layout uses HomeFax. The other layouts write BusinessFax.
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.HomeFax.FaxNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.Telephones.MobileTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						// This empty column sits between the mobile number and the work address
						// block.
						CSV += cSep + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.Street) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.City) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.PostalCode) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.Country) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.Telephones.BusinessTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.BusinessFax.FaxNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						// PagerTelephoneNumber appears only in this layout.
						CSV += cSep + CsvText(mapiContact.Telephones.PagerTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					// Company comes before Title here, the reverse of the Outlook layout.
					try
						{
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.CompanyName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.Title) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.DepartmentName) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					// This single bare comma leaves one unquoted empty column between
					// DepartmentName and Notes.
					CSV += cDelimeter;

					try
						{
						// Notes is the last column of this layout, so the row's final character is
						// the comma after it.
						CSV += cSep + CsvText(mapiContact.PersonalInfo.Notes) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}
					}
					else if (ContactFormat == 2) //converting as Windows Live Hotmail CSV
					{
					// When no group throws part-way through, this layout writes 33 commas, with
					// Notes in the last column.
					try
						{
						CSV += cSep + CsvText(mapiContact.NameInfo.GivenName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.Surname) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.DisplayName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.Nickname) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.Email1.EmailAddress) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.Email2.EmailAddress) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					// The business number precedes the home number, and both share one catch. If
					// Telephones is null, two empty columns are written.
					try
						{
						CSV += cSep + CsvText(mapiContact.Telephones.BusinessTelephoneNumber) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.Telephones.HomeTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.BusinessFax.FaxNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.Telephones.MobileTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					// The home address block comes before the work block in this layout, and both
					// follow the Outlook field order, with StateOrProvince before PostalCode.
					try
						{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.Address) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.City) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.PostalCode) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.Country) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.Address) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.City) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.PostalCode) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.Country) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						// The order here is Title, DepartmentName, CompanyName, which differs from
						// the Mac and Windows Live Mail layouts.
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.Title) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.DepartmentName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.CompanyName) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					// Seven unquoted empty columns sit between CompanyName and Notes.
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						CSV += cSep + CsvText(mapiContact.PersonalInfo.Notes) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}
					}
					else if (ContactFormat == 1) //converting as Windows Live Mail CSV
					{
					// When nothing throws, this layout writes 78 commas. It begins with
					// DisplayNamePrefix and ends its name group with Generation, which no other
					// layout reads.
					try
						{
						CSV += cSep + CsvText(mapiContact.NameInfo.DisplayNamePrefix) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.GivenName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.MiddleName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.Surname) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.NameInfo.Generation) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					try
						{
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.CompanyName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.DepartmentName) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.ProfessionalInfo.Title) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					// The work street is split from the rest of the work address by two bare
					// commas, leaving two empty columns after it.
					try
						{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.Street) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.City) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.PostalCode) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.WorkAddress.Country) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					// The home address repeats the work pattern: Street, two empty columns, then
					// City, StateOrProvince, PostalCode and Country.
					try
						{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.Street) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.City) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.PostalCode) + cSep + cDelimeter;
						CSV += cSep + CsvText(mapiContact.PhysicalAddresses.HomeAddress.Country) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						CSV += cSep + cSep + cDelimeter;
						}

					// Eight unquoted empty columns separate the home address from the business
					// fax.
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.BusinessFax.FaxNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					// The business phone follows the business fax directly. The home and mobile
					// numbers come later, each separated by runs of empty columns.
					try
						{
						CSV += cSep + CsvText(mapiContact.Telephones.BusinessTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						CSV += cSep + CsvText(mapiContact.Telephones.HomeTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						CSV += cSep + CsvText(mapiContact.Telephones.MobileTelephoneNumber) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;

					// This block writes fixed columns whatever the contact holds: an empty quoted
					// field and two copies of the string returned by
					// StringDecoder.DecodeString(30398), with bare commas between them. These
					// values do not go through CsvText. The calls are not inside an inner try, so
					// a failure here goes to the outer catch and stops the row at this point.
					CSV += cSep + "" + cSep + cDelimeter;
					CSV += cSep + StringDecoder.DecodeString(30398) + cSep + cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cSep + StringDecoder.DecodeString(30398) + cSep + cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						// Email1 is the only e-mail address this layout writes. Email2, Email3 and
						// DefaultEmailAddress are not read.
						CSV += cSep + CsvText(mapiContact.ElectronicAddresses.Email1.EmailAddress) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					// This is another fixed column from StringDecoder.DecodeString, with a
					// different key, followed by an empty quoted field and six bare commas.
					CSV += cSep + StringDecoder.DecodeString(30411) + cSep + cDelimeter;
					CSV += cSep + "" + cSep + cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						// The pieces are gathered into an array and joined with string.Concat,
						// which writes the object form of Gender without CsvText. CSV is only
						// reassigned after the Concat, so if reading PersonalInfo.Gender throws,
						// CSV is still unchanged. The catch then adds just one empty quoted field.
						object[] o = new object[3];
						o[0] = CSV + cSep;
						o[1] = mapiContact.PersonalInfo.Gender;
						o[2] = cSep + cDelimeter;
						CSV = string.Concat(o);
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}

					// Ten unquoted empty columns separate Gender from Notes.
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;
					CSV += cDelimeter;

					try
						{
						// Notes is the last column, so with no exceptions the row ends after the
						// 78th comma.
						CSV += cSep + CsvText(mapiContact.PersonalInfo.Notes) + cSep + cDelimeter;
						}
					catch
						{
						CSV += cSep + cSep + cDelimeter;
						}
					}
				}
			catch
				{
				}

			// Example: for a null mapiContact with ContactFormat 2, every property access throws
			// inside its inner try. The row is therefore 26 empty quoted fields plus the seven
			// bare commas, 33 commas in all.
			return CSV;
			}
		}
	}
