// Stand-in for the GPM UI plug-in's namespace Gpm.Ui: the game only imports it (a `using` line) and calls nothing
// in it, so one empty type makes the namespace exist.
namespace Gpm.Ui
{
    public class InfiniteScroll : UnityEngine.MonoBehaviour { }
}
