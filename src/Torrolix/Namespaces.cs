// Namespace imported by AccountServiceContext that holds no type.
namespace Torrolix.Kylin { }
