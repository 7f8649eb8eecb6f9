// Stand-in for HtmlLabel.Forms.Plugin (package Xam.Plugin.HtmlLabel), which no registry reachable here serves:
// a Label whose Text holds HTML; turning the markup into styled text is the renderer's.
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
    }
}
