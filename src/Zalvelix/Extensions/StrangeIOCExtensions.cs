/*
 * Adds SafeBind extensions to an injection binder that replace any existing binding for a key, or
 * a key and name, instead of adding a new one beside it. The generic forms pass typeof(T) as the
 * key.
 */
using strange.extensions.injector.api;

namespace Zalvelix.Extensions
{
    public static class StrangeIOCExtensions
    {
        public static IInjectionBinding SafeBind<T>(this IInjectionBinder binder)
        {
            return Internal_SafeBind(binder, typeof(T));
        }

        public static IInjectionBinding SafeBind<T>(this IInjectionBinder binder, object name)
        {
            return Internal_SafeBind(binder, typeof(T), name);
        }

        public static IInjectionBinding SafeBind(this IInjectionBinder binder, object key)
        {
            return Internal_SafeBind(binder, key);
        }

        public static IInjectionBinding SafeBind(this IInjectionBinder binder, object key, object name)
        {
            return Internal_SafeBind(binder, key, name);
        }

        private static IInjectionBinding Internal_SafeBind(IInjectionBinder binder, object key)
        {
            // Any binding already registered for the key is removed before a new one is created
            // and returned.
            IInjectionBinding binding = binder.GetBinding(key);
            if (binding != null)
                binder.Unbind(binding);

            return binder.Bind(key) as IInjectionBinding;
        }


        private static IInjectionBinding Internal_SafeBind(IInjectionBinder binder, object key, object name)
        {
            IInjectionBinding binding = binder.GetBinding(key, name);
            if (binding != null)
                binder.Unbind(binding);

            // The new binding is made on the key alone and then named, so it matches the binding
            // that was looked up and removed above.
            binding = binder.Bind(key) as IInjectionBinding;
            return binding.ToName(name);
        }
    }
}
