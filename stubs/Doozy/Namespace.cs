/*
 * Stand-in for Doozy UI (Doozy.Engine). The game imports the namespace and uses none of its types;
 * an assembly's namespace exists only through a type in it, hence this empty one.
 */
namespace Doozy.Engine
{
    internal static class Namespace
    {
    }
}
