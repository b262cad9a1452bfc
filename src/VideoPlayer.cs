/*
 * Plays the video at a VideoTable's URL full-screen, with a looping progress bar under the player
 * in the same grid cell until the player asks for it to be removed. The player gets two callbacks:
 * one pops this page and one removes the bar. Construction errors are logged instead of thrown.
 * Leaving the page stops the bar, releases the content and player and forces a garbage collection.
 * LayoutChildren swaps the player's requested size when the page turns to landscape.
 */
using System;
using System.Collections.Generic;
using ZenreNex.Data;
using ZenreNex.Data.BL;
using Xamarin.Forms;

namespace ZenreNex
{
    public class VRFVideoPlayerViewer : ContentPage
    {
        ExtendedVideoPlayerContent videoPlayer;
        CustomProgressBar progressBar;

        Grid gridView;
        StackLayout progressStack;
        public VRFVideoPlayerViewer(VideoTable videoData)
        {
            try
            {
                string uri = string.Empty;
                uri = videoData.VideoUrl;

                this.BackgroundColor = Color.Black;
                NavigationPage.SetHasBackButton(this, false);
                NavigationPage.SetHasNavigationBar(this, false);
                
                // The player's back action pops this page off the navigation stack.
                videoPlayer = new ExtendedVideoPlayerContent(() =>
                {
                    NavigateBack();
                })
                { WidthRequest = DeviceInfo.deviceWidth, HeightRequest = DeviceInfo.deviceHeight, BackgroundColor = Color.Transparent };
                videoPlayer.videoURL = uri;

                // The player calls this to remove the loading bar. OnDisappearing calls the same
                // method, so it has to cope with a second call.
                videoPlayer.progressBarStop = ProgressBarStopAndHide;

                progressBar = new CustomProgressBar();
                // Removes 80 design units of side padding from the bar's width. On a 375-wide
                // device that is deviceWidth - 80; on a 750-wide device it is deviceWidth - 160.
                progressBar.WidthRequest = DeviceInfo.deviceWidth - SizeWidth(40 * 2);
                progressBar.HorizontalOptions = LayoutOptions.Center;
                progressBar.VerticalOptions = LayoutOptions.Center;

                progressStack = new StackLayout()
                {
                    Padding = Miscelleneous.CommonPadding(40, 0, 40, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                progressStack.Children.Add(progressBar);

                gridView = new Grid()
                {
                    Padding = 0,
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = DeviceInfo.deviceWidth,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                // Both views share cell 0,0. The player is added second, so it is drawn over the
                // progress bar.
                gridView.Children.Add(progressStack, 0, 0);
                gridView.Children.Add(videoPlayer, 0, 0);

                this.Content = gridView;

            }
            catch (Exception ex)
            {
                // The exception is only logged, so the page can end up with no content.
                GASCall.Track_App_Exception(ex.ToString());
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GASCall.Track_App_Page("Video Player");
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The bar's animation is stopped before the content and player are released.
            ProgressBarStopAndHide();
            this.Content = null;
            videoPlayer = null;
            GC.Collect();
        }

        #region Progress Bar
        public void ProgressBarStart()
        {
            try
            {
                // Animates Progress from 0 to 1 over 8000 ms, with a frame every 480 ms. Near 0.99
                // the animation aborts and restarts itself, so the bar keeps looping until it is
                // stopped.
                progressBar.Animate("SetProgress", arg =>
                {
                    progressBar.Progress = arg;

                    if (arg >= 0.99)
                    {
                        progressBar.AbortAnimation("SetProgress");
                        ProgressBarStart();
                    }
                },
                rate: 480, length: 8000, easing: Easing.Linear);
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }
        public void ProgressBarStopAndHide()
        {
            try
            {
                // A null bar means it was already stopped, so a second call does nothing.
                if (progressBar != null)
                {
                    if (progressBar.AnimationIsRunning("SetProgress"))
                        progressBar.AbortAnimation("SetProgress");
                    progressBar = null;
                    // Clearing the stack takes the bar out of the layout.
                    progressStack.Children.Clear();
                }
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex.ToString());
            }
        }
        #endregion

        public void NavigateBack()
        {
            Navigation.PopAsync(true);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // In portrait (width < height) the player requests deviceWidth × deviceHeight;
            // otherwise the two are swapped. With 375 and 667, landscape requests 667 × 375.
            if (width < height)
            {
                videoPlayer.WidthRequest = DeviceInfo.deviceWidth;
                videoPlayer.HeightRequest = DeviceInfo.deviceHeight;
            }
            else
            {
                videoPlayer.WidthRequest = DeviceInfo.deviceHeight;
                videoPlayer.HeightRequest = DeviceInfo.deviceWidth;
            }

            base.LayoutChildren(x, y, width, height);
        }
        //stretchSize based on screen wide one plus
        //eg screen is 667 have 18px it will stetch to the screen
        public double SizeHeight(double controlHeight)
        {
            // Scales from a 667-high design: 18 on a 1334-high device gives 36.
            controlHeight = controlHeight / 667 * DeviceInfo.deviceHeight;
            return controlHeight;
        }
        //stretchSize based on screen wide one plus
        // eg screen is 375 have 18px it will strech to the screen
        public double SizeWidth(double controlWidth)
        {
            // Scales from a 375-wide design: 80 on a 750-wide device gives 160.
            controlWidth = controlWidth / 375 * DeviceInfo.deviceWidth;
            return controlWidth;
        }
    }
}
