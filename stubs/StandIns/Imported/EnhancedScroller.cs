// Stand-in for the EnhancedScroller plug-in's namespace EnhancedUI.EnhancedScroller: the game only imports it
// (a `using` line) and calls nothing in it, so one empty type makes the namespace exist.
namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScroller : UnityEngine.MonoBehaviour { }
}
