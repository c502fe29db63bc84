// Stand-in for WebActivatorEx, which no registry here serves: System.Web's own
// PreApplicationStartMethodAttribute runs ActivationManager.Run before the application starts;
// it calls each PreApplicationStartMethod of this assembly, and each ApplicationShutdownMethod
// when the application's domain unloads.
using System;
using System.Reflection;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public abstract class BaseActivationMethodAttribute : Attribute
    {
        private readonly Type type;
        private readonly string methodName;

        protected BaseActivationMethodAttribute(Type type, string methodName)
        {
            this.type = type;
            this.methodName = methodName;
        }

        public void InvokeMethod()
        {
            type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    public sealed class PreApplicationStartMethodAttribute : BaseActivationMethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public sealed class ApplicationShutdownMethodAttribute : BaseActivationMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            Invoke<PreApplicationStartMethodAttribute>();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Invoke<ApplicationShutdownMethodAttribute>();
        }

        private static void Invoke<T>() where T : BaseActivationMethodAttribute
        {
            // Reads the attributes of this assembly only, unlike WebActivatorEx, which looks
            // through every assembly in the application's bin folder.
            foreach (T attribute in typeof(ActivationManager).Assembly.GetCustomAttributes<T>())
                attribute.InvokeMethod();
        }
    }
}
