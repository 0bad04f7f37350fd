using System.Drawing;

namespace Connect.Content
{
    /// <summary>
    /// SubEntityClass holds information to describe basic details of a class
    /// </summary>
    /// <remarks>
    /// This is a light weight class and holds information we need to store
    /// class types in the entity store.
    /// </remarks>
    public class SubEntityClass
    {
        #region Public members

        /// <summary>
        /// Fields mirror what the entity store keeps for a class type; none are validated here.
        /// </summary>
        public string SystemName { get; set; }
        public string FriendlyName { get; set; }
        public string Category { get; set; }
        public bool IsContainer { get; set; }
        public Bitmap[] Icons { get; set; }

        #endregion Public members
    }
}
