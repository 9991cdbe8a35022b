// Stand-in for the DG.Tweening package, which no registry serves: GameController only imports its
// namespace, so one empty type holds it.
namespace DG.Tweening
{
    internal static class TweeningStandIn
    {
    }
}
