/*
 * Decides whether a message passes the filters chosen on the form, and builds a fresh Exchange Web
 * Services client. MatchesFilters counts each ticked filter (subject, sender, recipient, date
 * range) as one requirement and counts the ones that match. A message passes when no filter is
 * ticked or when every ticked filter matched. ConnectToExchange disposes the current Client and,
 * when a public client application is set, gets a new OAuth token. It then builds a client from
 * the token or from the user name and password boxes, and reads the mailbox info.
 */
using System;
using Microsoft.Win32;
using System.Linq;
using Aspose.Email.Mapi;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using System.Net;
using Aspose.Email.Clients.Exchange.WebService;
using System.Windows.Forms;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Filled by ConnectToExchange from the mailbox named in UserNameBox, after each new client
        /// is built.
        /// </summary>
        ExchangeMailboxInfo mailboxInfo;
        TextBox UserNameBox;
        TextBox PasswordBox;
        CheckBox nameCheck;
        TextBox nameFilter;
        CheckBox dateCheck;
        TextBox toFilter;
        DateTimePicker toDatePicker;
        TextBox subjectFilter;
        DateTimePicker fromDatePicker;
        CheckBox subjectCheck;
        CheckBox toCheck;
        /// <summary>
        /// When not null, this is used instead of the user name and password. ConnectToExchange
        /// replaces it with a fresh token whenever clientApplication is set.
        /// </summary>
        NetworkCredential oauthCredential;
        Microsoft.Identity.Client.IPublicClientApplication clientApplication;
        /// <summary>
        /// Endpoint passed to EWSClient.GetEWSClient for both the token and the password sign-in.
        /// </summary>
        string serviceUrl;
        public IEWSClient Client { get; set; }

        private bool MatchesFilters(MapiMessage msg, string sender, DateTime date)
        {            
            string sub = msg.Subject;
            string r = string.Empty;
            try
            {
                r = sender;
            }
            catch { };
            string snd = string.Empty;
            try
            {
                snd = msg.DisplayTo;
            }
            catch { };
            DateTime dt = date;  
            // The default DateTime value counts as "no date given", and the message's delivery
            // day is used instead.
            if (dt == DateTime.MinValue)
                dt = msg.DeliveryTime.Date;
             
            int result;
            // Example: with subject and date ticked, a subject match and a date outside the range
            // give 2 requirements and 1 met, so the method returns false.
            int requirements = 0;
            int requirementsMet = 0;      
             
            // Each filter has its own try. If a step throws after requirements++, that filter
            // stays unmet and the message is rejected.
            try
            {
                if (subjectCheck.Checked == true)
                {
                    requirements++;

                    // These characters become '_' in the subject before matching, and in the
                    // filter text below, so "Re:" matches "Re: hi" as "Re_" in "Re_ hi".
                    if (sub.Length > 0)
                    {
                        sub.Trim();
                        sub = sub.Replace(':', '_');
                        sub = sub.Replace('*', '_');
                        sub = sub.Replace('?', '_');
                        sub = sub.Replace('>', '_');
                        sub = sub.Replace('<', '_');
                        sub = sub.Replace('|', '_');
                        sub = sub.Replace('\"', '_');
                        sub = sub.Replace('\\', '_');
                        sub = sub.Replace('/', '_');
                        sub = sub.Replace('\t', '_');
                        sub = sub.Replace('\n', '_');
                    }
                    string subjectText = subjectFilter.Text.ToString();   
                    foreach (char replaced in ":*?><|\"\\/\t\n")
                    {
                        subjectText = subjectText.Replace(replaced, '_');
                    }

                    // An empty subject or an empty filter text leaves this requirement unmet, so a
                    // ticked subject filter with blank text rejects every message.
                    if (sub.Length > 0 && subjectText.Length > 0)
                    {
                        // This is a case-insensitive substring test: "hello" matches "Re_ Hello
                        // there".
                        result = (sub.ToLower()).IndexOf(subjectText.ToLower(), 0);
                        if (result != -1)
                        {
                            requirementsMet++;
                        }
                    }
                }
            }
            catch { }

            try
            {
                if (nameCheck.Checked == true)
                {
                    requirements++;

                    // The sender filter tests the sender argument, not a field of the message.
                    if (r.Length > 0)
                    {
                        r.Trim();
                        r = r.Replace(':', '_');
                        r = r.Replace('*', '_');
                        r = r.Replace('?', '_');
                        r = r.Replace('>', '_');
                        r = r.Replace('<', '_');
                        r = r.Replace('|', '_');
                        r = r.Replace('\"', '_');
                        r = r.Replace('\\', '_');
                        r = r.Replace('/', '_');
                        r = r.Replace('\t', '_');
                        r = r.Replace('\n', '_');
                    }
                    // Unlike the subject text, this filter text is not run through the
                    // replacements. A filter "<bob" is searched for in "_bob@x_" and finds
                    // nothing.
                    string senderText = nameFilter.Text.ToString();

                    if (r.Length > 0 && senderText.Length > 0)
                    {
                        result = r.ToLower().IndexOf(senderText.ToLower(), 0);
                        if (result != -1)
                        {
                            requirementsMet++;
                        }
                    }
                }
            }
            catch { }

            try
            {
                if (toCheck.Checked == true)
                {
                    requirements++;

                    // snd holds msg.DisplayTo. If reading it threw, snd stays empty and a ticked
                    // recipient filter cannot match.
                    if (snd.Length > 0)
                    {
                        snd.Trim();
                        snd = snd.Replace(':', '_');
                        snd = snd.Replace('*', '_');
                        snd = snd.Replace('?', '_');
                        snd = snd.Replace('>', '_');
                        snd = snd.Replace('<', '_');
                        snd = snd.Replace('|', '_');
                        snd = snd.Replace('\"', '_');
                        snd = snd.Replace('\\', '_');
                        snd = snd.Replace('/', '_');
                        snd = snd.Replace('\t', '_');
                        snd = snd.Replace('\n', '_');
                    }
                    // As with the sender filter, this text keeps its original characters while snd
                    // has them turned into '_'.
                    string toText = toFilter.Text.ToString();   

                    if (snd.Length > 0 && toText.Length > 0)
                    {
                        result = (snd.ToLower()).IndexOf(toText.ToLower(), 0);
                        if (result != -1)
                        {
                            requirementsMet++;
                        }
                    }
                }
            }
            catch { };

            try 
            { 
                if (dateCheck.Checked == true)
                {
                    requirements++;
                    DateTime selectedStartDate = fromDatePicker.Value;
                    DateTime selectedEndDate = toDatePicker.Value;

                    // Only the day is kept from the pickers and the message date. A start of 1 May
                    // 15:00 and a message at 1 May 09:00 both become 1 May, compare as 0 and count
                    // as inside the range.
                    DateTime startDate = new DateTime(selectedStartDate.Year, selectedStartDate.Month, selectedStartDate.Day);
                    DateTime currentDate = new DateTime(dt.Year, dt.Month, dt.Day);

                    result = DateTime.Compare(currentDate, startDate);

                    // When the start day is later than the end day, no date can satisfy both
                    // comparisons.
                    if (result >= 0)
                    {
                        DateTime endDate = new DateTime(selectedEndDate.Year, selectedEndDate.Month, selectedEndDate.Day);
                        result = DateTime.Compare(currentDate, endDate);
                        // The start and end days are both included. With 1 to 3 May, a message
                        // on 3 May is counted.
                        if (result <= 0)
                        {
                            requirementsMet++;
                        }
                    }
                }            
            }
            catch { };

            // With no filter ticked, every message passes.
            if (requirements == 0)
                return true;
            
            if (requirementsMet > 0)
            {
                // Since requirements is above zero here, this equality alone decides the result.
                if (requirements == requirementsMet)
                    return true;            
            }        
            return false;
        }

        /// <summary>
        /// Builds a new client and signs in again. A failure reaches the caller, which then has no
        /// client to use.
        /// </summary>
        private void ConnectToExchange()
        {
            // On the first connect, Client may still be null. The exception from Dispose is
            // swallowed, as is any failure while disposing.
            try
            {
                Client.Dispose();
            }
            catch { };
            string[] scopes =
            {
                "https://outlook.office.com/full_access_as_app"
            };
            // A sign-in with a password has no token to renew and connects with the password.
            if (clientApplication != null)
            {
                // .Result blocks until the account list arrives. A failure surfaces wrapped in an
                // AggregateException.
                var accounts = clientApplication.GetAccountsAsync().Result;
                // This forces a new token from the first cached account on every connect.
                // With no cached account this throws, no new client is built, and the caller
                // gets the error.
                var result = clientApplication.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().Result;

                string token = result.AccessToken;
                // The fresh token replaces any earlier credential, so the check below picks the
                // token path.
                oauthCredential = new OAuthNetworkCredential(token);
            }

            // A token credential, once set, is preferred on every later connect. Otherwise the
            // current contents of the user name and password boxes are used.
            if (oauthCredential != null)
                Client = EWSClient.GetEWSClient(serviceUrl, oauthCredential);
            else
                Client = EWSClient.GetEWSClient(serviceUrl, UserNameBox.Text, PasswordBox.Text);

            // Folder paths given to this client use '/' between folder names.
            Client.UseSlashAsFolderSeparator = true;
            // If this throws, Client has already been replaced by the new client while mailboxInfo
            // keeps its earlier value.
            mailboxInfo = Client.GetMailboxInfo(UserNameBox.Text);
        }
    }
}
