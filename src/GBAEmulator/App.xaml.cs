/*
 * Sets up the application shell. The constructor hooks unhandled exceptions, loads the XAML and
 * creates a root frame, which becomes the visible root only after the first navigation completes.
 * When a debugger is attached, it turns on frame-rate and cache diagnostics, disables idle
 * detection, and breaks into the debugger on navigation failures and unhandled exceptions.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace GBAEmulator
{
    public partial class App : Application
    {
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Guards InitializePhoneApplication so that a second call does not replace RootFrame.
        /// </summary>
        private bool phoneApplicationInitialized = false;

        public App()
        {
            // Hooked before any other setup so that an exception thrown during initialization
            // still reaches the handler.
            UnhandledException += Application_UnhandledException;

            InitializeComponent();

            InitializePhoneApplication();

            if (Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                Application.Current.Host.Settings.EnableCacheVisualization = true;
                // Disabling idle detection keeps the screen from locking during a debug session.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // 应用程序正在启动(例如，从“开始”菜单启动)时执行的代码
        // 此代码在应用程序实例重用时不执行
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // 应用程序已被激活(已转到前台)时执行的代码
        // 在应用程序首次启动时不执行
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // 应用程序被停用(被发送到后台)时执行的代码
        // 在应用程序关闭时不执行
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // 应用程序正在关闭(例如，用户正在单击“后退”), 时执行的代码
        // 在应用程序停用时不执行
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // 导航失败时执行的代码
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // 导航已失败;  中断到调试程序
                Debugger.Break();
            }
        }

        // 出现未经处理的异常时要执行的代码
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // 出现未经处理的异常;  中断到调试程序
                Debugger.Break();
            }
        }

        #region 初始化 Windows Phone 应用程序

        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            RootFrame = new PhoneApplicationFrame();
            // The frame is not shown yet; it becomes RootVisual in the Navigated handler, once the
            // first page has loaded.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 仅在第一次导航期间设置 RootVisual
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Unhooking makes this a one-time step, so later navigations leave RootVisual alone.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }

}
