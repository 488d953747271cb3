using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Media;

namespace SMSBackup.Controls
{
	public partial class Dialog : UserControl
	{
		public event EventHandler Closed;
		public event EventHandler Opened;
		
		protected virtual void OnClosed()
		{
			if (Closed != null)
				Closed.Invoke(this, EventArgs.Empty);
		}
		
		protected virtual void OnOpened()
		{
			if (Opened != null)
				Opened.Invoke(this, EventArgs.Empty);
		}
		
		private bool cancelable = true;

		private DialogScope scope = DialogScope.Page;

		private readonly object TheLock = new object();

		public Dialog()
		{
			InitializeComponent();
			
			// The buttons are created in code and are added to panelButtons only by
			// UpdateVisibility.
			buttonPositive = new Button();
			buttonNeutral = new Button();
			buttonNegative = new Button();
			// Stays collapsed until DialogService shows it.
			Visibility = Visibility.Collapsed;

			_closed = Close.Storyboard;
			// Closing depends on this handler; without it the dialog would never reach Closed in
			// animated scopes.
			_closed.Completed += _closed_Completed;
			_opened = Open.Storyboard;
			_opened.Completed += _opened_Completed;

		}

		/// <summary>
		/// Access positive button
		/// </summary>
		public Button ButtonPositive
		{
			get
			{
				return buttonPositive;
			}
		}

		/// <summary>
		/// Access neutral button
		/// </summary>
		public Button ButtonNeutral
		{
			get
			{
				return buttonNeutral;
			}
		}

		/// <summary>
		/// Access negative button
		/// </summary>
		public Button ButtonNegative
		{
			get
			{
				return buttonNegative;
			}
		}

		/// <summary>
		/// Gets or sets Title of the dialog
		/// </summary>
		public string Title
		{
			get
			{
				return tbDialogTitle.Text;
			}

			set
			{
				tbDialogTitle.Text = value;
			}
		}

		/// <summary>
		/// Set a customized UI to this dialog instead of default Message-Buttonset UI
		/// </summary>
		public System.Windows.UIElement CustomContent
		{
			get
			{
				return borderCustomContent.Child;
			}
			set
			{
				borderCustomContent.Child = value;
			}
		}

		/// <summary>
		/// Gets button view by type
		/// </summary>
		/// <param name="whichButton">Button type</param>
		/// <returns>Button</returns>
		public Button GetButton(int whichButton)
		{
			Button button = null;
			// An unknown button type returns null, and SetButton then does nothing.
			switch (whichButton)
			{
				case BUTTON_POSITIVE:
					button = ButtonPositive; break;
				case BUTTON_NEUTRAL:
					button = ButtonNeutral; break;
				case BUTTON_NEGATIVE:
					button = ButtonNegative; break;
			}
			return button;
		}

		/// <summary>
		/// Sets text and click handler of a button by type
		/// </summary>
		/// <param name="whichButton">Button type</param>
		/// <param name="text">Text to set</param>
		/// <param name="handler">Handler to set</param>
		public void SetButton(int whichButton, string text, RoutedEventHandler handler)
		{

			var button = GetButton(whichButton);

			if (button != null)
			{
				button.Content = text;
				
				
				switch (whichButton)
				{
					case BUTTON_POSITIVE:
						// Only one handler from SetButton is attached to each button at a time;
						// the previous one is removed first. Passing a null handler removes the
						// old one and attaches nothing. Handlers added directly to Click are not
						// tracked here.
						if (buttonPositive_lastHandler != null)
							ButtonPositive.Click -= buttonPositive_lastHandler;

						if (handler != null)
						{
							ButtonPositive.Click += handler;
							buttonPositive_lastHandler = handler;
						}
						break;

					case BUTTON_NEUTRAL:
						if (buttonNeutral_lastHandler != null)
							ButtonNeutral.Click -= buttonNeutral_lastHandler;

						if (handler != null)
						{
							ButtonNeutral.Click += handler;
							buttonNeutral_lastHandler = handler;
						}
						break;

					case BUTTON_NEGATIVE:
						if (buttonNegative_lastHandler != null)
							ButtonNegative.Click -= buttonNegative_lastHandler;

						if (handler != null)
						{
							ButtonNegative.Click += handler;
							buttonNegative_lastHandler = handler;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Sets positive button text and handler
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="handler">Handler</param>
		public void SetPositiveButton(string text, RoutedEventHandler handler)
		{
			SetButton(BUTTON_POSITIVE, text, handler);
		}

		/// <summary>
		/// Sets negative button text and handler
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="handler">Handler</param>
		public void SetNegativeButton(string text, RoutedEventHandler handler)
		{
			SetButton(BUTTON_NEGATIVE, text, handler);
		}

		/// <summary>
		/// Set neutral button text and handler
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="handler">Handler</param>
		public void SetNeutralButton(string text, RoutedEventHandler handler)
		{
			SetButton(BUTTON_NEUTRAL, text, handler);
		}

		/// <summary>
		/// Icon image uri, no icon is set for default
		/// </summary>
		public Uri IconUri {
			get {
				return iconUri;
			}
			set {
				iconUri = value;
				imageIcon.Source = new BitmapImage(iconUri);
			}
		}

		public string Message
		{
			get
			{
				return tbDialogMessage.Text;
			}
			set
			{
				tbDialogMessage.Text = value;
			}
		}

		public bool Cancelable
		{
			get
			{
				return cancelable;
			}
			set
			{
				cancelable = value;
			}
		}

		public void UpdateVisibility()
		{
			// Parts with empty content are collapsed, so the same dialog can show either a
			// message, custom content, or both.
			tbDialogMessage.Visibility = string.IsNullOrEmpty(tbDialogMessage.Text) ? Visibility.Collapsed : Visibility.Visible;
			borderCustomContent.Visibility = CustomContent == null ? Visibility.Collapsed : Visibility.Visible;
			var contentPositive = buttonPositive.Content as string;
			var contentNegative = buttonNegative.Content as string;
			var contentNeutral = buttonNeutral.Content as string;
			// Buttons are rebuilt in the order positive, negative, neutral. A button is left out
			// when its content is null, empty or not a string.
			panelButtons.Children.Clear();
			if (!string.IsNullOrEmpty(contentPositive))
				panelButtons.Children.Add(buttonPositive);
			if (!string.IsNullOrEmpty(contentNegative))
				panelButtons.Children.Add(buttonNegative);
			if (!string.IsNullOrEmpty(contentNeutral))
				panelButtons.Children.Add(buttonNeutral);
		}
		
		/// <summary>
		/// The dialog is removed only after the Close animation has finished, so it stays visible
		/// while it shrinks.
		/// </summary>
		void _closed_Completed(object sender, EventArgs e)
		{
			DialogService.HideDialog();
			status = DialogStatus.Closed;
			UnlockOrientation();
			OnClosed();
		}

		void _opened_Completed(object sender, EventArgs e)
		{
			status = DialogStatus.Opened;
			UnlockOrientation();
			OnOpened();
		}

		/// <summary>
		/// Shows this dialog on the screen
		/// </summary>
		public virtual void Show()
		{
			lock (TheLock)
			{
				// Detach first so that repeated Show calls never stack more than one SizeChanged
				// handler.
				SizeChanged -= Dialog_SizeChanged;

				// Show only acts from Closed or None (None is the default before the first Show).
				// Calls made while Opening, Opened or Closing are ignored.
				if (status == DialogStatus.Closed || status == DialogStatus.None)
				{
					UpdateVisibility();

					// Page scope skips the animation, so status passes through Opening to Opened
					// at once and Opened fires before Show returns.
					if (Scope == DialogScope.Page)
					{
						status = DialogStatus.Opening;
						DialogService.ShowDialog(this);
						status = DialogStatus.Opened;
						OnOpened();
					}
					else
					{
						// For other scopes the Open animation waits for SizeChanged, because its
						// center point depends on the laid-out size.
						SizeChanged += Dialog_SizeChanged;

						status = DialogStatus.Opening;
						LockOrientation();
						DialogService.ShowDialog(this);
					}
				}
			}
		}

		/// <summary>
		/// Hides current dialog if it is opened or is opening
		/// </summary>
		public void Hide()
		{
			lock (TheLock)
			{
				// Hide only acts while Opened or Opening. A dialog that is still Opening can be
				// closed before its animation starts.
				if (status ==  DialogStatus.Opened || status == DialogStatus.Opening)
				{
					if (Scope == DialogScope.Page)
					{
						status = DialogStatus.Closing;
						DialogService.HideDialog();
						status = DialogStatus.Closed;
						OnClosed();
					}
					else
					{
						// Status stays Closing until the Close storyboard completes;
						// _closed_Completed then hides the dialog, sets Closed and raises Closed.
						status = DialogStatus.Closing;
						LockOrientation();
						VisualStateManager.GoToState(this, "Close", false);
					}
				}
			}
		}

		/// <summary>
		/// Keeps the scale centered on the dialog. For example, a 400x200 size gives a center of
		/// 200,100. The transform replaces the control's RenderTransform on every size change.
		/// </summary>
		void Dialog_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Fix center point

			ScaleTransform transform = new ScaleTransform();
			transform.CenterX = e.NewSize.Width / 2d;
			transform.CenterY = e.NewSize.Height / 2d;
			RenderTransform = transform;


			// Open dialog only if it is opening

			if (status == DialogStatus.Opening)
				VisualStateManager.GoToState(this, "Open", false);
		}

		/// <summary>
		/// Gets or sets current dialog scope
		/// </summary>
		public DialogScope Scope
		{
			get
			{
				return scope;
			}
			set
			{
				scope = value;
			}
		}

		/// <summary>
		/// Gets current status of this dialog
		/// </summary>
		public DialogStatus Status
		{
			get
			{
				return status;
			}
		}

		private static void LockOrientation()
		{
		}

		private static void UnlockOrientation()
		{
		}

		
		private const int BUTTON_POSITIVE = 0;
		private const int BUTTON_NEUTRAL = 1;
		private const int BUTTON_NEGATIVE = 2;

		private Storyboard _closed;
		private Storyboard _opened;
		protected Button buttonPositive;
		protected Button buttonNeutral;
		protected Button buttonNegative;
		private RoutedEventHandler buttonPositive_lastHandler;
		private RoutedEventHandler buttonNeutral_lastHandler;
		private RoutedEventHandler buttonNegative_lastHandler;
		private Uri iconUri;
		private DialogStatus status;
	}
}
