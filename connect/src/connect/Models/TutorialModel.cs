/*
 * Describes one tutorial entry by its language, title, image and link.
 */
namespace Connect.Models
{
    public class TutorialModel
    {
        // "en" or "ar".
        public string Language { get; set; }
        public string Title { get; set; }
        public string Img { get; set; }
        public string Link { get; set; }
    }
}
