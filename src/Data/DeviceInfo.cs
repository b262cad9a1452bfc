/*
 * A process-wide static store of screen measurements, bar heights and device names. Values are 0
 * or null until assigned, and the cell layouts read deviceWidth for sizing.
 */
namespace ZenreNex.Data
{
    public static class DeviceInfo
    {
        public static double deviceWidth
        {
            get;
            set;
        }
        public static double deviceHeight
        {
            get;
            set;
        }
        public static double statusBarHeight
        {
            get;
            set;
        }

        public static double navigationBarHeight
        {
            get;
            set;
        }

        public static string deviceFamily
        {
            get;
            set;
        }
        public static string deviceName
        {
            get;
            set;
        }


    }
}
