// Namespace of the AccountServices framework that is imported but holds no type here.
namespace Zalvelix.AccountServices.api { }
