// Stand-in for WebActivatorEx (not served here): its module, named in Web.config, calls each ApplicationShutdownMethod
// when the application unloads. Its PreApplicationStartMethod is System.Web's own, which calls NinjectWebCommon.Start.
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

        public Type Type { get; private set; }
        public string MethodName { get; private set; }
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
                foreach (ApplicationShutdownMethodAttribute a in typeof(ShutdownMethodCallingModule).Assembly.GetCustomAttributes(typeof(ApplicationShutdownMethodAttribute), false))
                    a.Type.GetMethod(a.MethodName).Invoke(null, null);
            };
        }

        public void Dispose() { }
    }
}
