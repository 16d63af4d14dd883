// Stand-in for the AOP Alliance interfaces, and the invocation that a service proxy makes.
using System.Reflection;
using AopAlliance.Aop;

namespace AopAlliance.Aop
{
    public interface IAdvice
    {
    }
}

namespace AopAlliance.Intercept
{
    public interface IMethodInvocation
    {
        MethodInfo Method { get; }

        object[] Arguments { get; }

        /// <summary>
        /// Calls the intercepted method and returns its result.
        /// </summary>
        object Proceed();
    }

    public interface IMethodInterceptor : IAdvice
    {
        object Invoke(IMethodInvocation invocation);
    }

    public class MethodInvocation : IMethodInvocation
    {
        private readonly object _target;

        public MethodInvocation(object target, MethodInfo method, object[] arguments)
        {
            _target = target;
            Method = method;
            Arguments = arguments;
        }

        public MethodInfo Method { get; private set; }

        public object[] Arguments { get; private set; }

        public object Proceed()
        {
            return Method.Invoke(_target, Arguments);
        }
    }
}
