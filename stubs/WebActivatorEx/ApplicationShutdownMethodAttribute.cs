// Stand-in for WebActivatorEx (not served here): calls each shutdown method when the application unloads.
// Its PreApplicationStartMethod is System.Web's own, which calls NinjectWebCommon.Start.
using System;
using System.Web;

[assembly: PreApplicationStartMethod(typeof(WebActivatorEx.ApplicationShutdownMethodAttribute), "Register")]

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

        public static void Register()
        {
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
            {
                foreach (ApplicationShutdownMethodAttribute a in typeof(ApplicationShutdownMethodAttribute).Assembly.GetCustomAttributes(typeof(ApplicationShutdownMethodAttribute), false))
                    a.Type.GetMethod(a.MethodName).Invoke(null, null);
            };
        }
    }
}
