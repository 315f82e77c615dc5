using strange.extensions.context.impl;

namespace Zalvelix.Seed.Context
{
    /// <summary>
    /// The context a SeedContextView starts; its plugins bind into it. The first one made is the
    /// root, later ones are its children and see its cross-context bindings.
    /// </summary>
    public class StandardContext : MVCSContext
    {
        public StandardContext(object contextView) : base(contextView) { }
    }
}
