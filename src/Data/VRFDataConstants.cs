/*
 * Builds full paths for two separate SQLite database files kept in the user's Personal folder.
 * Each getter recomputes its path on every access.
 */
using System;
using System.IO;

namespace ZenreNex.Data
{
    public static class VRFDataConstants
    {
        public static string VRFDatabasePath
        {
            get
            {
                var sqliteFileName = "VRFSQLite.db3";
                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal); // Documents folder
                var path = Path.Combine(documentsPath, sqliteFileName);
                return path;
            }
        }

        /// <summary>
        /// Same folder as VRFDatabasePath, different file name.
        /// </summary>
        public static string MSDatabasePath
		{
            get
            {
                var sqliteFileName = "MSSQLite.db3";
                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal); // Documents folder
                var path = Path.Combine(documentsPath, sqliteFileName);
                return path;
            }
		}
        
    }
}
