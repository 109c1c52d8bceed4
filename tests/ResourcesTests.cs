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
        [Test]
        public void WebGlobalResources_ReturnTheDesignerText()
        {
            //Read through the App_GlobalResources assembly by manifest name
            ResourceManager main = new ResourceManager("Resources.Main", Assembly.Load("App_GlobalResources"));
            Assert.AreEqual("New Project Role", main.GetString("Admin_RoleList_NewProjectRole"));

            //Read through the Designer class and through the same set under the name the pages use
            Assert.AreEqual("Severity Levels", global::Resources.Main.Admin_Severity_Title);
            Assert.AreEqual("Severity Levels", Branonor.ElsaLix.Web.Resources.Main.Admin_Severity_Title);

            //A message without Designer text holds its key
            Assert.AreEqual("Services_SessionNotAuthenticated", Branonor.ElsaLix.Web.Services.Resources.Messages.Services_SessionNotAuthenticated);
        }

        [Test]
        public void BusinessGlobalResources_ReturnTheirText()
        {
            Assert.AreEqual("Project_Delete_Attachments", Branonor.ElsaLix.Business.GlobalResources.Messages.Project_Delete_Attachments);
            Assert.AreEqual("Global_NoTasks", Branonor.ElsaLix.Business.GlobalResources.General.Global_NoTasks);
        }
    }
}
