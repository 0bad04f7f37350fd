// Stand-in for Plugin.Media (NuGet Xam.Plugin.Media), for running on the stand-in phone: there is
// no gallery, so the phone hands in the path of the photo the user picks (CrossMedia.NextPickedPhotoPath).
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        /// <summary>The phone sets the path of the next picked photo; left null, the pick is cancelled.</summary>
        public static string NextPickedPhotoPath { get; set; }

        public bool IsPickPhotoSupported => true;

        public Task Initialize() => Task.CompletedTask;

        /// <summary>Hands back the phone's photo as it is; the stand-in does not resize it.</summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options)
        {
            var path = NextPickedPhotoPath;
            NextPickedPhotoPath = null;
            return Task.FromResult(path == null ? null : new MediaFile(path));
        }
    }
}
