/*
 * Reconciles a folder's database records with the files on disk and with the current file type
 * configuration. It first deletes file objects whose extension has no configuration date. It then
 * crawls the folder on disk: a file with an existing entity is queued as a DirtyJob if it was
 * indexed before its type's configuration date, and a file with no entity gets a new file object.
 * Finally it queues a RescanFolderJob for each child folder object, so a rescan spreads down the
 * tree one level per job.
 */
using Connect.Extraction;
using Connect.Logging;
using Connect.Shared.ResourcesAndLocale;
using System;
using System.Collections.Generic;
using System.IO;

namespace Connect.Content
{
    public class RescanFolderJob : ObjectJob
    {
        public RescanFolderJob(Guid folderObjectId, string path)
            : base(folderObjectId, JobPriority.Normal, string.Format("RescanFolderJob for {0}", path))
        {
        }

        public RescanFolderJob(Guid objectId, string description, JobPriority priority, DateTime createTime, Dictionary<string, string> properties)
            : base(objectId, description, priority, createTime, properties)
        {
        }

        protected override void OnExecute()
        {
            Object containerObj = Objects.GetObjectById(ObjectId);

            if (containerObj == null)
            {
                Logger.Error(string.Format("RescanFolderJob - Folder {0} no longer existed when job executed", ObjectId));
                // A missing folder is logged, and its id is also passed to DeleteObject before the
                // job ends.
                Objects.DeleteObject(ObjectId);
                return;
            }

            if (containerObj.ObjectType != ObjectType.Folder)
            {
                Logger.Error(string.Format("RescanFolderJob - Object {0} is not a folder", ObjectId));
                return;
            }

            // Dates are looked up by extension, upper-cased and without its dot, so "report.pdf"
            // is looked up as "PDF".
            Dictionary<string, DateTime> configDates = ExtractionManagerFactory.GetExtractionManager().GetAllFileTypeConfigurationDates();
            Object[] dbFileObjectsInFolder = Objects.GetObjectsByParent(ObjectId, ObjectType.File);
            foreach (Object fileObj in dbFileObjectsInFolder)
            {
                // A name with no extension is looked up as the empty string, and the file is
                // deleted unless that key exists.
                string extension = Path.GetExtension(fileObj.Name).TrimStart(new char[] { '.' }).ToUpper();
                // if we no longer handle the extension (likely deleted)
                if (!configDates.ContainsKey(extension))
                {
                    Objects.DeleteObject(fileObj.Id);
                }
            }

            // Existing entities are fetched once, keyed by lower-cased full path, before crawling
            // starts.
            Dictionary<string, Entity> existingEntities = GetExistingChildFileEntities();
            FolderCrawler fc = new FolderCrawler(containerObj.FullPathString, Objects.FilterFile);
            foreach (string file in fc.GetFiles())
            {
                if (!string.IsNullOrEmpty(file))
                {
                    // Both sides are compared lower-cased, so a file whose path differs only in
                    // letter case matches its existing entity and no second object is created.
                    if (existingEntities.ContainsKey(file.ToLowerInvariant()))
                    {
                        Entity entity = existingEntities[file.ToLowerInvariant()];
                        DateTime dateIndexed = entity.DateIndexed;
                        string extension = Path.GetExtension(file).TrimStart(new char[] { '.' }).ToUpper();

                        // An entity indexed before its file type's configuration date is queued
                        // for reprocessing. Entities indexed after that date are left alone.
                        if (dateIndexed < configDates[extension])
                        {
                            ObjectJobQueue.Instance.Enqueue(new DirtyJob(entity.Id, file));
                        }
                    }
                    else
                    {
                        try
                        {
                            // If the file's size or write time cannot be read, the catch still
                            // creates the object, using the current local time and length 0.
                            FileInfo fi = new FileInfo(file);
                            Objects.CreateObject(ObjectType.File, file, containerObj.Id, fi.LastWriteTimeUtc, fi.Length);
                        }
                        catch (Exception exc)
                        {
                            Logger.Error(string.Format("Crawler Failed on file {0} exception: {1}", file, exc.Message));
                            Objects.CreateObject(ObjectType.File, file, containerObj.Id, DateTime.Now, 0);
                        }
                    }
                }
            }
            // Only child folder objects already in the database are queued; this job creates file
            // objects only.
            Object[] dbFolderObjectsInFolder = Objects.GetObjectsByParent(ObjectId, ObjectType.Folder);
            foreach (Object folderObj in dbFolderObjectsInFolder)
            {
                ObjectJobQueue.Instance.Enqueue(new RescanFolderJob(folderObj.Id, folderObj.FullPathString));
            }
        }

        /// <summary>
        /// Searches for entities whose parent id is this folder and whose class is the lower-cased
        /// file class, sorted by id ascending. Pages are followed by bookmark until the number of
        /// counted hits reaches TotalHits. Results are keyed by the lower-cased Path.Combine of
        /// entity path and name, and when two entities share a key the first one is kept.
        /// </summary>
        private Dictionary<string, Entity> GetExistingChildFileEntities()
        {
            SearchParameter.Condition parentConditon = new SearchParameter.Condition
            {
                Property = new SearchParameter.Property(Properties.SysProp_ParentID_PropertyName, ObjectId),
                Operator = SearchParameter.Condition.OperatorType.EQ,
                Rule = SearchParameter.Condition.RuleType.Must
            };

            SearchParameter.Condition typeCondition = new SearchParameter.Condition
            {
                Property = new SearchParameter.Property(Properties.SysProp_Class_PropertyName, "Connect.FileSystem.File".ToLower()),
                Operator = SearchParameter.Condition.OperatorType.EQ,
                Rule = SearchParameter.Condition.RuleType.Must
            };

            SearchParameter sp = new SearchParameter
            {
                Conditions = new SearchParameter.Condition[] { parentConditon, typeCondition },
                Sort = new SearchParameter.SortProperty[] { 
                    new SearchParameter.SortProperty{ Direction = SearchParameter.SortProperty.DirectionType.Ascending, Name = Properties.SysProp_Id_PropertyMoniker }
                }
            }
            ;

            // hitsCounter counts every hit, including duplicate paths, so the loop ends once the
            // counted hits reach the latest TotalHits. With zero total hits the search runs once.
            long hitsCounter = 0;
            long totalHits = 0;
            Dictionary<string, Entity> children = new Dictionary<string, Entity>();

            do
            {
                SearchResult searchResult = EntityManager.Instance.Search(sp, true);
                totalHits = searchResult.TotalHits;

                if (searchResult.Hits != null)
                {
                    foreach (Entity entity in searchResult.Hits)
                    {
                        hitsCounter++;

                        string path = Path.Combine(entity.Path, entity.Name).ToLowerInvariant();
                        if (!children.ContainsKey(path))
                        {
                            children.Add(path, entity);
                        }
                    }
                }

                // Storing the bookmark on sp makes the next Search resume after the page just
                // read.
                if (!string.IsNullOrEmpty(searchResult.Bookmark))
                {
                    sp.Bookmark = searchResult.Bookmark;
                }
            }
            while (hitsCounter < totalHits);

            return children;
        }

    }
}
