/*
 * Turns Outlook-style contacts, calendar items and messages into single CSV rows, and appends such
 * rows as lines to a file in the output folder. Each serializer builds its row by string
 * concatenation in a fixed column order. Each group of properties is read inside its own try
 * block, and a throw appends empty quoted fields instead, so one missing part does not drop the
 * row. Bare commas stand for columns the row always leaves empty. SerializeMessage also saves the
 * message's attachments to disk as a side effect.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;

namespace WLMConverter
{

	public partial class MainWindow : Form
	{

		/// <summary>
		/// A text as it goes between the quotes of a CSV field: each quote it holds is doubled.
		/// </summary>
		static string CsvText(string text)
		{
			// A null text stays null, and concatenating null between two quotes yields an empty
			// quoted field. Example: He said "hi" becomes He said ""hi"".
			return text?.Replace("\"", "\"\"");
		}

		/// <summary>
		/// Builds one contact row and returns it without a line break; every field, the last
		/// included, is followed by a comma.
		/// </summary>
		string SerializeContact(MapiContact contact)
		{

			string vCard = "";

			try
			{
				// If NameInfo is null, its first access throws, and the catch writes all five name
				// fields as empty.
				vCard = vCard + "\"" + CsvText(contact.NameInfo.DisplayNamePrefix) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.NameInfo.GivenName) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.NameInfo.MiddleName) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.NameInfo.Surname) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.NameInfo.Generation) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
			}

			try
			{
				vCard = vCard + "\"" + CsvText(contact.ProfessionalInfo.CompanyName) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.ProfessionalInfo.DepartmentName) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.ProfessionalInfo.Title) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
			}

			try
			{
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.WorkAddress.Street) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
			}

			// These two empty columns follow the work street, so the work city, state, postal code
			// and country land in their fixed positions.
			vCard = vCard + ",";
			vCard = vCard + ",";

			try
			{
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.WorkAddress.City) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.WorkAddress.StateOrProvince) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.WorkAddress.PostalCode) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.WorkAddress.Country) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
			}

			try
			{
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.HomeAddress.Street) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
			}

			vCard = vCard + ",";
			vCard = vCard + ",";

			try
			{
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.HomeAddress.City) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.HomeAddress.StateOrProvince) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.HomeAddress.PostalCode) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.PhysicalAddresses.HomeAddress.Country) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
			}

			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";

			try
			{
				// A missing business fax gives null through the conditional access, so it yields
				// an empty field without reaching the catch.
				vCard = vCard + "\"" + CsvText(contact.ElectronicAddresses.BusinessFax?.FaxNumber) + "\"" + ",";
				vCard = vCard + "\"" + CsvText(contact.Telephones.BusinessTelephoneNumber) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
				vCard = vCard + "\"" + "\"" + ",";
			}

			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";

			try
			{
				vCard = vCard + "\"" + CsvText(contact.Telephones.HomeTelephoneNumber) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
			}
			vCard = vCard + ",";
			vCard = vCard + ",";

			try
			{
				vCard = vCard + "\"" + CsvText(contact.Telephones.MobileTelephoneNumber) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
			}

			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			// The following quoted values are constant: they are the same for every contact and do
			// not depend on its data.
			vCard = vCard + "\"" + "" + "\"" + ",";
			vCard = vCard + "\"" + Codec.StringDecoder.DecodeString(30398) + "\"" + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + "\"" + Codec.StringDecoder.DecodeString(30398) + "\"" + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";

			try
			{
				vCard = vCard + "\"" + CsvText(contact.ElectronicAddresses.Email1.EmailAddress) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
			}

			vCard = vCard + "\"" + Codec.StringDecoder.DecodeString(30411) + "\"" + ",";
			vCard = vCard + "\"" + "" + "\"" + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";

			try
			{
				// Gender is not passed through CsvText; its string form is written as it is.
				vCard = vCard + "\"" + contact.PersonalInfo.Gender + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
			}

			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";
			vCard = vCard + ",";

			try
			{
				// Notes are escaped but not shortened, and their line breaks stay inside the
				// quotes.
				vCard = vCard + "\"" + CsvText(contact.PersonalInfo.Notes) + "\"" + ",";
			}
			catch
			{
				vCard = vCard + "\"" + "\"" + ",";
			}

			return vCard;
		}

		/// <summary>
		/// Builds one calendar row from the item's subject, dates, flags, reminder, billing, first
		/// category, location and mileage, in that order.
		/// </summary>
		string SerializeCalendar(MapiCalendar vICS001)
		{

			string vICS = "";

			try
			{
				vICS = vICS + "\"" + CsvText(vICS001.Subject) + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			try
			{
				DateTime vDate = System.Convert.ToDateTime(vICS001.StartDate);
				// Concatenation formats the date with the current culture, so the same item can
				// give different text on machines with different settings.
				vICS = vICS + "\"" + vDate + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			try
			{
				DateTime vDate = System.Convert.ToDateTime(vICS001.EndDate);
				vICS = vICS + "\"" + vDate + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			try
			{
				bool vBol = vICS001.IsAllDay;
				// A bool written this way appears as True or False.
				vICS = vICS + "\"" + vBol + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}
			try
			{
				bool vBol = vICS001.ReminderSet;
				if (vBol == true)
				{
					// The reminder flag is written as one of two constant strings rather than as
					// True or False.
					vICS = vICS + "\"" + Codec.StringDecoder.DecodeString(30427) + "\"" + ",";
				}
				else
				{
					vICS = vICS + "\"" + Codec.StringDecoder.DecodeString(30432) + "\"" + ",";
				}
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			try
			{
				string vBol = vICS001.ReminderFileParameter;
				vICS = vICS + "\"" + CsvText(vBol) + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			// Two empty columns are kept between the reminder file and billing fields.
			vICS = vICS + ",";
			vICS = vICS + ",";

			try
			{
				string vBol = vICS001.Billing;
				vICS = vICS + "\"" + CsvText(vBol) + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			try
			{
				string[] vBol = vICS001.Categories;
				// Only the first category is written. A null or empty Categories array throws, and
				// the catch writes an empty field.
				vICS = vICS + "\"" + CsvText(vBol[0]) + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			try
			{
				string vBol = vICS001.Location;
				vICS = vICS + "\"" + CsvText(vBol) + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			try
			{
				string vBol = vICS001.Mileage;
				vICS = vICS + "\"" + CsvText(vBol) + "\"" + ",";
			}
			catch
			{
				vICS = vICS + "\"" + "\"" + ",";
			}

			return vICS;
		}

		/// <summary>
		/// Builds one message row: delivery time, subject, body, sender, To, Cc, the attachment
		/// names and the folder the attachments were saved to.
		/// </summary>
		string SerializeMessage(MapiMessage vHTML001, MailMessage message, string attachmentRoot)
		{

			string vHTML = "";
			try
			{
				DateTime vCreateDate = vHTML001.DeliveryTime;
				vHTML = vHTML + "\"" + vCreateDate + "\"" + ",";
			}
			catch
			{
				vHTML = vHTML + "\"" + "\"" + ",";
			}

			try
			{
				vHTML = vHTML + "\"" + CsvText(vHTML001.Subject) + "\"" + ",";
			}
			catch
			{
				vHTML = vHTML + "\"" + "\"" + ",";
			}

			try
			{
				string vBODY = vHTML001.Body;
				// Every occurrence of a constant string is removed from the body. A null body
				// throws here, and the catch writes an empty field.
				vBODY = vBODY.Replace(Codec.StringDecoder.DecodeString(26057), "");
				bool vBol = vBODY.Length <= 32500;
				if (vBol == false)
				{
					// Remove(32500) keeps the first 32500 characters; a body of 40000 characters
					// is cut to 32500. The cap is applied before quotes are doubled, so the
					// written field can be longer.
					vBODY = vBODY.Remove(32500);
				}
				vHTML = vHTML + "\"" + CsvText(vBODY) + "\"" + ",";
			}
			catch
			{
				vHTML = vHTML + "\"" + "\"" + ",";
			}

			try
			{
				string vCONTENT = vHTML001.SenderEmailAddress;
				vCONTENT = vCONTENT.Replace(Codec.StringDecoder.DecodeString(26057), "");
				// After a removal, one constant string is replaced by another; the same
				// replacement string later separates attachment names.
				vCONTENT = vCONTENT.Replace(Codec.StringDecoder.DecodeString(30439), Codec.StringDecoder.DecodeString(26138));
				vHTML = vHTML + "\"" + CsvText(vCONTENT) + "\"" + ",";
			}
			catch
			{
				vHTML = vHTML + "\"" + "\"" + ",";
			}

			try
			{
				string vCONTENT = vHTML001.DisplayTo;
				vCONTENT = vCONTENT.Replace(Codec.StringDecoder.DecodeString(26057), "");
				vCONTENT = vCONTENT.Replace(Codec.StringDecoder.DecodeString(30439), Codec.StringDecoder.DecodeString(26138));
				vHTML = vHTML + "\"" + CsvText(vCONTENT) + "\"" + ",";
			}
			catch
			{
				vHTML = vHTML + "\"" + "\"" + ",";
			}

			try
			{
				string vCONTENT = vHTML001.DisplayCc;
				vCONTENT = vCONTENT.Replace(Codec.StringDecoder.DecodeString(26057), "");
				vCONTENT = vCONTENT.Replace(Codec.StringDecoder.DecodeString(30439), Codec.StringDecoder.DecodeString(26138));
				vHTML = vHTML + "\"" + CsvText(vCONTENT) + "\"" + ",";
			}
			catch
			{
				vHTML = vHTML + "\"" + "\"" + ",";
			}

			try
			{
				string vTOTALATTACHMENT = string.Empty;
				// First pass over the attachments: names are joined, each followed by the
				// separator. An attachment whose names are all null gives an empty name, and the
				// length check skips it.
				foreach (MapiAttachment vATTACHMENT001 in vHTML001.Attachments)
				{
					string vATTACHMENT = string.Empty;
					if (vATTACHMENT001.LongFileName != null)
						vATTACHMENT = vATTACHMENT001.LongFileName;
					else if (vATTACHMENT001.DisplayName != null)
						vATTACHMENT = vATTACHMENT001.DisplayName;
					else if (vATTACHMENT001.FileName != null)
						vATTACHMENT = vATTACHMENT001.FileName;
					if (vATTACHMENT.Length > 0)
					{
						vTOTALATTACHMENT = vTOTALATTACHMENT + vATTACHMENT;
						vTOTALATTACHMENT = vTOTALATTACHMENT + Codec.StringDecoder.DecodeString(26138);
					}
				}
				vHTML = vHTML + "\"" + CsvText(vTOTALATTACHMENT) + "\"" + ",";
			}
			catch
			{
				vHTML = vHTML + "\"" + "\"" + ",";
			}

			try
			{
				string vTOTALSAVE = string.Empty;
				// Second pass over the same attachments writes each one to disk.
				foreach (MapiAttachment vATTACHMENT002 in vHTML001.Attachments)
				{
					string vATTACHMENT = string.Empty;
					if (vATTACHMENT002.LongFileName != null)
						vATTACHMENT = vATTACHMENT002.LongFileName;
					else if (vATTACHMENT002.DisplayName != null)
						vATTACHMENT = vATTACHMENT002.DisplayName;
					else if (vATTACHMENT002.FileName != null)
						vATTACHMENT = vATTACHMENT002.FileName;
					// A failed save is swallowed here, so only that attachment is skipped and the
					// loop goes on with the rest.
					try
					{
						if (vATTACHMENT != null)
						{
							// The attachment folder is attachmentRoot joined with a constant
							// suffix, and it is created on the first attachment that needs it.
							string vPathAttachment = attachmentRoot + Codec.StringDecoder.DecodeString(30442);
							if (!(System.IO.Directory.Exists(vPathAttachment)))
								System.IO.Directory.CreateDirectory(vPathAttachment);
							// Only the last part of the name is kept, so a name holding a path
							// still saves into the attachment folder. A name already taken there
							// gets a number, so no earlier attachment is overwritten.
							string vFileName = Path.GetFileName(vATTACHMENT);
							vATTACHMENT002.Save(UniqueFileName(string.Empty, vPathAttachment + Codec.StringDecoder.DecodeString(3097) + Path.GetFileNameWithoutExtension(vFileName), Path.GetExtension(vFileName)));
							// The field ends up holding the folder path, not file names; it stays
							// empty if no save got this far.
							vTOTALSAVE = vPathAttachment;
						}
					}
					catch
					{ }
				}
				vHTML = vHTML + "\"" + CsvText(vTOTALSAVE) + "\"" + ",";
			}
			catch
			{
				vHTML = vHTML + "\"" + "\"" + ",";
			}

			return vHTML;
		}

		/// <summary>
		/// Appends one line to a file under outputFolder, creating the file when it does not exist
		/// yet.
		/// </summary>
		void AppendLineToFile(string line)
		{
			try
			{
				FileStream vFileStream = null;
				string vLogPath = outputFolder + Codec.StringDecoder.DecodeString(3734);
				FileInfo logFile = new FileInfo(vLogPath);
				if (logFile.Exists == false)
				{
					// Create makes the file and returns a stream positioned at its start; an
					// existing file is opened in Append mode, so earlier lines are kept.
					vFileStream = logFile.Create();
				}
				else
				{
					vFileStream = new System.IO.FileStream(vLogPath, System.IO.FileMode.Append);

				}
				System.IO.StreamWriter vStreamWriter = new StreamWriter(vFileStream);

				// WriteLine ends the line, so each row passed in becomes one line of the file.
				vStreamWriter.WriteLine(line);

				// Closing the writer also closes the underlying stream and flushes the line to
				// disk.
				vStreamWriter.Close();

			}
			catch
			{

			}
		}

	}
}
