using RSG;
using UnityEngine;

namespace Zalvelix.Seed.Context
{
    /// <summary>
    /// A part of a context, placed on the context view's GameObject. Every plugin's BindComponents
    /// runs before any AfterBind, then Prelaunch, then Launch; UnbindComponents runs on teardown.
    /// </summary>
    public class ContextPlugin : MonoBehaviour
    {
        public virtual IPromise BindComponents(StandardContext ctx) { return Promise.Resolved(); }
        public virtual IPromise AfterBind(StandardContext ctx) { return Promise.Resolved(); }
        public virtual IPromise Prelaunch(StandardContext ctx) { return Promise.Resolved(); }
        public virtual void Launch(StandardContext ctx) { }
        public virtual void UnbindComponents(StandardContext ctx) { }
    }
}
