/*
 * Namespaces the game's mode and match files import that hold no types.
 */
namespace Toss.BusinessLogic { }
namespace Core.Manager { }
namespace BRALAFENGames.App { }
namespace ElmeNex.BRALAFENGames.Logic.Division { }
namespace ElmeNex.BRALAFENGames.Utils.Api { }
namespace ElmeNex.BRALAFENGames.Utils.Api.Messages { }
namespace HeadSoccerStats { }
namespace ElmeNex.TooSimple.Common { }
