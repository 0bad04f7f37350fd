/*
 * Runs the registered migration steps in list order. Each step that reports work hands out
 * entities in batches of BATCH_SIZE, and each entity passes through that step and every later step
 * before EntityManager.Instance saves the batch list. When a cancel event is given, it is polled
 * between steps, after each entity change and before each save, and the run returns as soon as it
 * is signalled.
 */
using System.Collections.Generic;
using System.Threading;

namespace Connect.Content.IndexMigration
{
    /// <summary>
    /// Coordinates migration actions in batches.
    /// </summary>
    internal class Migrator
    {
        /// <summary>
        /// Number of entities requested from a step per round before saving.
        /// </summary>
        private const int BATCH_SIZE = 100;
        private List<IMigrationStep> m_migrationSteps;

        public Migrator()
        {
            m_migrationSteps = new List<IMigrationStep>();
            // Steps must be added in version order, since each entity is run through the current
            // step and all steps after it.
            m_migrationSteps.Add(new MigrationStep_R3_UpdateFolderFileSubpaths());
        }

        /// <summary>
        /// Returns true if any of the steps indicate they want to run.
        /// </summary>
        public bool IsMigrationRequired()
        {
            foreach (var step in m_migrationSteps)
            {
                // Stops at the first step that reports work, so later steps are not queried.
                if (step.IsMigrationRequired())
                {
                    return true;
                }
            }
            return false;
        }

        public void Migrate()
        {
            // With no cancel event, the run is never cancelled.
            Migrate(null);
        }

        public void Migrate(ManualResetEvent cancelEvent)
        {
            for (int i = 0; i < m_migrationSteps.Count; i++)
            {
                if (IsCancelled(cancelEvent))
                {
                    return;
                }

                if (m_migrationSteps[i].IsMigrationRequired())
                {
                    List<Entity> entitiesToSave = new List<Entity>();

                    var entitiesToMigrate = m_migrationSteps[i].GetEntitiesToMigrate(BATCH_SIZE);
                    // A step signals it is finished by returning an empty list. Its own bookmark
                    // decides what the next call returns.
                    while (entitiesToMigrate.Count > 0)
                    {
                        //migrate all entities with all other needed steps
                        foreach (Entity entity in entitiesToMigrate)
                        {
                            Entity entityToMigrate = entity;
                            // Starts at i, not 0, because earlier steps already handled their own
                            // entities in earlier rounds of the outer loop.
                            for (int j = i; j < m_migrationSteps.Count; j++)
                            {
                                entityToMigrate = m_migrationSteps[j].MigrateEntity(entityToMigrate);
                                if (IsCancelled(cancelEvent))
                                {
                                    return;
                                }
                            }
                            entitiesToSave.Add(entityToMigrate);
                        }

                        // Checked before saving, so a cancel here leaves this batch's in-memory
                        // changes unsaved.
                        if (IsCancelled(cancelEvent))
                        {
                            return;
                        }

                        //save migrated entities
                        EntityManager.Instance.UpdateEntities(entitiesToSave.ToArray());

                        //get the next batch
                        entitiesToMigrate = m_migrationSteps[i].GetEntitiesToMigrate(BATCH_SIZE);
                    }
                }
            }
        }

        private bool IsCancelled(ManualResetEvent cancelEvent)
        {
            // WaitOne with a zero timeout only polls the event's state and never blocks.
            return cancelEvent != null && cancelEvent.WaitOne(0, false);
        }
    }
}
