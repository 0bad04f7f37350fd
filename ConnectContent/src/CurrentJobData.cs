namespace Connect.Content
{
    using System;

    /// <summary>
    /// Describes the job being processed now. Every member except DeepObjectCount and JobId is
    /// fixed at construction.
    /// </summary>
    public class CurrentJobData : ICloneable
    {
        public CurrentJobData(Guid objectId, string classValue, string fullPath, ProcessStateType pStateType)
        {
            ObjectId = objectId;
            Class = classValue;
            FullPath = fullPath;
            this.ProcessStateType = pStateType;
        }

        /// <summary> Gets the associated objectId.</summary>                
        public Guid ObjectId { get; private set; }
        /// <summary> Gets the class name of the current process.</summary>                
        public string Class { get; private set; }
        /// <summary> Gets the current full path name.</summary>                
        public string FullPath { get; private set; }
        /// <summary> Gets the current process state type.</summary>                
        public ProcessStateType ProcessStateType { get; private set; }
        /// <summary> 
        /// Gets or sets the number of deep objects (files only).
        /// Not set if not known. (e.g. crawl operation).
        /// </summary> 
        public long DeepObjectCount { get; set; }  // cannot be private because it is changed

        /// <summary> Gets the currently associated process Id.  Used internally.</summary>
        internal Guid JobId { get; set; }

        #region ICloneable Members

        /// <summary>
        /// JobId is not copied, so a clone carries an empty Guid there even when the source had
        /// one.
        /// </summary>
        public object Clone()
        {
            // DeepObjectCount is set after construction because the constructor has no parameter
            // for it; without this line the clone would report zero.
            return new CurrentJobData(ObjectId, Class, FullPath, ProcessStateType) { DeepObjectCount = this.DeepObjectCount };
        }

        #endregion
    }
}
