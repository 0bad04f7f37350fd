/*
 * Fixed string values, one per command action category; as const fields they are copied into each
 * calling assembly at compile time.
 */
namespace Connect.Shared.ResourcesAndLocale
{
    public class CommandActionCategories
    {
        public const string Explore = "Explore";
        public const string Properties = "Properties";
        public const string GoToFolder = "GoToFolder";
        public const string Statistics = "Statistics";
        public const string OpenAndFindText = "OpenAndFindText";
        public const string Remove = "Remove";
    }
}
