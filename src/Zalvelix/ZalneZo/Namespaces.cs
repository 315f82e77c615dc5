// Namespaces imported by the slot files that hold no type.
namespace Zalvelix.ZalneZo.Attributes { }
namespace Zalvelix.ZalneZo.Impl { }
namespace Zalvelix.ZalneZo.Interface { }
namespace Zalvelix.ZalneZo.SceneServicies { }
namespace Zalvelix.ZalneZo.Services { }
namespace Zalvelix.ZalneZo.Signal { }
namespace Zalvelix.ZalneZo.Signals { }
namespace Zalvelix.ZalneZo.Util { }
namespace Zalvelix.WinFactory.Services { }
namespace Zalvelix.Leaderboards { }
namespace Zalvelix.AssetServices { }
namespace Core.Extensions.System.Collections { }
namespace Assets.Scripts.Tools.Modules { }
namespace Tournaments.Event.Models { }
namespace Rewards.Linkable.StandAlone { }
