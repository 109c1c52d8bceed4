/*
 * Exercises the business managers against the tests' database. Each test makes its own project
 * with ManagerBase.Scalar and, where it needs one, an incident through IncidentManager.Insert. It
 * then takes one manager through a round trip and checks what reads back. The SetUp and TearDown
 * pair saves the two global settings a test may point elsewhere, the attachment folder and the
 * source code repository path, and puts them back afterwards. NewTempFolder records each scratch
 * folder so TearDown can delete it. The source code test builds a small Git repository by running
 * the git command line, so git must be on the path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using NUnit.Framework;
using Settings = Branonor.ElsaLix.Common.ConfigurationSettings;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Tests the business managers of incidents, documents, associations, data mappings and source code
    /// </summary>
    [TestFixture]
    public class IncidentDocumentAndSourceCodeManagersTests
    {
        /// <summary>
        /// User id passed as creator, owner and changer in every call below; the pages tests expect
        /// the administrator account to have user id 1.
        /// </summary>
        private const int ADMINISTRATOR_ID = 1;

        /// <summary>
        /// Every folder made by NewTempFolder in the current test, deleted and emptied by
        /// RestoreSettings after the test.
        /// </summary>
        private readonly List<string> tempFolders = new List<string>();
        /// <summary>
        /// Values of the shared settings before the test, kept so a test that changes them cannot
        /// leak its folders into later tests.
        /// </summary>
        private string savedAttachmentFolder;
        private string savedRepositoryPath;

        [SetUp]
        public void RememberSettings()
        {
            // Settings.Default is one shared object, so the values are read before every test,
            // including tests that leave them unchanged.
            savedAttachmentFolder = Settings.Default.General_AttachmentFolder;
            savedRepositoryPath = Settings.Default.SourceCode_RepositoryPath;
        }

        [TearDown]
        public void RestoreSettings()
        {
            // Restored first, so the settings come back even when deleting a folder below fails.
            Settings.Default.General_AttachmentFolder = savedAttachmentFolder;
            Settings.Default.SourceCode_RepositoryPath = savedRepositoryPath;
            // Each folder is deleted recursively, together with any attachments or repository
            // content written into it.
            foreach (string folder in tempFolders)
            {
                try
                {
                    // Only an IOException, such as a file still held open, is caught; that folder
                    // stays and the loop goes on to the next one.
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                    //Left for the system to clean
                }
            }
            // Emptied so the next test does not try to delete the same folders again.
            tempFolders.Clear();
        }

        /// <summary>Makes a project of the default template and group</summary>
        private static int NewProject(string name)
        {
            // Inserts straight into the project table in project group 1 and template 1, and reads
            // the new id back through the RETURNING clause. An eight character suffix, the first 8
            // of the 32 hex digits of a new Guid, gives each run a distinct name, such as
            // "Incidents 3fa85f64".
            return ManagerBase.Scalar<int>(
                "INSERT INTO TST_PROJECT (PROJECT_GROUP_ID, PROJECT_TEMPLATE_ID, NAME) VALUES (1, 1, @Name) RETURNING PROJECT_ID",
                new { Name = name + " " + Guid.NewGuid().ToString("N").Substring(0, 8) });
        }

        /// <summary>
        /// Makes an empty folder under the system temp path and registers it for deletion in
        /// RestoreSettings.
        /// </summary>
        private string NewTempFolder()
        {
            // The full 32 digit Guid keeps folders of parallel or earlier runs from clashing.
            string folder = Path.Combine(Path.GetTempPath(), "elsalix-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            tempFolders.Add(folder);
            return folder;
        }

        /// <summary>
        /// Inserts an incident created by the administrator in the given project, with the default
        /// incident type of the default template, the current UTC time as the creation date and
        /// nulls for the optional fields. Returns the new incident id.
        /// </summary>
        private static int NewIncident(IncidentManager incidentManager, int projectId, string name)
        {
            return incidentManager.Insert(projectId, null, null, ADMINISTRATOR_ID, null, null, name, "Found while testing", null, null, null,
                incidentManager.GetDefaultIncidentType(ProjectManager.DEFAULT_PROJECT_TEMPLATE_ID), null, DateTime.UtcNow, null, null, null, null, null, null, null, ADMINISTRATOR_ID);
        }

        [Test]
        public void IncidentManager_ResolvesAnIncidentWithAComment()
        {
            // Walks one incident from creation through resolution, filtering, an update from a
            // stale copy, history and deletion.
            IncidentManager incidentManager = new IncidentManager();
            int projectId = NewProject("Incidents");
            int incidentId = NewIncident(incidentManager, projectId, "The save button does nothing");

            //A new incident gets the default status of the template, which is an open one
            IncidentView created = incidentManager.RetrieveById2(incidentId);
            Assert.AreEqual("New", created.IncidentStatusName);
            Assert.IsTrue(created.IncidentStatusIsOpenStatus);
            // The project is new, so this incident is the only open one in it.
            Assert.AreEqual(1, incidentManager.RetrieveOpenByOwnerId(null, projectId).Count);

            //Resolve it with a comment
            int resolvedStatusId = incidentManager.IncidentStatus_Retrieve(ProjectManager.DEFAULT_PROJECT_TEMPLATE_ID, true, false).Single(s => s.Name == "Resolved").IncidentStatusId;
            // The entity is loaded again, with the second argument true, because the resolutions
            // are read and added to below.
            Incident incident = incidentManager.RetrieveById(incidentId, true);
            // Tracking starts before any change, so the status change and the added resolution are
            // made on a tracked entity that Update then saves.
            incident.StartTracking();
            incident.IncidentStatusId = resolvedStatusId;
            incident.Resolutions.Add(new IncidentResolution { Resolution = "Fixed the click handler", CreatorId = ADMINISTRATOR_ID });
            incidentManager.Update(incident, ADMINISTRATOR_ID);
            // A second resolution goes in through its own method, after Update, which is why it is
            // expected last in the list below.
            incidentManager.InsertResolution(incidentId, "Verified on the test server", DateTime.UtcNow, ADMINISTRATOR_ID);

            Incident resolved = incidentManager.RetrieveById(incidentId, true);
            Assert.AreEqual(resolvedStatusId, resolved.IncidentStatusId);
            Assert.IsTrue(resolved.ClosedDate.HasValue, "a closed status sets the closed date");
            // The order matters: the resolution saved with Update comes first, the one from
            // InsertResolution second.
            CollectionAssert.AreEqual(new[] { "Fixed the click handler", "Verified on the test server" }, resolved.Resolutions.Select(r => r.Resolution).ToArray());
            Assert.AreEqual(0, incidentManager.RetrieveOpenByOwnerId(null, projectId).Count, "a resolved incident is no longer open");

            //The list filters by status, and a stale copy cannot be saved over the new one
            Hashtable filters = new Hashtable();
            // The filter key is the property name and its value the status id, so only incidents
            // in the resolved status are counted.
            filters.Add("IncidentStatusId", resolvedStatusId);
            Assert.AreEqual(1, incidentManager.Count(projectId, filters));
            Assert.AreEqual(incidentId, incidentManager.Retrieve(projectId, "Name", true, 1, 15, filters).Single().IncidentId);
            // The incident object still holds the state from before the first Update, so saving it
            // again is expected to fail.
            Exception stale = Assert.Catch(() => incidentManager.Update(incident, ADMINISTRATOR_ID));
            // The type is matched by its full name rather than with Assert.Throws, so only an
            // exception with exactly this name passes.
            Assert.AreEqual("System.Data.OptimisticConcurrencyException", stale.GetType().FullName);

            //The history has the creation and the change of status
            List<HistoryChangeView> history = new HistoryManager().RetrieveByArtifactId(projectId, incidentId, Artifact.ArtifactTypeEnum.Incident, null, true, null, 1, Int32.MaxValue, 0, false);
            // Only the status change is checked, not the order or the number of history rows.
            Assert.IsTrue(history.Any(h => h.FieldName == "IncidentStatusId"), "the change of status is in the history");

            //Deleted incidents are left out
            incidentManager.MarkAsDeleted(projectId, incidentId, ADMINISTRATOR_ID);
            // Count leaves out the incident marked as deleted, which was the only one in the
            // project.
            Assert.AreEqual(0, incidentManager.Count(projectId));
            Assert.Throws<ArtifactNotExistsException>(() => incidentManager.RetrieveById(incidentId));
        }

        [Test]
        public void AttachmentManager_UploadsADocumentAddsAVersionAndOpensEachVersion()
        {
            // Points stored files into a scratch folder, removed in TearDown, before the manager
            // is created.
            Settings.Default.General_AttachmentFolder = NewTempFolder();
            AttachmentManager attachmentManager = new AttachmentManager();
            IncidentManager incidentManager = new IncidentManager();
            int projectId = NewProject("Documents");
            int incidentId = NewIncident(incidentManager, projectId, "Crash on start");

            byte[] first = Encoding.UTF8.GetBytes("first version of the log");
            // The first upload is given a full Windows path and no version number; the test
            // expects the first version to be numbered "1.0".
            int attachmentId = attachmentManager.Insert(projectId, "C:\\logs\\start.log", "The log of the crash", ADMINISTRATOR_ID, first, incidentId,
                Artifact.ArtifactTypeEnum.Incident, null, "crash", null, null);
            byte[] second = Encoding.UTF8.GetBytes("second version of the log, longer");
            // Adds version "2.0" with new content; the test expects it to become the current
            // version, with the second version's size.
            int secondVersionId = attachmentManager.InsertVersion(projectId, attachmentId, "start.log", "With the stack trace", ADMINISTRATOR_ID, second, "2.0", true);

            //The document is in the project's root folder, attached to the incident, at its new version
            ProjectAttachmentView document = attachmentManager.RetrieveForProjectById2(projectId, attachmentId);
            Assert.AreEqual("start.log", document.Filename);
            Assert.AreEqual("2.0", document.CurrentVersion);
            // The size follows the current version: the second content is 33 bytes, while the
            // first is 24.
            Assert.AreEqual(second.Length, document.Size);
            // With no folder given, the document is expected in the project's default folder.
            Assert.AreEqual(attachmentManager.GetDefaultProjectFolder(projectId), document.ProjectAttachmentFolderId);
            Assert.AreEqual(attachmentId, attachmentManager.RetrieveByArtifactId(projectId, incidentId, Artifact.ArtifactTypeEnum.Incident, "Filename", true, 1, 10).Single().AttachmentId);
            // Attaching the document is expected to set the incident's attachments flag, which
            // Delete clears again at the end.
            Assert.IsTrue(incidentManager.RetrieveById(incidentId).IsAttachments);

            //Each version opens with its own content
            List<AttachmentVersionView> versions = attachmentManager.RetrieveVersions(attachmentId);
            Assert.AreEqual(2, versions.Count);
            int firstVersionId = versions.Single(v => v.VersionNumber == "1.0").AttachmentVersionId;
            // Each version is opened by its own id and compared byte for byte with what was
            // uploaded.
            Assert.AreEqual(first, ReadAll(attachmentManager.OpenByVersionId(firstVersionId)));
            Assert.AreEqual(second, ReadAll(attachmentManager.OpenByVersionId(secondVersionId)));
            // Opening by the document's id gives the current version, here the second content.
            Assert.AreEqual(second, ReadAll(attachmentManager.OpenById(attachmentId)));
            // A version can be loaded by its id together with the document it belongs to.
            Assert.AreEqual(attachmentId, attachmentManager.RetrieveVersionById(firstVersionId).Attachment.AttachmentId);

            //Deleting it from the project detaches it
            attachmentManager.Delete(projectId, attachmentId);
            // The project's document list is empty again, since this was its only document.
            Assert.AreEqual(0, attachmentManager.RetrieveForProject(projectId, null, "Filename", true, 1, 10).Count);
            Assert.IsFalse(incidentManager.RetrieveById(incidentId).IsAttachments);
        }

        [Test]
        public void ArtifactLinkManager_AssociatesTwoArtifactsAndRefusesASelfAssociation()
        {
            // Links two incidents of one project and checks how the link reads from each side and
            // which inserts are refused.
            IncidentManager incidentManager = new IncidentManager();
            ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
            int projectId = NewProject("Associations");
            int firstId = NewIncident(incidentManager, projectId, "Login fails");
            int secondId = NewIncident(incidentManager, projectId, "Password reset fails");

            int artifactLinkId = artifactLinkManager.Insert(projectId, Artifact.ArtifactTypeEnum.Incident, firstId, Artifact.ArtifactTypeEnum.Incident, secondId,
                ADMINISTRATOR_ID, "Same cause", DateTime.UtcNow, ArtifactLink.ArtifactLinkTypeEnum.Related);

            //Seen from both incidents
            ArtifactLinkView fromSecond = artifactLinkManager.RetrieveByArtifactId(Artifact.ArtifactTypeEnum.Incident, secondId).Single();
            Assert.AreEqual(artifactLinkId, fromSecond.ArtifactLinkId);
            // Read from the second incident, the link reports the other end: the first incident's
            // id and name.
            Assert.AreEqual(firstId, fromSecond.ArtifactId);
            Assert.AreEqual("Login fails", fromSecond.ArtifactName);
            // Read from the first incident, the other end is the second incident.
            Assert.AreEqual(secondId, artifactLinkManager.RetrieveByArtifactId(Artifact.ArtifactTypeEnum.Incident, firstId).Single().ArtifactId);

            //The rules
            Assert.Throws<ArtifactLinkSelfReferentialException>(() => artifactLinkManager.Insert(projectId, Artifact.ArtifactTypeEnum.Incident, firstId,
                Artifact.ArtifactTypeEnum.Incident, firstId, ADMINISTRATOR_ID, null, DateTime.UtcNow));
            // The same pair in reverse order still counts as a duplicate of the existing link.
            Assert.Throws<ArtifactLinkDuplicateException>(() => artifactLinkManager.Insert(projectId, Artifact.ArtifactTypeEnum.Incident, secondId,
                Artifact.ArtifactTypeEnum.Incident, firstId, ADMINISTRATOR_ID, null, DateTime.UtcNow));
            // Int32.MaxValue serves as an incident id that no row has, so the destination is not
            // found.
            Assert.Throws<ArtifactLinkDestNotFoundException>(() => artifactLinkManager.Insert(projectId, Artifact.ArtifactTypeEnum.Incident, firstId,
                Artifact.ArtifactTypeEnum.Incident, Int32.MaxValue, ADMINISTRATOR_ID, null, DateTime.UtcNow));

            //Its comment can be changed
            ArtifactLink artifactLink = artifactLinkManager.RetrieveById(artifactLinkId);
            artifactLink.Comment = "Same cause: the session store";
            // Only the comment is changed; the reload below shows it was saved.
            artifactLinkManager.Update(artifactLink, ADMINISTRATOR_ID);
            Assert.AreEqual("Same cause: the session store", artifactLinkManager.RetrieveById(artifactLinkId).Comment);
        }

        [Test]
        public void DataMappingManager_FindsAMappingByItsExternalKey()
        {
            // Registers a sync system, maps an incident to an external key, looks it up, removes
            // it and records a run.
            DataMappingManager dataMappingManager = new DataMappingManager();
            IncidentManager incidentManager = new IncidentManager();
            int projectId = NewProject("Data sync");
            int incidentId = NewIncident(incidentManager, projectId, "Imported bug");
            // A unique system name, so the lookup by name below finds only this system.
            string systemName = "Tracker" + Guid.NewGuid().ToString("N").Substring(0, 8);

            int dataSyncSystemId = dataMappingManager.InsertDataSyncSystem(systemName, "Tracker", null, "https://tracker.example", "sync", null, 0, false,
                null, null, null, null, null, true);
            Assert.AreEqual(dataSyncSystemId, dataMappingManager.RetrieveDataSyncSystemByName(systemName).DataSyncSystemId);

            DataSyncArtifactMapping mapping = new DataSyncArtifactMapping();
            // Marked as added so SaveDataSyncArtifactMappings inserts it as a new row.
            mapping.MarkAsAdded();
            mapping.DataSyncSystemId = dataSyncSystemId;
            mapping.ProjectId = projectId;
            mapping.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Incident;
            mapping.ArtifactId = incidentId;
            mapping.ExternalKey = "BUG-4711";
            dataMappingManager.SaveDataSyncArtifactMappings(new List<DataSyncArtifactMapping> { mapping });

            List<DataSyncArtifactMapping> found = dataMappingManager.RetrieveDataSyncArtifactMappingByExternalKey(dataSyncSystemId, projectId, Artifact.ArtifactTypeEnum.Incident, "BUG-4711");
            Assert.AreEqual(incidentId, found.Single().ArtifactId);
            // A key with no mapping gives an empty list, not null or an exception.
            Assert.AreEqual(0, dataMappingManager.RetrieveDataSyncArtifactMappingByExternalKey(dataSyncSystemId, projectId, Artifact.ArtifactTypeEnum.Incident, "BUG-1").Count);

            //Clearing the external key removes the mapping; the run status is recorded
            DataSyncArtifactMapping stored = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, Artifact.ArtifactTypeEnum.Incident).Single();
            // Tracking starts before the key is cleared, so the change is saved as an update of
            // the stored mapping.
            stored.StartTracking();
            stored.ExternalKey = null;
            dataMappingManager.SaveDataSyncArtifactMappings(new List<DataSyncArtifactMapping> { stored });
            // After the save with a null external key, the system has no mappings left in this
            // project for incidents.
            Assert.AreEqual(0, dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, Artifact.ArtifactTypeEnum.Incident).Count);
            DateTime lastRun = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            // Recording a successful run is expected to set both the status and the last sync
            // date.
            dataMappingManager.SaveRunSuccess(dataSyncSystemId, lastRun);
            DataSyncSystem system = dataMappingManager.RetrieveDataSyncSystemById(dataSyncSystemId);
            Assert.AreEqual((int)DataSyncSystem.DataSyncStatusEnum.Success, system.DataSyncStatusId);
            Assert.AreEqual(lastRun, system.LastSyncDate);
        }

        [Test]
        public void SourceCodeManager_OpensAFileOfATestRepositoryByItsKey()
        {
            // Builds a repository of two commits: the first adds src/hello.txt and README, the
            // second changes hello.txt only.
            string repositoryPath = NewTempFolder();
            // The -b option names the first branch main, which the manager is expected to report
            // as the default branch.
            Git(repositoryPath, "init", "-q", "-b", "main");
            Directory.CreateDirectory(Path.Combine(repositoryPath, "src"));
            File.WriteAllText(Path.Combine(repositoryPath, "src", "hello.txt"), "Hello\n");
            File.WriteAllText(Path.Combine(repositoryPath, "README"), "A test repository\n");
            Git(repositoryPath, "add", ".");
            // The -c options give the author's name and e-mail for this command alone, so the
            // commit works without any global git configuration.
            Git(repositoryPath, "-c", "user.name=Ada Tester", "-c", "user.email=ada@example.com", "commit", "-q", "-m", "First version");
            File.WriteAllText(Path.Combine(repositoryPath, "src", "hello.txt"), "Hello, world\n");
            // The -a option commits the changed, already tracked hello.txt without a separate add.
            Git(repositoryPath, "-c", "user.name=Bob Fixer", "-c", "user.email=bob@example.com", "commit", "-q", "-a", "-m", "Greet the world [IN:1]");
            // Set after the repository has its commits and before the manager below is made.
            Settings.Default.SourceCode_RepositoryPath = repositoryPath;

            int projectId = NewProject("Source code");
            SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
            Assert.AreEqual("main", sourceCodeManager.RetrieveBranches().Single(b => b.IsDefault).BranchKey);

            //The file, with the revision that last changed it
            SourceCodeFile file = sourceCodeManager.RetrieveFileByKey("/src/hello.txt", null);
            Assert.AreEqual("hello.txt", file.Name);
            // The author is the one of the second commit, the last one that changed this file.
            Assert.AreEqual("Bob Fixer", file.AuthorName);
            // "Hello, world\n" is 13 bytes: five letters, the comma, the space, five letters and
            // the newline.
            Assert.AreEqual(13, file.Size);
            // A key with no file gives null rather than an exception.
            Assert.IsNull(sourceCodeManager.RetrieveFileByKey("/src/missing.txt", null));
            SourceCodeFileStream opened = sourceCodeManager.OpenFile("/src/hello.txt", null, null);
            // ReadAll also disposes the data stream, before CloseFile is called.
            Assert.AreEqual("Hello, world\n", Encoding.UTF8.GetString(ReadAll(opened.DataStream)));
            sourceCodeManager.CloseFile(opened);

            //Its revisions, the older one opened by its key
            int count;
            List<SourceCodeCommit> revisions = sourceCodeManager.RetrieveRevisionsForFile("/src/hello.txt", null, "UpdateDate", false, 1, 10, null, out count);
            // The out count is the total of revisions that touched the file: both commits.
            Assert.AreEqual(2, count);
            SourceCodeCommit firstRevision = revisions.Single(r => r.Message == "First version");
            Assert.AreEqual("Ada Tester", firstRevision.AuthorName);
            SourceCodeFileStream old = sourceCodeManager.OpenFile("/src/hello.txt", firstRevision.RevisionKey, null);
            // Opening at the first revision's key gives the content of the first commit.
            Assert.AreEqual("Hello\n", Encoding.UTF8.GetString(ReadAll(old.DataStream)));
            // A revision id maps back to the same key that the revision list reported.
            Assert.AreEqual(firstRevision.RevisionKey, sourceCodeManager.GetRevisionKeyForId(firstRevision.RevisionId, null));

            //The folders and the files of a folder, by their numbers
            SourceCodeFolder root = sourceCodeManager.RetrieveFoldersByParentId(null, null).Single();
            SourceCodeFolder src = sourceCodeManager.RetrieveFoldersByParentId(root.FolderId, null).Single();
            Assert.AreEqual("/src", src.FolderKey);
            string branch = null;
            int total = 0;
            // The branch goes in as null and comes back filled with the branch that was used.
            Assert.AreEqual(file.FileId, sourceCodeManager.RetrieveFilesByFolderId(src.FolderId, "Filename", true, 1, 10, null, ref branch, ref total).Single().FileId);
            Assert.AreEqual("main", branch);
            Assert.AreEqual("/src/hello.txt", sourceCodeManager.GetFileKeyForId(file.FileId, branch));
            // The first commit added two files, README and src/hello.txt, so listing its files
            // gives 2.
            Assert.AreEqual(2, sourceCodeManager.RetrieveFilesForRevision(firstRevision.RevisionKey, null, "Filename", true, 1, 10, null, out total).Count);

            //The user's branch is remembered
            SourceCodeManager.Set_UserSelectedBranch(ADMINISTRATOR_ID, projectId, "main");
            Assert.AreEqual("main", SourceCodeManager.Get_UserSelectedBranch(ADMINISTRATOR_ID, projectId));
        }

        /// <summary>
        /// Copies a stream to its end into a byte array. The using statement disposes the stream
        /// passed in, so callers must not use it afterwards.
        /// </summary>
        private static byte[] ReadAll(Stream stream)
        {
            using (stream)
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Runs git with -C on the given folder and each argument in double quotes. The command
        /// must exit with 0, and on failure the assert message carries the first argument and what
        /// git wrote to standard error.
        /// </summary>
        private static void Git(string folder, params string[] arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("git", "-C \"" + folder + "\" " + String.Join(" ", arguments.Select(a => "\"" + a + "\"")));
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardError = true;
            startInfo.RedirectStandardOutput = true;
            using (Process process = Process.Start(startInfo))
            {
                // Standard error is kept for the failure message; standard output is read and
                // thrown away.
                string error = process.StandardError.ReadToEnd();
                process.StandardOutput.ReadToEnd();
                // The exit code can be read only once the process has ended.
                process.WaitForExit();
                Assert.AreEqual(0, process.ExitCode, "git " + arguments[0] + ": " + error);
            }
        }
    }
}
