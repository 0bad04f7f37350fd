// Stand-in for Plugin.Media (NuGet Xam.Plugin.Media), for running on the stand-in phone:
// the picked file and the options the app passes when picking.
using System.IO;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int MaxWidthHeight { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}
