using System;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace i8028UW_Basic_Info_Csharp
{
    public sealed partial class App : Application
    {
        public App()
        {
            // Handlers are attached after InitializeComponent so that App.xaml resources exist
            // first.
            InitializeComponent();
            Suspending += OnSuspending;
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            // The content is only reused when it is already a Frame. Anything else is replaced by
            // a new root frame.
            Frame rootFrame = Window.Current.Content as Frame;

            if (rootFrame == null)
            {
                // Create a Frame to act as the navigation context and navigate to the first page
                rootFrame = new Frame();

                rootFrame.NavigationFailed += OnNavigationFailed;

                // Place the frame in the current Window
                Window.Current.Content = rootFrame;
            }

            // During prelaunch the window is neither navigated nor activated, so the page is built
            // on the first real launch.
            if (e.PrelaunchActivated == false)
            {
                // Navigate only when the frame is empty, so a second activation keeps the current
                // page instead of stacking another MainPage.
                if (rootFrame.Content == null)
                {
                    // When the navigation stack isn't restored navigate to the first page,
                    // configuring the new page by passing required information as a navigation
                    // parameter
                    rootFrame.Navigate(typeof(MainPage), e.Arguments);
                }
                // Ensure the current window is active
                Window.Current.Activate();
            }
        }

        void OnNavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Any page that fails to load ends the app with the failing type's name rather than
            // leaving a blank frame.
            throw new Exception("Failed to load Page " + e.SourcePageType.FullName);
        }

        private void OnSuspending(object sender, SuspendingEventArgs e)
        {
            // The deferral is completed at once because no state is saved before suspension.
            var deferral = e.SuspendingOperation.GetDeferral();
            deferral.Complete();
        }
    }
}
