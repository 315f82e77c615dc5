// Seed namespaces that files import but that hold no types.
namespace Zalvelix.Seed { }
namespace Zalvelix.Seed.api { }
namespace Zalvelix.Seed.Context.Models { }
namespace Zalvelix.Seed.GlobalPlugin { }
namespace Zalvelix.Seed.Loading { }
namespace Zalvelix.Seed.Loading.Stages { }
namespace Zalvelix.Seed.Services.Unity { }
namespace Zalvelix.Seed.Settings { }
namespace Zalvelix.Seed.UI { }
namespace Zalvelix.Seed.Util { }
