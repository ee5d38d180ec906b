// Stand-in for WebActivatorEx (not served here): a module, named in Web.config, calls ApplicationShutdownMethod at unload.
using System;
using System.Web;

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : Attribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public readonly Type Type;
        public readonly string MethodName;
    }

    public class ShutdownMethodCallingModule : IHttpModule
    {
        private static bool registered;

        public void Init(HttpApplication context)
        {
            if (registered) return;
            registered = true;
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
            {
                // Only this module's own assembly is searched, whereas WebActivatorEx scans every
                // assembly in the bin folder.
                foreach (ApplicationShutdownMethodAttribute a in typeof(ShutdownMethodCallingModule).Assembly.GetCustomAttributes(typeof(ApplicationShutdownMethodAttribute), false))
                    a.Type.GetMethod(a.MethodName).Invoke(null, null);
            };
        }

        public void Dispose() { }
    }
}
