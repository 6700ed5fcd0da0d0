/*
 * Namespaces the editor's and controllers' files import that hold no types (any more).
 */
namespace ElmeNex.CustomizationSoccer { }
namespace ElmeNex.CustomizationSoccer.Assets { }
namespace ElmeNex.Helpers { }
namespace Com.ElmeNex.HeadSoccer.Controllers { }
