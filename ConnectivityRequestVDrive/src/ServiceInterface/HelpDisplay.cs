namespace Connectivity.Request.VDrive.ServiceInterface
{
    /// <summary>
    /// List of top level help links.
    /// </summary>
    public enum HelpTopics
    {
        /// <summary>
        /// Members carry implicit values 0 to 3 in declaration order, so General is also the
        /// default. Reordering or inserting members changes any stored or transmitted numeric
        /// values.
        /// </summary>
        General,
        Search,
        Config,
        AddSource
    }

    /// <summary>
    /// Base methods for help.
    /// </summary>
    public interface IHelpDisplay
    {
        /// <summary>
        /// Bring up top level help links.
        /// </summary>
        void ShowTopLevelHelp();

        /// <summary>
        /// Bring up help on a given topic.
        /// </summary>
        /// <param name="topic">Link to anchor point on page</param>
        void ShowHelp(string topic);

        /// <summary>
        /// Bring up help on a given topic.
        /// </summary>
        /// <param name="topic">Link to anchor point on page</param>
        void ShowHelp(HelpTopics topic);
    }
}
