/*
 * Handles the Exchange sign-in step of the main window. It checks the entered user name and
 * password, then builds either a token credential through an interactive Microsoft identity
 * sign-in or a plain network credential. It then tries a fixed list of service endpoints until an
 * EWS client connects. The client, service URL, mailbox info and credential objects go into
 * MainWindow fields for later steps. With the mailbox check box ticked, a successful mailbox
 * listing ends the handler; otherwise RunExchangeUpload starts. Every failure path shows a warning
 * and calls hideLoading.
 */
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients.Imap;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Word = Aspose.Words;
using System.Net;
using Microsoft.Win32;
using Microsoft.Identity.Client;
using System.Security.Permissions;
using System.Security;
using System.Drawing.Imaging;
using Codec;


namespace WLMConverter
{
    public partial class MainWindow : Form
    {

        private partial class FileRecord
        {
        }

        /// <summary>
        /// Shows message boxes that appear above other windows, even when the main window is not in
        /// front, by giving each box a hidden topmost owner form.
        /// </summary>
        public static class TopMostMessageBox
        {
            public static DialogResult Show(string message)
            {
                return TopMostMessageBox.Show(message, string.Empty, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string message, string title)
            {
                return TopMostMessageBox.Show(message, title, MessageBoxButtons.OK);
            }

            /// <summary>
            /// The two shorter overloads end here with an empty title or OK buttons. This overload
            /// returns the button the user pressed.
            /// </summary>
            public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
            {
                Form topmostForm = new Form();
                // Make sure it is completely off-screen.
                topmostForm.Size = new Size(1, 1);
                // Manual start position is needed, or Windows would ignore the Location set below
                // and place the owner form on screen.
                topmostForm.StartPosition = FormStartPosition.Manual;
                System.Drawing.Rectangle rect = SystemInformation.VirtualScreen;
                topmostForm.Location = new Point(rect.Bottom + 10, rect.Right + 10);
                topmostForm.Show();
                // Make sure this form is still active.
                topmostForm.Focus();
                topmostForm.BringToFront();
                // The owner form is made topmost only after it has been shown and focused. A
                // message box owned by a topmost form also opens on top.
                topmostForm.TopMost = true;
                DialogResult result_ = MessageBox.Show(topmostForm, message, title, buttons);
                // The owner form exists only for this one dialog, so it is disposed as soon as the
                // box closes.
                topmostForm.Dispose(); // clean up
                return result_;
            }
        }


        /// <summary>
        /// The event handler is async void, so exceptions thrown after the await cannot reach the
        /// caller. The outer try is what reports them.
        /// </summary>
        private async void ExchangeOption(object sender, EventArgs e)
        {
            try
            {
                // Provider type 31 signs in by token, so only a user name is required. Other types
                // need both fields. Whitespace-only input counts as empty.
                if (ProviderType == 31 && UserNameBox.Text.Trim() == "")
                {
                    string strText = StringDecoder.DecodeString(37227);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    DialogResult result = MessageBox.Show(strText, MessageCaption, buttons, MessageBoxIcon.Exclamation);
                    hideLoading();
                    return;
                }

                if (ProviderType != 31 && (UserNameBox.Text.Trim() == "" || PasswordBox.Text.Trim() == ""))
                {
                    string strText = StringDecoder.DecodeString(37280);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    DialogResult result = MessageBox.Show(strText, MessageCaption, buttons, MessageBoxIcon.Exclamation);
                    hideLoading();
                    return;
                }

                try
                {
                    if (mailboxCheckBox.Checked)
                    {
                        ApplySearchState(0);
                    }
                    else
                    {
                        ShowProgressStatus(-1);
                    }

                    NetworkCredential credential = null;

                    // Unless the process is left on the system default, the protocol is forced to
                    // TLS 1.2 before any connection is made.
                    if (ServicePointManager.SecurityProtocol != SecurityProtocolType.SystemDefault)
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    }

                    if (ProviderType == 31)
                    {
                        // licenseNote is passed to the builder as the client id. The built
                        // application is kept in clientApplication after sign-in so later code can
                        // reuse it.
                        IPublicClientApplication pCA = PublicClientApplicationBuilder.Create(licenseNote)
                                        .WithRedirectUri(StringDecoder.DecodeString(37355))
                                        .WithAuthority(AzureCloudInstance.AzurePublic, StringDecoder.DecodeString(37394), true)
                                        .Build();
                        string[] scopes = new string[] { StringDecoder.DecodeString(30506) };
                        // Opens the interactive sign-in window. Cancelling or failing throws into
                        // the inner catch, which stops.
                        AuthenticationResult authInteractive = await pCA.AcquireTokenInteractive(scopes).ExecuteAsync();
                        String token = authInteractive.AccessToken;
                        oauthCredential = new OAuthNetworkCredential(token);
                        clientApplication = pCA;
                    }
                    else
                    {
                        // The domain is passed as an empty string, so only the user name and
                        // password identify the account.
                        credential = new NetworkCredential(UserNameBox.Text, PasswordBox.Text, "");
                    }
                    // Candidate endpoints are tried in list order.
                    var mailAddress = new List<string>();
                    mailAddress.Add(StringDecoder.DecodeString(32135));
                    mailAddress.Add(StringDecoder.DecodeString(37407));
                    mailAddress.Add(StringDecoder.DecodeString(37494));
                    mailAddress.Add(StringDecoder.DecodeString(37583));
                    mailAddress.Add(StringDecoder.DecodeString(37684));
                    mailAddress.Add(StringDecoder.DecodeString(37777));

                    // The first endpoint whose GetEWSClient call succeeds wins, and its address is
                    // kept in serviceUrl. Failed attempts are swallowed. If every attempt fails,
                    // Client keeps whatever value it had before the loop.
                    for (int i = 0; i < mailAddress.Count; i++)
                    {
                        try
                        {
                            if (ProviderType == 31) Client = EWSClient.GetEWSClient(mailAddress[i], oauthCredential);
                            else Client = EWSClient.GetEWSClient(mailAddress[i], credential);
                            serviceUrl = mailAddress[i];
                            break;
                        }
                        catch { }
                    }

                    Client.UseSlashAsFolderSeparator = true;

                    // GetMailboxInfo is called with the typed user name as the mailbox address.
                    mailboxInfo = Client.GetMailboxInfo(UserNameBox.Text);

                    if (Client == null)
                    {
                        string strText = StringDecoder.DecodeString(37862);
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        DialogResult result = MessageBox.Show(strText, MessageCaption, buttons, MessageBoxIcon.Exclamation);
                        hideLoading();
                        return;
                    }


                    // If the mailbox list loads, this returns before RunExchangeUpload, so conversion
                    // does not start here. If listing throws, the error is ignored and conversion
                    // starts directly.
                    if (mailboxCheckBox.Checked)
                    {
                        try
                        {
                            // The mailbox list is stored in contacts, and MailboxesLoaded tells
                            // later code a selection list exists. ApplySearchState(1) follows the
                            // ApplySearchState(0) call made at the start.
                            contacts = Client.GetMailboxes();
                            MailboxesLoaded = true;
                            ApplySearchState(1);
                            hideLoading();
                            return;
                        }
                        catch { }

                    }
                    else MailboxesLoaded = false;

                }
                catch
                {
                    // A failed sign-in or mailbox lookup stops here; RunExchangeUpload does not start.
                    string strText = StringDecoder.DecodeString(37862);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    DialogResult result = MessageBox.Show(strText, MessageCaption, buttons, MessageBoxIcon.Exclamation);
                    hideLoading();
                    return;
                }


                // Reached only when sign-in succeeded and either the check box was clear or the
                // mailbox listing threw.
                RunExchangeUpload();
            }
            catch (Exception)
            {
                // This warning covers failures outside the inner sign-in block, such as the input
                // checks or RunExchangeUpload. It uses a different message from the sign-in
                // failure.
                string strText = StringDecoder.DecodeString(20935);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                DialogResult result = MessageBox.Show(strText, MessageCaption, buttons, MessageBoxIcon.Exclamation);
                hideLoading();
            }


        }
    }
}
