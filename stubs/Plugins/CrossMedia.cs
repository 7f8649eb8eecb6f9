// Stand-in for Plugin.Media (package Xam.Plugin.Media), which no registry reachable here serves: the phone's camera
// and gallery. There is no camera here. The gallery is the user's pictures folder, and picking a photo takes the
// newest image file in it.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        static readonly string[] imagens = { ".png", ".jpg", ".jpeg", ".gif", ".bmp" };

        public bool IsCameraAvailable => false;

        public bool IsTakePhotoSupported => false;

        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            throw new NotSupportedException("Não há câmera.");
        }

        /// <summary>
        /// The newest image file of the pictures folder, or null when there is none.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options)
        {
            var pasta = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            var arquivo = Directory.Exists(pasta)
                ? new DirectoryInfo(pasta).GetFiles()
                    .Where(f => imagens.Contains(f.Extension.ToLowerInvariant()))
                    .OrderByDescending(f => f.LastWriteTimeUtc)
                    .FirstOrDefault()
                : null;

            return Task.FromResult(arquivo == null ? null : new MediaFile(arquivo.FullName));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public enum PhotoSize
    {
        Medium,
        Large
    }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public string Directory { get; set; }
        public string Name { get; set; }
    }
}
