/*
 * Deletes a file or folder object in stages: it loads the object, schedules image store cleanup
 * jobs for the affected entity ids, deletes the entities, and finally removes the object record
 * from the object store. The ids are gathered by searching entities, so this has to happen while
 * the entities still exist. Cancellation is checked between stages, so a cancelled job can leave
 * entities deleted while the object record remains.
 */
using Connect.FileStore;
using Connect.Logging;
using Connect.MetaStore;
using Connect.Scheduler;
using Connect.Shared.ResourcesAndLocale;
using System;
using System.Collections.Generic;

namespace Connect.Content
{
	public class DeleteObjectJob : ObjectJob
	{
        public DeleteObjectJob(Guid objectId, string path)
            : base(objectId, JobPriority.High, string.Format("DeleteObjectJob for {0} ({1})", path, objectId))
        {
        }

		public DeleteObjectJob(Guid objectId, string description, JobPriority priority, DateTime createTime, Dictionary<string, string> properties)
			: base(objectId, description, priority, createTime, properties)
		{
		}

        protected override void OnExecute()
		{
			Object containerObj = Objects.GetObjectById(ObjectId);
			// A missing object is logged and the job ends without deleting anything.
			if (containerObj == null)
			{
				Logger.Error(string.Format("DeleteObjectJob - Object {0} no longer existed when job executed", ObjectId));
				return;
			}

			if (IsCancelled())
				return;

			SetCurrentJobData(new CurrentJobData(this.ObjectId, "Connect.FileSystem.File", containerObj.FullPathString, ProcessStateType.Delete));

			//gather child entity ids so we can remove them from the image store after they've been deleted from the meta store
			List<Guid> idList = new List<Guid>();
			// For a file, the file's own id and the ids of its child entities go into a single
			// CleanupImageStoreJob.
			if (containerObj.ObjectType == ObjectType.File)
			{
				idList.Add(ObjectId);

				SearchResult searchResult = EntityManager.Instance.GetChildEntities(ObjectId, false);
				// Hits can be null when nothing matched; then only the file's own id is scheduled.
				if (searchResult.Hits != null)
				{
					foreach (Entity e in searchResult.Hits)
					{
						idList.Add(e.Id);
					}
				}
				JobScheduler.Instance.Schedule(new CleanupImageStoreJob(idList.ToArray()));
			}
			else if (containerObj.ObjectType == ObjectType.Folder)
			{
				//gather entities that have thumbnails, make an image store cleanup job for them
				GatherIDsByPathAndPropertyAndDoAction(containerObj.PathId, new SearchParameter.Property(Entity.THUMBNAIL_PROPERTY_MONIKER, "*"), ThumbnailCleanupJobScheduler);
			}

			if (IsCancelled())
				return;

			// A folder removes its whole entity hierarchy by path id. A file first removes
			// entities whose parent-file property holds its id, and then its own entity.
			if (containerObj.ObjectType == ObjectType.Folder)
			{
				EntityManager.Instance.DeleteEntityHierarchy(containerObj.PathId);
			}
			else
			{
				EntityManager.Instance.DeleteEntitiesByProperty(new SearchParameter.Property(Connect.Shared.ResourcesAndLocale.Properties.SysProp_ParentFileId_PropertyMoniker, containerObj.Id));
				EntityManager.Instance.DeleteEntity(containerObj.Id);
			}

			if (IsCancelled())
				return;

			IObjectStore objects = MetaStorage.Instance.GetStore<IObjectStore>();
			// The object record is removed last, after the entities.
			objects.DeleteObject(ObjectId);
		}

		/// <summary>
		/// Pages through the entities under pathID that match property, asking for up to 1000 hits
		/// per call. Each returned page's ids are passed to action in one call, and each following
		/// page is fetched with the previous bookmark. The loop stops when the bookmark is empty or
		/// the result or its Hits is null. A page with non-null but empty Hits still calls action
		/// with an empty array.
		/// </summary>
		private void GatherIDsByPathAndPropertyAndDoAction(long pathID, SearchParameter.Property property, Action<Guid[]> action)
		{
			List<Guid> idList = new List<Guid>();
			int hitCount = 1000;
			SearchResult searchResult = EntityManager.Instance.GetEntitiesByPathAndProperty(pathID, property, false, hitCount, string.Empty);
			while (searchResult != null && searchResult.Hits != null)
			{
				foreach (Entity e in searchResult.Hits)
				{
					idList.Add(e.Id);
				}
				action(idList.ToArray());
				// Clearing the list means each call to action gets only the current page's ids.
				idList.Clear();

				if (!string.IsNullOrEmpty(searchResult.Bookmark))
				{
					searchResult = EntityManager.Instance.GetEntitiesByPathAndProperty(pathID, property, false, hitCount, searchResult.Bookmark);
				}
				else
				{
					searchResult = null;
				}
			}
		}

		private void SnapshotCleanupJobScheduler(Guid[] ids)
		{
			JobScheduler.Instance.Schedule(new DeleteSnapshotsJob(ids));
		}

		/// <summary>
		/// Used as the folder action, so each page of thumbnail entity ids becomes its own cleanup
		/// job.
		/// </summary>
		private void ThumbnailCleanupJobScheduler(Guid[] ids)
		{
			JobScheduler.Instance.Schedule(new CleanupImageStoreJob(ids));
		}

	}
}
