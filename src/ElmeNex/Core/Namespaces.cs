/*
 * Namespaces the game's files import that hold no types (any more).
 */
namespace ElmeNex.Core.DataManagement { }
namespace ElmeNex.Core.Models { }
namespace ElmeNex.Core.PlayerPrefs.Events { }
namespace ElmeNex.Core.Properties { }
namespace ElmeNex.Core.Windows { }
namespace ElmeNex.Core.Utils.Converter { }
namespace ElmeNex.Core.Utils.Helpers { }
namespace ElmeNex.Gameplay.Enums { }
