/*
 * Reads the tile rows from the database of the current line, chosen by App.isVRFApplication. When
 * there are none, it builds one row per enMenus value with a zero count and passes them to
 * CRUDHelper under that line's application id. The result is sorted by Count descending, with ties
 * broken by MenuID ascending. On an exception it logs the error and returns the list as built so
 * far, which may be empty or unsorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZenreNex.Data;
using ZenreNex.Data.BL;
using ZenreNex.Data.SL;

namespace ZenreNex
{
    /// <summary>
    /// Gives the Home menu tiles of the current line, most used first. The table is seeded with
    /// the eight tiles the first time it is read empty.
    /// </summary>
    public static class MenuArranger
    {
        public static List<HomeMenuTable> GetMenuData()
        {
            List<HomeMenuTable> menus = new List<HomeMenuTable>();
            try
            {
                string databasePath = App.isVRFApplication ? VRFDataConstants.VRFDatabasePath : VRFDataConstants.MSDatabasePath;
                HomeMenuManager homeMenuManager = new HomeMenuManager(databasePath);
                // A null result from the manager counts as empty and leads to seeding.
                menus = (homeMenuManager.GetHomeMenu() ?? new List<HomeMenuTable>()).ToList();
                if (menus.Count == 0)
                {
                    foreach (enMenus menu in Enum.GetValues(typeof(enMenus)))
                    {
                        menus.Add(new HomeMenuTable { MenuID = (int)menu, MenuName = menu.ToString(), Count = 0 });
                    }
                    // The seeded rows all have Count 0, so the sort below keeps enum order:
                    // Announcements first, ContactUs last.
                    new CRUDHelper(App.isVRFApplication ? (int)ApplicationType.VRF : (int)ApplicationType.REFRIGERATION).GetHomeMenu(menus);
                }
                menus = menus.OrderByDescending(m => m.Count).ThenBy(m => m.MenuID).ToList();
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return menus;
        }
    }
}
