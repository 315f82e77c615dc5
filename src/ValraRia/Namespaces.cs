// Namespaces of ValraRia that files import but that hold no type.
namespace ValraRia.Commands { }
namespace ValraRia.Components { }
namespace ValraRia.Context { }
namespace ValraRia.Controller { }
namespace ValraRia.Demystify { }
namespace ValraRia.Environment { }
namespace ValraRia.Events.AdvanceEvents { }
namespace ValraRia.Events.Dispatchers { }
namespace ValraRia.Extensions { }
namespace ValraRia.Extensions.DOTween { }
namespace ValraRia.Just { }
namespace ValraRia.Modules { }
namespace ValraRia.Patterns { }
namespace ValraRia.Signals { }
namespace ValraRia.Targets { }
namespace ValraRia.api { }
