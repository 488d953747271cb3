/*
 * Shows the battery charge, the charging state and an optional voltage, and builds the page's
 * application bar. It also runs one-time setup of the isolated-storage settings and the background
 * agent. The constructor initialises settings in marker-guarded blocks, refreshes the tile,
 * subscribes to power-source changes, and may start an update check or a donation prompt.
 * OnNavigatedTo then matches the optional app-bar buttons and text to the current settings on
 * every visit. An update check downloads a version file asynchronously and parses it into the
 * shared update list; showToast then compares it on the UI thread with the manifest version. The
 * first-launch flag leads from the welcome prompt, optionally through the intro slideshow, to the
 * donation question, whose answer is stored in "donateLater" and "month".
 */
using Microsoft.Phone.Controls;
using System;
using System.IO;
using System.Net;
using Localization;
using Microsoft.Phone.Tasks;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Scheduler;
using Coding4Fun.Phone.Controls;
using System.Collections.Generic;
using Helpers;
using System.Xml.Linq;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Controls;


namespace BatteryStatus
{ 
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Static, so it keeps its value for the life of the process. The constructor sets it when
        /// the init4.5 block runs, and PhoneApplicationPage_Loaded clears it after the welcome
        /// prompt.
        /// </summary>
        public static bool firstLaunch = false;

        // for updates
        private bool newVersion = false;

        // Settings variable
        public IsolatedStorageSettings settings  = IsolatedStorageSettings.ApplicationSettings;

        // Updates information
        public List<Update> update = new List<Update>();

        public MainPage()
        {
            InitializeComponent();

            // Marks the percentage text as the element that the Telerik continuum transition
            // animates.
            SetValue(RadContinuumAnimation.ContinuumElementProperty, textBlockPercent);

            // The charge is shown followed by a percent sign; for example, a charge of 87 gives
            // "87%".
            textBlockPercent.Text = BatteryStatusHelper.getCharge().ToString() + "%";

            // Extends the Telerik interaction effect to Rectangle and StackPanel elements, on top
            // of the types it already allows.
            InteractionEffectManager.AllowedTypes.Add(typeof(Rectangle));
            InteractionEffectManager.AllowedTypes.Add(typeof(StackPanel));

            // Counterpart of the LittleWatson.ReportException calls made by App's exception and
            // navigation-failure handlers.
            LittleWatson.CheckForPreviousException();

            // Create ApplicationBar
            this.ApplicationBar = new ApplicationBar();

            this.ApplicationBar.IsVisible = true;
            this.ApplicationBar.IsMenuEnabled = false;

            // Create ApplicationBar Buttons
            ApplicationBarIconButton buttonBattery = new ApplicationBarIconButton(new Uri("/Images/batterySaver.png", UriKind.Relative));
            buttonBattery.Text = AppResources.batterySaver;
            buttonBattery.Click += new EventHandler(PowerSaverButton_Click);
            // The battery-saver button is always the first icon button. The history and phone-info
            // buttons are appended later by OnNavigatedTo, according to the settings.
            this.ApplicationBar.Buttons.Add(buttonBattery);

            this.ApplicationBar.IsMenuEnabled = true;

            // Create ApplicationBar Menu Items
            var menuSettings = new ApplicationBarMenuItem();
            menuSettings.Text = AppResources.settingsButton;
            menuSettings.Click += new EventHandler(SettingsButton_Click);
            var menuUpdate = new ApplicationBarMenuItem();
            menuUpdate.Text = AppResources.updateCheck;
            menuUpdate.Click += new EventHandler(UpdatesMenuItem_Click);
            var menuDonate = new ApplicationBarMenuItem();
            menuDonate.Text = AppResources.donate;
            menuDonate.Click += new EventHandler(DonateMenuItem_Click);
            var menuAbout = new ApplicationBarMenuItem();
            menuAbout.Text = AppResources.aboutMenu + "/" + AppResources.support;
            menuAbout.Click += new EventHandler(AboutMenuItem_Click);

            // Add Menu Items to Application Bar
            this.ApplicationBar.MenuItems.Add(menuSettings);
            this.ApplicationBar.MenuItems.Add(menuUpdate);
            this.ApplicationBar.MenuItems.Add(menuDonate);
            this.ApplicationBar.MenuItems.Add(menuAbout);

            // Intro
            this.radWindow.ApplicationBarInfo.Buttons[0].Text = AppResources.pause;
            // Index 0 of the intro window's bar is the play/pause toggle handled by
            // ApplicationBarPlayButton_Click, and index 1 is the close button. The slideshow
            // starts playing, so the toggle begins labelled pause.
            this.radWindow.ApplicationBarInfo.Buttons[1].Text = AppResources.close;

            ////// Init settings
            if(!settings.Contains("init"))
            {
                // A fresh install has no "init" key, so this runs once and writes the base
                // defaults, the history file and the agent registration.
                createSettings();
            }

            // Each block below runs once per install, guarded by its own marker key. The inner
            // Contains checks add only the defaults that are missing, so values kept from an older
            // install are not overwritten.
            if(!settings.Contains("init4.6"))
            {
                settings.Add("init4.6", true);

                if (!settings.Contains("phoneInfo")) { settings.Add("phoneInfo", true); }
            }

            if (!settings.Contains("init4.5"))
            {
                settings.Add("init4.5", true);
                
                if (!settings.Contains("icons")) { settings.Add("icons", 0); }

                if (!settings.Contains("updateCheck")) settings.Add("updateCheck", false);

                if (!settings.Contains("donateLater")) settings.Add("donateLater", false);

                if (!settings.Contains("month")) settings.Add("month", -1);

                // Set only when the init4.5 block runs, that is on a fresh install or on the first
                // launch after upgrading from a build without that key.
                firstLaunch = true;
            }

            // The tile is refreshed every time the page is constructed, not only when the power
            // source changes.
            BatteryStatusHelper.updateTile(); // Initial tile generation
            DeviceStatus.PowerSourceChanged += new EventHandler(DeviceStatus_PowerSourceChanged); // Power Source changed event

            // Checks start automatically only when the stored value is true. Unlike the menu item,
            // this path does not turn on the loading indicator.
            if (Convert.ToBoolean(settings["updateCheck"]))
                CheckForUpdates();

            // donateLater starts as the bool false, and DonateQuestion later writes the strings
            // "true", "false" or "already". Only the string "true" matches here, because the bool
            // false converts to "False".
            if (settings["donateLater"].ToString() == "true")
            {
                // The question is asked at most once per calendar month. For example, a stored
                // month of 3 and a current month of 4 stores 4 and shows the question, and later
                // launches in month 4 skip it.
                if (Convert.ToInt32(settings["month"]) != DateTime.Now.Month)
                {
                    // Update month
                    settings["month"] = DateTime.Now.Month;

                    DonateQuestion();
                }
            }
        }

        private void buttonPhoneInfo_Click(object sender, EventArgs e)
        {
            // Navigate to PhoneInfo Page
            NavigationService.Navigate(new Uri("/PhoneInfo.xaml", UriKind.Relative));
        }


        //////// FUNCTIONS

        // Create settings
        public void createSettings()
        {
            // Added first, so this method is not called again on later launches, even if the agent
            // registration below fails.
            settings.Add("init", true);

            if (!settings.Contains("keepHistory")) { settings.Add("keepHistory", true); }
            if (!settings.Contains("charging")) { settings.Add("charging", true); }
            if (!settings.Contains("agent")) { settings.Add("agent", true); }
            if (!settings.Contains("voltage")) { settings.Add("voltage", false); }
            if (!settings.Contains("processes")) { settings.Add("processes", false); }
            
            // The update interval is stored as the string "30", unlike the boolean defaults above.
            if (!settings.Contains("update")) { settings.Add("update", "30"); }

            // Create history file
            HistoryHelper.writeHistoryFile(new List<HistoryStore> { });
    
            // Register Battery Agent
            #region Register Battery Agent
            try
            {
                // The task is identified by the name "Battery Status", and the same literal is
                // used for Find and Remove below.
                PeriodicTask batteryStatus = new PeriodicTask("Battery Status") { Description = AppResources.agentText };
                // Periodic tasks expire, so this registration lasts 14 days from now unless the
                // task is added again.
                batteryStatus.ExpirationTime = DateTime.Now.AddDays(14);

                // If the agent already exists, remove and re-add
                if (ScheduledActionService.Find(batteryStatus.Name) != null)
                    ScheduledActionService.Remove("Battery Status");

                // Adding a name that is already scheduled throws, which is why any existing task
                // with this name is removed first.
                ScheduledActionService.Add(batteryStatus);
            }
            catch (Exception)
            {
                // Any exception from building, finding, removing or adding the task ends here. The
                // settings written above are kept.
                MessageBox.Show("Sorry, couldn't register the background agent. Please try again from the settings or reinstall the app");
            }
            #endregion
        }

        // Navigate to settings
        private void SettingsButton_Click(object sender, System.EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Settings.xaml", UriKind.Relative));
        }

        // Check for updates
        private void UpdatesMenuItem_Click(object sender, EventArgs e)
        {
            CheckForUpdates();

            // showToast, which runs when the download finishes, turns the indicator off again.
            GlobalLoading.Instance.IsLoading = true;
        }

        // Battery Saver
        private void PowerSaverButton_Click(object sender, System.EventArgs e)
        {
            BatteryStatusHelper.launchBatterySaver();
        }
        
        // Donate
        private void DonateMenuItem_Click(object sender, System.EventArgs e)
        {
            Common.Donate();
        }

        // About
        private void AboutMenuItem_Click(object sender, System.EventArgs e)
        {
            NavigationService.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }


        // History
        public void buttonHistory_Click(object sender, System.EventArgs e)
        {
            // Navigate to History Page
            NavigationService.Navigate(new Uri("/History.xaml", UriKind.Relative));
        }

        // On launch
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Each visit matches the optional icon buttons to the settings, because "keepHistory"
            // and "phoneInfo" may have changed since the last visit.
            bool hasHistoryButton = false;
            bool hasPhoneInfoButton = false;

            ApplicationBarIconButton buttonHistRemove = null;
            ApplicationBarIconButton buttonPhoneRemove = null;

            try
            {
                // Add/hide history button
                foreach (ApplicationBarIconButton button in ApplicationBar.Buttons)
                {
                    // Buttons are matched by their localized text, so this depends on the text
                    // given to each button when it was created.
                    if (button.Text == AppResources.historyButton)
                    {
                        // hide if disabled
                        if (Convert.ToBoolean(settings["keepHistory"]))
                            hasHistoryButton = true;
                        else
                            buttonHistRemove = button;
                    }

                    if (button.Text == AppResources.phoneInfo)
                    {
                        if (Convert.ToBoolean(settings["phoneInfo"]))
                            hasPhoneInfoButton = true;
                        else
                            buttonPhoneRemove = button;
                    }
                }

                // Removal waits until the loop ends, so the button collection is not changed while
                // it is being enumerated.
                if (buttonHistRemove != null)
                    this.ApplicationBar.Buttons.Remove(buttonHistRemove);

                if(buttonPhoneRemove != null)
                    this.ApplicationBar.Buttons.Remove(buttonPhoneRemove);

                // The hasHistoryButton flag stops a second button from being added on repeat visits.
                if (Convert.ToBoolean(settings["keepHistory"]) && !hasHistoryButton)
                {
                    // History button
                    ApplicationBarIconButton buttonHistory = new ApplicationBarIconButton(new Uri("/Images/history.png", UriKind.Relative));
                    buttonHistory.Text = AppResources.historyButton;
                    buttonHistory.Click += new EventHandler(buttonHistory_Click);
                    this.ApplicationBar.Buttons.Add(buttonHistory);
                }

                // For example, with phoneInfo true and no matching button yet, a phone-info button
                // is appended after any history button.
                if (Convert.ToBoolean(settings["phoneInfo"]) && !hasPhoneInfoButton)
                {
                    ApplicationBarIconButton buttonPhoneInfo = new ApplicationBarIconButton(new Uri("/Images/phoneInfo.png", UriKind.Relative));
                    buttonPhoneInfo.Text = AppResources.phoneInfo;
                    buttonPhoneInfo.Click += new EventHandler(buttonPhoneInfo_Click);
                    this.ApplicationBar.Buttons.Add(buttonPhoneInfo);
                }

                // Voltage
                if (Convert.ToBoolean(settings["voltage"]))
                {
                    textBlockVoltage.Visibility = Visibility.Visible;
                    // The voltage value is followed by the localized millivolt suffix.
                    textBlockVoltage.Text = BatteryStatusHelper.getVoltage().ToString() + AppResources.mV;
                }
                else
                    textBlockVoltage.Visibility = Visibility.Collapsed;

                // Charging
                if (Convert.ToBoolean(settings["charging"]))
                {
                    // A true result selects the charging text, and false selects the discharging
                    // text.
                    if (BatteryStatusHelper.getACLine())
                        textBlockCharging.Text = AppResources.charging;
                    else
                        textBlockCharging.Text = AppResources.discharging;
                }
                else
                    textBlockCharging.Text = "";
            }
            catch(KeyNotFoundException)
            {
                // Reached when a settings key read above is missing, which the message treats as
                // settings left by an incompatible older install. After OK the page navigates
                // back.
                MessageBoxResult result = MessageBox.Show("You need to uninstall version 3.x to use version 4.x","Error", MessageBoxButton.OK);

                if (result == MessageBoxResult.OK)
                    NavigationService.GoBack();
            }
        }


        // First launch
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (firstLaunch)
            {
                // OK starts the intro, whose close button later asks the donation question, while
                // Cancel asks it at once. Both paths end at DonateQuestion.
                MessageBoxResult result = MessageBox.Show(AppResources.welcomeIntro, AppResources.welcome, MessageBoxButton.OKCancel);

                if (result == MessageBoxResult.OK)
                    playIntro();
                else
                    DonateQuestion();

                // Cleared after either answer, so returning to the page does not show the welcome
                // again.
                firstLaunch = false;
            }
        }
        public void playIntro()
        {
            // The slideshow starts before the window opens, matching the pause label set on the
            // window's first button in the constructor.
            this.intro.Play(); // Start slideshow

            this.radWindow.IsOpen = true; // Open window
        }

        public void showToast()
        {
            // Hide progress
            GlobalLoading.Instance.IsLoading = false;

            ToastPrompt toast = new ToastPrompt()
            {
                Foreground = new SolidColorBrush(Colors.White),
                FontSize = 22,
                Padding = new Thickness(0, 0, 0, 0),
                TextOrientation = System.Windows.Controls.Orientation.Vertical,
                ImageSource = new BitmapImage(new Uri("ApplicationIcon.png", UriKind.RelativeOrAbsolute))
            };

            // Whichever result the toast shows, tapping it opens the same web page as the help
            // ellipse.
            toast.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(toast_Tap);

            // Version found
            string toCompare = XDocument.Load("WMAppManifest.xml").Root.Element("App").Attribute("Version").Value;

            // An empty list means the download failed, because client_DownloadStringCompleted adds
            // an entry only when there was no error.
            if (update.Count == 0)
            {
                toast.Title = AppResources.updateError;
                toast.Message = AppResources.updateErrorMsg;

                toast.Show();

                return;
            }

            // Versions are compared as numbers, so "4.10" is newer than "4.9". A null or empty
            // version from an empty file reports up to date.
            bool isNewer = !string.IsNullOrEmpty(update[0].version) && new Version(update[0].version).CompareTo(new Version(toCompare)) > 0;
            if (isNewer)
            {
                string description = "";

                // Builds one bullet per feature line, with line breaks between items and none
                // after the last. For example, lines "A" and "B" give "• A\n• B". Any earlier line
                // whose text equals the last line also gets no line break, because the check
                // compares text.
                foreach (string s in update[0].newItems)
                {
                    if (s != update[0].newItems.Last())
                    {
                        description += "• " + s + "\n";
                    }
                    else
                        description += "• " + s;
                }

                // Remembered so that toast_Completed can replay the panel's move-in animation.
                newVersion = true;
                TextBlockNewVersionTitle.Text = AppResources.updateNewVersion;
                TextBlockFeatures.Text = AppResources.BatteryStatusNormal + " " + update[0].version + "\n" + AppResources.updateNewFeatures + "\n" + description;

                // Play bounce animation
                RadAnimationSelector animationSelectorIn = RadAnimationManager.GetAnimationSelector(animatedGrid) as RadAnimationSelector;
                // If the grid's selector has no "MoveAnimationIn" entry, SelectAnimation gives
                // null and nothing plays.
                RadAnimation currentAnimation = animationSelectorIn.SelectAnimation(animatedGrid, "MoveAnimationIn");

                if (currentAnimation != null)
                {
                    RadAnimationManager.Play(animatedGrid, currentAnimation);
                }
            }
            // A newer version shows the animated panel instead of a toast; only the up-to-date
            // case reaches this toast.
            if (!isNewer)
            {
                toast.Title = AppResources.updateUpToDate;
                toast.Message = AppResources.updateUpToDateMsg;

                toast.Show();
            }
        }
        private void toast_Completed(object sender, PopUpEventArgs<string, PopUpResult> e)
        {
            // Replays the move-in animation on animatedGrid only when the last check found a newer
            // version.
            if (newVersion)
            {
                // Play animation
                RadAnimationSelector animationSelectorIn = RadAnimationManager.GetAnimationSelector(animatedGrid) as RadAnimationSelector;
                RadAnimation currentAnimation = animationSelectorIn.SelectAnimation(animatedGrid, "MoveAnimationIn");

                if (currentAnimation != null)
                {
                    RadAnimationManager.Play(animatedGrid, currentAnimation);
                }
            }
        }
        
        // Check for updates
        public void CheckForUpdates()
        {
            // Each check starts from an empty list, so showToast reports this check's result.
            update.Clear();

            // The file is plain text: the first line is the version string, and each later line is
            // one new feature.
            string urlname = "http://updates.example/BatteryStatus/version.txt"; // Point to version file

            // Each check creates a new WebClient and subscribes its handler, so the handler fires
            // once for its own download.
            WebClient client = new WebClient();

            try
            {
                // Handle some events
                client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);

                // Download async
                client.DownloadStringAsync(new Uri(urlname));

            }
            catch (Exception)
            {
                // Only exceptions thrown while starting the download are caught here. Network
                // errors arrive later in e.Error.
                return;
            }
        }
        public void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // On error nothing is added, which leaves update empty so that showToast shows the
            // error toast.
            if (e.Error == null)
            {
                List<string> newItems = new List<string>();
                string version = null;

                using (StringReader textReader = new StringReader(e.Result))
                {
                    string line;
                    bool setVersion = false; // First line will be the version

                    // For example, a body of "4.7\nFixes\nNew tile" yields version "4.7" and the
                    // items "Fixes" and "New tile".
                    while ((line = textReader.ReadLine()) != null)
                    {
                        if (!setVersion)
                        {
                            version = line;
                            setVersion = true;
                        }
                        else
                        {
                            newItems.Add(line);
                        }
                    }
                }

                // A successful download adds exactly one entry. showToast, queued on the page's
                // dispatcher below, reads update[0] and changes UI elements, so it has to run on
                // the UI thread.
                update.Add(new Update(version, newItems));
            }

            // Show Toast with Update information
            base.Dispatcher.BeginInvoke(showToast);
        }
        
        public void toast_Tap(object sender, System.Windows.RoutedEventArgs e)
        {
            Browse("http://forum.xda-developers.com/showthread.php?t=1328730");
        }
        public void Download()
        {
            // Opens the package download in the browser; nothing is installed from inside the app.
            Browse("http://updates.example/BatteryStatus/BatteryStatus.xap");
        }
        public void Browse(string url)
        {
            var webBrowserTask = new WebBrowserTask();
            // The string is parsed into an absolute Uri, which WebBrowserTask then opens in the
            // system browser.
            webBrowserTask.Uri = new Uri(url);
            webBrowserTask.Show();
        }

        private void StackPanel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
                        
        }

        private void RadMoveAnimation_Ended(object sender, EventArgs e)
        {
            
        }

        private void DonateQuestion()
        {
            // Donation question
            CustomHeaderedContentControl[] answers =
            {
                new CustomHeaderedContentControl(){ Message = AppResources.donationAlready }, // Already donated
                new CustomHeaderedContentControl(){ Message = AppResources.donationOk },   // Donate
                new CustomHeaderedContentControl(){ Message = AppResources.donateLater }, // Later
                new CustomHeaderedContentControl(){ Message = AppResources.donateNever } // Never
            };

            // The clicked content's Message is compared with the same localized strings used to
            // build the buttons. A null ClickedButton leaves the settings unchanged.
            Action<MessageBoxClosedEventArgs> closedHandler = (MessageBoxClosedEventArgs args) =>
            {
                if (args.ClickedButton != null)
                {
                    CustomHeaderedContentControl content = (CustomHeaderedContentControl)args.ClickedButton.Content;

                    // "already" and "false" never match the constructor's "true" check, so the
                    // question is not asked again automatically after those answers.
                    if (content.Message == AppResources.donationAlready)
                        settings["donateLater"] = "already";
                    if (content.Message == AppResources.donationOk)
                    {
                        Common.Donate();
                        settings["donateLater"] = "true";
                    }
                    if (content.Message == AppResources.donateLater)
                    {
                        // Storing the current month makes the constructor wait for a launch in a
                        // different month before asking again.
                        settings["donateLater"] = "true";
                        settings["month"] = DateTime.Now.Month;
                    }
                    if (content.Message == AppResources.donateNever)
                        settings["donateLater"] = "false";
                }
            };

            // The title capitalises the first letter of the localized donate text; for example,
            // "donate" becomes "Donate".
            RadMessageBox.Show(answers, char.ToUpper(AppResources.donate[0]) + AppResources.donate.Substring(1), AppResources.donationMessage, null, false, false, System.Windows.HorizontalAlignment.Stretch, System.Windows.VerticalAlignment.Top, closedHandler);
        }

        #region Intro
        private void ApplicationBarPlayButton_Click(object sender, EventArgs e)
        {
            // Toggles the slideshow and swaps the first window button's label and icon to show the
            // action the next tap will perform.
            if (this.intro.playing)
            {
                this.intro.StopSlideShow();
                this.radWindow.ApplicationBarInfo.Buttons[0].Text = AppResources.play;
                this.radWindow.ApplicationBarInfo.Buttons[0].IconUri = new Uri("/Images/play.png", UriKind.Relative);
            }
            else
            {
                // Restarting goes through playTimer and sets playing directly, while stopping goes
                // through StopSlideShow.
                this.intro.playTimer.Start();
                this.radWindow.ApplicationBarInfo.Buttons[0].Text = AppResources.pause;
                this.radWindow.ApplicationBarInfo.Buttons[0].IconUri = new Uri("/Images/pause.png", UriKind.Relative);
                this.intro.playing = true;
            }
        }
        private void ApplicationBarCloseButton_Click(object sender, EventArgs e)
        {
            // Closing the intro at any point leads to the donation question.
            this.radWindow.IsOpen = false;
            this.intro.StopSlideShow();

            DonateQuestion();
        }
        private void Ellipse_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Play animation
            RadAnimationSelector animationSelector = RadAnimationManager.GetAnimationSelector(animatedGrid) as RadAnimationSelector;
            // Slides animatedGrid out with MoveAnimationOut, the counterpart of the
            // MoveAnimationIn played when an update is found.
            RadAnimation currentAnimation = animationSelector.SelectAnimation(animatedGrid, "MoveAnimationOut");

            if (currentAnimation != null)
            {
                RadAnimationManager.Play(animatedGrid, currentAnimation);
            }
        }

        private void EllipseDownload_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Download();
        }

        private void EllipseHelp_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Browse("http://forum.xda-developers.com/showthread.php?t=1328730");
        }
        #endregion

        private void DeviceStatus_PowerSourceChanged(object sender, EventArgs e)
        {
            // The text block and the tile are updated on the page's dispatcher, so the handler's
            // work runs on the UI thread whichever thread raises the event.
            base.Dispatcher.BeginInvoke(delegate
            {
                // Charging string
                if (Convert.ToBoolean(settings["charging"]))
                {
                    // Same charging and discharging logic as OnNavigatedTo, applied again whenever
                    // the power source changes.
                    if (BatteryStatusHelper.getACLine())
                        textBlockCharging.Text = AppResources.charging;
                    else
                        textBlockCharging.Text = AppResources.discharging;
                }
                else
                    textBlockCharging.Text = "";

                // Update tile
                BatteryStatusHelper.updateTile();
            });
        }
    }
}
