/*
 * Runs a five-slide intro slideshow. Play creates a three-second timer whose ticks advance the
 * slide view, fills the slide list, binds it to the view and starts the timer. OnPlayTap toggles
 * the timer and StopSlideShow halts it, with playing tracking the state. Play must run before
 * either of those, since playTimer is null until then.
 */
namespace BatteryStatus
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using Localization;

     public partial class Intro
     {
        public bool playing;
        List<ViewModel> itemsSource = new List<ViewModel>(7);
        public DispatcherTimer playTimer;
        /// <summary>
        /// LoadData reads this by slide number minus one, so it needs at least five entries.
        /// </summary>
        List<string> descriptions = new List<string> { AppResources.intro1, AppResources.intro2, AppResources.intro3, AppResources.intro4, AppResources.intro5 };

        public Intro()
        {
             InitializeComponent();
        }
        
        public void Play()
        {
            playTimer = new DispatcherTimer();
            playTimer.Interval = TimeSpan.FromSeconds(3);
            playTimer.Tick += OnPlayTimerTick;
            LoadData();
            slideView.DataContext = itemsSource;
            playing = true;
        }
        
        public class ViewModel
        {
            public int Index
            {
                get;
                set;
            }
            public Uri Image
            {
                get;
                set;
            }
            public string Description
            {
                get;
                set;
            }
        }

        private void OnPlayTimerTick(object sender, EventArgs e)
        {
            slideView.MoveToNextItem();
        }
        
        private void LoadData()
        {
            for (int i = 1; i <= 5; i++)
            {
                ViewModel vm = new ViewModel();
                // Slide i uses image i.jpg, so slide 3 loads Images/intro/3.jpg.
                vm.Image = new Uri("Images/intro/" + i + ".jpg", UriKind.Relative);
                vm.Description = this.descriptions[i - 1];
                vm.Index = i;
                playTimer.Start();
                playing = true;
                this.itemsSource.Add(vm);
            }
        }

        public void StopSlideShow()
        {
            playTimer.Stop();
            playing = false;
        }

        private void OnPlayTap(object sender, GestureEventArgs e)
        {
            // IsEnabled is true while the timer runs, so a tap pauses a running show and resumes a
            // stopped one.
            if (playTimer.IsEnabled)
            {
                StopSlideShow();
                return;
            }
            playTimer.Start();
            playing = true;
        }
    }
}
