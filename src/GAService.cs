using Xamarin.Forms;
namespace ZenreNex
{
    /// <summary>
    /// Each call does nothing when no IGAService implementation is registered.
    /// </summary>
    public static class GASCall
    {
        public static void Track_App_Page(string PageNameToTrack)
        {
            var service = DependencyService.Get<IGAService>();
            if (service != null)
            {
                // Get is called again here. With its default global-instance fetch it returns the
                // same object that was checked above.
                DependencyService.Get<IGAService>().Track_App_Page(PageNameToTrack);
            }
        }
        public static void Track_App_Event(string GAEventCategory, string EventToTrack)
        {
            var service = DependencyService.Get<IGAService>();
            if (service != null)
            {
                DependencyService.Get<IGAService>().Track_App_Event(GAEventCategory, EventToTrack);
            }
        }
        /// <summary>
        /// The fatal flag is passed through unchanged.
        /// </summary>
        public static void Track_App_Exception(string ExceptionMessageToTrack, bool isFatalException = false)
        {
            var service = DependencyService.Get<IGAService>();
            if (service != null)
            {
                service.Track_App_Exception(ExceptionMessageToTrack, isFatalException);
            }
        }

    }
    /// <summary>
    /// Holds only static category names and has no instance state. The spelling is uneven, since
    /// some names contain spaces, so match each value exactly.
    /// </summary>
    public struct GAEventCategory
    {
        /// <summary>
        /// for page navigation
        /// </summary>
        /// <value>The page navigation.</value>
        public static string PageNavigation { get { return "Page Navigation"; } }
        /// <summary>
        /// for buton pressed events
        /// </summary>
        /// <value>The button pressed.</value>
        public static string ButtonPressed { get { return "ButtonPressed"; } }
        /// <summary>
        /// for browser opened 
        /// </summary>
        /// <value>The open browser.</value>
        public static string OpenBrowser { get { return "OpenBrowser"; } }
        /// <summary>
        /// For phone dialer
        /// </summary>
        /// <value>The open dialer.</value>
        public static string OpenDialer { get { return "OpenDialer"; } }
        /// <summary>
        /// For the pdf viewer
        /// </summary>
        /// <value>The PD fview.</value>
        public static string PDFView { get { return "PDFView"; } }
        /// <summary>
        /// Written with a space, unlike "PDFView".
        /// </summary>
        public static string PDFDownload { get { return "PDF Download"; } }
        /// <summary>
        /// For viewing in the web viewer
        /// </summary>
        /// <value>The URL view.</value>
        public static string UrlView { get { return "UrlView"; } }
        /// <summary>
        /// For shering various options.
        /// </summary>
        /// <value>The share.</value>
        public static string Share { get { return "Share"; } }
        public static string SQLiteEvent { get { return "SQLiteEvent"; } }
        public static string Debug { get { return "Debug"; } }
    }

}
