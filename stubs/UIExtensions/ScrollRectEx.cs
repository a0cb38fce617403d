// Stand-in for Unity UI Extensions (namespace UnityEngine.UI.Extensions): ScrollRectEx, a ScrollRect that in
// the package hands drags in its non-scrolling direction on to a parent scroll. There are no drag events here,
// so it is a plain ScrollRect.
namespace UnityEngine.UI.Extensions
{
    public class ScrollRectEx : ScrollRect
    {
    }
}
