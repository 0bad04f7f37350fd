/*
 * The entity class strings share one dotted prefix; the xref subclass string starts with the block
 * subclass string, so a prefix test for blocks also matches xrefs.
 */
namespace Connect.Shared.ResourcesAndLocale
{
    public class Entities
    {
        public const string EntityClassFolder = "connect.filesystem.folder";
        public const string EntityClassFile = "connect.filesystem.file";
        public const string EntityClassFileElement = "connect.filesystem.fileelement";
        public const string EntitySubClassBlock = "acdbblocktablerecord";
        public const string EntitySubClassXref = "acdbblocktablerecord_xref";
        public const string EntitySubClassBlockReference = "acdbblockreference";
    }
}
