/*
 * Holds two distinct shared object instances, Unity and Background, which the static constructor
 * creates once.
 */
namespace ElmeNex.Core.Multithread
{
    public static class MultiThread
    {
        public static readonly object Unity;
        public static readonly object Background;

        static MultiThread()
        {
            Unity = new object();
            Background = new object();
        }
    }
}
