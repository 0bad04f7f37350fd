namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// Represents the size that the icon will be in pixels. Normal image icons should
    /// be 32x32. This should always be the first values specified incase no other icons
    /// are found, and a nullop will end the search even thought there are more values
    /// after it in the list.
    /// </summary>
    public enum IconSize
    {
        /// <summary>
        /// Use this value for icons that are sized 16x16. This size is recommended for 
        /// extensions and visual markers to indicate aspects of the file item that could 
        /// not be well indicated w/ the normal content icons.
        /// </summary>
        Small_16 = 0x01,
        /// <summary>
        /// Use this value for icons that are sized 32x32. This size is the default size 
        /// that is used in UI.
        /// </summary>
        Large_32 = 0x00,
        /// <summary>
        /// Use this value for icons that are sized 48x48. This size is not used by synapse, 
        /// there are theme settings to use the extra large icons instead of the normal size,
        /// but this behavior is unsupported and not recommended.
        /// </summary>
        ExtraLarge_48 = 0x02,
        /// <summary>
        /// Use this value for icons that are 256x256 in size. This size is not currently used
        /// for any purpose in synapse, there's reservations to re-purpose this size for some
        /// jumbo-tron like features that are still in development but are currently un-scoped
        /// as of yet.
        /// </summary>
        Jumbo_256 = 0x04
    }
}
