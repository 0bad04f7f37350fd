/*
 * Contract for extracting content strings, reporting errors through an out flag.
 */
namespace Connect.Content
{
    internal interface IFullContentsExtractor
    {
        string[] ExtractFullContents( out bool raisederror );
    }
}
