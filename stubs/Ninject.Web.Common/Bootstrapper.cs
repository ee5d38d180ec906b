// Stand-in for Ninject.Web.Common and Ninject.MVC5 (not served here): one kernel, MVC's resolver, the modules.
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Ninject.Activation.Caching;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernelInstance;

        public IKernel Kernel { get { return kernelInstance; } }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernelInstance = createKernelCallback();
            DependencyResolver.SetResolver(new NinjectDependencyResolver(kernelInstance));
        }

        public void ShutDown()
        {
            // Ninject also stops its plugins and clears the stored kernel on shutdown; this stub
            // only disposes it, so Kernel still returns the disposed instance.
            kernelInstance.Dispose();
        }
    }

    public class NinjectDependencyResolver : IDependencyResolver
    {
        private readonly IKernel kernel;
        public NinjectDependencyResolver(IKernel kernel) { this.kernel = kernel; }
        public object GetService(Type serviceType) { return kernel.TryGet(serviceType); }
        public IEnumerable<object> GetServices(Type serviceType) { return kernel.GetAll(serviceType); }
    }

    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            foreach (IHttpModule module in new Bootstrapper().Kernel.GetAll<IHttpModule>())
                module.Init(context);
        }
        public void Dispose() { }
    }

    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        private readonly Func<IKernel> lazyKernel;
        public HttpApplicationInitializationHttpModule(Func<IKernel> lazyKernel) { this.lazyKernel = lazyKernel; }
        public void Init(HttpApplication context) { lazyKernel().Inject(context); }
        public void Dispose() { }
    }

    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.EndRequest += (sender, e) => new Bootstrapper().Kernel.Components.Get<ICache>().Clear(HttpContext.Current);
        }
        public void Dispose() { }
    }
}
