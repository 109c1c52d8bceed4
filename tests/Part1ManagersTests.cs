using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Security;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Lets the tests use System.Web.Security.Membership. Under Mono, the first use of System.Web's configuration
    /// outside ASP.NET (Membership does it) puts System.Web's configuration system in place of the app.config one.
    /// In a test domain (no entry assembly) that system reads only the machine configuration, so the membership
    /// provider of the app.config is not seen and its connection strings are gone from then on. Marked as a hosted
    /// application, it reads the web.config of the application's folder instead: the test configuration is given
    /// as that web.config before any test runs.
    /// </summary>
    [SetUpFixture]
    public class MembershipConfigurationSetUp
    {
        [OneTimeSetUp]
        public void UseTheTestConfigurationAsWebConfig()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(folder, "web.config"), true);
            AppDomain.CurrentDomain.SetData(".appPath", folder);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
        }
    }

    /// <summary>
    /// Tests the business managers of part 1 (projects, users, the membership provider, custom properties,
    /// history) against the test database
    /// </summary>
    [TestFixture]
    public class Part1ManagersTests
    {
        private const int ADMINISTRATOR_USER_ID = 1;

        private static int CreateProject(string name)
        {
            return new ProjectManager().Insert(name + " " + Guid.NewGuid().ToString("N").Substring(0, 8), null, "Made by a test", null, true, null, ADMINISTRATOR_USER_ID);
        }

        [Test]
        public void ProjectManager_CreatesRetrievesUpdatesAndDeletesAProject()
        {
            ProjectManager projectManager = new ProjectManager();
            int projectId = CreateProject("Project CRUD");

            //Retrieve: the project, its template, and the creator as owner
            Project project = projectManager.RetrieveById(projectId);
            Assert.AreEqual("Made by a test", project.Description);
            Assert.IsTrue(project.IsActive);
            Assert.AreEqual(project.ProjectTemplateId, new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId);
            Assert.IsTrue(projectManager.RetrieveForUser(ADMINISTRATOR_USER_ID).Any(p => p.ProjectId == projectId));

            //Update
            project.StartTracking();
            project.Description = "Changed by a test";
            project.WorkingHours = 7;
            projectManager.Update(project);
            Project changed = projectManager.RetrieveById(projectId);
            Assert.AreEqual("Changed by a test", changed.Description);
            Assert.AreEqual(7, changed.WorkingHours);

            //Delete
            projectManager.Delete(ADMINISTRATOR_USER_ID, projectId);
            Assert.Throws<ArtifactNotExistsException>(() => projectManager.RetrieveById(projectId));
            Assert.IsFalse(projectManager.RetrieveForUser(ADMINISTRATOR_USER_ID).Any(p => p.ProjectId == projectId));
        }

        [Test]
        public void ProjectManager_MembershipDecidesAuthorization()
        {
            ProjectManager projectManager = new ProjectManager();
            int projectId = CreateProject("Project membership");

            MembershipCreateStatus status;
            string login = "observer" + Guid.NewGuid().ToString("N").Substring(0, 8);
            MembershipUser membershipUser = ((SpiraMembershipProvider)Membership.Provider).CreateUser(login, "Observer123", login + "@example.com", null, null, true, null, null, out status);
            Assert.AreEqual(MembershipCreateStatus.Success, status);
            int userId = (int)membershipUser.ProviderUserKey;

            //Not a member yet
            Assert.IsNull(projectManager.RetrieveUserMembershipById(projectId, userId));

            //An observer can view requirements and cannot change them
            projectManager.InsertUserMembership(userId, projectId, (int)ProjectRole.RoleEnum.Observer);
            Assert.Throws<ProjectDuplicateMembershipRecordException>(() => projectManager.InsertUserMembership(userId, projectId, (int)ProjectRole.RoleEnum.Observer));
            ProjectUserView membership = projectManager.RetrieveUserMembershipById(projectId, userId);
            Assert.AreEqual((int)ProjectRole.RoleEnum.Observer, membership.ProjectRoleId);
            Assert.AreEqual(Project.AuthorizationState.Authorized, projectManager.IsAuthorized(membership.ProjectRoleId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View));
            Assert.AreEqual(Project.AuthorizationState.Prohibited, projectManager.IsAuthorized(membership.ProjectRoleId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify));
            Assert.AreEqual(Project.AuthorizationState.Prohibited, projectManager.IsAuthorized(membership.ProjectRoleId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.ProjectAdmin));

            //As a manager, the user can change them
            List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);
            ProjectUser projectUser = projectUsers.First(p => p.UserId == userId);
            projectUser.StartTracking();
            projectUser.ProjectRoleId = (int)ProjectRole.RoleEnum.Manager;
            projectManager.UpdateMembership(projectUsers);
            int roleId = projectManager.RetrieveUserMembershipById(projectId, userId).ProjectRoleId;
            Assert.AreEqual(Project.AuthorizationState.Authorized, projectManager.IsAuthorized(roleId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify));
            Assert.IsTrue(projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId));

            //Removed, the user no longer sees the project
            projectManager.DeleteUserMembership(userId, projectId);
            Assert.IsFalse(projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId));
        }

        [Test]
        public void MembershipProvider_AuthenticatesTheAdministratorAndRefusesAWrongPassword()
        {
            Assert.IsInstanceOf<SpiraMembershipProvider>(Membership.Provider);
            Assert.IsFalse(Membership.ValidateUser("administrator", "WrongPassword"));
            Assert.IsTrue(Membership.ValidateUser("administrator", "PleaseChange"));

            MembershipUser user = Membership.GetUser("administrator");
            Assert.AreEqual(ADMINISTRATOR_USER_ID, (int)user.ProviderUserKey);
            Assert.IsFalse(user.IsLockedOut);
            Assert.AreEqual(0, new UserManager().GetUserById(ADMINISTRATOR_USER_ID).FailedPasswordAttemptCount);
        }

        [Test]
        public void MembershipProvider_LocksAnAccountAfterTooManyWrongPasswords()
        {
            MembershipCreateStatus status;
            string login = "lockout" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Membership.CreateUser(login, "Right123", login + "@example.com", null, null, true, out status);
            Assert.AreEqual(MembershipCreateStatus.Success, status);

            for (int i = 0; i < Membership.MaxInvalidPasswordAttempts; i++)
            {
                Assert.IsFalse(Membership.ValidateUser(login, "Wrong" + i));
            }
            Assert.IsTrue(Membership.GetUser(login).IsLockedOut);
            Assert.IsFalse(Membership.ValidateUser(login, "Right123"));

            Assert.IsTrue(Membership.Provider.UnlockUser(login));
            Assert.IsTrue(Membership.ValidateUser(login, "Right123"));
        }
    }
}
