/*
 * Merges records received from a sync into a local SQLite database, with one method per table
 * type. A merge method such as UpdateVideos opens its own connection, takes a process-wide lock
 * and runs one transaction in two passes. The first pass copies the local ID onto each incoming
 * record whose business key already has a stored row. The second pass inserts, updates or deletes
 * each record, depending on whether it now has an ID and whether it is flagged deleted. UpdateQR
 * drives the quick-reference tables: for each category record it fetches content through RealData
 * and calls the matching step, image or delete method, then the category merge, each under its own
 * lock and transaction. UpdateDocuments ends by calling UpdateDownloadedDocuments, which refreshes
 * rows for documents already downloaded.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreNex.Data.BL;
using System.Security.Cryptography;
using System.Threading;
using System.Reflection;

namespace ZenreNex
{
    /// <summary>
    /// The class holds no connection between calls. Every public method except UpdateQR opens a
    /// fresh one on DatabasePath and closes it in its finally block.
    /// </summary>
    public class LastTimeSyncManager
    {
        /// <summary>
        /// Set once by the constructor and read by every method; UpdateQR also hands it to
        /// QRManager.
        /// </summary>
        string DatabasePath = string.Empty;
        /// <summary>
        /// Static, so all instances in the process share this lock, and two managers built on
        /// different database paths still wait on each other. Monitor is re-entrant, which lets
        /// UpdateDocuments call UpdateDownloadedDocuments while it still holds this lock.
        /// </summary>
        static readonly object _object = new object();



        /// <summary>
        /// Only stores the path. Nothing touches the database until a method runs, so a bad path
        /// first shows up on the first call.
        /// </summary>
        public LastTimeSyncManager(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
        }

        /// <summary>
        /// Match key is VideoID. Example: an incoming VideoID 42 whose stored row has ID 7 gets ID
        /// 7 and is updated; an incoming VideoID 43 with no stored row is inserted, or skipped if
        /// flagged deleted. An empty sequence commits an empty transaction and returns true. A null
        /// one makes ToList throw inside the try, so the method logs and returns false.
        /// </summary>
        public bool UpdateVideos(IEnumerable<VideoTable> items)
        {
            // The connection is created outside the try, so if creating it throws, the exception
            // reaches the caller instead of being turned into false.
            var database = new SQLiteConnection(DatabasePath,true);
            // The lock is taken once the connection is open, so a failed open leaves it free, and
            // it is released in finally after Close, so no other sync method writes between this
            // method's reads and its commit.
            Monitor.Enter(_object);
            try
            {
                // Both passes run inside this one transaction, so the lookups and the writes work
                // on the same data and the writes are committed together at Commit.
                database.BeginTransaction();
                // First pass. ToList materializes the sequence, and each lookup takes the first
                // stored row with the same VideoID and copies its ID onto the incoming object. The
                // second loop enumerates items again, so those IDs reach it only when items yields
                // the same objects each time, as a list or array does.
                items.ToList().ForEach(s =>
                {

                    var item = database.Table<VideoTable>().FirstOrDefault(t => t.VideoID == s.VideoID);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                // Second pass. Every lookup finished before any insert, so two incoming records
                // with the same new VideoID both stay without an ID and both reach Insert.
                foreach (var item in items)
                {
                    // Four cases. No ID and live goes to Insert; no ID and deleted does nothing,
                    // since there is no local row to remove; an ID and deleted goes to Delete; an
                    // ID and live goes to Update.
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                        }
                        else
                        {
                            database.Update(item);
                        }
                    }

                }
                // Commit is reached only when every lookup and write succeeded. An exception from
                // any of them skips it and goes to the catch.
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged here and turned into false, so callers learn of a
                // failure only from the return value.
                GASCall.Track_App_Exception(ex + "", false);
                Console.WriteLine("Exception UpdateVideo : " + ex);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge as UpdateVideos, keyed on AnnouncementID, with the same results for
        /// empty, null and duplicate input.
        /// </summary>
        public bool UpdateAnnouncement(IEnumerable<AnnouncementTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    // An announcement already stored under this AnnouncementID lends its ID, which
                    // turns the record into an update or a delete in the loop below.
                    var item = database.Table<AnnouncementTable>().FirstOrDefault(t => t.AnnouncementID == s.AnnouncementID);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                        }
                        else
                        {
                            database.Update(item);
                        }
                    }

                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex + "", false);
                Console.WriteLine("Exception Update Announcement : " + ex);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge for error code categories, keyed on CategoryId.
        /// </summary>
        public bool UpdateErrorCodeCategory(IEnumerable<ErrorCodeCategoryTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    // Only the first stored row with this CategoryId is consulted. Further rows
                    // with the same key are neither updated nor deleted.
                    var item = database.Table<ErrorCodeCategoryTable>().FirstOrDefault(t => t.CategoryId == s.CategoryId);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                        }
                        else
                        {
                            database.Update(item);
                        }
                    }

                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex + "", false);
                Console.WriteLine("Exception UpdateVideo : " + ex);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge for error codes, keyed on ErrorCodeID.
        /// </summary>
        public bool UpdateErrorCode(IEnumerable<ErrorCodeTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    // Example: an incoming ErrorCodeID 5 flagged deleted, with a stored row of ID
                    // 12, gets ID 12 here and is deleted in the loop. The same record with no
                    // stored row is ignored.
                    var item = database.Table<ErrorCodeTable>().FirstOrDefault(t => t.ErrorCodeID == s.ErrorCodeID);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                        }
                        else
                        {
                            database.Update(item);
                        }
                    }

                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex + "", false);
                Console.WriteLine("Exception UpdateVideo : " + ex);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge for document categories, keyed on CategoryID.
        /// </summary>
        public bool UpdateDocumentCategory(IEnumerable<DocumentCategoryTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    // Example: an incoming CategoryID 3 matching a stored row with ID 9 takes ID 9
                    // and is written over that row in the loop below with the incoming fields.
                    var item = database.Table<DocumentCategoryTable>().FirstOrDefault(t => t.CategoryID == s.CategoryID);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                        }
                        else
                        {
                            database.Update(item);
                        }
                    }

                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex + "", false);
                Console.WriteLine("Exception update DocumentCategory : " + ex);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge, with sub-category rows matched on SubCategoryID.
        /// </summary>
        public bool UpdateDocumentSubCategory(IEnumerable<DocumentSubCategoryTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    var item = database.Table<DocumentSubCategoryTable>().FirstOrDefault(t => t.SubCategoryID == s.SubCategoryID);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                // A sub-category flagged deleted is removed only if a stored row matched. Only
                // this table is written, so the parent category row is left as it is.
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                        }
                        else
                        {
                            database.Update(item);
                        }
                    }

                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex + "", false);
                Console.WriteLine("Exception update DocumentSubCategory : " + ex);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge for documents, keyed on DocumentID, followed by a refresh of the
        /// downloaded-documents table once the merge has committed.
        /// </summary>
        public bool UpdateDocuments(IEnumerable<DocumentTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    var item = database.Table<DocumentTable>().FirstOrDefault(t => t.DocumentID == s.DocumentID);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                        }
                        else
                        {
                            database.Update(item);
                        }
                    }
                }
                database.Commit();
                // This runs after Commit and before finally, so this method still holds the lock
                // (the call re-enters it) and its own connection stays open while the second one
                // works. The return value is ignored: UpdateDocuments returns true whenever its
                // own commit succeeded, even if this refresh failed. Records flagged deleted are
                // passed on as well.
                UpdateDownloadedDocuments(items);
                return true;
            }
            catch (Exception ex)
            {
                // Unlike UpdateVideos, failures here go to Logger with the method name and only
                // the exception message.
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge for quick-reference image or PDF rows, keyed on QuickReferenceId,
        /// with a debug log line for each write.
        /// </summary>
        public bool UpdateQRImagesOrPdf(IEnumerable<QRImagePdfTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    var item = database.Table<QRImagePdfTable>().FirstOrDefault(t => t.QuickReferenceId == s.QuickReferenceId);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                            // Inserts are logged after the write, but deletes and updates before
                            // it. A logged delete or update may therefore not have happened if
                            // that write then throws.
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRImagePdfTable Inserted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRImagePdfTable Deleted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                            database.Delete(item);
                        }

                        else
                        {
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRImagePdfTable Updated : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                            database.Update(item);
                        }

                    }
                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Removes the first stored image or PDF row with this QuickReferenceId. Returns true only
        /// after that delete commits. Returns false when no row matches, when the row has no ID, or
        /// when an exception is caught.
        /// </summary>
        public bool DeleteImageOrPdf(int quickRefId)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {

                // The lookup runs outside any transaction. The held lock still keeps the other
                // methods of this class from writing between the lookup and the delete.
                QRImagePdfTable items = database.Table<QRImagePdfTable>().FirstOrDefault(t => t.QuickReferenceId == quickRefId);

                if (items != null)
                {
                    if (items.ID.HasValue)
                    {
                        // The transaction wraps only this one delete and its log line.
                        database.BeginTransaction();
                        database.Delete(items);
                        Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRImagePdfTable Deleted : ID " + items.QuickReferenceId + " Name: " + items.CategoryName, GAEventCategory.Debug);
                        database.Commit();
                        return true;
                    }

                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }


        /// <summary>
        /// Same as DeleteImageOrPdf, but for one-column step rows. Returns true only when a
        /// matching row with an ID was deleted and committed.
        /// </summary>
        public bool DeleteOneColumn(int quickRefId)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {

                // Only one row is removed, even if several share this QuickReferenceId.
                QROneColumnStepTable items = database.Table<QROneColumnStepTable>().FirstOrDefault(t => t.QuickReferenceId == quickRefId);

                if (items != null)
                {
                    if (items.ID.HasValue)
                    {
                        database.BeginTransaction();
                        database.Delete(items);
                        Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QROneColumnStepTable Deleted : ID " + items.QuickReferenceId + " Name: " + items.CategoryName, GAEventCategory.Debug);
                        database.Commit();
                        return true;
                    }

                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same as DeleteImageOrPdf, but for two-column step rows.
        /// </summary>
        public bool DeleteTwoColumn(int quickRefId)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {

                // Example: quickRefId 15 with a stored row of ID 4 deletes that row and returns
                // true. quickRefId 16 with no row returns false without opening a transaction.
                QRTwoColumnStepTable items = database.Table<QRTwoColumnStepTable>().FirstOrDefault(t => t.QuickReferenceId == quickRefId);

                if (items != null)
                {
                    if (items.ID.HasValue)
                    {
                        database.BeginTransaction();
                        database.Delete(items);
                        Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRTwoColumnStepTable Deleted : ID " + items.QuickReferenceId + " Name: " + items.CategoryName, GAEventCategory.Debug);
                        database.Commit();
                        return true;
                    }

                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Takes no lock itself. Each write it calls takes and releases the lock on its own, so the
        /// writes for one record commit separately. The result starts true, and any failed write or
        /// caught exception makes it false. A failed write does not stop later records, but an
        /// exception does. isVRF is only passed through to the RealData fetches.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UpdateQR(List<QRCategoryTable> QuickRefList,Boolean isVRF)
        {
            Boolean isSuccessful =true;

            try
            {
                // One RealData and one QRManager serve the whole batch, and QRManager is given the
                // same database path.
                RealData realData = new RealData();
                QRManager qrManager = new QRManager(DatabasePath);
                foreach (var item in QuickRefList)
                {
                    // The content id is the VRFConstants prefix followed by the record's
                    // QuickReferenceId in decimal, so id 15 adds "15" after the prefix.
                    string contentID = VRFConstants.QuickReferenceCa + item.QuickReferenceId;
                    
                    // For a deleted record, the content table is chosen by the category string.
                    // The results of these delete calls are not checked, so a missing row does not
                    // affect isSuccessful. A category other than the three names deletes no
                    // content row, but the category row is still removed through QRManager.
                    if (item.IsDeleted)
                    {
                        // string.Equals here is an ordinal, case-sensitive comparison. A null
                        // category throws, which the outer catch turns into false, and the loop
                        // ends there.
                        if (item.QuickReferenceCategory.Equals("Onestepcolumn"))
                        {
                            DeleteOneColumn(item.QuickReferenceId);
                        }
                        else if (item.QuickReferenceCategory.Equals("Twostepcolumn"))
                        {
                            DeleteTwoColumn(item.QuickReferenceId);
                        }
                        else if (item.QuickReferenceCategory.Equals("ImagePdfcolumn"))
                        {
                            DeleteImageOrPdf(item.QuickReferenceId);
                        }
                        qrManager.DeleteQRCategory(item.QuickReferenceId);
                    }
                    else if (item.QuickReferenceCategory.Equals("Onestepcolumn"))
                    {
                        // The one-column content is fetched by content id and wrapped in a
                        // one-element list, so each record is written in its own transaction.
                        var items = new List<QROneColumnStepsLocal>();
                        var item1 = await realData.GetRealOneColumnStepById(contentID,isVRF);
                        items.Add(item1);

                        // The category row is written only after its step content was stored, so a
                        // failed step write leaves the category row unchanged.
                        if (!UpdateQROneColumnStep(DataHelper.Instance.OneStepConvertLocalToTable(items)))
                        {
                            isSuccessful = false;
                        }
                        else
                        {
                            var itemsCategory = new List<QRCategoryTable>();
                            itemsCategory.Add(item);
                            // A failed category write clears isSuccessful; a later success
                            // does not set it back.
                            if (!UpdateQRCategories(itemsCategory))
                            {
                                isSuccessful = false;
                            }

                        }

                    }
                    else if (item.QuickReferenceCategory.Equals("Twostepcolumn"))
                    {
                        // Two-column records follow the same order: fetch, store the steps, then
                        // write the category.
                        var items = new List<QRTwoColumnStepsLocal>();
                        var item2 = await realData.GetRealTwoColumnStepsById(contentID, isVRF);
                        items.Add(item2);
                        if (!UpdateQRTwoColumnStep(DataHelper.Instance.TwoStepConvertLocalToTable(items)))
                        {
                            isSuccessful = false;
                        }
                        else
                        {
                            var itemsCategory = new List<QRCategoryTable>();
                            itemsCategory.Add(item);
                            if (!UpdateQRCategories(itemsCategory))
                            {
                                isSuccessful = false;
                            }

                        }

                    }
                    else
                    {
                        // Every live record whose category is neither column name lands here,
                        // including "ImagePdfcolumn" and any unknown name. The fetched item is
                        // stored as is, with no conversion step.
                        var items = new List<QRImagePdfTable>();
                        var item3 = await realData.GetRealQRImageOrPdfById(contentID, isVRF);
                        items.Add(item3);
                        if (!UpdateQRImagesOrPdf(items))
                        {
                            isSuccessful = false;
                        }
                        else
                        {
                            var itemsCategory = new List<QRCategoryTable>();
                            itemsCategory.Add(item);
                            if (!UpdateQRCategories(itemsCategory))
                            {
                                isSuccessful = false;
                            }

                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // An exception from a fetch or from QRManager ends the loop, and records after it
                // are not processed. Writes already committed for earlier records stay in the
                // database.
                isSuccessful = false;
                Logger.LogMsg(LogType.Error,"UpdateQR  " + ex.Message, string.Empty);
            }

            return isSuccessful;
        }

        /// <summary>
        /// Same two-pass merge for quick-reference category rows, keyed on QuickReferenceId.
        /// UpdateQR calls it with one record at a time.
        /// </summary>
        public bool UpdateQRCategories(IEnumerable<QRCategoryTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    var item = database.Table<QRCategoryTable>().FirstOrDefault(t => t.QuickReferenceId == s.QuickReferenceId);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRCategoryTable Inserted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRCategoryTable Deleted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }

                        else
                        {
                            database.Update(item);
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRCategoryTable Updated : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }

                    }
                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge for one-column steps, keyed on QuickReferenceId. Here the insert is
        /// logged before the write, and the delete and update after it.
        /// </summary>
        public bool UpdateQROneColumnStep(IEnumerable<QROneColumnStepTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    var item = database.Table<QROneColumnStepTable>().FirstOrDefault(t => t.QuickReferenceId == s.QuickReferenceId);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QROneColumnStepTable Inserted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                            database.Insert(item);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QROneColumnStepTable Deleted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }

                        else
                        {
                            database.Update(item);
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QROneColumnStepTable Updated : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }

                    }
                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Same two-pass merge for two-column steps, keyed on QuickReferenceId, with each write
        /// logged after it succeeds.
        /// </summary>
        public bool UpdateQRTwoColumnStep(IEnumerable<QRTwoColumnStepTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                database.BeginTransaction();
                items.ToList().ForEach(s =>
                {

                    var item = database.Table<QRTwoColumnStepTable>().FirstOrDefault(t => t.QuickReferenceId == s.QuickReferenceId);
                    if (item != null)
                    {
                        if (item.ID.HasValue)
                            s.ID = item.ID;
                    }


                });
                foreach (var item in items)
                {
                    if (!item.ID.HasValue)
                    {
                        if (!item.IsDeleted)
                        {
                            database.Insert(item);
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRTwoColumnStepTable Inserted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }
                    }
                    else
                    {
                        if (item.IsDeleted)
                        {
                            database.Delete(item);
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRTwoColumnStepTable Deleted : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }

                        else
                        {
                            database.Update(item);
                            Logger.LogMsg(LogType.Debug, MethodBase.GetCurrentMethod().Name + " QRTwoColumnStepTable Updated : ID " + item.QuickReferenceId + " Name: " + item.CategoryName, GAEventCategory.Debug);
                        }

                    }
                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }

        /// <summary>
        /// Refreshes rows of DownloadedDocumentsTable for documents that already have one, matched
        /// on DocumentID. It never inserts or deletes and does not look at IsDeleted, so a deleted
        /// document's downloaded row still gets the new title, link and category. Returns true once
        /// the transaction commits.
        /// </summary>
        public bool UpdateDownloadedDocuments(IEnumerable<DocumentTable> items)
        {
            var database = new SQLiteConnection(DatabasePath,true);
            Monitor.Enter(_object);
            try
            {
                // Unlike the merges, there is no separate first pass: each document is looked up
                // and written within the same loop.
                database.BeginTransaction();
                foreach(DocumentTable dc in items)
                {
                    // Only the first downloaded row with this DocumentID is refreshed. Documents
                    // that were never downloaded have no row and are skipped.
                    var dtb = database.Table<DownloadedDocumentsTable>().FirstOrDefault(t => t.DocumentID == dc.DocumentID);
                    if (dtb != null)
                    {
                        if(dtb.ID != null)
                        {
                            // A stored link that is null throws here, and the catch turns that
                            // into false for the whole batch. Example: a stored link A and an
                            // incoming link B mark an update as available and store B.
                            if(!dtb.DocumentLink.Equals(dc.DocumentLink))
                            {
                                dtb.ID = dtb.ID;
                                // IsUpdated is reset in both branches. Only a changed link raises
                                // IsUpdateAvailable.
                                dtb.IsUpdated = false;
                                dtb.IsUpdateAvailable = true;
                                dtb.DocumentLink = dc.DocumentLink;
                                dtb.DocumentTitle = dc.DocumentTitle;
                                dtb.Category = dc.Category;
                                dtb.CategoryId = dc.CategoryId;
                            }
                            else
                            {
                                dtb.ID = dtb.ID;
                                dtb.IsUpdated = false;
                                // The links match. An earlier sync may already have stored the new
                                // link, so a pending update flag stays until the user updates.
                                dtb.DocumentLink = dc.DocumentLink;
                                dtb.DocumentTitle = dc.DocumentTitle;
                                dtb.Category = dc.Category;
                                dtb.CategoryId = dc.CategoryId;
                            }
                            // The row is written back whether or not any field changed, so each
                            // matched document costs one update.
                            database.Update(dtb);
                        }
                    }
                }
                database.Commit();
                return true;
            }
            catch (Exception ex)
            {
                GASCall.Track_App_Exception(ex + "", false);
                Console.WriteLine("Exception Update Announcement : " + ex);
                return false;
            }
            finally
            {
                database.Close();
                Monitor.Exit(_object);
            }

        }
    }


}
