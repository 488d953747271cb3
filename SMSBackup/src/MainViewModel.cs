/*
 * Keeps the SMS list shown by the app: it loads contacts and then messages in the background,
 * filters them, and pages the result for display. Init starts a chain in which loaded contacts
 * trigger the SMS import. The import's result goes into OriginMessages, whose setter reruns the
 * filter. The filter's output goes into Messages, which resets paging and fills ShowingMessages
 * with one page. A single shared Instance holds all of this state, and its change events, together
 * with the begin and end events, keep bound views up to date.
 */
using Microsoft.Phone.UserData;
using SMSBackup.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace SMSBackup
{
	public class MainViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Creates the single Instance and re-sorts its loaded messages whenever the sorting
		/// setting changes. The setter refilters only when OrderMessage returns a different list
		/// instance.
		/// </summary>
		static MainViewModel()
		{
			Instance = new MainViewModel();
			SMSSetting.Instance.PropertyChanged += (o, e) =>
				{
					if (e.PropertyName == "SortingOption")
					{
						Instance.OriginMessages = SMS.OrderMessage(Instance.OriginMessages);
					}
				};
		}

		private MainViewModel() { }

		public static MainViewModel Instance;
		/// <summary>
		/// Created on first import and reused after that, so its handlers are attached only once.
		/// </summary>
		private BackgroundWorker worker_smsreader;

		#region Fields
		/// <summary>
		/// Starts empty rather than null, so the first import sees a zero count and loads from
		/// storage.
		/// </summary>
		private List<SMS> originMessages = new List<SMS>(0);

		public List<SMS> OriginMessages
		{
			get
			{
				return originMessages;
			}
			internal set
			{
				if (value != originMessages)
				{
					originMessages = value;
					// Every new source list reruns the filter, which in turn replaces Messages and
					// the visible page.
					ApplyFilterAsync();
				}
			}
		}

		/// <summary>
		/// 0: not load
		/// 1: loaded
		/// -1: failed to load message
		/// </summary>
		private int messageStatus;
		/// <summary>
		/// 0: not load
		/// 1: loaded
		/// -1: failed to load message
		/// </summary>
		public int MessageStatus
		{
			get { return messageStatus; }
			internal set
			{
				if (messageStatus != value)
				{
					messageStatus = value;
					// The status only affects the MessageStat text, so that derived property is
					// what gets notified.
					OnPropertyChanged("MessageStat");
				}
			}
		}

		private int pageIndex;
		public int PageIndex
		{
			get { return pageIndex; }
			set
			{
				// Values outside 0 to PageCount - 1 and unchanged values are ignored without
				// raising any change.
				if (value >= 0 && value < PageCount && pageIndex != value)
				{
					pageIndex = value;
					// PageNumber is derived from this index, so its change is the one announced.
					OnPropertyChanged("PageNumber");
					ResetShowingMessages();
				}
			}
		}

		private int pageSize = 50;
		public int PageSize
		{
			get { return pageSize; }
			set
			{
				if (pageSize != value)
				{
					pageSize = value;
					OnPropertyChanged("PageSize");
					OnPropertyChanged("PageCount");
					ResetShowingMessages();
				}
			}
		}

		public int PageNumber
		{
			get { return PageIndex + 1; }
		}

		public int PageCount
		{
			get
			{
				// Rounded up. 120 messages at 50 per page give 3 pages, 100 give 2, and the count
				// is never below 1.
				return Math.Max(1, (Messages.Count + PageSize - 1) / PageSize);
			}
		}

		public string MessageStat
		{
			get
			{
				if (MessageStatus == 0)
				{
					return AppResources.Info_ImportMessage;
				}
				else if (MessageStatus == -1)
				{
					return AppResources.Error_NoSMS_Import;
				}
				else
				{
					// Status 1 formats the filtered count with a 1-based page number, for example
					// 120 messages on the third page of 3.
					return string.Format(AppResources.Info_MessageStat, messages.Count, PageIndex + 1, PageCount);
				}
			}
		}

		private List<SMS> messages;

		public List<SMS> Messages
		{
			get
			{
				return messages;
			}
			set
			{
				if (messages != value)
				{
					messages = value;
					OnPropertyChanged("Messages");
					OnPropertyChanged("PageCount");
                    // A new list always starts on the first page. If the index was already 0, that
                    // setter does nothing, so the page is reset explicitly on the next line.
                    PageIndex = 0;
					ResetShowingMessages();
				}
			}
		}

		private List<SMS> showingMessages;

		public List<SMS> ShowingMessages
		{
			get
			{
				return showingMessages;
			}
			set
			{
				if (showingMessages != value)
				{
					showingMessages = value;
					// The stat text shows the page position, so it is refreshed with each new
					// page.
					OnPropertyChanged("MessageStat");
					OnPropertyChanged("ShowingMessages");
				}
			}
		}

		private SMSFilter filter;
		/// <summary>
		/// Counts filter runs so that a finished run can tell whether a newer one was started after
		/// it.
		/// </summary>
		private int filterVersion;

		public SMSFilter Filter
		{
			get
			{
				return filter;
			}
			set
			{
				if (filter != value)
				{
					filter = value;
					ApplyFilterAsync();
					OnPropertyChanged("FilterInfo");
				}
			}
		}

		public string FilterInfo
		{
			get
			{
				if (this.filter != null)
				{
					// A null recipient is shown as All, and the keyword part is left out entirely
					// when no keyword is set.
					return string.Format("[{0}] {1}:{2}, {3}~{4}{5}", AppResources.Text_EnableFilter, AppResources.Text_Contact, (filter.Recipient ?? Recipient.All).DisplayName, filter.BeginTime.ToShortDateString(), filter.EndTime.ToShortDateString(), string.IsNullOrEmpty(filter.KeyWords) ? string.Empty : ", " + AppResources.Text_KeyWord + ":\"" + filter.KeyWords + "\"");
				}
				else
				{
					return string.Empty;
				}
			}
		}


		#endregion
		#region Event Hooking
		/// <summary>
		/// Copies one page of msgList into a new list. Start and end are clamped to the list size:
		/// 120 messages with start 100 and count 50 give items 100 to 119, and a start past the end
		/// gives an empty page.
		/// </summary>
		internal void ResetShowingMessages(ref List<SMS> msgList, int start, int count)
		{
			if (messages != null)
			{
				var end = start + count;
				List<SMS> showing = new List<SMS>(count);
				start = Math.Min(msgList.Count, start);
				end = Math.Min(end, msgList.Count);
				for (int i = start; i < end; i++)
				{
					showing.Add(msgList[i]);
				}
				this.ShowingMessages = showing;
			}
		}
		internal void ResetShowingMessages()
		{
			// The page offset is PageSize times PageIndex, so page index 2 at 50 per page starts
			// at item 100.
			ResetShowingMessages(ref messages, PageSize * PageIndex, PageSize);
		}
		#endregion

		#region Property Change Handling

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{
			// Copying the handler first means a handler removed between the check and the call
			// cannot cause a null call.
			var temp = PropertyChanged;
			if (temp != null)
			{
				temp(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		internal void ApplyFilterAsync()
		{
			OnBeginApplyFilter();
			// Each call gets a higher number. Only the run whose number still matches when it
			// completes applies its result.
			var version = ++filterVersion;
			var worker = new BackgroundWorker();
			worker.DoWork += (o, e) =>
				{
					// With no filter, the unfiltered source list itself becomes the result.
					if (filter == null)
					{
						e.Result = this.originMessages;
                        return;
					}
                    //進入篩選條件模式
					IEnumerable<SMS> query = this.originMessages;
					//收件人
					if (null !=  filter.Recipient && Recipient.All != filter.Recipient)
					{
						if (null != filter.Recipient.Contact)
						{
							// Recipients linked to a contact match on that contact, so any of the
							// contact's numbers qualifies. Unlinked recipients must equal the
							// filter's recipient.
							query = query.Where(m => m.Recipients.Any(r => r.Contact == filter.Recipient.Contact));
						}
						else
						{
							query = query.Where(m => m.Recipients.Any(r => r == filter.Recipient));
						}
					}
					//起
					if (filter.BeginTime > DateTime.MinValue)
					{
						query = query.Where(m => m.Time >= filter.BeginTime);
					}
					//迄
					if (filter.EndTime > DateTime.MinValue)
					{
						// The end is compared against midnight after the end date, so the whole
						// end day is included whatever time EndTime holds.
						query = query.Where(m => m.Time < filter.EndTime.Date.AddDays(1));
					}
					//內容
                    query = query.Where(m => m.Content.Contains(filter.KeyWords ?? string.Empty));
					
					// The query is lazy, so ToList makes all filtering happen here on the worker
					// thread.
					e.Result = query.ToList();
				};
			worker.RunWorkerCompleted += (o, e) =>
				{
					// Runs on the thread that started the worker, so setting Messages and raising
					// change events here happens there too. Only the newest call's outcome is used.
					if (version != filterVersion)
					{
						return;
					}
					if (e.Error != null)
					{
						MessageBox.Show(e.Error.Message);
						// A failed filter keeps the list already shown, and only an empty view is
						// marked as failed.
						if (this.Messages == null || this.Messages.Count == 0)
						{
							this.MessageStatus = -1;
						}
					}
					else
					{
						this.Messages = e.Result as List<SMS>;
						this.MessageStatus = 1;
					}
					OnEndApplyFilter();
				};
			worker.RunWorkerAsync();
		}

		#region Apply Filter

		public event EventHandler BeginApplyFilter;
		public event EventHandler EndApplyFilter;
		#endregion

		#region Get Contacts

		public event EventHandler BeginGetContacts;
		public event EventHandler EndGetContacts;
		#endregion

		#region Get Messages

		public event EventHandler BeginGetMessages;
		public event EventHandler EndGetMessages;
		#endregion

		private void OnBeginApplyFilter()
		{
			var temp = this.BeginApplyFilter;
			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}

		private void OnEndApplyFilter()
		{
			var temp = this.EndApplyFilter;
			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}

		private void OnBeginGetContacts()
		{
			var temp = this.BeginGetContacts;
			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}

		private void OnEndGetContacts()
		{
			var temp = this.EndGetContacts;
			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}

		private void OnBeginGetMessages()
		{
			var temp = this.BeginGetMessages;
			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}

		private void OnEndGetMessages()
		{
			var temp = this.EndGetMessages;
			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Entry point for loading. The order is contacts first, then messages.
		/// </summary>
		internal void Init()
		{
			BeginImportContacts();
		}

		/// <summary>
		/// Import contacts first then import messages
		/// </summary>
		private void BeginImportContacts()
		{
			OnBeginGetContacts();
			MessageStatus = 0;	//importing
			Contacts contacts = new Contacts();
			contacts.SearchCompleted += new EventHandler<ContactsSearchEventArgs>(FinishImportContacts);
			// A "*" search with FilterKind.None asks for all contacts, and its completion
			// continues with FinishImportContacts.
			contacts.SearchAsync("*", FilterKind.None, null);
		}

		private void FinishImportContacts(object sender, ContactsSearchEventArgs e)
		{
			// Stored globally so that the message import can later link recipients to these
			// contacts.
			AppGlobals.Contacts = e.Results.ToArray();
			OnEndGetContacts();
			//開始匯入簡訊
			BeginImportSMS(false);
		}

		internal void BeginImportSMS(bool forceUpdate)
		{
			// The begin event is raised before the busy check.
			OnBeginGetMessages();
			if (worker_smsreader == null)
			{
				worker_smsreader = new BackgroundWorker();
				worker_smsreader.DoWork += (o, e) => { e.Result = this.LoadSMS((bool)e.Argument); };
				worker_smsreader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FinishImportSMS);
			}
			if (!worker_smsreader.IsBusy)
			{
				worker_smsreader.RunWorkerAsync(forceUpdate);
			}
			else
			{
				// A call made while an import is still running is not queued. It only shows the
				// importing notice.
				MessageBox.Show(AppResources.Info_ImportMessage);
			}
		}

		private void FinishImportSMS(object sender, RunWorkerCompletedEventArgs e)
		{
			OnEndGetMessages();
			if (e.Error != null)
			{
				string details = null;
				if (e.Error.InnerException != null)
				{
					var inner = e.Error.InnerException;
					if (!string.IsNullOrEmpty(inner.StackTrace))
					{
						// Only the first 50 characters of the inner stack trace are appended,
						// followed by "...".
						details = inner.StackTrace.Length > 50 ? inner.StackTrace.Substring(0, 50) + "..." : inner.StackTrace;
					}
				}
				MessageBox.Show(AppResources.Error_Import + ", " + e.Error.Message + (details == null ? string.Empty : ("\n\n" + details)));
				// The status is marked as failed only when nothing is displayed, so an earlier
				// successful load stays visible.
				if (this.Messages == null || this.Messages.Count == 0)
				{
					this.MessageStatus = -1;
				}
			}
			else
			{
				if (e.Result != null)
				{
					// Setting this refilters, and that is how the imported messages reach Messages
					// and the visible page.
					OriginMessages = e.Result as List<SMS>;
				}
				else
				{
					MessageBox.Show(AppResources.Error_NoSMS);
					this.MessageStatus = -1;
				}
			}
		}

		private List<SMS> LoadSMS(bool retry)
		{
			Dictionary<string, Recipient> numberToRecipientIndex = new Dictionary<string, Recipient>();

			List<SMS> msgs = LoadSMSHelper(retry, ref numberToRecipientIndex);

			// A retry that found no newer backup returns the current source list. The
			// OriginMessages setter then sees the same instance and does not refilter.
			if (retry && msgs == null)
			{
				return originMessages;
			}
			if (msgs != null && msgs.Count > 0)
			{
				// The newest message time kept here is what LoadSMSHelper later compares with
				// today to decide whether to re-import.
				SMSSetting.Instance.LatestSMSTime = msgs.Max(m => m.Time);
				SMSSetting.Instance.EarliestSMSTime = msgs.Min(m => m.Time);
			}
			else
			{
				// An empty or missing result becomes an error, so FinishImportSMS reports it
				// through e.Error.
				throw new Exception(AppResources.Error_NoSMS);
			}
			try
			{
				msgs = SMS.OrderMessage(msgs);
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to order messages", ex);
			}
			try
			{
				// Recipients were collected while reading, keyed by number. Any error while
				// mapping them is ignored, so the messages still load without contact links.
				AppGlobals.Recipients = numberToRecipientIndex.Values.ToArray();
				MapRecipientToContact(AppGlobals.Recipients, AppGlobals.Contacts);
			}
			catch (Exception)
			{
			}

			return msgs;
		}

		/// <summary>
		/// Decides where messages come from. When retry is false and messages are already loaded,
		/// it reads nothing and returns null.
		/// </summary>
		private List<SMS> LoadSMSHelper(bool retry, ref Dictionary<string, Recipient> numberToRecipientIndex)
		{
			List<SMS> msgs = null;
			if (retry || Instance.OriginMessages == null || Instance.OriginMessages.Count == 0)
			{
				// With no local XML store yet, the phone backup is copied and parsed, and parsing
				// also creates the store.
				if (!IOUtils.FileExist(AppGlobals.XmlDBFile))
				{
					Utils.CopyCommsBackupXml();
					if (Utils.CheckFileOperation(AppGlobals.CommsBackupXml_Relative))
					{
						SMSSetting.Instance.LastFileWriteTime = IOUtils.GetLastWriteTime(AppGlobals.CommsBackupXml_Relative);
						ExtractMessagesFromCommsBackupXml(ref numberToRecipientIndex, out msgs);
					}
					else
					{
						throw new Exception(AppResources.Error_CopyMessage);
					}
				}
				else
				{
					// A retry always re-copies the backup. Otherwise the backup is used only when
					// the newest stored message is from before today and the import rule below
					// allows it.
					bool importBackup = retry;
					if (!retry)
					{
						if (SMSSetting.Instance.LatestSMSTime < DateTime.Now.Date)
						{
							var preDate = SMSSetting.Instance.LastImportTime;
                            // 匯入簡訊超過12小時或最後匯入的日期不是今天才進行匯入簡訊的動作
							importBackup = preDate.Date < DateTime.Now.Date || preDate < DateTime.Now.AddHours(-12);
						}
					}
					if (importBackup)
					{
						Utils.CopyCommsBackupXml();
						if (Utils.CheckFileOperation(AppGlobals.CommsBackupXml_Relative))
						{
                            DateTime t = IOUtils.GetLastWriteTime(AppGlobals.CommsBackupXml_Relative);
							// The backup is parsed only when its file is newer than the one last
							// imported. Otherwise a normal load falls back to the store, and a
							// retry returns null.
							if (t > SMSSetting.Instance.LastFileWriteTime)
							{
								SMSSetting.Instance.LastFileWriteTime = t;
								ExtractMessagesFromCommsBackupXml(ref numberToRecipientIndex, out msgs);
							}
							else if (!retry)
							{
								ExtractMessagesFromXmlDB(ref numberToRecipientIndex, out msgs);
							}
						}
						else
						{
							throw new Exception(AppResources.Error_CopyMessage);
						}
					}
					else
					{
						ExtractMessagesFromXmlDB(ref numberToRecipientIndex, out msgs);
					}
				}
			}
			return msgs;
		}

		private static void ExtractMessagesFromCommsBackupXml(ref Dictionary<string, Recipient> numberToRecipientIndex, out List<SMS> msgs)
		{
			try
			{
				msgs = SMSReader.ExtractSMSFromBackupFile(AppGlobals.CommsBackupXml_Relative, null, ref numberToRecipientIndex);
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to Extract SMS", ex);
			}
			try
			{
				// The parsed list is saved to the XML store so that later loads can read it
				// directly.
				SMSWriter.WriteSMSListToXmlDB(msgs, AppGlobals.XmlDBFile);
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to Write SMS", ex);
			}
			// The import time is recorded only after both parsing and writing have succeeded.
			SMSSetting.Instance.LastImportTime = DateTime.Now;
		}

		private static void ExtractMessagesFromXmlDB(ref Dictionary<string, Recipient> numberToRecipientIndex, out List<SMS> msgs)
		{
			msgs = SMSReader.ReadSMSList(AppGlobals.XmlDBFile, ref numberToRecipientIndex);
		}

		/// <summary>
		/// Links each recipient to a contact when the recipient's number contains one of the
		/// contact's numbers. When several match, the longest contact number wins: a recipient
		/// containing both a 7-digit and a 10-digit contact number keeps the 10-digit one. On equal
		/// lengths the first match is kept.
		/// </summary>
		private static void MapRecipientToContact(IEnumerable<Recipient> recipients, IEnumerable<Contact> contacts)
		{
            // Records which recipients already have a match, so later matches are only compared by
            // length rather than assigned outright.
            Dictionary<Recipient, Contact> mapped = new Dictionary<Recipient, Contact>();
            string contactNum;
            string recipientAdr;
			foreach (var r in recipients)
			{
                recipientAdr = r.PhoneNumber;
				foreach (var c in contacts)
				{
					foreach (var p in c.PhoneNumbers)
					{
                        contactNum = p.PhoneNumber;
                        if (recipientAdr.Contains(contactNum))
                        {
                            if (!mapped.ContainsKey(r))
                            {
                                r.Contact = c;
                                r.ContactPhoneNumber = p;
                                mapped.Add(r, c);
                            }
                            else if (r.ContactPhoneNumber.PhoneNumber.Length < contactNum.Length)
                            {
                                r.ContactPhoneNumber = p;
                                if (r.Contact != c)
                                {
                                    r.Contact = c;
                                    mapped[r] = c;
                                }
                            }
                        }
					}
				}
			}
		}
	}
}
