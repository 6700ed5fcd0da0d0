/*
 * The window system's namespace, imported by files whose window types now live in the global namespace.
 */
namespace WindowHandlingSystem { }
