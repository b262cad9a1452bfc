/*
 * Tracking contract for page names, categorized events, and exception messages marked fatal or
 * not.
 */
namespace ZenreNex
{
	public interface IGAService
    {
		void Track_App_Page(string PageNameToTrack);
		void Track_App_Event(string GAEventCategory, string EventToTrack);
		void Track_App_Exception(string ExceptionMessageToTrack, bool isFatalException);
	}
}
