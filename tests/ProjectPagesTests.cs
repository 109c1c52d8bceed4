/*
 * Checks project page logic in process by calling the business, help and server-control classes
 * directly, with no site running. SetUp saves the attachment folder and repository path settings
 * before each test, and TearDown puts them back and deletes every folder NewTempFolder made. The
 * help tests find the help folder by walking up from the test directory, run each manual through
 * its stylesheet with TransformHelp, and cut one section out with ReadingPaneSection. The other
 * tests work on projects NewProject inserts for user 1, and Git, also used by ProjectHomeTests,
 * builds repositories by running the git command line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web;
using XHTMLWriter = Branonor.ElsaLix.Web.Help.XHTMLWriter;
using UserSettingsCollection = Branonor.ElsaLix.Business.UserSettingsCollection;
using Branonor.ElsaLix.Web.ServerControls;
using NUnit.Framework;
using Settings = Branonor.ElsaLix.Common.ConfigurationSettings;
using GlobalFunctions = Branonor.ElsaLix.Common.GlobalFunctions;
using PlanningBoardControl = Branonor.ElsaLix.Web.ServerControls.PlanningBoard;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Tests the project pages through the code they call: the help manuals and their stylesheets, the upload dialogs
    /// and the attachment viewer, the source code file and revision details, the planning board and the popups' user
    /// settings
    /// </summary>
    [TestFixture]
    public class ProjectPagesTests
    {
        /// <summary>
        /// User 1, used as the owner, creator and author of everything these tests insert.
        /// </summary>
        private const int ADMINISTRATOR_ID = 1;

        /// <summary>
        /// Folders to delete in teardown; NewTempFolder adds each one it makes, and the list is
        /// emptied once they are deleted.
        /// </summary>
        private readonly List<string> tempFolders = new List<string>();
        private string savedAttachmentFolder;
        private string savedRepositoryPath;

        [SetUp]
        public void RememberSettings()
        {
            // Saved for every test because tests overwrite these settings in process and the next
            // test must start from the same values.
            savedAttachmentFolder = Settings.Default.General_AttachmentFolder;
            savedRepositoryPath = Settings.Default.SourceCode_RepositoryPath;
        }

        [TearDown]
        public void RestoreSettings()
        {
            Settings.Default.General_AttachmentFolder = savedAttachmentFolder;
            Settings.Default.SourceCode_RepositoryPath = savedRepositoryPath;
            foreach (string folder in tempFolders)
            {
                try
                {
                    // A folder that cannot be deleted with an IOException is left, so teardown
                    // goes on to the other folders.
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                    //Left for the system to clean
                }
            }
            tempFolders.Clear();
        }

        /// <summary>Makes a project of the default template and group, with the administrator as its owner</summary>
        private static int NewProject(string name)
        {
            // The GUID part makes the name unique across runs; the new id comes back through
            // RETURNING.
            int projectId = ManagerBase.Scalar<int>(
                "INSERT INTO TST_PROJECT (PROJECT_GROUP_ID, PROJECT_TEMPLATE_ID, NAME) VALUES (1, 1, @Name) RETURNING PROJECT_ID",
                new { Name = name + " " + Guid.NewGuid().ToString("N").Substring(0, 8) });
            // Makes user 1 a member with role 1, as the planning board and source code calls
            // expect.
            ManagerBase.Execute("INSERT INTO TST_PROJECT_USER (PROJECT_ID, USER_ID, PROJECT_ROLE_ID) VALUES (@ProjectId, @UserId, 1)",
                new { ProjectId = projectId, UserId = ADMINISTRATOR_ID });
            return projectId;
        }

        private string NewTempFolder()
        {
            // A new GUID per folder, so tests never share one.
            string folder = Path.Combine(Path.GetTempPath(), "elsalix-pages-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            tempFolders.Add(folder);
            return folder;
        }

        /// <summary>The help folder of the web root</summary>
        private static string HelpFolder
        {
            get
            {
                DirectoryInfo folder = new DirectoryInfo(TestContext.CurrentContext.TestDirectory);
                // Climbs from the test directory until a folder holds Branonor.ElsaLix.Web; folder
                // becomes null past the file system root, which the assertion reports.
                while (folder != null && !Directory.Exists(Path.Combine(folder.FullName, "Branonor.ElsaLix.Web")))
                {
                    folder = folder.Parent;
                }
                Assert.IsNotNull(folder, "the web root is not found above the tests");
                return Path.Combine(folder.FullName, "Branonor.ElsaLix.Web", "src", "Help");
            }
        }

        /// <summary>Transforms a help manual as the help pages do: [url_clause] replaced in the stylesheet, or the url_clause parameter</summary>
        private static List<string> TransformHelp(string manual, string stylesheet, string replacedUrlClause, string urlClauseParameter)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, loading the manual does not fetch any external resource it names.
            document.XmlResolver = null;
            document.Load(Path.Combine(HelpFolder, manual));
            XmlDocument xslDocument = new XmlDocument();
            xslDocument.Load(Path.Combine(HelpFolder, stylesheet));
            // Two ways of giving the URL clause: as literal text put in place of [url_clause]
            // inside every xsl:attribute before compiling, or as the url_clause stylesheet
            // parameter below; each test passes one and null for the other.
            if (replacedUrlClause != null)
            {
                foreach (XmlNode node in xslDocument.GetElementsByTagName("xsl:attribute"))
                {
                    XmlElement element = (XmlElement)node;
                    element.InnerXml = element.InnerXml.Replace("[url_clause]", replacedUrlClause);
                }
            }
            XslCompiledTransform transform = new XslCompiledTransform();
            // Loaded from the edited document, so a replacement made above is part of the compiled
            // stylesheet.
            transform.Load(xslDocument, null, null);
            XsltArgumentList arguments = new XsltArgumentList();
            if (urlClauseParameter != null)
            {
                arguments.AddParam("url_clause", "", urlClauseParameter);
            }
            MemoryStream memoryStream = new MemoryStream();
            // Written as the help pages write it, into memory, then read back as lines for
            // ReadingPaneSection.
            XHTMLWriter writer = new XHTMLWriter(memoryStream, Encoding.UTF8);
            transform.Transform(document, arguments, writer);
            // Rewound so the reader starts at the first byte written.
            memoryStream.Position = 0;
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(memoryStream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }

        /// <summary>Keeps the lines of one section as the reading pane does</summary>
        private static string ReadingPaneSection(List<string> lines, string section)
        {
            // Lines starting with <html or </body> are always kept; recording starts on the line
            // holding the asked section's anchor and stops on the next line with any other <a
            // name=.
            StringBuilder output = new StringBuilder();
            bool record = false;
            string anchor = "<a name=\"" + section + "\">";
            foreach (string line in lines)
            {
                if (line.StartsWith("<html") || line.StartsWith("</body>"))
                {
                    output.AppendLine(line);
                }
                // The anchor line itself is kept, since recording turns on before the line is
                // tested for output.
                if (line.IndexOf(anchor) != -1)
                {
                    record = true;
                }
                // With sections "Requirements" then "Planning_Board", the line holding <a
                // name="Planning_Board"> turns recording off, so the next section is left out.
                if (line.IndexOf("<a name=") != -1 && line.IndexOf(anchor) == -1)
                {
                    record = false;
                }
                if (record)
                {
                    output.AppendLine(line);
                }
            }
            return output.ToString();
        }

        [Test]
        public void Help_ContentsLinkEachSectionAndTheReadingPaneShowsOnlyTheOneAskedFor()
        {
            foreach (string manual in new string[] { "User Manual.xml", "Administration Guide.xml" })
            {
                //The frameset's table of contents: groups of links to the reading pane frame
                string contents = String.Join("\n", TransformHelp(manual, "TableOfContents.xslt", "helpUrl=" + HttpUtility.UrlEncode(manual), null));
                // The stylesheet's startTag and endTag markers are in the output, empty.
                StringAssert.Contains("<startTag></startTag>", contents);
                StringAssert.Contains("<endTag></endTag>", contents);
                StringAssert.Contains("href=\"ReadingPane.aspx?helpUrl=" + HttpUtility.UrlEncode(manual) + "&amp;section=Introduction\" target=\"ReadingPane\"", contents);

                //The help viewer's contents link to itself with the guide's name
                string viewerContents = String.Join("\n", TransformHelp(manual, "TableOfContents.xslt", null, "helpUrl=Guide"));
                StringAssert.Contains("href=\"Help.aspx?helpUrl=Guide&amp;section=Introduction\"", viewerContents);
                // No placeholder is left unreplaced in parameter mode.
                StringAssert.DoesNotContain("[url_clause]", viewerContents);
            }

            //One section of the user manual, without the next one
            List<string> lines = TransformHelp("User Manual.xml", "ReadingPane.xslt", "helpUrl=User+Manual.xml", null);
            // Cut from the lines of the user manual's reading pane.
            string requirements = ReadingPaneSection(lines, "Requirements");
            StringAssert.StartsWith("<html>", requirements);
            StringAssert.Contains("<h1>Requirements</h1>", requirements);
            StringAssert.Contains("filter", requirements);
            StringAssert.DoesNotContain("<h2>Planning board</h2>", requirements);
            StringAssert.DoesNotContain("Attachments", requirements);
            StringAssert.Contains("</body>", requirements);

            //An unknown section gives an empty page
            string unknown = ReadingPaneSection(lines, "No_Such_Section");
            StringAssert.DoesNotContain("<h1>", unknown);
        }

        [Test]
        public void UploadDialogs_AFileAndAnAddressAreStoredAndTheViewerReadsTheFileBack()
        {
            // Attachments are stored in a temporary folder that teardown deletes, and the setting
            // is put back.
            Settings.Default.General_AttachmentFolder = NewTempFolder();
            int projectId = NewProject("Uploads");
            AttachmentManager attachmentManager = new AttachmentManager();

            //The document types the dialogs offer, with a default one
            List<DocumentType> documentTypes = attachmentManager.RetrieveDocumentTypes(ProjectManager.DEFAULT_PROJECT_TEMPLATE_ID, true);
            // Single throws unless exactly one document type is the default.
            DocumentType defaultType = documentTypes.Single(t => t.IsDefault);

            //FileUploadDialog: a file of the project's documents
            byte[] data = Encoding.UTF8.GetBytes("Release notes\n");
            // A file not attached to any artifact, of the default document type.
            int attachmentId = attachmentManager.Insert(projectId, "notes.txt", "Notes", ADMINISTRATOR_ID, data, null, Artifact.ArtifactTypeEnum.None, "1.0", "notes, text", defaultType.DocumentTypeId, null);
            Attachment attachment = attachmentManager.RetrieveById(attachmentId, true);
            Assert.AreEqual("notes.txt", attachment.Filename);
            // The MIME type the viewer serves is worked out from the file name's extension.
            Assert.AreEqual("text/plain", GlobalFunctions.GetFileMimeType(attachment.Filename));

            //AttachmentViewer reads it back
            using (FileStream stream = attachmentManager.OpenById(attachmentId))
            {
                byte[] read = new byte[stream.Length];
                stream.Read(read, 0, read.Length);
                Assert.AreEqual("Release notes\n", Encoding.UTF8.GetString(read));
            }

            //FileArtifactUploadDialog: an address attached to a requirement
            int requirementId = new RequirementManager().Insert(ADMINISTRATOR_ID, projectId, null, null, null, Requirement.RequirementStatusEnum.Requested,
                null, ADMINISTRATOR_ID, null, null, "Upload target", null, null, ADMINISTRATOR_ID);
            // An address attached to the requirement rather than a file.
            int urlId = attachmentManager.Insert(projectId, "http://www.example.com/spec", "Spec", ADMINISTRATOR_ID, requirementId, Artifact.ArtifactTypeEnum.Requirement, null, null, defaultType.DocumentTypeId, null);
            // The requirement's attachments sorted by file name, first page of 10.
            List<ProjectAttachmentView> attached = attachmentManager.RetrieveByArtifactId(projectId, requirementId, Artifact.ArtifactTypeEnum.Requirement, "Filename", true, 1, 10);
            Assert.AreEqual(urlId, attached.Single().AttachmentId);
            // The stored address is of attachment type 2.
            Assert.AreEqual(2, attachmentManager.RetrieveById(urlId, true).AttachmentTypeId);
        }

        [Test]
        public void SourceCodeDetails_AFileAndARevisionOfATestRepositoryWithTheirAssociations()
        {
            // A one-commit repository on branch main in a temporary folder, set as the repository
            // path in process.
            string repositoryPath = NewTempFolder();
            Git(repositoryPath, "init", "-q", "-b", "main");
            Directory.CreateDirectory(Path.Combine(repositoryPath, "src"));
            File.WriteAllText(Path.Combine(repositoryPath, "src", "Hello.cs"), "class Hello { }\n");
            Git(repositoryPath, "add", ".");
            Git(repositoryPath, "-c", "user.name=Ada Tester", "-c", "user.email=ada@example.com", "commit", "-q", "-m", "Hello class");
            Settings.Default.SourceCode_RepositoryPath = repositoryPath;
            int projectId = NewProject("Source code pages");
            SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

            //File details: the file, its folder and the other files of it, its content for the preview
            SourceCodeFile file = sourceCodeManager.RetrieveFileByKey("src/Hello.cs", "main");
            Assert.AreEqual("Hello.cs", file.Name);
            SourceCodeFolder folder = sourceCodeManager.RetrieveFolderByFileKey("src/Hello.cs", "main");
            Assert.AreEqual("src", folder.Name);
            Dictionary<string, string> fileType = GlobalFunctions.GetFileTypeInformation(file.Name);
            Assert.AreEqual("cs", fileType["extension"]);
            StringAssert.StartsWith("text", fileType["mimetype"]);
            // Opened with an empty revision key; the stream's content is the committed text.
            SourceCodeFileStream fileStream = sourceCodeManager.OpenFile("src/Hello.cs", "", "main");
            using (StreamReader reader = new StreamReader(fileStream.DataStream))
            {
                Assert.AreEqual("class Hello { }\n", reader.ReadToEnd());
            }

            //Revision details: the revision of the file, found again by its number (the redirect page)
            SourceCodeCommit revision = sourceCodeManager.RetrieveRevisionByKey(file.RevisionKey, "main");
            Assert.AreEqual("Hello class", revision.Message);
            Assert.AreEqual("Ada Tester", revision.AuthorName);
            // A revision's id maps back to its key, which is the lookup the redirect page relies
            // on.
            Assert.AreEqual(revision.RevisionKey, sourceCodeManager.GetRevisionKeyForId(revision.RevisionId, "main"));

            //Associations: one with a requirement, a second the same refused as the pages expect, a missing artifact refused
            int requirementId = new RequirementManager().Insert(ADMINISTRATOR_ID, projectId, null, null, null, Requirement.RequirementStatusEnum.Requested,
                null, ADMINISTRATOR_ID, null, null, "Greet", null, null, ADMINISTRATOR_ID);
            sourceCodeManager.AddFileAssociation(projectId, "src/Hello.cs", Artifact.ArtifactTypeEnum.Requirement, requirementId, DateTime.UtcNow, "main", "Implements it");
            // The same association a second time throws EntityConstraintViolationException, and id
            // 999999, which no requirement of the new project has, throws
            // ArtifactLinkDestNotFoundException.
            Assert.Throws<EntityConstraintViolationException>(() => sourceCodeManager.AddFileAssociation(projectId, "src/Hello.cs", Artifact.ArtifactTypeEnum.Requirement, requirementId, DateTime.UtcNow, "main", ""));
            Assert.Throws<ArtifactLinkDestNotFoundException>(() => sourceCodeManager.AddFileAssociation(projectId, "src/Hello.cs", Artifact.ArtifactTypeEnum.Requirement, 999999, DateTime.UtcNow, "main", ""));
            // The refused attempts left no row, so the file has only the first association.
            Assert.AreEqual(requirementId, sourceCodeManager.RetrieveAssociationsForFile("src/Hello.cs", "main").Single().ArtifactId);
            sourceCodeManager.AddRevisionAssociation(projectId, revision.RevisionKey, Artifact.ArtifactTypeEnum.Requirement, requirementId, DateTime.UtcNow, "main", "");
            // The revision association refuses a duplicate as the file association does.
            Assert.Throws<EntityConstraintViolationException>(() => sourceCodeManager.AddRevisionAssociation(projectId, revision.RevisionKey, Artifact.ArtifactTypeEnum.Requirement, requirementId, DateTime.UtcNow, "main", ""));
            Assert.AreEqual(requirementId, sourceCodeManager.RetrieveAssociationsForRevision(revision.RevisionKey, "main").Single().ArtifactId);
        }

        [Test]
        public void DataListEx_SelectsTheItemOfTheKeyGiven()
        {
            DataListEx list = new DataListEx();
            list.DataKeyField = "FileId";
            // An empty template, so binding creates an item per data row without rendering
            // anything.
            list.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(container => { });
            list.DataSource = new List<SourceCodeFile> { new SourceCodeFile { FileId = 4, Name = "a" }, new SourceCodeFile { FileId = 7, Name = "b" } };
            // Set before DataBind; binding finds the item whose FileId key is 7, the second, so
            // SelectedIndex becomes 1.
            list.SelectedValue = 7;
            list.DataBind();
            Assert.AreEqual(1, list.SelectedIndex);
            Assert.AreEqual(7, list.SelectedValue);

            // A key that no item has gives SelectedIndex -1 after binding.
            list.SelectedValue = 99;
            list.DataBind();
            Assert.AreEqual(-1, list.SelectedIndex);
        }

        [Test]
        public void PlanningBoard_TheReleasesAndTheGroupingsItOffers()
        {
            int projectId = NewProject("Planning board");
            ReleaseManager releaseManager = new ReleaseManager();
            // A new project has no releases, the case the board's release list starts from.
            Assert.AreEqual(0, releaseManager.RetrieveByProjectId(projectId, true, true, false).Count);

            PlanningBoardControl board = new PlanningBoardControl();
            // Group-by options for the product backlog, at least one of which is active.
            List<PlanningBoardControl.GroupByOption> backlog = board.GetGroupByOptions(true, false, false);
            Assert.IsTrue(backlog.Any(o => o.IsActive));
            Assert.IsNotEmpty(new RequirementManager().RequirementType_Retrieve(ProjectManager.DEFAULT_PROJECT_TEMPLATE_ID, true, true));
        }

        [Test]
        public void PopupUserSettings_AreKeptPerUserAndCollection()
        {
            // A collection name new to each run, so settings of earlier runs cannot show up.
            string collection = "ProjectPagesTests." + Guid.NewGuid().ToString("N");
            UserSettingsCollection settings = new UserSettingsCollection(ADMINISTRATOR_ID, collection);
            settings.Add("CurrentCulture", "fr-FR");
            // Values keep their type: 3 is read back as the integer 3.
            settings.Add("Count", 3);
            settings.Save();

            UserSettingsCollection restored = new UserSettingsCollection(ADMINISTRATOR_ID, collection);
            restored.Restore();
            Assert.AreEqual("fr-FR", restored["CurrentCulture"]);
            Assert.AreEqual(3, restored["Count"]);

            //A null entry is left out, and the rest is saved
            restored["CurrentCulture"] = null;
            restored["Count"] = 4;
            restored.Save();
            restored = new UserSettingsCollection(ADMINISTRATOR_ID, collection);
            restored.Restore();
            Assert.AreEqual(4, restored["Count"]);
            // User 1001 has nothing saved in this collection, so settings are kept per user as
            // well as per collection.
            UserSettingsCollection otherUser = new UserSettingsCollection(ADMINISTRATOR_ID + 1000, collection);
            otherUser.Restore();
            Assert.AreEqual(0, otherUser.Count);
        }

        internal static void Git(string folder, params string[] arguments)
        {
            // -C runs git in the given folder; each argument is wrapped in double quotes so names
            // with spaces stay one argument.
            ProcessStartInfo startInfo = new ProcessStartInfo("git", "-C \"" + folder + "\" " + String.Join(" ", arguments.Select(a => "\"" + a + "\"")));
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardError = true;
            startInfo.RedirectStandardOutput = true;
            using (Process process = Process.Start(startInfo))
            {
                // Both redirected streams are read to the end before WaitForExit, and the error
                // text is kept for the assertion message.
                string error = process.StandardError.ReadToEnd();
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // A nonzero exit code fails the test, naming the first argument, which for the
                // calls with -c is "-c" rather than the git command.
                Assert.AreEqual(0, process.ExitCode, "git " + arguments[0] + ": " + error);
            }
        }
    }
}
