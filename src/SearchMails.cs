using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Email.PersonalInfo;

namespace WLMConverter
{
    /// <summary>
    /// Lets the user tick the mailboxes to map when the server lists many of them. OK sets
    /// iButtonPressed to 2 and fills the names and addresses of the ticked ones, in list order.
    /// </summary>
    public class SearchMails : Form
    {
        public string strMessageBoxCaption = string.Empty;
        public int iProviderType;
        public int iButtonPressed;
        public List<string> selectedNames = new List<string>();
        public List<string> selectedAddresses = new List<string>();

        private readonly ListView mailboxList = new ListView();

        public SearchMails(Contact[] contacts, int providerType)
        {
            iProviderType = providerType;
            Text = "Mailboxes";
            ClientSize = new System.Drawing.Size(520, 420);
            mailboxList.CheckBoxes = true;
            mailboxList.View = View.Details;
            mailboxList.Location = new System.Drawing.Point(8, 8);
            mailboxList.Size = new System.Drawing.Size(504, 360);
            mailboxList.Columns.Add("Name", 220);
            mailboxList.Columns.Add("Address", 260);
            foreach (Contact contact in contacts)
            {
                string address = contact.EmailAddresses.Count > 0 ? contact.EmailAddresses[0].Address : string.Empty;
                mailboxList.Items.Add(new ListViewItem(new[] { contact.DisplayName, address }));
            }

            Button okButton = new Button { Text = "OK", Location = new System.Drawing.Point(352, 380), Size = new System.Drawing.Size(75, 26) };
            okButton.Click += OnOkClick;
            Button closeButton = new Button { Text = "Cancel", Location = new System.Drawing.Point(437, 380), Size = new System.Drawing.Size(75, 26), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { mailboxList, okButton, closeButton });
            CancelButton = closeButton;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            Text = strMessageBoxCaption;
            base.OnLoad(e);
        }

        private void OnOkClick(object sender, System.EventArgs e)
        {
            foreach (ListViewItem item in mailboxList.CheckedItems)
            {
                selectedNames.Add(item.SubItems[0].Text);
                selectedAddresses.Add(item.SubItems[1].Text);
            }
            iButtonPressed = 2;
            DialogResult = DialogResult.OK;
        }
    }
}
