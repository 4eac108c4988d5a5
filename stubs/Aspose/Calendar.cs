// Stand-in for Aspose.Email.Mapi's calendar item (MapiCalendar), read from the first VEVENT of an
// iCalendar (.ics) file. The served iCalendar package needs Portable.System.DateTimeOnly on net48,
// which is not served, so the file is read with the content-line reader of Contacts.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Aspose.Email.Mapi
{
    public class MapiCalendar
    {
        private static readonly string[] DateTimeFormats = { "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmm", "yyyyMMdd'T'HH" };

        private MapiCalendar()
        {
        }

        public string Subject { get; private set; } = string.Empty;

        /// <summary>The start in local time; a floating time, or one in a zone that is not known here, as written.</summary>
        public DateTime StartDate { get; private set; }

        /// <summary>The end: DTEND, else DTSTART plus DURATION, else a day after an all-day start, else the start.</summary>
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
            var block = ContentLine.FirstBlock(ContentLine.Parse(ContentLine.ReadText(path)), "VEVENT");
            if (block == null)
                throw new FormatException("No VEVENT found in " + path + ".");

            var lines = ContentLine.TopLevel(block);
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
            calendar.IsAllDay = startIsDate
                || string.Equals(Text(lines, "X-MICROSOFT-CDO-ALLDAYEVENT"), "TRUE", StringComparison.OrdinalIgnoreCase);

            var end = lines.FirstOrDefault(l => l.Name == "DTEND");
            var duration = lines.FirstOrDefault(l => l.Name == "DURATION");
            if (end != null)
                calendar.EndDate = ParseDate(end, out _);
            else if (duration != null && start != null)
                calendar.EndDate = calendar.StartDate + ParseDuration(duration.Text);
            else if (startIsDate)
                calendar.EndDate = calendar.StartDate.AddDays(1);
            else
                calendar.EndDate = calendar.StartDate;

            var alarm = ContentLine.FirstBlock(block, "VALARM");
            if (alarm != null)
            {
                calendar.ReminderSet = true;
                var attach = ContentLine.TopLevel(alarm).FirstOrDefault(l => l.Name == "ATTACH");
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

        /// <summary>A DATE (yyyyMMdd) as written, a UTC time (…Z) or one with a known TZID in local time.</summary>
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

            var time = DateTime.ParseExact(value, DateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
            var zone = FindZone(line.Parameter("TZID"));
            return zone == null ? time : TimeZoneInfo.ConvertTime(time, zone, TimeZoneInfo.Local);
        }

        private static TimeZoneInfo FindZone(string tzid)
        {
            if (string.IsNullOrEmpty(tzid))
                return null;

            // Some writers prefix the id with a path ("/mozilla.org/.../Europe/Berlin").
            var candidates = new List<string> { tzid.Trim() };
            var slash = Regex.Match(tzid, @"([A-Za-z_]+/[A-Za-z_\-+0-9]+)$");
            if (slash.Success)
                candidates.Add(slash.Groups[1].Value);

            foreach (var id in candidates)
            {
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(id);
                }
                catch (TimeZoneNotFoundException)
                {
                }
                catch (InvalidTimeZoneException)
                {
                }
            }
            return null;
        }

        /// <summary>An RFC 5545 duration such as PT1H30M, P1D or -P1W.</summary>
        private static TimeSpan ParseDuration(string text)
        {
            var match = Regex.Match(text.Trim(), @"^([+-]?)P(?:(\d+)W)?(?:(\d+)D)?(?:T(?:(\d+)H)?(?:(\d+)M)?(?:(\d+)S)?)?$", RegexOptions.IgnoreCase);
            if (!match.Success)
                return TimeSpan.Zero;

            int Number(int group) => match.Groups[group].Success ? int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture) : 0;
            var span = new TimeSpan(Number(2) * 7 + Number(3), Number(4), Number(5), Number(6));
            return match.Groups[1].Value == "-" ? span.Negate() : span;
        }
    }
}
