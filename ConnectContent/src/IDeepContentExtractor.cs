/*
 * Contract for deriving further entities from existing ones, reporting errors through an out flag.
 */
namespace Connect.Content
{
    internal interface IDeepContentExtractor
    {
        Entity[] ExtractDeepContentEntities( Entity[] existingEntities, out bool raisederror );
    }
}
