using System;
using Connect.Logging;
using Connect.Exceptions;
using Connect.Shared.ResourcesAndLocale;

namespace Connect.Content
{
    /// <summary>
    /// Base Entity Extractor
    /// </summary>
    /// <remarks>
    /// This is the base entity extractor class and can't be used to extract
    /// an entity. The class types and anything above it are the ones that
    /// need this extractor. Class types on wards will use a class specific
    /// extractor. 
    /// </remarks>
    internal abstract class EntityExtractor
    {
        #region Public members

        /// <summary>
        /// Public method that extracts the entity based on its id and type
        /// </summary>
        /// <returns>A complete entity</returns>
        public abstract Entity Extract();

        /// <summary>
        /// Returned in place of a full entity by callers that need an entity before extraction is
        /// done.
        /// </summary>
        public abstract Entity GetPlaceHolderEntity();

        public Guid EntityId { get; private set; }
        public Guid ParentId { get; private set; }

        public string Path { get; private set; }

        #endregion Public members

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entityId"></param>
        /// <param name="parentId"></param>
        /// <param name="path"></param>
        public EntityExtractor(Guid entityId, Guid parentId, string path)
        {
            // An empty path is rejected the same way as null, so every extractor always has a
            // non-empty path.
            if (String.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");

            EntityId = entityId;
            ParentId = parentId;
            Path = path;
        }

        #endregion Constructor
    }
}
