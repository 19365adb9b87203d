// Stand-in for the Pathfinding.RVO namespace, which src/ names only in using lines. A namespace
// needs a type to exist in an assembly, hence the one empty class.
namespace Pathfinding.RVO
{
    internal static class NamespaceHolder
    {
    }
}
