using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
	/// <summary>
	/// Finds out whether the typed account can be reached and is ready for upload. It picks a host,
	/// port and login suffix from ProviderType, connects with MailBee, logs in and makes sure the
	/// folder named in FolderNameBox exists, creating it if needed. For types 35 and 36 it retries
	/// on other hosts. It returns true only when the last attempt left f_is false. Along the way it
	/// sets ServerHost, ServerPort, UserName and Password, and it may set FolderCreated. Only blank
	/// input shows a message here; connection failures return false with no message.
	/// </summary>
	private bool ValidateInput()
	{
	    MailBee.ImapMail.Imap imap = null;
	    // Failure flag shared by up to three attempts. Each retry block resets it to false before
	    // it starts, and any failed step sets it back to true, so only the last attempt decides
	    // the return value.
	    bool f_is = false;
	    string erro = "";
	    // Trim makes a whitespace-only name or password count as blank. The message is chosen by
	    // ProviderType; for any type outside 15, 16 and 34–37, erro stays empty.
	    if ((UserNameBox.Text.Trim() == string.Empty) || (PasswordBox.Text.Trim() == string.Empty))
	    {
		erro = string.Empty;
		if (ProviderType == 15)
		{
		    erro = Codec.StringDecoder.DecodeString(21008);
		} else
		{
		    if (ProviderType == 16)
		    {
			erro = Codec.StringDecoder.DecodeString(21103);
		    } else
		    {
			if (ProviderType == 34)
			{
			    erro = Codec.StringDecoder.DecodeString(21198);
			} else
			{
			    if (ProviderType == 35)
			    {
				erro = Codec.StringDecoder.DecodeString(21297);
			    } else
			    {
				if (ProviderType == 36)
				{
				    erro = Codec.StringDecoder.DecodeString(21400);
				} else
				{
				    if (ProviderType == 37)
				    {
					erro = Codec.StringDecoder.DecodeString(21515);
				    }
				}
			    }
			}
		    }
		}
		System.Windows.Forms.MessageBoxButtons btns = System.Windows.Forms.MessageBoxButtons.OK;
		DialogResult res = MessageBox.Show(erro, MessageCaption, btns, MessageBoxIcon.Exclamation);
		// The loading indicator is hidden before returning so it does not stay up behind the
		// warning.
		hideLoading();
		return false;
	    } else
	    {
		// Every attempt reads the folder name again from the box, because a failed attempt may
		// have put the prefix in front of folder.
		string folder = this.FolderNameBox.Text;
		try
		{
		    ShowProgressStatus(-1);
		    string personalizeDomain = string.Empty;
		    // Types 15 and 34 share one suffix and host, type 16 has its own, and 35 and 36 use no
		    // suffix. All of them use 993, the standard IMAP-over-TLS port. Type 37 takes the host
		    // and port from the boxes. Any other type keeps the previous ServerHost and
		    // ServerPort.
		    if ((ProviderType == 15) || (ProviderType == 34))
		    {
			personalizeDomain = Codec.StringDecoder.DecodeString(21752);
			ServerHost = Codec.StringDecoder.DecodeString(21773);
			ServerPort = 993;
		    } else
		    {
			if (ProviderType == 16)
			{
			    personalizeDomain = Codec.StringDecoder.DecodeString(21802);
			    ServerHost = Codec.StringDecoder.DecodeString(21823);
			    ServerPort = 993;
			} else
			{
			    if (ProviderType == 35)
			    {
				personalizeDomain = "";
				ServerHost = Codec.StringDecoder.DecodeString(21862);
				ServerPort = 993;
			    } else
			    {
				if (ProviderType == 36)
				{
				    personalizeDomain = "";
				    ServerHost = Codec.StringDecoder.DecodeString(21919);
				    ServerPort = 993;
				} else
				{
				    if (ProviderType == 37)
				    {
					// Type 37 needs both a server and a port. The server is checked first, so when
					// both are blank the server message is the one shown.
					if ((ServerBox.Text.Trim() == string.Empty) || (PortBox.Text.Trim() == string.Empty))
					{
					    erro = string.Empty;
					    if (ServerBox.Text.Trim() == string.Empty)
					    {
						erro = Codec.StringDecoder.DecodeString(21982);
					    } else
					    {
						erro = Codec.StringDecoder.DecodeString(22039);
					    }
					    System.Windows.Forms.MessageBoxButtons btns = System.Windows.Forms.MessageBoxButtons.OK;
					    DialogResult res = MessageBox.Show(erro, MessageCaption, btns, MessageBoxIcon.Exclamation);
					    hideLoading();
					    return false;
					} else
					{
					    personalizeDomain = "";
					    ServerHost = ServerBox.Text;
					    // The TryParse result is not checked. With a port such as "abc",
					    // ServerPort becomes 0, and 0 is passed to Connect.
					    int.TryParse(PortBox.Text, out ServerPort);
					}
				    }
				}
			    }
			}
		    }
		    // These fields are stored here because the fallback attempts and the later upload read
		    // them. The local username may gain the suffix, while UserName keeps what was typed
		    // until the attempt succeeds.
		    UserName = this.UserNameBox.Text;
		    Password = this.PasswordBox.Text;
		    string username = UserName;
		    imap = new MailBee.ImapMail.Imap();
		    if (imap.Connect(ServerHost, ServerPort))
		    {
			bool succefull = false;
			// The suffix is added only if the lowercased, trimmed name does not already contain
			// it. For example, "bob" with suffix S logs in as "bob"+S. When personalizeDomain is
			// empty, Contains("") is true, so the name is used as typed.
			if ((!UserName.ToLower().Trim().Contains(personalizeDomain)))
			{
			    succefull = imap.Login(username + personalizeDomain, Password);
			    username = username + personalizeDomain;
			} else
			{
			    succefull = imap.Login(username, Password);
			}
			if (succefull)
			{
			    bool selectedFolder = imap.SelectFolder(Codec.StringDecoder.DecodeString(23462));
			    // The listing is filtered to the wanted folder name, so a count of 0 means the
			    // folder does not exist yet.
			    MailBee.ImapMail.FolderCollection folders = imap.DownloadFolders(false, null, folder);
			    if (folders.Count == 0)
			    {
				// If the plain name cannot be created, a prefixed name is tried. On success the
				// new name is shown through SetMessageText and FolderCreated is set. If both
				// creates fail, f_is stays true and the next attempt runs.
				succefull = imap.CreateFolder(folder);
				if (!succefull)
				{
				    f_is = true;
				}
				if (f_is)
				{
				    folder = Codec.StringDecoder.DecodeString(23473) + folder;
				    succefull = imap.CreateFolder(folder);
				    if (succefull)
				    {
					f_is = false;
					SetMessageText(folder);
					FolderCreated = true;
				    }
				}
			    }
			    // UserName takes the suffixed form only after a successful attempt. On failure it
			    // keeps the typed name, and the fallback attempts log in with that name.
			    if (!f_is)
			    {
				UserName = username;
			    }
			} else
			{
			    f_is = true;
			}
			imap.Disconnect();
		    } else
		    {
			f_is = true;
		    }
		} catch (Exception)
		{
		    f_is = true;
		}
		// Second attempt. Types 35 and 36 switch to an alternate host; every other type retries
		// the same host and port. This time the login has no suffix logic and uses UserName as it
		// stands.
		if (f_is)
		{
		    if (ProviderType == 35)
		    {
			ServerHost = Codec.StringDecoder.DecodeString(23486);
			ServerPort = 993;
		    } else
		    {
			if (ProviderType == 36)
			{
			    ServerHost = Codec.StringDecoder.DecodeString(22104);
			    ServerPort = 993;
			}
		    }
		    f_is = false;
		    try
		    {
			folder = this.FolderNameBox.Text;
			imap = new MailBee.ImapMail.Imap();
			if (imap.Connect(ServerHost, ServerPort))
			{
			    bool succefull = false;
			    succefull = imap.Login(UserName, Password);
			    if (succefull)
			    {
				bool selectedFolder = imap.SelectFolder(Codec.StringDecoder.DecodeString(23462));
				MailBee.ImapMail.FolderCollection folders = imap.DownloadFolders(false, null, folder);
				if (folders.Count == 0)
				{
				    succefull = imap.CreateFolder(folder);
				    if (!succefull)
				    {
					f_is = true;
				    }
				    if (f_is)
				    {
					folder = Codec.StringDecoder.DecodeString(23473) + folder;
					succefull = imap.CreateFolder(folder);
					if (succefull)
					{
					    f_is = false;
					    SetMessageText(folder);
					    FolderCreated = true;
					}
				    }
				}
			    } else
			    {
				f_is = true;
			    }
			    imap.Disconnect();
			} else
			{
			    f_is = true;
			}
		    } catch
		    {
			f_is = true;
		    }
		}
		// Third attempt, for type 36 only, on yet another host. The inner check repeats the outer
		// condition.
		if ((f_is) && (ProviderType == 36))
		{
		    if (ProviderType == 36)
		    {
			ServerHost = Codec.StringDecoder.DecodeString(22167);
			ServerPort = 993;
		    }
		    f_is = false;
		    try
		    {
			folder = this.FolderNameBox.Text;
			imap = new MailBee.ImapMail.Imap();
			if (imap.Connect(ServerHost, ServerPort))
			{
			    bool succefull = false;
			    succefull = imap.Login(UserName, Password);
			    if (succefull)
			    {
				bool selectedFolder = imap.SelectFolder(Codec.StringDecoder.DecodeString(23462));
				MailBee.ImapMail.FolderCollection folders = imap.DownloadFolders(false, null, folder);
				if (folders.Count == 0)
				{
				    succefull = imap.CreateFolder(folder);
				    if (!succefull)
				    {
					f_is = true;
				    }
				    if (f_is)
				    {
					folder = Codec.StringDecoder.DecodeString(23473) + folder;
					succefull = imap.CreateFolder(folder);
					if (succefull)
					{
					    f_is = false;
					    SetMessageText(folder);
					    FolderCreated = true;
					}
				    }
				}
			    } else
			    {
				f_is = true;
			    }
			    imap.Disconnect();
			} else
			{
			    f_is = true;
			}
		    } catch
		    {
			f_is = true;
		    }
		}
		// At this point f_is reflects only the last attempt that ran.
		if (f_is)
		{
		    return false;
		} else
		{
		    return true;
		}
	    }
	}
	/// <summary>
	/// First checks the account through ValidateInput (MailBee). If that fails, it repeats the same
	/// host, suffix and folder steps with the Aspose client before giving up. ConnectionResult is 1
	/// when the first path succeeded and 0 when the Aspose path was used. Either way, success ends
	/// in StartImapUpload.
	/// </summary>
	public void GmailOption()
	{
	    if (ValidateInput())
	    {
		ConnectionResult = 1;
		StartImapUpload();
	    } else
	    {
		// The client is declared outside the try so the catch blocks below can dispose it before
		// they build a new one.
		Aspose.Email.Clients.Imap.ImapClient client = null;
		ConnectionResult = 0;
		try
		{
		    if ((UserNameBox.Text.Trim() == string.Empty) || (PasswordBox.Text.Trim() == string.Empty))
		    {
			string erro = string.Empty;
			if (ProviderType == 15)
			{
			    erro = Codec.StringDecoder.DecodeString(21008);
			} else
			{
			    if (ProviderType == 16)
			    {
				erro = Codec.StringDecoder.DecodeString(21103);
			    } else
			    {
				if (ProviderType == 34)
				{
				    erro = Codec.StringDecoder.DecodeString(21198);
				} else
				{
				    if (ProviderType == 35)
				    {
					erro = Codec.StringDecoder.DecodeString(21297);
				    } else
				    {
					if (ProviderType == 36)
					{
					    erro = Codec.StringDecoder.DecodeString(21400);
					} else
					{
					    if (ProviderType == 37)
					    {
						erro = Codec.StringDecoder.DecodeString(21515);
					    }
					}
				    }
				}
			    }
			}
			var btns = System.Windows.Forms.MessageBoxButtons.OK;
			DialogResult res = MessageBox.Show(erro, MessageCaption, btns, MessageBoxIcon.Exclamation);
			hideLoading();
			return;
		    }
		    string folder = this.FolderNameBox.Text;
		    try
		    {
			ShowProgressStatus(-1);
			string personalizeDomain = string.Empty;
			if ((ProviderType == 15) || (ProviderType == 34))
			{
			    personalizeDomain = Codec.StringDecoder.DecodeString(21752);
			    ServerHost = Codec.StringDecoder.DecodeString(21773);
			    ServerPort = 993;
			} else
			{
			    if (ProviderType == 16)
			    {
				personalizeDomain = Codec.StringDecoder.DecodeString(21802);
				ServerHost = Codec.StringDecoder.DecodeString(21823);
				ServerPort = 993;
			    } else
			    {
				if (ProviderType == 35)
				{
				    personalizeDomain = "";
				    ServerHost = Codec.StringDecoder.DecodeString(21862);
				    ServerPort = 993;
				} else
				{
				    if (ProviderType == 36)
				    {
					personalizeDomain = "";
					ServerHost = Codec.StringDecoder.DecodeString(21919);
					ServerPort = 993;
				    } else
				    {
					if (ProviderType == 37)
					{
					    if ((ServerBox.Text.Trim() == string.Empty) || (PortBox.Text.Trim() == string.Empty))
					    {
						string erro = string.Empty;
						var btns = System.Windows.Forms.MessageBoxButtons.OK;
						if (ServerBox.Text.Trim() == string.Empty)
						{
						    erro = Codec.StringDecoder.DecodeString(21982);
						} else
						{
						    erro = Codec.StringDecoder.DecodeString(22039);
						}
						DialogResult res = MessageBox.Show(erro, MessageCaption, btns, MessageBoxIcon.Exclamation);
						hideLoading();
						return;
					    } else
					    {
						personalizeDomain = "";
						ServerHost = ServerBox.Text;
						int.TryParse(PortBox.Text, out ServerPort);
					    }
					}
				    }
				}
			    }
			}
			UserName = UserNameBox.Text;
			Password = PasswordBox.Text;
			string username = UserName;
			// This uses the same suffix rule as ValidateInput with the branches swapped: a name
			// that already contains the suffix is passed unchanged.
			if (UserName.ToLower().Trim().Contains(personalizeDomain))
			{
			    client = new Aspose.Email.Clients.Imap.ImapClient(
				ServerHost, ServerPort, username, Password);
			} else
			{
			    client = new Aspose.Email.Clients.Imap.ImapClient(
				ServerHost, ServerPort, (username + personalizeDomain), Password);
			    username = username + personalizeDomain;
			}
			// 40000 ms, so 40 s, for the first attempt. Each fallback client uses 15000 ms.
			client.Timeout = 40000;
			// An exception from this lookup, from the existence check or from a failed second
			// create jumps to the catch below, which tries the fallback hosts.
			Aspose.Email.Clients.Imap.ImapFolderInfo inb = client.GetFolderInfo(Codec.StringDecoder.DecodeString(23543));
			bool ExistFolder = client.ExistFolder(folder);
			if (!ExistFolder)
			{
			    // CreateFolder signals failure by throwing, so the prefixed name is tried inside
			    // the catch. If that also throws, control goes to the outer catch.
			    try
			    {
				client.CreateFolder(folder);
			    } catch (Exception)
			    {
				folder = Codec.StringDecoder.DecodeString(23473) + folder;
				client.CreateFolder(folder);
				SetMessageText(folder);
				FolderCreated = true;
			    }
			}
			client.Dispose();
			// UserName takes the suffixed name only when the whole sequence finished without an
			// exception. The fallback attempts below log in with the name as typed.
			UserName = username;
		    } catch (Exception)
		    {
			// Types 35 and 36 move to the same alternate hosts as ValidateInput's second attempt.
			// Other types retry their first host.
			if (ProviderType == 35)
			{
			    ServerHost = Codec.StringDecoder.DecodeString(23486);
			    ServerPort = 993;
			} else
			{
			    if (ProviderType == 36)
			    {
				ServerHost = Codec.StringDecoder.DecodeString(22104);
				ServerPort = 993;
			    }
			}
			try
			{
			    folder = this.FolderNameBox.Text;
			    client.Dispose();
			    client = new Aspose.Email.Clients.Imap.ImapClient(
				ServerHost, ServerPort, UserName, Password);
			    client.Timeout = 15000;
			    Aspose.Email.Clients.Imap.ImapFolderInfo inb = client.GetFolderInfo(Codec.StringDecoder.DecodeString(23543));
			    bool ExistFolder = client.ExistFolder(folder);
			    if (!ExistFolder)
			    {
				try
				{
				    client.CreateFolder(folder);
				} catch (Exception)
				{
				    folder = Codec.StringDecoder.DecodeString(23473) + folder;
				    client.CreateFolder(folder);
				    SetMessageText(folder);
				    FolderCreated = true;
				}
			    }
			    client.Dispose();
			} catch
			{
			    // For every type except 36, a failed second attempt ends here: the message depends
			    // on the provider group, loading is hidden, and no upload starts. Type 36
			    // continues to a third host.
			    if (ProviderType != 36)
			    {
				var btns = System.Windows.Forms.MessageBoxButtons.OK;
				if (ProviderType == 15 || ProviderType == 34)
				{
				    DialogResult res = MessageBox.Show(Codec.StringDecoder.DecodeString(22230), MessageCaption, btns, MessageBoxIcon.Exclamation);
				} else
				{
				    if (ProviderType == 16)
				    {
					DialogResult res = MessageBox.Show(Codec.StringDecoder.DecodeString(22670), MessageCaption, btns, MessageBoxIcon.Exclamation);
				    } else
				    {
					if (ProviderType == 35 || ProviderType == 36 || ProviderType == 37)
					{
					    DialogResult res = MessageBox.Show(Codec.StringDecoder.DecodeString(23176), MessageCaption, btns, MessageBoxIcon.Exclamation);
					}
				    }
				}
				hideLoading();
				return;
			    }
			    ServerHost = Codec.StringDecoder.DecodeString(22167);
			    ServerPort = 993;
			    try
			    {
				folder = this.FolderNameBox.Text;
				client.Dispose();
				client = new Aspose.Email.Clients.Imap.ImapClient(
				    ServerHost, ServerPort, UserName, Password);
				client.Timeout = 15000;
				Aspose.Email.Clients.Imap.ImapFolderInfo inb = client.GetFolderInfo(Codec.StringDecoder.DecodeString(23543));
				bool ExistFolder = client.ExistFolder(folder);
				if (!ExistFolder)
				{
				    try
				    {
					client.CreateFolder(folder);
				    } catch (Exception)
				    {
					folder = Codec.StringDecoder.DecodeString(23473) + folder;
					client.CreateFolder(folder);
					SetMessageText(folder);
					FolderCreated = true;
				    }
				}
				client.Dispose();
			    } catch
			    {
				// Type 36 reaches here after its third host fails. The branch for 35–37 picks its
				// message.
				var btns = System.Windows.Forms.MessageBoxButtons.OK;
				if (ProviderType == 15 || ProviderType == 34)
				{
				    DialogResult res = MessageBox.Show(Codec.StringDecoder.DecodeString(22230), MessageCaption, btns, MessageBoxIcon.Exclamation);
				} else
				{
				    if (ProviderType == 16)
				    {
					DialogResult res = MessageBox.Show(Codec.StringDecoder.DecodeString(22670), MessageCaption, btns, MessageBoxIcon.Exclamation);
				    } else
				    {
					if (ProviderType == 35 || ProviderType == 36 || ProviderType == 37)
					{
					    DialogResult res = MessageBox.Show(Codec.StringDecoder.DecodeString(23176), MessageCaption, btns, MessageBoxIcon.Exclamation);
					}
				    }
				}
				hideLoading();
				return;
			    }
			}
		    }
		    // Reached only when one of the attempts above finished without returning early.
		    StartImapUpload();
		} catch (Exception)
		{
		    string erro = Codec.StringDecoder.DecodeString(20935);
		    var btns = System.Windows.Forms.MessageBoxButtons.OK;
		    DialogResult res = MessageBox.Show(erro, MessageCaption, btns, MessageBoxIcon.Exclamation);
		    hideLoading();
		}
	    }
	}
	/// <summary>
	/// Has the same body as StartImapUpload; only the delegate used to re-invoke itself differs.
	/// </summary>
	private void StartConversionAsync2()
	{
	    try
	    {
		// A call from another thread is re-run on the UI thread through Invoke, which waits for it
		// there, so the controls are touched only on the thread that owns them.
		if (!OwnerPanel.InvokeRequired)
		{
		    ConvertButton.Enabled = true;
		    // The thread is created before the inputs are disabled but started only after, so
		    // UploadToImap begins with the account fields already locked. ConvertButton stays
		    // enabled with new text, while CancelButton is disabled.
		    WorkerThread = new Thread(() => UploadToImap(this, EventArgs.Empty));
		    ConvertButton.Text = Codec.StringDecoder.DecodeString(3100);
		    CancelButton.Enabled = false;
		    UserNameBox.Enabled = false;
		    PasswordBox.Enabled = false;
		    ServerBox.Enabled = false;
		    PortBox.Enabled = false;
		    WorkerThread.Start();
		} else
		{
		    LoadedHandler handler = new LoadedHandler(StartConversionAsync2);
		    this.Invoke(handler, new object[0]);
		}
	    } catch
	    {
		// A failure while starting the thread or re-invoking only hides the loading indicator; the
		// controls are not re-enabled.
		hideLoading();
	    }
	}
	/// <summary>
	/// GmailOption calls this after a successful check. When called from another thread, Invoke
	/// runs it again on the UI thread and waits, so the controls and the new worker thread are set
	/// up there.
	/// </summary>
	private void StartImapUpload()
	{
	    try
	    {
		if (!OwnerPanel.InvokeRequired)
		{
		    ConvertButton.Enabled = true;
		    WorkerThread = new Thread(() => UploadToImap(this, EventArgs.Empty));
		    ConvertButton.Text = Codec.StringDecoder.DecodeString(3100);
		    CancelButton.Enabled = false;
		    UserNameBox.Enabled = false;
		    PasswordBox.Enabled = false;
		    ServerBox.Enabled = false;
		    PortBox.Enabled = false;
		    WorkerThread.Start();
		} else
		{
		    StartHandler handler = new StartHandler(StartImapUpload);
		    this.Invoke(handler, new object[0]);
		}
	    } catch
	    {
		hideLoading();
	    }
	}
	/// <summary>
	/// Started on the BackgroundWorker thread, it runs on the window's thread, because the options
	/// read and set its controls. It sends each provider type to its option. Types 15, 16
	/// and 34–37 go to GmailOption when the checkbox is unchecked and to IMAPOption when it is
	/// checked. Any other type does nothing. Exceptions do not reach the worker.
	/// </summary>
	private void OnDoWork(object sender, DoWorkEventArgs e)
	{
	    if (OwnerPanel.InvokeRequired)
	    {
		this.Invoke(new DoWorkEventHandler(OnDoWork), sender, e);
		return;
	    }
	    try
	    {
		// Provider types 15, 16 and 34–37 are the IMAP group handled by the two options below.
		if ((ProviderType == 15) || (ProviderType == 16) || (ProviderType == 34) || (ProviderType == 35) || (ProviderType == 36) || (ProviderType == 37))
		{
		    if ((!GmailCheckBox.Checked))
		    {
			GmailOption();
		    } else
		    {
			IMAPOption();
		    }
		} else
		{
		    // Types 30–33 go to ExchangeOption; both branches make the same call. Any other type
		    // does nothing.
		    if ((ProviderType == 30) || (ProviderType == 31))
		    {
			ExchangeOption(this, EventArgs.Empty);
		    } else
		    {
			if ((ProviderType == 32) || (ProviderType == 33))
			{
			    ExchangeOption(this, EventArgs.Empty);
			}
		    }
		}
	    } catch
	    {
		// Exceptions thrown by the chosen option are caught here on the UI thread, and the loading
		// indicator is hidden.
		hideLoading();
	    }
	}
    }
}
