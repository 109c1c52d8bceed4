/*
 * Integration tests that drive the project, template, custom property, history, notification,
 * discussion and user managers, and the membership provider, against the test database. A set-up
 * fixture runs once first and swaps the configuration so Membership can find its provider. The
 * tests then make their own data: projects through CreateProject, releases through plain SQL in
 * CreateRelease, and users through the provider. Most names and logins get a random hex suffix so
 * that reruns on the same database do not clash. Every test depends on the administrator account
 * with id 1 already being in the database.
 */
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
        /// <summary>
        /// NUnit runs this once, before any fixture in the namespace, so the swap happens before
        /// any test touches Membership. Membership keeps whichever configuration system it meets
        /// first, so doing this later would have no effect.
        /// </summary>
        [OneTimeSetUp]
        public void UseTheTestConfigurationAsWebConfig()
        {
            // BaseDirectory may or may not end in a separator. The steps below make sure it does,
            // so "/work/bin" and "/work/bin/" both become "/work/bin/" before being stored as the
            // application path.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }
            // Copies the test assembly's own configuration file to web.config. Overwrite is true
            // so a copy left by an earlier run is replaced by the current settings.
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(folder, "web.config"), true);
            // These three entries must be set before the first use of Membership, because that
            // first use is when the configuration system is chosen. The application path is the
            // folder that holds web.config, and the virtual path is the root.
            AppDomain.CurrentDomain.SetData(".appPath", folder);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
        }
    }

    /// <summary>
    /// Tests the business managers of projects, users, the membership provider, custom properties and history
    /// against the test database
    /// </summary>
    [TestFixture]
    public class ProjectAndUserManagersTests
    {
        /// <summary>
        /// The administrator account in the test database. It serves as the creator and member of
        /// new projects and as the user who deletes them. The release SQL below uses the same id as
        /// its creator.
        /// </summary>
        private const int ADMINISTRATOR_USER_ID = 1;

        /// <summary>
        /// Adds an active project and returns its new id. The first 8 of the 32 hex digits of a
        /// Guid keep names apart between runs, e.g. "History 3f2a9c1b". The description is fixed
        /// because the CRUD test checks it.
        /// </summary>
        private static int CreateProject(string name)
        {
            return new ProjectManager().Insert(name + " " + Guid.NewGuid().ToString("N").Substring(0, 8), null, "Made by a test", null, true, null, ADMINISTRATOR_USER_ID);
        }

        [Test]
        public void ProjectManager_CreatesRetrievesUpdatesAndDeletesAProject()
        {
            ProjectManager projectManager = new ProjectManager();
            // The project gets a template and lists its creator as a member. Both are checked
            // right after it is read back.
            int projectId = CreateProject("Project CRUD");

            //Retrieve: the project, its template, and the creator as owner
            Project project = projectManager.RetrieveById(projectId);
            Assert.AreEqual("Made by a test", project.Description);
            Assert.IsTrue(project.IsActive);
            // The template reached through the project id must be the one the project row points
            // to.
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

            //The cached figures are recomputed from the (empty) project
            projectManager.RefreshTestStatusAndTaskProgressCache(projectId, false);
            projectManager.RefreshTestStatusAndTaskProgressCache(projectId, false, 1);
            Assert.AreEqual(0, projectManager.RetrieveById(projectId).PercentComplete);

            //A copy of the project has the same template and members
            int copyId = projectManager.CreateFromExisting("Copy of " + project.Name, null, null, projectId, true, false);
            Assert.AreEqual(changed.ProjectTemplateId, projectManager.RetrieveById(copyId).ProjectTemplateId);
            Assert.IsNotNull(projectManager.RetrieveUserMembershipById(copyId, ADMINISTRATOR_USER_ID));
            projectManager.Delete(ADMINISTRATOR_USER_ID, copyId);

            //Delete
            projectManager.Delete(ADMINISTRATOR_USER_ID, projectId);
            // A deleted project is reported by an ArtifactNotExistsException, not by a null
            // result.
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
            // The cast reaches the provider's own CreateUser overload, which takes more arguments
            // than the standard one. The new login is unique per run and its address is made from
            // the login.
            MembershipUser membershipUser = ((SpiraMembershipProvider)Membership.Provider).CreateUser(login, "Observer123", login + "@example.com", null, null, true, null, null, out status);
            Assert.AreEqual(MembershipCreateStatus.Success, status);
            // The provider key of a created user is its integer user id, which the managers take
            // as userId.
            int userId = (int)membershipUser.ProviderUserKey;

            //Not a member yet
            Assert.IsNull(projectManager.RetrieveUserMembershipById(projectId, userId));

            //An observer can view requirements and cannot change them
            projectManager.InsertUserMembership(userId, projectId, (int)ProjectRole.RoleEnum.Observer);
            // Adding the same user to the same project a second time is refused with an exception.
            // It does not add a second row or change the role.
            Assert.Throws<ProjectDuplicateMembershipRecordException>(() => projectManager.InsertUserMembership(userId, projectId, (int)ProjectRole.RoleEnum.Observer));
            ProjectUserView membership = projectManager.RetrieveUserMembershipById(projectId, userId);
            Assert.AreEqual((int)ProjectRole.RoleEnum.Observer, membership.ProjectRoleId);
            // Authorization is decided by role, artifact type and permission, not by the user. So
            // the role id is read from the membership first.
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
            // A user sees a project through RetrieveForUser only while they are a member. The next
            // step checks the reverse after removal.
            Assert.IsTrue(projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId));

            //Removed, the user no longer sees the project
            projectManager.DeleteUserMembership(userId, projectId);
            Assert.IsFalse(projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId));
        }

        [Test]
        public void MembershipProvider_AuthenticatesTheAdministratorAndRefusesAWrongPassword()
        {
            // The provider comes from the web.config written by the set-up fixture. Without that
            // step this type check is the first thing to fail.
            Assert.IsInstanceOf<SpiraMembershipProvider>(Membership.Provider);
            // The wrong password is tried before the right one. The last assertion therefore
            // expects a successful login to leave the failed-attempt count at zero.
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

            // Exactly as many wrong passwords as the configured limit are tried. With a limit of
            // 5, the tries are "Wrong0" to "Wrong4", and the account is locked after the fifth.
            for (int i = 0; i < Membership.MaxInvalidPasswordAttempts; i++)
            {
                Assert.IsFalse(Membership.ValidateUser(login, "Wrong" + i));
            }
            Assert.IsTrue(Membership.GetUser(login).IsLockedOut);
            // A locked account is refused even with the right password, until it is unlocked.
            Assert.IsFalse(Membership.ValidateUser(login, "Right123"));

            Assert.IsTrue(Membership.Provider.UnlockUser(login));
            Assert.IsTrue(Membership.ValidateUser(login, "Right123"));

            //Deleted, the account no longer logs in; the system administrator cannot be deleted
            UserManager userManager = new UserManager();
            // DeleteUser returns true on success. Afterwards, logins fail and lookup by login
            // throws instead of returning null.
            Assert.IsTrue(userManager.DeleteUser(userManager.GetUserByLogin(login).UserId, true));
            Assert.IsFalse(Membership.ValidateUser(login, "Right123"));
            Assert.Throws<ArtifactNotExistsException>(() => userManager.GetUserByLogin(login));
            // Deleting the administrator is refused by returning false, not by throwing.
            Assert.IsFalse(userManager.DeleteUser(ADMINISTRATOR_USER_ID, true));
        }

        /// <summary>
        /// Makes a release in a project through SQL (the artifact the custom property tests use)
        /// </summary>
        private static int CreateRelease(int projectId, string name)
        {
            // The release is written directly with SQL. The RETURNING clause hands back the new
            // RELEASE_ID, which Scalar returns. All five dates share one UTC timestamp, so the
            // release starts and ends at the moment it is created.
            return ManagerBase.Scalar<int>(
                "INSERT INTO TST_RELEASE (PROJECT_ID, CREATOR_ID, INDENT_LEVEL, NAME, VERSION_NUMBER, START_DATE, END_DATE, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@ProjectId, 1, 'AAA', @Name, '1.0', @Now, @Now, @Now, @Now, @Now) RETURNING RELEASE_ID",
                new { ProjectId = projectId, Name = name, Now = DateTime.UtcNow });
        }

        [Test]
        public void CustomPropertyManager_SavesAndReadsBackTheValuesOfAnArtifact()
        {
            int projectId = CreateProject("Custom properties");
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
            int releaseId = CreateRelease(projectId, "Release with custom properties");
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            //A text property and a list property on releases
            int number = 1 + customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, false, true)
                .Select(p => p.PropertyNumber).DefaultIfEmpty(0).Max();
            // The number computed above is one more than the highest property number already
            // defined for releases in the template, or 1 if there are none. Existing numbers 1, 2
            // and 3 would give 4. The list property below takes number + 1.
            CustomProperty textProperty = customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, Artifact.ArtifactTypeEnum.Release,
                (int)CustomProperty.CustomPropertyTypeEnum.Text, number, "Notes", null);
            // A list is made with one value, "Red". The list property below refers to it by list
            // id.
            CustomPropertyList list = customPropertyManager.CustomPropertyList_Add(projectTemplateId, "Colours " + Guid.NewGuid().ToString("N").Substring(0, 6), true);
            CustomPropertyValue red = customPropertyManager.CustomPropertyList_AddValue(list.CustomPropertyListId, "Red", true);
            CustomProperty listProperty = customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, Artifact.ArtifactTypeEnum.Release,
                (int)CustomProperty.CustomPropertyTypeEnum.List, number + 1, "Colour", list.CustomPropertyListId);

            //Nothing stored yet
            Assert.IsNull(customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, releaseId, Artifact.ArtifactTypeEnum.Release));

            //Save and read back
            List<CustomProperty> definitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, true);
            // A fresh set of values for the release, built against the definitions just read.
            // Until it is saved, retrieving values for the release returns null, as checked above.
            ArtifactCustomProperty values = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, Artifact.ArtifactTypeEnum.Release, releaseId, definitions);
            values.SetCustomProperty(textProperty.PropertyNumber, "First note");
            values.SetCustomProperty(listProperty.PropertyNumber, red.CustomPropertyValueId);
            // Check returns a dictionary of problems. An empty one means every value fits its
            // definition.
            Assert.AreEqual(0, customPropertyManager.CustomProperty_Check(definitions, values).Count);
            customPropertyManager.ArtifactCustomProperty_Save(values, ADMINISTRATOR_USER_ID);

            ArtifactCustomProperty readBack = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, releaseId, Artifact.ArtifactTypeEnum.Release, true);
            Assert.AreEqual("First note", readBack.CustomProperty(textProperty.PropertyNumber));
            // A list property stores the id of the chosen value and reads it back as text. Here
            // that is the id of "Red", not the word "Red".
            Assert.AreEqual(red.CustomPropertyValueId.ToString(), readBack.CustomProperty(listProperty.PropertyNumber));
            CustomProperty readListProperty = readBack.CustomPropertyDefinitions.First(d => d.CustomPropertyId == listProperty.CustomPropertyId);
            // The definitions read back with the values carry their list. That list has exactly
            // the one value added above.
            Assert.AreEqual("Red", readListProperty.List.Values.Single().Name);

            //A value that is not in the list is refused by the check
            readBack.SetCustomProperty(listProperty.PropertyNumber, -5);
            // -5 is not the id of any value of the list, so Check reports it under the property's
            // field name.
            Assert.IsTrue(customPropertyManager.CustomProperty_Check(readBack.CustomPropertyDefinitions, readBack).ContainsKey(listProperty.CustomPropertyFieldName));
        }

        [Test]
        public void HistoryManager_RecordsTheChangedFieldsOnUpdate()
        {
            int projectId = CreateProject("History");
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
            int releaseId = CreateRelease(projectId, "Release with history");
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            HistoryManager historyManager = new HistoryManager();

            // Same next-free-number rule as in the custom property test, so the new property
            // cannot reuse a number already taken in the template.
            int number = 1 + customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, false, true)
                .Select(p => p.PropertyNumber).DefaultIfEmpty(0).Max();
            CustomProperty property = customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, Artifact.ArtifactTypeEnum.Release,
                (int)CustomProperty.CustomPropertyTypeEnum.Text, number, "Risk level", null);

            //The first values make no history; the update does
            ArtifactCustomProperty values = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, Artifact.ArtifactTypeEnum.Release, releaseId, null);
            // The values are created without definitions and set by property number. Saving them
            // is the first write for this release.
            values.SetCustomProperty(number, "Low");
            customPropertyManager.ArtifactCustomProperty_Save(values, ADMINISTRATOR_USER_ID);
            // Saving the first values records no history. The query reads the first page of up to
            // 100 changes.
            Assert.AreEqual(0, historyManager.RetrieveByArtifactId(projectId, releaseId, Artifact.ArtifactTypeEnum.Release, null, true, null, 1, 100, 0, true).Count);

            // Reading the values back and saving a new value is an update. An update records one
            // change with the old and new text.
            values = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, releaseId, Artifact.ArtifactTypeEnum.Release, true);
            values.SetCustomProperty(number, "High");
            customPropertyManager.ArtifactCustomProperty_Save(values, ADMINISTRATOR_USER_ID);

            List<HistoryChangeView> changes = historyManager.RetrieveByArtifactId(projectId, releaseId, Artifact.ArtifactTypeEnum.Release, null, true, null, 1, 100, 0, true);
            Assert.AreEqual(1, changes.Count);
            Assert.AreEqual("Risk level", changes[0].FieldCaption);
            Assert.AreEqual("Low", changes[0].OldValue);
            Assert.AreEqual("High", changes[0].NewValue);
            // The change row names the artifact by the release's name, which comes from
            // CreateRelease.
            Assert.AreEqual("Release with history", changes[0].ArtifactDesc);

            //The fields of a tracked entity, in a change set of their own
            Project project = new ProjectManager().RetrieveById(projectId);
            project.StartTracking();
            project.Name = project.Name + " (renamed)";
            project.WorkingDays = 4;
            // The tracked project's changes are recorded under the release's type and id, in a new
            // change set whose id is returned. Only the two fields set after StartTracking should
            // appear.
            long? changeSetId = historyManager.RecordChanges(projectId, ADMINISTRATOR_USER_ID, Artifact.ArtifactTypeEnum.Release, releaseId, "Release with history", project);
            HistoryChangeSet changeSet = historyManager.RetrieveChangeSetById(changeSetId.Value, true);
            Assert.AreEqual((int)HistoryChangeSet.ChangeSetTypeEnum.Modified, changeSet.ChangeTypeId);
            CollectionAssert.AreEquivalent(new[] { "Name", "WorkingDays" }, changeSet.Details.Select(d => d.FieldName).ToArray());
            // A new project starts with 5 working days. That value is the old value recorded when
            // it is set to 4.
            Assert.AreEqual("5", changeSet.Details.First(d => d.FieldName == "WorkingDays").OldValue);
        }

        [Test]
        public void NotificationManager_MailsTheSubscribersOfAChangedOrCommentedArtifact()
        {
            int projectId = CreateProject("Notifications");
            int releaseId = CreateRelease(projectId, "Release to watch");

            MembershipCreateStatus status;
            string login = "watcher" + Guid.NewGuid().ToString("N").Substring(0, 8);
            MembershipUser watcher = ((SpiraMembershipProvider)Membership.Provider).CreateUser(login, "Watcher123", login + "@example.com", null, null, true, null, null, out status);
            int watcherId = (int)watcher.ProviderUserKey;
            // The watcher is made an observer of the project before subscribing. The mail below is
            // expected to reach it.
            new ProjectManager().InsertUserMembership(watcherId, projectId, (int)ProjectRole.RoleEnum.Observer);

            NotificationManager notificationManager = new NotificationManager();
            // One subscription can be found from both sides: by artifact, which gives the user,
            // and by user, which gives the artifact's name.
            notificationManager.AddUserSubscription(watcherId, (int)Artifact.ArtifactTypeEnum.Release, releaseId);
            Assert.AreEqual(watcherId, notificationManager.RetrieveSubscriptionsForArtifact((int)Artifact.ArtifactTypeEnum.Release, releaseId).Single().UserId);
            Assert.AreEqual("Release to watch", notificationManager.RetrieveSubscriptionsForUser(watcherId).Single().ArtifactName);

            //A change of the release is mailed to the subscriber (into the pickup folder of the test configuration)
            Release release = ManagerBase.QueryFirst<Release>("SELECT * FROM TST_RELEASE WHERE RELEASE_ID = @ReleaseId", new { ReleaseId = releaseId });
            // Tracking before the rename makes the release a changed artifact.
            // SendNotificationForArtifact returns how many mails it sent, which is 1 for the one
            // subscriber.
            release.StartTracking();
            release.Name = "Release to watch, renamed";
            Assert.AreEqual(1, notificationManager.SendNotificationForArtifact(release, null));

            //So is a comment, which is then read back
            int commentId = new DiscussionManager().Insert(ADMINISTRATOR_USER_ID, releaseId, Artifact.ArtifactTypeEnum.Release, "Looks good", projectId, false, true);
            IDiscussion comment = new DiscussionManager().Retrieve(releaseId, Artifact.ArtifactTypeEnum.Release).Single();
            Assert.AreEqual(commentId, comment.DiscussionId);
            Assert.AreEqual("Looks good", comment.Text);
            Assert.AreEqual("System Administrator", comment.CreatorName);

            // The test configuration delivers mail as .eml files into this folder. Every file
            // there is read and joined, and the watcher's address and the comment text must appear
            // somewhere in them.
            string mails = String.Join("\n", Directory.GetFiles("/tmp/elsalix/testmail", "*.eml").Select(File.ReadAllText));
            StringAssert.Contains(login + "@example.com", mails);
            StringAssert.Contains("Looks good", mails);

            // With the subscription gone, the same changed release sends no mail.
            notificationManager.RemoveUserSubscription(watcherId, (int)Artifact.ArtifactTypeEnum.Release, releaseId);
            Assert.AreEqual(0, notificationManager.SendNotificationForArtifact(release, null));
        }

        [Test]
        public void TemplateManager_CopiesATemplateWithWhatItHolds()
        {
            TemplateManager templateManager = new TemplateManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // A list with one value is added to the default template first, so the copy below can
            // be checked for that list and value.
            ProjectTemplate defaultTemplate = templateManager.RetrieveById(ProjectManager.DEFAULT_PROJECT_TEMPLATE_ID);
            CustomPropertyList list = customPropertyManager.CustomPropertyList_Add(defaultTemplate.ProjectTemplateId, "Sizes " + Guid.NewGuid().ToString("N").Substring(0, 6), true);
            customPropertyManager.CustomPropertyList_AddValue(list.CustomPropertyListId, "Small", true);

            // The last argument names the template to copy from. The new template's id is
            // returned, and the administrator may view and edit it.
            int templateId = templateManager.Insert("Copied template", "A copy", true, defaultTemplate.ProjectTemplateId);
            Assert.AreEqual("Copied template", templateManager.RetrieveById(templateId).Name);
            Assert.IsTrue(templateManager.Retrieve().Any(t => t.ProjectTemplateId == templateId));
            Assert.IsTrue(templateManager.IsAuthorizedToViewTemplate(ADMINISTRATOR_USER_ID, templateId));
            Assert.IsTrue(templateManager.IsAuthorizedToEditTemplate(ADMINISTRATOR_USER_ID, templateId));

            //The lookups and lists of the template are copied, with their values
            foreach (string table in new[] { "TST_INCIDENT_TYPE", "TST_INCIDENT_STATUS", "TST_CUSTOM_PROPERTY_LIST" })
            {
                // Each lookup table must hold as many rows for the copy as for the source. The
                // table name is passed as the assertion message so a failure shows which table
                // differs.
                Assert.AreEqual(
                    ManagerBase.Scalar<long>("SELECT COUNT(*) FROM " + table + " WHERE PROJECT_TEMPLATE_ID = @Id", new { Id = defaultTemplate.ProjectTemplateId }),
                    ManagerBase.Scalar<long>("SELECT COUNT(*) FROM " + table + " WHERE PROJECT_TEMPLATE_ID = @Id", new { Id = templateId }), table);
            }
            // The copied list is found by the source list's name, which is unique because of its
            // random suffix. It must hold the copied value "Small".
            CustomPropertyList copiedList = customPropertyManager.CustomPropertyList_RetrieveForProjectTemplate(templateId, true).First(l => l.Name == list.Name);
            Assert.AreEqual("Small", copiedList.Values.Single().Name);

            //A project of the template keeps it from being deleted
            int projectId = new ProjectManager().Insert("Project of the copied template", null, null, null, true, templateId, ADMINISTRATOR_USER_ID);
            Assert.Throws<DataValidationException>(() => templateManager.Delete(ADMINISTRATOR_USER_ID, templateId));
            new ProjectManager().Delete(ADMINISTRATOR_USER_ID, projectId);
            templateManager.Delete(ADMINISTRATOR_USER_ID, templateId);
            Assert.Throws<ArtifactNotExistsException>(() => templateManager.RetrieveById(templateId));
            // Deleting the template also removes its custom property lists, so none are left under
            // its id.
            Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_CUSTOM_PROPERTY_LIST WHERE PROJECT_TEMPLATE_ID = @Id", new { Id = templateId }));
        }
    }
}
