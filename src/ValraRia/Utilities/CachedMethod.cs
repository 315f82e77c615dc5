/*
 * Wraps one reflected method for repeated calls. The constructor records the parameter types and a
 * display name, and the first Invoke compiles an expression-tree delegate that later calls reuse.
 * The delegate converts the target and each object argument to the declared types, so mismatched
 * types throw at call time.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace ValraRia.Utilities
{
    public sealed class CachedMethod
    {
        public delegate object CachedInvoke(object target, object[] parameters);

        public readonly Type targetType;
        public readonly Type[] ParameterTypes;
        public readonly MethodInfo method;
        public readonly bool setter;
        CachedInvoke cachedDelegate;
        public readonly string methodName;
        public readonly string formattedMethodName;

        public CachedMethod(Type targetType, MethodInfo method, bool setter)
        {
            this.method = method;
            this.ParameterTypes = method.GetCachedParameters().Select(p => p.ParameterType).ToArray();
            this.targetType = targetType;


            this.setter = setter;
            // Strips a "set_" prefix so that a property setter shows its property's name, e.g.
            // set_Speed becomes Speed.
            this.methodName = method.Name.StartsWith("set_") ? method.Name.Substring(4) : method.Name;

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < ParameterTypes.Length; i++)
            {
                builder.Append(GetTypeName(ParameterTypes[i]));
                if (i < ParameterTypes.Length - 1)
                {
                    builder.Append(", ");
                }
            }
            // Setters list their types in braces and methods in parentheses: "Speed {float}"
            // versus "Jump (int, bool)".
            if (setter)
            {
                this.formattedMethodName = string.Format("{0} {{{1}}}", this.methodName, builder.ToString());
            }
            else
            {
                this.formattedMethodName = string.Format("{0} ({1})", this.methodName, builder.ToString());
            }

        }

        public object Invoke(object target, object[] parameters)
        {
            if (cachedDelegate == null)
                cachedDelegate = CacheBinding();

            // Static methods are called with a null target, whatever target the caller passed.
            if (method.IsStatic)
                return cachedDelegate(null, parameters);
            else
                return cachedDelegate(target, parameters);

        }

        public override string ToString()
        {
            return methodName;
        }
        static string GetTypeName(Type type)
        {
            if (type == typeof(int)) return "int";
            if (type == typeof(float)) return "float";
            if (type == typeof(string)) return "string";
            if (type == typeof(bool)) return "bool";
            return type.Name;
        }

        /// <summary>
        /// Finds the private generic StrongInvokeBind by reflection and closes it over the return
        /// type, with void mapped to object, then calls it to build the delegate.
        /// </summary>
        CachedInvoke CacheBinding()
        {

            MethodInfo invoke = GetType().GetMethod("StrongInvokeBind", BindingFlags.NonPublic | BindingFlags.Instance);
            var strongInvoke = invoke.MakeGenericMethod(method.ReturnType == typeof(void) ? typeof(object) : method.ReturnType);
            return (CachedInvoke)strongInvoke.Invoke(this, new object[0]);

        }

        CachedInvoke StrongInvokeBind<TReturn>()
        {
            // Compiles a Func<object, object[], TReturn> that converts the target and each
            // argument to the method's declared types; void methods return default(TReturn).
            var targetParam = Expression.Parameter(typeof(object), "target");
            var argsParam = Expression.Parameter(typeof(object[]), "args");
            // Each parameter becomes a cast of args[i] to its declared type; an args array shorter
            // than the parameter list throws.
            var callArgs = ParameterTypes.Select((t, i) => (Expression)Expression.Convert(Expression.ArrayIndex(argsParam, Expression.Constant(i)), t)).ToArray();
            Expression instance = method.IsStatic ? null : Expression.Convert(targetParam, method.DeclaringType);
            Expression body = Expression.Call(instance, method, callArgs);
            // Void calls are followed by default(TReturn), which is null for object, so the lambda
            // has a value to return.
            if (method.ReturnType == typeof(void))
                body = Expression.Block(body, Expression.Default(typeof(TReturn)));
            var call = Expression.Lambda<Func<object, object[], TReturn>>(body, targetParam, argsParam).Compile();
            // Adapts the typed Func to CachedInvoke, boxing results of value type.
            return (target, args) => call(target, args);
        }
    }
}
