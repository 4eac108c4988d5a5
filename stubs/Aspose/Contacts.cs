// Stand-in for Aspose.Email.Mapi's contact view (MapiContact and its property sets), read from a
// vCard (.vcf, versions 2.1, 3.0 and 4.0). The vCard and iCalendar packages served here need
// Portable.System.DateTimeOnly on net48, which is not served, so this file carries a small
// reader of RFC 6350 / RFC 5545 content lines of its own (ContentLine, also used by Calendar.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Email.Mapi
{
    /// <summary>One unfolded line "[group.]NAME;PARAM=VALUE:value" of a vCard or iCalendar file.</summary>
    internal sealed class ContentLine
    {
        private readonly List<KeyValuePair<string, string>> parameters;

        private ContentLine(string name, List<KeyValuePair<string, string>> parameters, string value)
        {
            Name = name;
            this.parameters = parameters;
            Value = value;
        }

        /// <summary>The property name in upper case, without its group.</summary>
        public string Name { get; }

        /// <summary>The raw value, quoted-printable already decoded, escapes still in place.</summary>
        public string Value { get; }

        /// <summary>The value with its escapes (\n \, \; \\) undone.</summary>
        public string Text => Unescape(Value);

        /// <summary>The value split at unescaped ';', each part unescaped.</summary>
        public string[] Components => Split(Value, ';').Select(Unescape).ToArray();

        /// <summary>The value split at unescaped ',', each part unescaped.</summary>
        public string[] Items => Split(Value, ',').Select(Unescape).ToArray();

        /// <summary>The first value of a parameter, or null.</summary>
        public string Parameter(string name)
        {
            foreach (var p in parameters)
            {
                if (string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase))
                    return p.Value;
            }
            return null;
        }

        /// <summary>True if TYPE (or a bare vCard 2.1 parameter) names the type; PREF=n counts as PREF.</summary>
        public bool HasType(string type)
        {
            foreach (var p in parameters)
            {
                if (p.Key == "TYPE")
                {
                    foreach (var t in p.Value.Split(','))
                    {
                        if (string.Equals(t.Trim(), type, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
                else if (p.Key == "PREF" && string.Equals(type, "PREF", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Splits text into unfolded content lines (folding and quoted-printable soft breaks undone).</summary>
        public static List<ContentLine> Parse(string text)
        {
            var physical = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            var logical = new List<string>();
            foreach (var line in physical)
            {
                if (logical.Count > 0 && IsQuotedPrintable(logical[logical.Count - 1]) && logical[logical.Count - 1].EndsWith("="))
                {
                    // vCard 2.1: a quoted-printable value goes on past a line ending in '='.
                    string last = logical[logical.Count - 1];
                    logical[logical.Count - 1] = last.Substring(0, last.Length - 1) + line;
                }
                else if (logical.Count > 0 && line.Length > 0 && (line[0] == ' ' || line[0] == '\t'))
                {
                    logical[logical.Count - 1] += line.Substring(1);
                }
                else if (line.Trim().Length > 0)
                {
                    logical.Add(line);
                }
            }

            var result = new List<ContentLine>();
            foreach (var line in logical)
            {
                var parsed = ParseLine(line);
                if (parsed != null)
                    result.Add(parsed);
            }
            return result;
        }

        /// <summary>The lines between the first BEGIN:kind and the next END:kind (or the end of the file), or null.</summary>
        public static List<ContentLine> FirstBlock(List<ContentLine> lines, string kind)
        {
            int start = lines.FindIndex(l => IsMarker(l, "BEGIN", kind));
            if (start == -1)
                return null;

            int end = lines.FindIndex(start + 1, l => IsMarker(l, "END", kind));
            return lines.GetRange(start + 1, (end == -1 ? lines.Count : end) - start - 1);
        }

        private static bool IsMarker(ContentLine line, string name, string kind)
        {
            return line.Name == name && string.Equals(line.Value.Trim(), kind, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsQuotedPrintable(string line)
        {
            int colon = line.IndexOf(':');
            string head = colon == -1 ? line : line.Substring(0, colon);
            return head.IndexOf("QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase) != -1;
        }

        private static ContentLine ParseLine(string line)
        {
            // The name and parameters end at the first ':' outside double quotes.
            int colon = -1;
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                    quoted = !quoted;
                else if (line[i] == ':' && !quoted)
                {
                    colon = i;
                    break;
                }
            }
            if (colon == -1)
                return null;

            var head = SplitOutsideQuotes(line.Substring(0, colon), ';');
            string name = head[0].Trim();
            int dot = name.LastIndexOf('.');
            if (dot != -1)
                name = name.Substring(dot + 1);
            name = name.ToUpperInvariant();

            var parameters = new List<KeyValuePair<string, string>>();
            foreach (var raw in head.Skip(1))
            {
                int eq = raw.IndexOf('=');
                if (eq == -1)
                {
                    // vCard 2.1 writes bare types (TEL;HOME;FAX) and bare encodings (;QUOTED-PRINTABLE).
                    string bare = raw.Trim();
                    string key = string.Equals(bare, "QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(bare, "BASE64", StringComparison.OrdinalIgnoreCase) ? "ENCODING" : "TYPE";
                    parameters.Add(new KeyValuePair<string, string>(key, bare));
                }
                else
                {
                    string key = raw.Substring(0, eq).Trim().ToUpperInvariant();
                    string value = string.Join(",", SplitOutsideQuotes(raw.Substring(eq + 1), ',').Select(v => v.Trim().Trim('"')));
                    parameters.Add(new KeyValuePair<string, string>(key, value));
                }
            }

            string text = line.Substring(colon + 1);
            var encoding = parameters.FirstOrDefault(p => p.Key == "ENCODING").Value;
            if (string.Equals(encoding, "QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase))
                text = DecodeQuotedPrintable(text, parameters.FirstOrDefault(p => p.Key == "CHARSET").Value);

            return new ContentLine(name, parameters, text);
        }

        private static List<string> SplitOutsideQuotes(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            foreach (char c in text)
            {
                if (c == '"')
                    quoted = !quoted;
                if (c == separator && !quoted)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }
            parts.Add(current.ToString());
            return parts;
        }

        private static string DecodeQuotedPrintable(string text, string charset)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '=' && i + 2 < text.Length && IsHex(text[i + 1]) && IsHex(text[i + 2]))
                {
                    bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else if (text[i] == '=' && i == text.Length - 1)
                {
                    // A soft line break left at the very end.
                }
                else
                {
                    bytes.AddRange(Encoding.UTF8.GetBytes(text[i].ToString()));
                }
            }

            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(charset))
            {
                try
                {
                    encoding = Encoding.GetEncoding(charset);
                }
                catch (ArgumentException)
                {
                }
            }
            return encoding.GetString(bytes.ToArray());
        }

        private static bool IsHex(char c)
        {
            return (c >= '0' && c <= '9') || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');
        }

        /// <summary>Splits at separators that no backslash escapes; the escapes stay in the parts.</summary>
        private static List<string> Split(string value, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    current.Append(value[i]).Append(value[i + 1]);
                    i++;
                }
                else if (value[i] == separator)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(value[i]);
                }
            }
            parts.Add(current.ToString());
            return parts;
        }

        private static string Unescape(string value)
        {
            var result = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    char next = value[++i];
                    if (next == 'n' || next == 'N')
                        result.Append("\r\n");
                    else
                        result.Append(next);
                }
                else
                {
                    result.Append(value[i]);
                }
            }
            return result.ToString();
        }
    }

    public enum MapiContactGender
    {
        Unspecified,
        Female,
        Male
    }

    public class MapiContactNameInfo
    {
        public string DisplayName { get; internal set; } = string.Empty;
        public string DisplayNamePrefix { get; internal set; } = string.Empty;
        public string Generation { get; internal set; } = string.Empty;
        public string GivenName { get; internal set; } = string.Empty;
        public string MiddleName { get; internal set; } = string.Empty;
        public string Nickname { get; internal set; } = string.Empty;
        public string Surname { get; internal set; } = string.Empty;
    }

    public class MapiContactEmailAddress
    {
        internal MapiContactEmailAddress(string address)
        {
            EmailAddress = address;
        }

        public string EmailAddress { get; }
    }

    public class MapiContactFax
    {
        internal MapiContactFax(string number)
        {
            FaxNumber = number;
        }

        public string FaxNumber { get; }
    }

    /// <summary>The first three e-mail addresses in file order; one that is missing is null.</summary>
    public class MapiContactElectronicAddresses
    {
        public MapiContactEmailAddress Email1 { get; internal set; }
        public MapiContactEmailAddress Email2 { get; internal set; }
        public MapiContactEmailAddress Email3 { get; internal set; }

        /// <summary>The address marked preferred, else the first one, else null.</summary>
        public MapiContactEmailAddress DefaultEmailAddress { get; internal set; }

        public MapiContactFax BusinessFax { get; internal set; } = new MapiContactFax(string.Empty);
        public MapiContactFax HomeFax { get; internal set; } = new MapiContactFax(string.Empty);
    }

    public class MapiContactTelephones
    {
        public string BusinessTelephoneNumber { get; internal set; } = string.Empty;
        public string HomeTelephoneNumber { get; internal set; } = string.Empty;
        public string MobileTelephoneNumber { get; internal set; } = string.Empty;
        public string OtherTelephoneNumber { get; internal set; } = string.Empty;
        public string PagerTelephoneNumber { get; internal set; } = string.Empty;
    }

    public class MapiContactPhysicalAddress
    {
        /// <summary>The whole address as one text, one line per part.</summary>
        public string Address { get; internal set; } = string.Empty;
        public string Street { get; internal set; } = string.Empty;
        public string City { get; internal set; } = string.Empty;
        public string StateOrProvince { get; internal set; } = string.Empty;
        public string PostalCode { get; internal set; } = string.Empty;
        public string Country { get; internal set; } = string.Empty;
    }

    public class MapiContactPhysicalAddresses
    {
        public MapiContactPhysicalAddress HomeAddress { get; internal set; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress WorkAddress { get; internal set; } = new MapiContactPhysicalAddress();
    }

    public class MapiContactProfessionalInfo
    {
        public string CompanyName { get; internal set; } = string.Empty;
        public string DepartmentName { get; internal set; } = string.Empty;
        public string Title { get; internal set; } = string.Empty;
    }

    public class MapiContactPersonalInfo
    {
        public MapiContactGender Gender { get; internal set; }
        public string Notes { get; internal set; } = string.Empty;
    }

    public class MapiContact
    {
        private MapiContact()
        {
        }

        public MapiContactNameInfo NameInfo { get; } = new MapiContactNameInfo();
        public MapiContactElectronicAddresses ElectronicAddresses { get; } = new MapiContactElectronicAddresses();
        public MapiContactTelephones Telephones { get; } = new MapiContactTelephones();
        public MapiContactPhysicalAddresses PhysicalAddresses { get; } = new MapiContactPhysicalAddresses();
        public MapiContactProfessionalInfo ProfessionalInfo { get; } = new MapiContactProfessionalInfo();
        public MapiContactPersonalInfo PersonalInfo { get; } = new MapiContactPersonalInfo();

        /// <summary>Reads the first vCard of the file.</summary>
        public static MapiContact FromVCard(string path)
        {
            var card = ContentLine.FirstBlock(ContentLine.Parse(File.ReadAllText(path)), "VCARD");
            if (card == null)
                throw new FormatException("No vCard found in " + path + ".");

            var contact = new MapiContact();
            contact.Read(card);
            return contact;
        }

        private void Read(List<ContentLine> lines)
        {
            ReadName(lines);
            ReadEmails(lines.Where(l => l.Name == "EMAIL" && l.Text.Trim().Length > 0).ToList());
            ReadTelephones(lines.Where(l => l.Name == "TEL" && l.Text.Trim().Length > 0).ToList());
            ReadAddresses(lines);

            var org = lines.FirstOrDefault(l => l.Name == "ORG");
            if (org != null)
            {
                var parts = org.Components;
                ProfessionalInfo.CompanyName = parts[0].Trim();
                ProfessionalInfo.DepartmentName = string.Join(", ", parts.Skip(1).Select(p => p.Trim()).Where(p => p.Length > 0));
            }
            ProfessionalInfo.Title = First(lines, "TITLE");

            PersonalInfo.Notes = string.Join("\r\n", lines.Where(l => l.Name == "NOTE").Select(l => l.Text));
            PersonalInfo.Gender = ReadGender(lines);
        }

        private void ReadName(List<ContentLine> lines)
        {
            var n = lines.FirstOrDefault(l => l.Name == "N");
            if (n != null)
            {
                var parts = n.Components.Select(p => string.Join(" ", p.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()))).ToArray();
                NameInfo.Surname = Part(parts, 0);
                NameInfo.GivenName = Part(parts, 1);
                NameInfo.MiddleName = Part(parts, 2);
                NameInfo.DisplayNamePrefix = Part(parts, 3);
                NameInfo.Generation = Part(parts, 4);
            }

            var nickname = lines.FirstOrDefault(l => l.Name == "NICKNAME");
            if (nickname != null)
                NameInfo.Nickname = string.Join(", ", nickname.Items.Select(s => s.Trim()).Where(s => s.Length > 0));

            NameInfo.DisplayName = First(lines, "FN");
            if (NameInfo.DisplayName.Length == 0)
            {
                NameInfo.DisplayName = string.Join(" ", new[] { NameInfo.GivenName, NameInfo.MiddleName, NameInfo.Surname }.Where(s => s.Length > 0));
            }
        }

        private void ReadEmails(List<ContentLine> emails)
        {
            var addresses = emails.Select(l => new MapiContactEmailAddress(StripMailto(l.Text))).ToList();
            ElectronicAddresses.Email1 = addresses.ElementAtOrDefault(0);
            ElectronicAddresses.Email2 = addresses.ElementAtOrDefault(1);
            ElectronicAddresses.Email3 = addresses.ElementAtOrDefault(2);

            int preferred = emails.FindIndex(l => l.HasType("PREF"));
            ElectronicAddresses.DefaultEmailAddress = addresses.ElementAtOrDefault(preferred == -1 ? 0 : preferred);
        }

        private void ReadTelephones(List<ContentLine> telephones)
        {
            foreach (var tel in telephones)
            {
                string number = StripTel(tel.Text);
                bool work = tel.HasType("WORK");
                bool home = tel.HasType("HOME");

                if (tel.HasType("FAX"))
                {
                    if (work && ElectronicAddresses.BusinessFax.FaxNumber.Length == 0)
                        ElectronicAddresses.BusinessFax = new MapiContactFax(number);
                    else if (!work && ElectronicAddresses.HomeFax.FaxNumber.Length == 0)
                        ElectronicAddresses.HomeFax = new MapiContactFax(number);
                }
                else if (tel.HasType("CELL"))
                {
                    SetIfEmpty(Telephones.MobileTelephoneNumber, number, v => Telephones.MobileTelephoneNumber = v, v => Telephones.OtherTelephoneNumber = v);
                }
                else if (tel.HasType("PAGER"))
                {
                    SetIfEmpty(Telephones.PagerTelephoneNumber, number, v => Telephones.PagerTelephoneNumber = v, v => Telephones.OtherTelephoneNumber = v);
                }
                else if (work)
                {
                    SetIfEmpty(Telephones.BusinessTelephoneNumber, number, v => Telephones.BusinessTelephoneNumber = v, v => Telephones.OtherTelephoneNumber = v);
                }
                else if (home)
                {
                    SetIfEmpty(Telephones.HomeTelephoneNumber, number, v => Telephones.HomeTelephoneNumber = v, v => Telephones.OtherTelephoneNumber = v);
                }
                else if (Telephones.OtherTelephoneNumber.Length == 0)
                {
                    Telephones.OtherTelephoneNumber = number;
                }
            }
        }

        /// <summary>Fills the slot if it is empty, else the "other" number if that is empty.</summary>
        private void SetIfEmpty(string current, string number, Action<string> set, Action<string> setOther)
        {
            if (current.Length == 0)
                set(number);
            else if (Telephones.OtherTelephoneNumber.Length == 0)
                setOther(number);
        }

        private void ReadAddresses(List<ContentLine> lines)
        {
            var addresses = lines.Where(l => l.Name == "ADR").ToList();
            var work = addresses.FirstOrDefault(l => l.HasType("WORK"));
            var home = addresses.FirstOrDefault(l => l.HasType("HOME")) ?? addresses.FirstOrDefault(l => !l.HasType("WORK"));

            if (work != null)
                PhysicalAddresses.WorkAddress = ToAddress(work);
            if (home != null)
                PhysicalAddresses.HomeAddress = ToAddress(home);
        }

        private static MapiContactPhysicalAddress ToAddress(ContentLine adr)
        {
            // ADR: post office box; extended address; street; locality; region; postal code; country.
            var parts = adr.Components.Select(p => p.Trim()).ToArray();
            var address = new MapiContactPhysicalAddress
            {
                Street = string.Join("\r\n", new[] { Part(parts, 0), Part(parts, 1), Part(parts, 2) }.Where(s => s.Length > 0)),
                City = Part(parts, 3),
                StateOrProvince = Part(parts, 4),
                PostalCode = Part(parts, 5),
                Country = Part(parts, 6)
            };

            var cityLine = string.Join(" ", new[] { address.City, address.StateOrProvince, address.PostalCode }.Where(s => s.Length > 0));
            address.Address = string.Join("\r\n", new[] { address.Street, cityLine, address.Country }.Where(s => s.Length > 0));
            return address;
        }

        private static MapiContactGender ReadGender(List<ContentLine> lines)
        {
            // vCard 4: GENDER:M / GENDER:F;text. Older writers: X-GENDER:Male, or X-WAB-GENDER:1 (female) / 2 (male).
            var gender = lines.FirstOrDefault(l => l.Name == "GENDER");
            string value = gender != null ? gender.Components[0] : First(lines, "X-GENDER");
            value = value.Trim().ToUpperInvariant();
            if (value == "M" || value == "MALE")
                return MapiContactGender.Male;
            if (value == "F" || value == "FEMALE")
                return MapiContactGender.Female;

            string wab = First(lines, "X-WAB-GENDER").Trim();
            if (wab == "1")
                return MapiContactGender.Female;
            if (wab == "2")
                return MapiContactGender.Male;
            return MapiContactGender.Unspecified;
        }

        private static string First(List<ContentLine> lines, string name)
        {
            var line = lines.FirstOrDefault(l => l.Name == name);
            return line == null ? string.Empty : line.Text.Trim();
        }

        private static string Part(string[] parts, int index)
        {
            return index < parts.Length ? parts[index] : string.Empty;
        }

        private static string StripMailto(string value)
        {
            value = value.Trim();
            return value.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? value.Substring(7) : value;
        }

        private static string StripTel(string value)
        {
            value = value.Trim();
            return value.StartsWith("tel:", StringComparison.OrdinalIgnoreCase) ? value.Substring(4) : value;
        }
    }
}
