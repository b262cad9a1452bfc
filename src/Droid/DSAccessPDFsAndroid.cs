/*
 * Supplies Android storage folders to shared code through the Forms dependency service. The image,
 * PDF and temporary PDF folders live in the app's external files directory, under one of two roots
 * chosen by App.isVRFApplication. The log folder lives at the external storage root. Each getter
 * creates its folder and any missing parents before returning the absolute path.
 */
using System;
using System.IO;
using Android.OS;
using Android.Util;
using Xamarin.Forms;

[assembly: Dependency(typeof(ZenreNex.Droid.DSAccessPDFsAndroid))]
namespace ZenreNex.Droid
{
    public class DSAccessPDFsAndroid : IFileManager
    {
        public DSAccessPDFsAndroid()
        {
        }


        /// <summary>
        /// Documents and PDFs share one folder.
        /// </summary>
        public string GetDocumentsFolder()
        {
            return GetpdfsFolder();
        }


        public string GetImagesFolder()
        {
            var folderName = App.isVRFApplication ? "ZenreNex/Images" : "SytanixMS/Images";
            var context = Forms.Context as MainActivity;
            // GetExternalFilesDir(null) gives the app's own top-level external directory.
            Java.IO.File file = new Java.IO.File(context.ApplicationContext.GetExternalFilesDir(null), folderName);
            if (!file.Exists())
            {
                file.Mkdirs();
            }
            return file.AbsolutePath;
        }


        public string GetLoggerFolder()
        {
            return GetSDCardFolder();
        }
      

        public string GetpdfsFolder()
        {
            var folderName = App.isVRFApplication ? "ZenreNex/Pdfs" : "SytanixMS/Pdfs";
            var context = Forms.Context as MainActivity;
            Java.IO.File file = new Java.IO.File(context.ApplicationContext.GetExternalFilesDir(null), folderName);
            if (!file.Exists())
            {
                file.Mkdirs();
            }
            return file.AbsolutePath;
        }

        /// <summary>
        /// The Logs folder sits outside the app-specific directory and does not depend on
        /// App.isVRFApplication.
        /// </summary>
        public string GetSDCardFolder()
        {
            var sdCardPath = Android.OS.Environment.ExternalStorageDirectory.Path;
            Java.IO.File file = new Java.IO.File(sdCardPath, "ZenreNex"+"/Logs");
            if (!file.Exists())
            {
                file.Mkdirs();
            }
            return file.AbsolutePath;
        }


        /// <summary>
        /// Same layout as GetpdfsFolder, with a TempPdfs leaf.
        /// </summary>
        public string GetTempDocumentsFolder()
        {
            var folderName = App.isVRFApplication ? "ZenreNex/TempPdfs" : "SytanixMS/TempPdfs";
            var context = Forms.Context as MainActivity;
            Java.IO.File file = new Java.IO.File(context.ApplicationContext.GetExternalFilesDir(null), folderName);
            if (!file.Exists())
            {
                file.Mkdirs();
            }
            return file.AbsolutePath;
        }
    }
}
