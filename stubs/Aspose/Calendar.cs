// Stand-in for Aspose.Email.Mapi's calendar item (MapiCalendar), read from the first VEVENT of an
// iCalendar (.ics) file. The served iCalendar package needs Portable.System.DateTimeOnly on net48,
// which is not served, so the file is read with the content-line reader of Contacts.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Aspose.Email.Mapi
{
    public class MapiCalendar
    {
        private static readonly string[] DateTimeFormats = { "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmm", "yyyyMMdd'T'HH" };

        private MapiCalendar()
        {
        }

        public string Subject { get; private set; } = string.Empty;

        /// <summary>The start: a UTC time in local time, any other time as written.</summary>
        public DateTime StartDate { get; private set; }

        /// <summary>The end: DTEND, else a day after an all-day start, else the start.</summary>
        public DateTime EndDate { get; private set; }

        public bool IsAllDay { get; private set; }

        /// <summary>True if the event holds an alarm (VALARM).</summary>
        public bool ReminderSet { get; private set; }

        /// <summary>The alarm's ATTACH (a sound or file reference), else empty; inline binary ones give empty.</summary>
        public string ReminderFileParameter { get; private set; } = string.Empty;

        /// <summary>The X-BILLING property, else empty.</summary>
        public string Billing { get; private set; } = string.Empty;

        public string[] Categories { get; private set; } = new string[0];
        public string Location { get; private set; } = string.Empty;

        /// <summary>The X-MILEAGE property, else empty.</summary>
        public string Mileage { get; private set; } = string.Empty;

        /// <summary>Reads the first VEVENT of the file.</summary>
        public static MapiCalendar FromIcs(string path)
        {
            var lines = ContentLine.FirstBlock(ContentLine.Parse(File.ReadAllText(path)), "VEVENT");
            if (lines == null)
                throw new FormatException("No VEVENT found in " + path + ".");

            var calendar = new MapiCalendar
            {
                Subject = Text(lines, "SUMMARY"),
                Location = Text(lines, "LOCATION"),
                Billing = Text(lines, "X-BILLING"),
                Mileage = Text(lines, "X-MILEAGE"),
                Categories = lines.Where(l => l.Name == "CATEGORIES")
                    .SelectMany(l => l.Items)
                    .Select(c => c.Trim())
                    .Where(c => c.Length > 0)
                    .ToArray()
            };

            var start = lines.FirstOrDefault(l => l.Name == "DTSTART");
            bool startIsDate = false;
            if (start != null)
                calendar.StartDate = ParseDate(start, out startIsDate);
            calendar.IsAllDay = startIsDate;

            var end = lines.FirstOrDefault(l => l.Name == "DTEND");
            if (end != null)
                calendar.EndDate = ParseDate(end, out _);
            else if (startIsDate)
                calendar.EndDate = calendar.StartDate.AddDays(1);
            else
                calendar.EndDate = calendar.StartDate;

            var alarm = ContentLine.FirstBlock(lines, "VALARM");
            if (alarm != null)
            {
                calendar.ReminderSet = true;
                var attach = alarm.FirstOrDefault(l => l.Name == "ATTACH");
                bool binary = attach != null
                    && (string.Equals(attach.Parameter("VALUE"), "BINARY", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(attach.Parameter("ENCODING"), "BASE64", StringComparison.OrdinalIgnoreCase));
                if (attach != null && !binary)
                    calendar.ReminderFileParameter = attach.Text.Trim();
            }

            return calendar;
        }

        private static string Text(List<ContentLine> lines, string name)
        {
            var line = lines.FirstOrDefault(l => l.Name == name);
            return line == null ? string.Empty : line.Text.Trim();
        }

        /// <summary>A DATE (yyyyMMdd) as written, a UTC time (…Z) in local time, any other time as written (TZID is not read).</summary>
        private static DateTime ParseDate(ContentLine line, out bool isDate)
        {
            string value = line.Value.Trim();
            isDate = string.Equals(line.Parameter("VALUE"), "DATE", StringComparison.OrdinalIgnoreCase) || value.Length == 8;
            if (isDate)
                return DateTime.ParseExact(value.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture);

            if (value.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
            {
                var utc = DateTime.ParseExact(value.Substring(0, value.Length - 1), DateTimeFormats, CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                return utc.ToLocalTime();
            }

            return DateTime.ParseExact(value, DateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
    }
}
