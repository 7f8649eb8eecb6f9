// Stand-in for FFImageLoading.Forms (package Xamarin.FFImageLoading.Forms), which no registry reachable here serves:
// an Image with the properties the pages set. Loading, caching and drawing are the renderer's, and there is none here.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }

        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
    }
}

namespace FFImageLoading.Work
{
    /// <summary>
    /// A change the renderer makes to the image before drawing it.
    /// </summary>
    public interface ITransformation
    {
    }
}
