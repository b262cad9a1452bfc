/*
 * Asks the IFileManager dependency service for three storage folders (documents, temporary
 * documents and images) and builds full paths, existence checks, deletion and PDF statistics on
 * top of them. Each path method looks the folder up again on every call, so nothing is cached
 * here. GetAllPdfsCountAndSize relies on GetAllPdfs, which lists only the documents folder, never
 * the temporary one. Failures in deletion and statistics are logged and turned into a false or
 * empty result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace ZenreNex
{
    public class DocumentFileManager
    {
        public DocumentFileManager()
        {

        }
        public List<string> GetAllPdfs()
        {
            List<string> pdfFilesWithName = new List<string>();

            var searchFolder = GetDocumentsPath();
            var mySearchPattern = "*.pdf";
            // EnumerateFiles is lazy, so Count() and the loop below each enumerate the folder
            // separately; the items are the folder path joined with each matching file name.
            var FilteredFiles = Directory.EnumerateFiles(searchFolder, mySearchPattern);

            // A folder with no PDFs returns the empty list.
            if (FilteredFiles.Count() == 0)
            {
                return pdfFilesWithName;
            }
            foreach (var file in FilteredFiles)
            {
                pdfFilesWithName.Add(file);
            }
            return pdfFilesWithName;
        }

        public Boolean PDFExists(string filename)
        {
            string _path = Path.Combine(GetDocumentsPath(), filename);
            return File.Exists(_path);
        }

        public Boolean TempImageExits(string filename)
        {
            string _path = Path.Combine(GetImagesPath(), filename);
            return File.Exists(_path);
        }
        public Boolean TempPDFExists(string filename)
        {
            string _path = Path.Combine(GetTempDocumentsPath(), filename);
            return File.Exists(_path);
        }

        public string GetDocumentsPath()
        {
            // GlobalInstance makes every call share one implementation instance instead of
            // creating a new one.
            IFileManager fileManager = DependencyService.Get<IFileManager>(DependencyFetchTarget.GlobalInstance);
            return fileManager.GetDocumentsFolder();
        }
        public string GetTempDocumentsPath()
        {
            IFileManager fileManager = DependencyService.Get<IFileManager>(DependencyFetchTarget.GlobalInstance);
            return fileManager.GetTempDocumentsFolder();
        }
        public string GetImagesPath()
        {
            IFileManager fileManager = DependencyService.Get<IFileManager>(DependencyFetchTarget.GlobalInstance);
            return fileManager.GetImagesFolder();
        }

        public string GetPDFFullPath(string filename)
        {
            string _path = Path.Combine(GetDocumentsPath(), filename);
            return _path;
        }
        public string GetTempImageFullPath(string filename)
        {
            string _path = Path.Combine(GetImagesPath(), filename);
            return _path;
        }
        public string GetTempPDFFullPath(string filename)
        {
            string _path = Path.Combine(GetTempDocumentsPath(), filename);
            return _path;
        }

        /// <summary>
        /// Returns true only when the file existed and was deleted; a missing file gives false, and
        /// any exception is logged and also gives false.
        /// </summary>
        public bool DeletePDF(string filename)
        {
            bool result = false;

            try
            {
                string _path = Path.Combine(GetDocumentsPath(), filename);
                if (File.Exists(_path))
                {
                    File.Delete(_path);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return result;
        }

        /// <summary>
        /// Returns the total byte size first and the file count second, as strings; two files of
        /// 100 and 250 bytes give ["350", "2"]. An exception while listing or measuring leaves the
        /// list empty, so callers must check its length.
        /// </summary>
        public List<string> GetAllPdfsCountAndSize()
        {
            List<string> records = new List<string>();
            // A long holds the sum of file lengths even past the int range.
            long Size = 0;
            try
            {
                var filesWithPath = GetAllPdfs();


                foreach (var filewithpath in filesWithPath)
                {
                    Size += new System.IO.FileInfo(filewithpath).Length;
                }

                records.Add(Size.ToString());
                records.Add(filesWithPath.Count.ToString());
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return records;
        }

}
}
