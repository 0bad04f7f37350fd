/*
 * Extracts a file's full text and stores it on the file's entity, marking indexing as completed.
 * It checks that the object exists, is a file and is not flagged toxic, builds a FileExtractor,
 * and runs extraction only if the file supports it. It then writes index status, date indexed, an
 * optional error code and the text to the entity in one UpdateEntities call. Each stage's time is
 * appended to a multi-line log written at Info level at the end. When the content manager asks for
 * it, extraction and storage times are also saved as properties in a second update.
 */
using Connect.Extraction;
using Connect.Logging;
using Connect.MetaStore;
using Connect.Shared.ResourcesAndLocale;
using Connect.Shared.ResourcesAndLocale.DoNotReferenceDirectly;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Connect.Content
{
    public class FileFullContentsJob : ObjectJob
    {
        public FileFullContentsJob(Guid objectId, string path)
            : base(objectId, JobPriority.Lowest, string.Format("FileFullContentsJob for Object {0} ({1})", path, objectId))
        {
        }

        public FileFullContentsJob(Guid objectId, string description, JobPriority priority, DateTime creationTime, Dictionary<string, string> properties)
            : base(objectId, description, priority, creationTime, properties)
        {
        }

        protected override void OnExecute()
        {
            // Measures the whole job, including lookups and logging setup, for the final total
            // line.
            Stopwatch totalJobTime = new Stopwatch();
            totalJobTime.Start();

            // Get File Object
            Object containerObj = Objects.GetObjectById(ObjectId);
            if (containerObj == null)
            {
                Logger.Error(string.Format("FileFullContentsJob - file {0} no longer existed when job executed", ObjectId));
                return;
            }

            if (containerObj.ObjectType != ObjectType.File)
            {
                Logger.Error(string.Format("FileFullContentsJob - Object {0} is not a file", ObjectId));
                return;
            }

            if (containerObj.IsToxic)
            {
                // Flags the job as toxic and returns before any extractor is built or any entity
                // is touched.
                this.ToxicObject = true;
                return;
            }

            // Create file extractor
            FileExtractor extractor = new FileExtractor(ExtractionManagerFactory.GetExtractionManager(), new ObjectsBL(MetaStorage.Instance.GetStore<IObjectStore>()), new LoggerImpl(), containerObj.Id, containerObj.Id, containerObj.FullPathString);

            if (IsCancelled())
                return;

            string drillDownLog = "[FileFullContentsJob] " + containerObj.FullPathString;

            // Full Contents Extraction

            bool extractionRaisedError = false;
            string fullContents = string.Empty;

            // -1 means the stage did not run; the statistics block later stores only values above
            // -1.
            long extractFileContentTime = -1;
            Stopwatch timeTracker = new Stopwatch();
            // Files that don't support extraction skip straight to the entity update with empty
            // contents and no error, so they are still marked completed.
            if (extractor.DoesEntitySupportFullContentsExtraction())
            {
                SetCurrentJobData(new CurrentJobData(this.ObjectId, "Connect.FileSystem.File", containerObj.FullPathString, ProcessStateType.FullContent));

                timeTracker.Reset();
                timeTracker.Start();
                string[] extractedContents = extractor.ExtractFullContents(out extractionRaisedError);
                timeTracker.Stop();
                extractFileContentTime = timeTracker.ElapsedMilliseconds;
                drillDownLog += Environment.NewLine + string.Format("{0,12}", timeTracker.ElapsedMilliseconds.ToString()) + "ms -> Extract Full Contents";

                // Pieces are joined with single spaces and the trailing spaces are trimmed: {"a",
                // "b"} gives "a b " and then "a b". TrimEnd also removes any trailing spaces that
                // belonged to the last piece.
                if (extractedContents != null && extractedContents.Length > 0)
                {
                    StringBuilder fullContentsSB = new StringBuilder();
                    foreach (string s in extractedContents)
                    {
                        fullContentsSB.AppendFormat("{0} ", s);
                    }
                    fullContents = fullContentsSB.ToString();
                    fullContents = fullContents.TrimEnd(new char[] { ' ' });
                }
            }

            // A cancellation here discards the extracted text, and the entity is not marked
            // completed.
            if (IsCancelled())
            {
                return;
            }

            Entity containerEntity = EntityManager.Instance.GetEntity(ObjectId);

            long updatePropertiestime = -1;

            timeTracker.Reset();
            timeTracker.Start();
            // With no entity, nothing is stored and updatePropertiestime stays -1. The timer then
            // covers only this check, so the "Update Properties" log line is still written.
            if (containerEntity != null)
            {
                containerEntity.UpdateSystemPropertyValue(PropertiesResources.SysProp_IndexStatus_PropertyName, Entity.INDEX_STATUS_PROPERTY_MONIKER, PropertiesResources.SysPropValue_IndexstatusCompleted);
                containerEntity.UpdateSystemPropertyValue(PropertiesResources.SysProp_DateIndexed_PropertyName, Entity.DATE_INDEXED_PROPERTY_MONIKER, DateTime.UtcNow);

                // If there is no error already due to file fidelity checking, we set the error code if extraction was not complete
                if (containerEntity.IndexStatusError == null)
                {
                    // The Full error is set only when no earlier error is present, so an existing
                    // error value is never replaced.
                    if (extractionRaisedError)
                    {
                        containerEntity.UpdateSystemPropertyValue(PropertiesResources.SysProp_IndexStatusError_PropertyName, Entity.INDEXSTATUS_ERROR_PROPERTY_MONIKER, PropertiesResources.SysPropValue_IndexStatusError_Full);
                    }
                }

                // Empty contents leave the text property unwritten rather than setting it to an
                // empty string.
                if (!string.IsNullOrEmpty(fullContents))
                {
                    containerEntity.UpdateSystemPropertyValue(PropertiesResources.SysProp_Text_PropertyName, Entity.FULL_CONTENTS_PROPERTY_MONIKER, fullContents);
                }

                // Status, date, error and text changes are sent together in one update.
                EntityManager.Instance.UpdateEntities(new Entity[] { containerEntity });

                timeTracker.Stop();
                updatePropertiestime = timeTracker.ElapsedMilliseconds;
            }
            // If the branch above already stopped the timer, this second Stop changes nothing. It
            // matters only when there was no entity.
            timeTracker.Stop();
            drillDownLog += Environment.NewLine + string.Format("{0,12}", timeTracker.ElapsedMilliseconds.ToString()) + "ms -> Update Properties";

            totalJobTime.Stop();
            drillDownLog += Environment.NewLine + "------------------------------------------------------------";
            drillDownLog += Environment.NewLine + string.Format("{0,12}", totalJobTime.ElapsedMilliseconds.ToString()) + "ms    Total plus other overhead to complete FileFullContentsJob";

            if (ContentManager.Instance.StoreFileJobStatsAsProps)
            {
                // Re-reads the entity and issues a separate update only when at least one stage
                // produced a time.
                if (extractFileContentTime > -1 || updatePropertiestime > -1)
                {
                    Entity e = EntityManager.Instance.GetEntity(ObjectId);
                    if (e != null)
                    {
                        if (extractFileContentTime > -1)
                        {
                            e.UpdateSystemPropertyValue(Entity.Stat_ExtrationTime_FullContent_PROPERTY_MONIKER, Entity.Stat_ExtrationTime_FullContent_PROPERTY_MONIKER, extractFileContentTime);
                        }

                        if (updatePropertiestime > -1)
                        {
                            e.UpdateSystemPropertyValue(Entity.Stat_StorageTime_FullContent_PROPERTY_MONIKER, Entity.Stat_StorageTime_FullContent_PROPERTY_MONIKER, updatePropertiestime);
                        }
                        EntityManager.Instance.UpdateEntities(new Entity[] { e });
                    }
                }
            }
           
            // Each time is right-aligned in 12 characters, so 250 ms appears as nine spaces, then
            // "250ms -> Extract Full Contents".
            Logger.Info(drillDownLog);
        }
    }
}
