// Stand-in for what ASP.NET compatibility mode of .NET Framework 4.8's WCF gives a service operation and its
// extensions: HttpContext.Current. Mono 6.8 runs the operations of a service hosted in ASP.NET (web.config
// aspNetCompatibilityEnabled) on other threads without it; the request's HttpContext is kept by Mono's request
// context of the call, where this reads it.
using System;
using System.Reflection;
using System.ServiceModel;
using System.Web;

namespace System.ServiceModel.Activation
{
    /// <summary>
    /// The HttpContext of the current WCF call in ASP.NET compatibility mode
    /// </summary>
    public static class AspNetCompatibilityContext
    {
        private const BindingFlags INSTANCE_FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// HttpContext.Current when set, else the HttpContext of the current WCF call (null outside ASP.NET)
        /// </summary>
        public static HttpContext Current
        {
            get
            {
                if (HttpContext.Current != null)
                {
                    return HttpContext.Current;
                }
                OperationContext operationContext = OperationContext.Current;
                if (operationContext == null || operationContext.RequestContext == null)
                {
                    return null;
                }
                //Mono: HttpRequestContext.context (an AspNetHttpContextInfo) holds the HttpContext in its field ctx
                object contextInfo = ReadField(operationContext.RequestContext, "context");
                return (contextInfo == null) ? null : ReadField(contextInfo, "ctx") as HttpContext;
            }
        }

        private static object ReadField(object source, string name)
        {
            for (Type type = source.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, INSTANCE_FIELDS);
                if (field != null)
                {
                    return field.GetValue(source);
                }
            }
            return null;
        }
    }
}
