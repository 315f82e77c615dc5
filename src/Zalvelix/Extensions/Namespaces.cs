// Namespaces of the Extensions framework that are imported but hold no type here.
namespace Zalvelix.Extensions.Managers { }
namespace Zalvelix.Extensions.Events { }
namespace Zalvelix.Extensions.UnityAsync { }
namespace Zalvelix.Extensions.Services.Firebase { }
