// Stand-in for Ninject, Ninject.Web.Common and Ninject.Web.Mvc, which no registry here serves:
// only what App_Start/NinjectWebCommon.cs calls. The kernel builds each object by constructor
// injection from its bindings (concrete types bind to themselves), and Bootstrapper hands it to MVC.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject
{
    public interface IContext { }

    public interface IKernel : IDisposable
    {
        BindingBuilder<T> Bind<T>();
        object TryGet(Type service);
        IEnumerable<object> GetAll(Type service);
    }

    public class BindingBuilder<T>
    {
        private readonly StandardKernel kernel;

        internal BindingBuilder(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            // In this stub, a second binding for the same service replaces the first. Ninject
            // keeps both, and GetAll then returns every bound instance, not at most one.
            kernel.Bindings[typeof(T)] = ctx => kernel.Build(typeof(TImplementation));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            kernel.Bindings[typeof(T)] = ctx => method(ctx);
        }
    }

    public class StandardKernel : IKernel, IContext
    {
        internal readonly Dictionary<Type, Func<IContext, object>> Bindings = new Dictionary<Type, Func<IContext, object>>();

        public BindingBuilder<T> Bind<T>()
        {
            return new BindingBuilder<T>(this);
        }

        public object TryGet(Type service)
        {
            Func<IContext, object> binding;
            if (Bindings.TryGetValue(service, out binding))
                return binding(this);
            return service.IsAbstract || service.ContainsGenericParameters ? null : Build(service);
        }

        public IEnumerable<object> GetAll(Type service)
        {
            Func<IContext, object> binding;
            return Bindings.TryGetValue(service, out binding) ? new[] { binding(this) } : new object[0];
        }

        internal object Build(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                return null;
            return constructor.Invoke(constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray());
        }

        public void Dispose()
        {
            Bindings.Clear();
        }
    }
}

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel
        {
            get { return kernel; }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(kernel.TryGet, kernel.GetAll);
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    // Request scope is not used by this site's bindings: nothing to release at the end of a request.
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }

    // Starts the modules bound to IHttpModule in the kernel.
    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            foreach (IHttpModule module in new Bootstrapper().Kernel.GetAll(typeof(IHttpModule)))
                module.Init(context);
        }

        public void Dispose() { }
    }

    // The application object needs no injection here.
    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }
}
