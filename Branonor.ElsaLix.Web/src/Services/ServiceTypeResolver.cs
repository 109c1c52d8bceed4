using System;
using System.Reflection;

namespace Branonor.ElsaLix.Web.Services
{
    /// <summary>
    /// Finds the service class that a .svc file names (its Service attribute)
    /// </summary>
    internal static class ServiceTypeResolver
    {
        /// <summary>
        /// Finds a type by its full name in the application's assemblies
        /// </summary>
        /// <param name="constructorString">The full name of the service class</param>
        /// <returns>The type</returns>
        /// <exception cref="ArgumentException">No such type</exception>
        internal static Type Resolve(string constructorString)
        {
            Type type = Type.GetType(constructorString, false);
            if (type == null)
            {
                try
                {
                    type = System.Web.Compilation.BuildManager.GetType(constructorString, false);
                }
                catch (Exception)
                {
                    //Not running under ASP.NET: search the loaded assemblies below
                    type = null;
                }
            }
            if (type == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(constructorString, false);
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            if (type == null)
            {
                throw new ArgumentException("The service type '" + constructorString + "' could not be found", "constructorString");
            }
            return type;
        }
    }
}
