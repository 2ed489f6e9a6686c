/*
 * Plans and runs a time-lapse shoot on a single page. Each of four pickers (frame rate, video
 * length, shutter speed, interval) swaps the main panel for a list. Tapping a list item stores the
 * chosen label, returns to the main panel and recomputes the picture count and total time from the
 * lookup dictionaries. Starting a run shows the action pane and arms a threading timer; its ticks
 * count down the seconds of each interval and play a shutter sound for each picture, posting all
 * UI work to the dispatcher. The fields counter and remainingPics are shared between the timer
 * thread and the UI thread, and abort, reset and the back key return the page to its main panel.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Media;
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Threading;
using AdDuplex;
using System.ComponentModel;

namespace Timelapse
{
    public partial class MainPage : PhoneApplicationPage
    {
        #region Data Member Declaration

        /// <summary>
        /// Maps each frame-rate label shown in fpsList to its frames-per-second number as a string;
        /// the label is also the stored selection, so RunStopWatch and DoTheMath look values up
        /// with fpsValue as the key.
        /// </summary>
        private Dictionary<string, string> fpsHash = new Dictionary<string, string>();
        /// <summary>
        /// Maps "N second(s)" labels, N from 1 to 8, to the video length in seconds.
        /// </summary>
        private Dictionary<string, string> videoHash = new Dictionary<string, string>();
        /// <summary>
        /// Maps shutter labels to exposure time in milliseconds; for example the label "2" maps to
        /// 500 and "3''" maps to 3000.
        /// </summary>
        private Dictionary<string, string> shutterHash = new Dictionary<string, string>();
        /// <summary>
        /// Maps "5 seconds" through "60 seconds", in steps of 5, to the gap between pictures in
        /// seconds.
        /// </summary>
        private Dictionary<string, string> intervalHash = new Dictionary<string, string>();
        /// <summary>
        /// Seconds left before the next picture; RunStopWatch loads it with the interval and
        /// dt_Tick counts it down on the timer thread.
        /// </summary>
        private int counter = 0;
        /// <summary>
        /// Holds the selected fps label, or is empty when nothing is picked; the next three
        /// properties follow the same rule for their lists.
        /// </summary>
        public string fpsValue { get; set; }
        public string videoValue { get; set; }
        public string shutterValue { get; set; }
        public string intervalValue { get; set; }
        private string timerValue = string.Empty;
        /// <summary>
        /// True while the action pane is showing; OnBackKeyPress reads it to choose between asking
        /// before exit and going back to the main panel.
        /// </summary>
        public bool inResultsPane { get; set; }

        private DateTime beforetime = DateTime.Now;
        /// <summary>
        /// Created for each run in RunStopWatch and disposed when the run completes or is aborted.
        /// </summary>
        private Timer dt;
        /// <summary>
        /// Pictures still to take in the current run; it is set to the total at start and
        /// decremented on the UI thread after each shot.
        /// </summary>
        private int remainingPics;
        /// <summary>
        /// Timer period in milliseconds: one second minus GetDelayTime for the chosen interval.
        /// </summary>
        private int timeinterval;

        #endregion Data Member Declaration

        #region Constructor
        // Constructor
        public MainPage()
        {
            InitializeComponent();

            // The player starts muted; the first shot in dt_Tick unmutes it and an abort mutes it
            // again.
            shutter.IsMuted = true;

            //Initialize FPS Dictionary
            fpsHash.Add("30 fps", "30");
            fpsHash.Add("25 fps", "25");
            fpsHash.Add("24 fps", "24");
            fpsHash.Add("23 fps", "23");
            fpsHash.Add("15 fps", "15");
            fpsHash.Add("12 fps", "12");
            fpsHash.Add("10 fps", "10");
            fpsHash.Add("5 fps", "5");
            //Initialize Video Tab Dictionary
            for (int i = 1; i <= 8; i++)
            {
                // For example, i = 3 adds "3 second(s)" mapped to "3".
                videoHash.Add(i + " second(s)", i.ToString());
            }
            //Initialize Shutter Tab Dictionary
            //Shutter Value is in milli seconds
            shutterHash.Add("3''", "3000");
            shutterHash.Add("2''", "2000");
            shutterHash.Add("1''", "1000");
            shutterHash.Add("2", "500");
            shutterHash.Add("4", "250");
            shutterHash.Add("8", "125");
            //Initialize Interval Tab Dictionary
            for (int i = 1; i <= 12; i++)
            {
                // For example, i = 12 adds "60 seconds" mapped to "60".
                intervalHash.Add((i * 5) + " seconds", (i * 5).ToString());
            }
        }
        #endregion Constructor

        #region fps events
        private void fpsButton_Click(object sender, RoutedEventArgs e)
        {
            ShowDataList("fps");
            // Binding to the keys makes the list's selected item the label itself, which the tap
            // handler stores as fpsValue.
            fpsList.ItemsSource = fpsHash.Keys;
            // Removing the handler before adding it keeps exactly one Tap subscription however
            // often the button is clicked, so each tap runs the handler once.
            fpsList.Tap -= new EventHandler<System.Windows.Input.GestureEventArgs>(fpsList_Tap);
            fpsList.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(fpsList_Tap);
        }
        #endregion

        #region Video Length Events
        private void videoButton_Click(object sender, RoutedEventArgs e)
        {
            ShowDataList("video");
            videoList.ItemsSource = videoHash.Keys;
            videoList.Tap -= new EventHandler<System.Windows.Input.GestureEventArgs>(videoList_Tap);
            videoList.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(videoList_Tap);
        }
        #endregion Video Length Events

        #region Shutter Events

        private void shutterButton_Click(object sender, RoutedEventArgs e)
        {
            ShowDataList("shutter");
            shutterList.ItemsSource = shutterHash.Keys;
            shutterList.Tap -= new EventHandler<System.Windows.Input.GestureEventArgs>(shutterList_Tap);
            shutterList.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(shutterList_Tap);
        }
        #endregion Shutter Events

        #region Interval Events

        private void intervalButton_Click(object sender, RoutedEventArgs e)
        {
            ShowDataList("interval");
            intervalList.ItemsSource = intervalHash.Keys;
            intervalList.Tap -= new EventHandler<System.Windows.Input.GestureEventArgs>(intervalList_Tap);
            intervalList.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(intervalList_Tap);
        }
        #endregion Interval Events

        #region Private Methods

        /// <summary>
        /// Hides the main and action panels and shows only the list named by data ("fps", "video",
        /// "shutter" or "interval"), with its title. Any other string shows the list pane with
        /// whichever lists were last visible.
        /// </summary>
        private void ShowDataList(string data)
        {
            #region Data Binding
            ContentPanel.Visibility = System.Windows.Visibility.Collapsed;
            ContentPane2.Visibility = System.Windows.Visibility.Visible;
            ActionPane.Visibility = System.Windows.Visibility.Collapsed;
            if (data.Equals("fps"))
            {
                fpsList.Visibility = System.Windows.Visibility.Visible;
                videoList.Visibility = Visibility.Collapsed;
                shutterList.Visibility = System.Windows.Visibility.Collapsed;
                intervalList.Visibility = System.Windows.Visibility.Collapsed;
                ListTitle.Text = "Select timelapse video framerate";
            }
            else if (data.Equals("video"))
            {
                fpsList.Visibility = System.Windows.Visibility.Collapsed;
                videoList.Visibility = System.Windows.Visibility.Visible;
                shutterList.Visibility = System.Windows.Visibility.Collapsed;
                intervalList.Visibility = System.Windows.Visibility.Collapsed;
                ListTitle.Text = "Select timelapse video length";
            }
            else if (data.Equals("shutter"))
            {
                fpsList.Visibility = System.Windows.Visibility.Collapsed;
                videoList.Visibility = System.Windows.Visibility.Collapsed;
                shutterList.Visibility = System.Windows.Visibility.Visible;
                intervalList.Visibility = System.Windows.Visibility.Collapsed;
                ListTitle.Text = "Select shutter speed";
            }
            else if (data.Equals("interval"))
            {
                fpsList.Visibility = System.Windows.Visibility.Collapsed;
                videoList.Visibility = System.Windows.Visibility.Collapsed;
                shutterList.Visibility = System.Windows.Visibility.Collapsed;
                intervalList.Visibility = System.Windows.Visibility.Visible;
                ListTitle.Text = "Select interval for photos";
            }
            #endregion Data Binding
        }

        /// <summary>
        /// Returns from either the list pane or the action pane to the main panel and clears
        /// inResultsPane, which changes what the back key does.
        /// </summary>
        private void ShowMainpage()
        {
            ContentPane2.Visibility = System.Windows.Visibility.Collapsed;
            ActionPane.Visibility = Visibility.Collapsed;
            ContentPanel.Visibility = System.Windows.Visibility.Visible;
            TitlePanel.Visibility = Visibility.Visible;
            inResultsPane = false;
        }

        private void fpsList_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example after ResetContent; the
            // stored value is then emptied so DoTheMath treats that input as missing.
            if (fpsList.SelectedIndex != -1)
            {
                // The selected item is a dictionary key, so the button label and the stored value
                // are the same string.
                fpsButton.Content = (((System.Windows.Controls.Primitives.Selector)(sender)).SelectedItem).ToString();
                fpsValue = fpsButton.Content.ToString();
                ShowMainpage();
                // Clears any earlier error so the start check in ActionCode can pass once all
                // inputs are set.
                CheckActionButtonEnabled();
                // Passing false recomputes the totals when all four inputs are set, and shows no
                // error for inputs still missing.
                DoTheMath(false);
            }
            else
            {
                fpsValue = string.Empty;
            }
        }

        /// <summary>
        /// Only clears the error text; an empty results1 is what ActionCode treats as permission to
        /// start.
        /// </summary>
        private void CheckActionButtonEnabled()
        {
            results1.Text = string.Empty;
        }

        /// <summary>
        /// Follows the same flow as fpsList_Tap, for the video length list.
        /// </summary>
        private void videoList_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (videoList.SelectedIndex != -1)
            {
                videoButton.Content = (((System.Windows.Controls.Primitives.Selector)(sender)).SelectedItem).ToString();
                videoValue = videoButton.Content.ToString();
                ShowMainpage();
                CheckActionButtonEnabled();
                DoTheMath(false);
            }
            else
            {
                videoValue = string.Empty;
            }
        }

        /// <summary>
        /// Follows the same flow as fpsList_Tap, for the shutter list.
        /// </summary>
        private void shutterList_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (shutterList.SelectedIndex != -1)
            {
                shutterButton.Content = (((System.Windows.Controls.Primitives.Selector)(sender)).SelectedItem).ToString();
                shutterValue = shutterButton.Content.ToString();
                ShowMainpage();
                CheckActionButtonEnabled();
                DoTheMath(false);
            }
            else
            {
                shutterValue = string.Empty;
            }
        }

        /// <summary>
        /// Follows the same flow as fpsList_Tap, for the interval list.
        /// </summary>
        private void intervalList_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (intervalList.SelectedIndex != -1)
            {
                intervalButton.Content = (((System.Windows.Controls.Primitives.Selector)(sender)).SelectedItem).ToString();
                intervalValue = intervalButton.Content.ToString();
                ShowMainpage();
                CheckActionButtonEnabled();
                DoTheMath(false);
            }
            else
            {
                intervalValue = string.Empty;
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Starts a run from the action button; actionImage_Tap takes the same path.
        /// </summary>
        private void action_Click(object sender, RoutedEventArgs e)
        {
            ActionCode();
        }

        /// <summary>
        /// Runs the start check and, if it passes, sets up the action pane and starts the
        /// countdown.
        /// </summary>
        private void ActionCode()
        {
            DoTheMath(true);
            // DoTheMath(true) writes the error only when an input is missing and leaves the text
            // alone otherwise. An empty text here therefore means all four values are set, which
            // RunStopWatch needs for its dictionary lookups.
            if (string.IsNullOrEmpty(results1.Text))
            {
                //Loaded the Advert control of AdPub
                AdpubControl.ErrorOccurred -= new EventHandler<Microsoft.Advertising.AdErrorEventArgs>(AdpubControl_ErrorOccurred);
                // Unsubscribing before subscribing leaves a single handler on each ad event across
                // repeated starts.
                AdpubControl.ErrorOccurred += new EventHandler<Microsoft.Advertising.AdErrorEventArgs>(AdpubControl_ErrorOccurred);
                AdpubControl.AdRefreshed -= new EventHandler(AdpubControl_AdRefreshed);
                AdpubControl.AdRefreshed += new EventHandler(AdpubControl_AdRefreshed);

                //Set the shutter Sound once
                shutter.Source = new Uri("shutter.wav", UriKind.Relative);

                #region DataBinding
                ContentPanel.Visibility = Visibility.Collapsed;
                ActionPane.Visibility = Visibility.Visible;
                // TimerAbort_Tap hides these elements, so each start has to show them again.
                TimerAbort.Visibility = slider.Visibility = AdpubControl.Visibility = Visibility.Visible;
                ActionTotalCaption.Visibility = ActionTotalRect.Visibility = ActionTotalValue.Visibility = Image1.Visibility = Visibility.Visible;
                ActionRemainCaption.Visibility = ActionRemainRect.Visibility = ActionRemainValue.Visibility = Image2.Visibility = Visibility.Visible;
                TitlePanel.Visibility = Visibility.Collapsed;
                inResultsPane = true;
                completeText.Visibility = Visibility.Collapsed;
                #endregion DataBinding

                #region Timer Animation
                // Resets the button from its completed look ("Start New") to Abort; TimerAbort_Tap
                // reads this text to decide whether to clear the selections.
                abortImage.Visibility = Visibility.Visible;
                TimerAbort.Background = new SolidColorBrush(Colors.Red);
                TimerAbort.Content = "Abort";
                RunStopWatch();
                #endregion Timer Animation
            }
        }

        void AdpubControl_AdRefreshed(object sender, EventArgs e)
        {
            // Shows the refreshed ad control and hides the other one, posting the change through
            // the dispatcher so it runs on the UI thread.
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
             {
                 adcontrol.Visibility = Visibility.Collapsed;
                 AdpubControl.Visibility = Visibility.Visible;
             });
        }

        void AdpubControl_ErrorOccurred(object sender, Microsoft.Advertising.AdErrorEventArgs e)
        {
            // On an ad error, the other ad control is shown instead.
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
             {
                 AdpubControl.Visibility = Visibility.Collapsed;
                 adcontrol.Visibility = Visibility.Visible;
             });
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // During a run the user must confirm: OK lets the back navigation go ahead, and Cancel
            // keeps the page.
            if (inResultsPane)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure want to exit the application?", "Exit", MessageBoxButton.OKCancel);
                if (result.Equals(MessageBoxResult.OK))
                {
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else if (ContentPane2.Visibility.Equals(Visibility.Visible))
            {
                // In the list pane the back key only closes the list; in the main panel the
                // default back behaviour applies.
                e.Cancel = true;
                ShowMainpage();
            }
        }

        #region Shutter Logic
        /// <summary>
        /// Needs all four values set. Computes the total pictures as fps times seconds (24 fps for
        /// 5 seconds gives 120), shows both counts, sets the slider to count down from the
        /// interval, then arms the timer.
        /// </summary>
        private void RunStopWatch()
        {
            #region Local Variables
            int picIntervalLength = int.Parse(intervalHash[intervalValue]);
            int TIME_LAPSE_LENGTH = int.Parse(fpsHash[fpsValue]) * int.Parse(videoHash[videoValue]);
            remainingPics = TIME_LAPSE_LENGTH;
            #endregion Local Variables

            #region Data Binding
            ActionTotalValue.Text = TIME_LAPSE_LENGTH.ToString();
            ActionRemainValue.Text = remainingPics.ToString();
            #endregion Data Binding

            #region Slider Scroll init.
            slider.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            // The slider runs from the interval down to 0 as counter falls, for example from 10 to
            // 0 for a ten-second interval.
            slider.Maximum = picIntervalLength;
            slider.Minimum = 0;
            slider.SmallChange = slider.LargeChange = 1;
            #endregion Slider Scroll init.

            #region Threading Timer.
            // The timer is created unarmed; Change below gives it its due time and period.
            dt = new System.Threading.Timer(new TimerCallback(dt_Tick));
            // For example, a 10-second interval gives 1000 - 80 = 920 ms between ticks.
            timeinterval = 1000 - GetDelayTime(picIntervalLength);

            // Every pass sets the same values and calls Change with the same arguments. After the
            // loop, the timer fires first after one second and then every timeinterval
            // milliseconds, with the countdown starting from the full interval.
            for (int i = 0; i < TIME_LAPSE_LENGTH; i++)
            {
                beforetime = DateTime.Now;
                {
                    slider.Value = picIntervalLength;
                    counter = picIntervalLength;
                    // Formats the seconds as 0:SS; for example 7 shows as 0:07 and 15 as 0:15.
                    TimeCounter.Text = "0:" + ((counter < 10) ? ("0" + counter) : counter.ToString());
                    if (i == 0)
                    {
                        dt.Change(1000, timeinterval);
                    }
                    else
                    {
                        // Only the last call counts, so it keeps the same one-second wait.
                        dt.Change(1000, timeinterval);
                    }
                }
            }
            #endregion Threading Timer.
        }

        /// <summary>
        /// Chooses how many milliseconds to take off the one-second tick, by interval band.
        /// Intervals run from 5 to 60 in steps of 5, so 5 gives 75, 10–15 give 80, 20–25 give 100,
        /// 30–40 give 110, 45 gives 120, and 50–60 give 130.
        /// </summary>
        private int GetDelayTime(int intervalTime)
        {
            if (intervalTime <= 5)
            {
                return 75;
            }
            else if (intervalTime <= 15)
            {
                return 80;
            }
            else if (intervalTime <= 25)
            {
                return 100;
            }
            else if (intervalTime <= 40)
            {
                return 110;
            }
            else if (intervalTime <= 45)
            {
                return 120;
            }
            return 130;
        }

        /// <summary>
        /// Runs on a thread-pool thread at each timer tick, so every control change is posted to
        /// the dispatcher. While counter is above zero, a tick shows it and counts it down; the
        /// tick after it reaches zero takes a picture and reloads counter. With a 5-second
        /// interval, five ticks count down from 5 and the sixth shoots.
        /// </summary>
        void dt_Tick(object sender)
        {
            // Once remainingPics is 0, a tick does nothing; this covers ticks that arrive before
            // the timer is disposed.
            if (remainingPics > 0)
            {
                if (counter > 0)
                {
                    Action act = new Action(() =>
                    {
                        TimeCounter.Text = "0:" + ((counter < 10) ? ("0" + counter) : counter.ToString());
                        slider.Value = counter;
                        // The last second before a shot turns the remaining-count box orange; the
                        // shot sets it back to the accent colour.
                        if (counter == 1)
                        {
                            ActionRemainRect.Fill = new SolidColorBrush(Colors.Orange);
                        }
                    });
                    Deployment.Current.Dispatcher.BeginInvoke(act);
                    // counter is decremented on the timer thread after posting, while the posted
                    // action reads counter only when it runs on the UI thread.
                    counter--;
                }
                else
                {
                    Action action = new Action(() =>
                    {
                        // Unmuted here because the constructor starts the player muted.
                        shutter.IsMuted = false;
                        if (shutter.CurrentState.Equals(System.Windows.Media.MediaElementState.Stopped))
                        {
                            shutter.Source = new Uri("shutter.wav", UriKind.Relative);
                        }
                        shutter.Play();

                        // remainingPics is decremented inside the Dispatcher action, so the check
                        // below on the timer thread can still see the value from before this
                        // shot.
                        remainingPics = remainingPics - 1;
                        Color PhoneAccentColor = (Color)Application.Current.Resources["PhoneAccentColor"];
                        ActionRemainRect.Fill = new SolidColorBrush(PhoneAccentColor);
                        ActionRemainValue.Text = remainingPics.ToString();

                        // Empties the slider to mark the shot; the next countdown ticks fill it
                        // again from counter.
                        slider.Value = 0;

                        #region When 0 pic left.
                        // On the final picture, the button becomes Start New and the timer is
                        // disposed from the UI thread.
                        if (remainingPics == 0)
                        {
                            completeText.Visibility = Visibility.Visible;
                            abortImage.Visibility = Visibility.Collapsed;
                            TimerAbort.Background = new SolidColorBrush((Color)Application.Current.Resources["PhoneAccentColor"]);
                            TimerAbort.Content = "Start New";
                            if (sender != null)
                            {
                                ((System.Threading.Timer)sender).Dispose();
                            }
                        }
                        #endregion When 0 pic left.

                    });
                    Deployment.Current.Dispatcher.BeginInvoke(action);
                    beforetime = DateTime.Now;

                    // Reloads the countdown from the chosen interval for the next picture.
                    counter = int.Parse(intervalHash[intervalValue]);

                    // Disposes the timer from the timer thread when the count is already zero
                    // here; the posted action has its own check for when the decrement lands
                    // later.
                    if (remainingPics == 0)
                    {
                        if (sender != null)
                        {
                            ((System.Threading.Timer)sender).Dispose();
                        }
                    }
                }
            }
        }
        #endregion Shutter Logic

        /// <summary>
        /// Copies timerValue into the countdown label; because it touches a control directly, it
        /// has to run on the UI thread.
        /// </summary>
        private void TimerProc(object sender)
        {
            TimeCounter.Text = timerValue;
        }

        #region Calculation of total
        private void DoTheMath(bool showError)
        {
            // The totals are computed only once all four pickers hold a value. With showError true
            // (a start request), a missing value produces the error text, and ActionCode reads that
            // text as its go/no-go signal.
            if (!string.IsNullOrEmpty(fpsValue) && !string.IsNullOrEmpty(videoValue) && !string.IsNullOrEmpty(shutterValue) && !string.IsNullOrEmpty(intervalValue))
            {
                // Total pictures is frames per second times video seconds; for example, 24 fps for
                // 5 seconds gives 120.
                long totPicCount = int.Parse(fpsHash[fpsValue]) * int.Parse(videoHash[videoValue]);
                // Each picture costs its exposure in ms plus the interval in ms. With shutter
                // "1''" (1000) and a 10-second interval, 120 × (1000 + 10000) = 1,320,000 ms.
                double calcTime = totPicCount * (double.Parse(shutterHash[shutterValue]) + double.Parse(intervalHash[intervalValue]) * 1000);
                picTotalCaption.Text = totPicCount.ToString();
                TimeSpan time = TimeSpan.FromMilliseconds(calcTime);

                // Shown as H:MM:SS, so 1,320,000 ms prints 0:22:00. The largest choices, 240
                // pictures × 63,000 ms, give 4:12:00, so the hours field never exceeds a day.
                picTimeCaption.Text = string.Format("{0:D1}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            }
            else
            {
                // When an input is missing, a start request writes the error while a picker change
                // clears it.
                if (showError)
                {
                    results1.Text = "ERROR: Select all required inputs.";
                }
                else
                {
                    results1.Text = string.Empty;
                }
            }
        }
        #endregion Calculation of total

        /// <summary>
        /// Tapping this image clears all inputs, the same as the reset button.
        /// </summary>
        private void Image_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ResetContent();
        }

        /// <summary>
        /// Empties all four values, clears the list selections, restores the "tap here" button
        /// labels and zeroes the totals. After this, a start fails the check until all four inputs
        /// are picked again.
        /// </summary>
        private void ResetContent()
        {
            #region Reset all stuff.
            fpsValue = shutterValue = videoValue = intervalValue = string.Empty;
            results1.Text = DiffTime.Text = string.Empty;
            fpsList.SelectedIndex = videoList.SelectedIndex = shutterList.SelectedIndex = intervalList.SelectedIndex = -1;
            intervalButton.Content = shutterButton.Content = videoButton.Content = fpsButton.Content = "tap here";
            picTotalCaption.Text = "0";
            picTimeCaption.Text = "0:00:00";
            #endregion Reset all stuff.
        }

        /// <summary>
        /// Hides the action elements and disposes the timer, whether the run is in progress or
        /// complete. Only after completion, when the button reads "Start New", are the selections
        /// cleared as well.
        /// </summary>
        private void TimerAbort_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            TimerAbort.Visibility = slider.Visibility = AdpubControl.Visibility = adcontrol.Visibility = Visibility.Collapsed;
            ActionTotalCaption.Visibility = ActionTotalRect.Visibility = ActionTotalValue.Visibility = Image1.Visibility = Visibility.Collapsed;
            ActionRemainCaption.Visibility = ActionRemainRect.Visibility = ActionRemainValue.Visibility = Image2.Visibility = Visibility.Collapsed;
            if (dt != null)
                dt.Dispose();
            if (TimerAbort.Content.ToString().StartsWith("Start"))
            {
                ResetContent();
            }
            // Muted again to match the constructor's starting state; dt_Tick unmutes it on the
            // next run's first shot.
            shutter.IsMuted = true;
            ShowMainpage();

        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // Navigates through the application's root frame to the About page.
            PhoneApplicationFrame frame = (Application.Current.RootVisual as PhoneApplicationFrame);
            frame.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }

        private void reset_Click(object sender, RoutedEventArgs e)
        {
            ResetContent();
        }

        private void actionImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ActionCode();
        }
    }
}
