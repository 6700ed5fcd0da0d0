/*
 * Namespaces the service files import that hold no types.
 */
namespace UnitySocialGaming.Data { }
