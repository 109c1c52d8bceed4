using System;
using System.Reflection;
using System.Resources;

using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Checks that the resource classes find their resources: the web's global resources in App_GlobalResources.dll
    /// and the business layer's GlobalResources embedded in Branonor.ElsaLix.Business
    /// </summary>
    [TestFixture]
    public class ResourcesTests
    {
        /// <summary>
        /// Reads an internal static string property of a resource class by reflection (the classes are internal)
        /// </summary>
        private static string ReadProperty(string typeName, string assemblyName, string key)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, true);
            PropertyInfo property = type.GetProperty(key, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            Assert.IsNotNull(property, typeName + "." + key);
            return (string)property.GetValue(null, null);
        }

        [Test]
        public void WebGlobalResources_ReturnTheDesignerText()
        {
            //Read through the App_GlobalResources assembly by manifest name
            ResourceManager main = new ResourceManager("Resources.Main", Assembly.Load("App_GlobalResources"));
            Assert.AreEqual("New Project Role", main.GetString("Admin_RoleList_NewProjectRole"));

            //Read through the Designer class and through the same set under the name the pages use
            Assert.AreEqual("Severity Levels", ReadProperty("Resources.Main", "Branonor.ElsaLix.Web", "Admin_Severity_Title"));
            Assert.AreEqual("Severity Levels", ReadProperty("Branonor.ElsaLix.Web.Resources.Main", "Branonor.ElsaLix.Web", "Admin_Severity_Title"));

            //A message without Designer text holds its key
            Assert.AreEqual("Services_SessionNotAuthenticated", ReadProperty("Branonor.ElsaLix.Web.Services.Resources.Messages", "Branonor.ElsaLix.Web", "Services_SessionNotAuthenticated"));
        }

        [Test]
        public void BusinessGlobalResources_ReturnTheirText()
        {
            Assert.AreEqual("Project_Delete_Attachments", ReadProperty("Branonor.ElsaLix.Business.GlobalResources.Messages", "Branonor.ElsaLix.Business", "Project_Delete_Attachments"));
            Assert.AreEqual("Global_NoTasks", ReadProperty("Branonor.ElsaLix.Business.GlobalResources.General", "Branonor.ElsaLix.Business", "Global_NoTasks"));
        }
    }
}
