// Stand-in for Plugin.Media (not served here): the camera is available, and taking or picking a photo writes a
// blank 1x1 white PNG to a new file under <temp>/GalsaVo.Media and returns it (never cancelled).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation : IMedia
    {
        static readonly byte[] placeholderPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

        public static string Folder { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GalsaVo.Media");

        /// <summary>
        /// Always true in this stub, unlike Plugin.Media, where it depends on whether the device
        /// has a camera.
        /// </summary>
        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Never null here, unlike Plugin.Media, which gives null when the user cancels; options
        /// other than Directory and Name are ignored.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(WritePlaceholder(options?.Directory, options?.Name));
        }

        /// <summary>
        /// The options are ignored here, whereas Plugin.Media applies PhotoSize and
        /// CompressionQuality to the picked photo.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options)
        {
            return Task.FromResult(WritePlaceholder(null, null));
        }

        static MediaFile WritePlaceholder(string directory, string name)
        {
            var folder = string.IsNullOrEmpty(directory) ? Folder : System.IO.Path.Combine(Folder, directory);
            Directory.CreateDirectory(folder);
            var fileName = string.IsNullOrEmpty(name) ? "photo-" + Guid.NewGuid() + ".png" : System.IO.Path.GetFileName(name);
            var path = System.IO.Path.Combine(folder, fileName);
            File.WriteAllBytes(path, placeholderPng);
            return new MediaFile(path);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options);
    }

    public enum CameraDevice
    {
        Rear
    }

    public enum PhotoSize
    {
        Medium
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public CameraDevice DefaultCamera { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public bool SaveMetaData { get; set; }
        public bool SaveToAlbum { get; set; }
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public bool SaveMetaData { get; set; }
    }

    /// <summary>A photo on disk; each GetStream opens the file anew, and Dispose leaves the file in place.</summary>
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        public void Dispose()
        {
        }
    }
}
