// Namespaces of the mini-games that files import but that hold no type.
namespace Asset.RENNORA.FrameworkExtensions.Structures { }
namespace CandyCatch.Views { }
namespace DailyScratcher.Models { }
namespace DailyScratcher.Signals { }
namespace MainGame.context { }
namespace MainGame.controller { }
namespace MainGame.util { }
namespace NinjaGame.constant { }
namespace NinjaGame.controller { }
namespace Signals { }
namespace UI { }
namespace Zalvelix.Game.Init { }
