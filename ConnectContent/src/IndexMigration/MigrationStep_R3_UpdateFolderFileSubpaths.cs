/*
 * Brings file and folder entities up to record version 3.0. Files get their uppercase extension as
 * a subclass and may be queued for full-contents extraction, folders get an empty subclass, and
 * both get the new version stamp. IsMigrationRequired compares two hit counts.
 * GetEntitiesToMigrate pages through all file and folder entities in id order, using a bookmark
 * and crawl count kept in the instance and never reset. MigrateEntity only changes the entity in
 * memory, so the caller must save it.
 */
using System.Collections.Generic;
using System.IO;
using Connect.Extraction;
using Connect.Shared.ResourcesAndLocale;

namespace Connect.Content.IndexMigration
{
    internal class MigrationStep_R3_UpdateFolderFileSubpaths : IMigrationStep
    {
        /// <summary>
        /// Entities whose record version is below this value are migrated, and each migrated entity
        /// is stamped with it.
        /// </summary>
        private const double DESIRED_RECORD_VERSION = 3.0;
        /// <summary>
        /// Bookmark of the last fully consumed search page. It is null until a page is read, so
        /// later calls continue paging where the previous call stopped.
        /// </summary>
        private string m_bookmark;
        /// <summary>
        /// Hits examined across all calls, whether or not they needed migration. It is compared
        /// with the search's TotalHits to stop paging.
        /// </summary>
        private long m_totalEntitiesCrawled;
        private IEntityManager m_entityManager;

        public MigrationStep_R3_UpdateFolderFileSubpaths()
        {
            // Uses the shared entity manager; the other constructor lets a caller supply its own.
            m_entityManager = EntityManager.Instance;
        }

        public MigrationStep_R3_UpdateFolderFileSubpaths(IEntityManager em)
        {
            m_entityManager = em;
        }

        public bool IsMigrationRequired()
        {
            long entitiesWithFolderFileType = m_entityManager.SearchHits(GetAllFolderFileEntitiesSearchParam(), false);
            long entitiesWithFolderFileTypeAndVersion = m_entityManager.SearchHits(GetMigratedFolderFileEntitiesSearchParam(), false);
            // Equal counts mean every file and folder entity already has version 3.0 or higher.
            // For example, 500 entities with 480 migrated gives true.
            return entitiesWithFolderFileType != entitiesWithFolderFileTypeAndVersion;
        }

        public List<Entity> GetEntitiesToMigrate(int batchSize)
        {
            List<Entity> result = new List<Entity>();
            while (result.Count < batchSize) //continue until we have one batchsize worth of entities to migrate
            {
                // The search itself is rebuilt on every round; only the bookmark decides which
                // page comes back.
                SearchParameter sp = GetAllFolderFileEntitiesSearchParam();
                if (!string.IsNullOrEmpty(m_bookmark))
                {
                    sp.Bookmark = m_bookmark;
                }

                SearchResult query = m_entityManager.Search(sp, false);
                // An empty page means the search is exhausted, so a partly filled or empty list is
                // returned.
                if (query.Hits.Length == 0)
                {
                    break;
                }

                bool needToUpdateBookmark = true;
                for (int i = 0; i < query.Hits.Length; i++)
                {
                    var entity = query.Hits[i];
                    // Counted before the version check, so hits that need no migration still move
                    // the crawl toward TotalHits.
                    m_totalEntitiesCrawled++;

                    if (DoesEntityNeedToBeMigrated(entity))
                    {
                        result.Add(entity);
                    }

                    // Example: with batchSize 100, 70 hits already collected and a 50-hit page of
                    // old entities, the batch fills at i = 29. That is not the last hit, so the
                    // bookmark is left as it was.
                    if (result.Count >= batchSize)
                    {
                        //if this is the last query hit, we can snap the bookmark ahead to the next result.
                        //otherwise, keep the current bookmark so we don't skip migrating this guy.
                        if (i >= query.Hits.Length - 1)
                        {
                            break;
                        }
                        else
                        {
                            // Keeping the old bookmark makes the next call re-read this page. Hits
                            // from it that were already returned go through
                            // DoesEntityNeedToBeMigrated again there.
                            needToUpdateBookmark = false;
                            break;
                        }
                    }
                }

                if (needToUpdateBookmark)
                {
                    m_bookmark = query.Bookmark;
                }

                // Ends the loop once as many hits have been examined as the search reports in
                // total, even if the batch is not full.
                if (m_totalEntitiesCrawled >= query.TotalHits)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines if the entity is applicable to be migrated to this version.
        /// </summary>
        private bool DoesEntityNeedToBeMigrated(Entity e)
        {
            bool needsMigration = false;
            var entityVersion = e.GetSystemPropertyValue(Entity.RECORDVERSION_PROPERTY_MONIKER);
            // -1 stands for an unknown version, so an entity without a readable version always
            // counts as older than 3.0.
            double entityVersionNumeric = -1;
            if (entityVersion != null)
            {
                try
                {
                    // This cast only unboxes a stored double. Any other boxed type, such as an
                    // int, throws and falls back to -1.
                    entityVersionNumeric = (double)entityVersion;
                }
                catch
                {
                    entityVersionNumeric = -1;
                }
            }

            // Class names are compared ignoring case, and only files and folders qualify.
            if (entityVersionNumeric < DESIRED_RECORD_VERSION && //version is older than what we want
                (string.Compare(e.Class, "Connect.FileSystem.File", true) == 0 ||
                string.Compare(e.Class, "Connect.FileSystem.Folder", true) == 0))
            {
                needsMigration = true;
            }

            return needsMigration;
        }

        /// <summary>
        /// Migrates the provided entity.  The migrated entity IS NOT saved within the manager.
        /// </summary>
        public Entity MigrateEntity(Entity e)
        {
            if (DoesEntityNeedToBeMigrated(e))
            {
                if (string.Compare(e.Class, "Connect.FileSystem.File", true) == 0)
                {
                    // For "report.pdf" the subclass is "PDF". A name with no extension gives an
                    // empty subclass, because TrimStart removes all leading dots.
                    string subclass = Path.GetExtension(e.Name).TrimStart(new char[] { '.' }).ToUpper();
                    e.UpdateSystemPropertyValue(Properties.SysProp_SubClass_PropertyName, Properties.SysProp_SubClass_PropertyMoniker, subclass);

                    string fullPath = System.IO.Path.Combine(e.Path, e.Name);
                    ExtractionManager em = ExtractionManagerFactory.GetExtractionManager();
                    // The extension passed here keeps its dot, such as ".pdf", unlike the subclass
                    // above. It comes from the same name, since Combine appends the name last.
                    if (em.IsFileTypeFullContentsEnabled(System.IO.Path.GetExtension(fullPath)))
                    {
                        ObjectJobQueue.Instance.Enqueue(new FileFullContentsJob(e.Id, fullPath));
                    }
                }
                else if (string.Compare(e.Class, "Connect.FileSystem.Folder", true) == 0)
                {
                    // Folders get an explicitly empty subclass rather than no value.
                    e.UpdateSystemPropertyValue(Properties.SysProp_SubClass_PropertyName, Properties.SysProp_SubClass_PropertyMoniker, string.Empty);
                }

                //update the entity's format version property
                e.UpdateSystemPropertyValue(Properties.SysProp_RecordVersion_PropertyMoniker, Properties.SysProp_RecordVersion_PropertyMoniker, DESIRED_RECORD_VERSION);
            }

            //return the migrated entity
            return e;
        }

        private SearchParameter GetMigratedFolderFileEntitiesSearchParam()
        {
            SearchParameter sp = GetAllFolderFileEntitiesSearchParam();

            //need the search to also check that the record version property is equal or greater than this migration step version
            List<SearchParameter.Condition> conds = new List<SearchParameter.Condition>();
            // Existing conditions are copied so the version condition is added to them rather than
            // replacing them.
            if (sp.Conditions != null)
            {
                conds = new List<SearchParameter.Condition>(sp.Conditions);
            }

            SearchParameter.Condition recordVersionCondition = new SearchParameter.Condition();
            // Must plus GTEQ limits the class query to entities whose record version is 3.0 or
            // higher, which IsMigrationRequired counts as already migrated.
            recordVersionCondition.Property = new SearchParameter.Property(Properties.SysProp_RecordVersion_PropertyMoniker, DESIRED_RECORD_VERSION);
            recordVersionCondition.Rule = SearchParameter.Condition.RuleType.Must;
            recordVersionCondition.Operator = SearchParameter.Condition.OperatorType.GTEQ;
            conds.Add(recordVersionCondition);

            sp.Conditions = conds.ToArray();
            return sp;
        }

        /// <summary>
        /// The search parameter used to retrieve all File and Folder entities
        /// </summary>
        private SearchParameter GetAllFolderFileEntitiesSearchParam()
        {
            SearchParameter sp = new SearchParameter();

            SearchParameter.Condition classFile = new SearchParameter.Condition();
            classFile.Property = new SearchParameter.Property(Properties.SysProp_Class_PropertyName, "Connect.FileSystem.File".ToLower());
            // Two May conditions inside a Must group match an entity whose class is either file or
            // folder. The values are lowercased for the search.
            classFile.Rule = SearchParameter.Condition.RuleType.May;
            classFile.Operator = SearchParameter.Condition.OperatorType.EQ;

            SearchParameter.Condition classFolder = new SearchParameter.Condition();
            classFolder.Property = new SearchParameter.Property(Properties.SysProp_Class_PropertyName, "Connect.FileSystem.Folder".ToLower());
            classFolder.Rule = SearchParameter.Condition.RuleType.May;
            classFolder.Operator = SearchParameter.Condition.OperatorType.EQ;

            SearchParameter.Group g = new SearchParameter.Group();
            g.Conditions = new SearchParameter.Condition[] { classFile, classFolder };
            g.Rule = SearchParameter.Group.RuleType.Must;

            sp.Groups = new SearchParameter.Group[] { g };
            // Ascending id order gives the stable ordering the bookmark paging in
            // GetEntitiesToMigrate relies on.
            sp.Sort = new SearchParameter.SortProperty[] { new SearchParameter.SortProperty() { Direction = SearchParameter.SortProperty.DirectionType.Ascending, Name = Properties.SysProp_Id_PropertyMoniker } };

            return sp;
        }
    }
}
