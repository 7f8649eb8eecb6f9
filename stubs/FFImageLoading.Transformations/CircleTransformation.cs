// Stand-in for FFImageLoading.Transformations (package Xamarin.FFImageLoading.Transformations), which no registry
// reachable here serves: the circle crop that Carteirinha puts on the member's photo, applied by the renderer.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
