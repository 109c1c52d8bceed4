using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The business object of documents (attachments): files and URLs with their versions (TST_ATTACHMENT,
    /// TST_ATTACHMENT_VERSION), the folders of the projects' documents, and the artifacts they are attached to. The
    /// content of each file version is kept in the attachment folder (Configuration.GetAttachmentFolderSetting), in a
    /// file named after the id of the version.
    /// </summary>
    public class AttachmentManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.AttachmentManager::";

        /// <summary>The name of the root folder a project's documents get when it has none</summary>
        public const string DEFAULT_FOLDER_NAME = "Root Folder";

        /// <summary>The version number of a first version when none is given</summary>
        private const string DEFAULT_VERSION = "1.0";

        /// <summary>The tables of the artifact types that flag whether they have attachments (IS_ATTACHMENTS)</summary>
        private static readonly Dictionary<Artifact.ArtifactTypeEnum, string> attachmentFlagTables = new Dictionary<Artifact.ArtifactTypeEnum, string>
        {
            { Artifact.ArtifactTypeEnum.Requirement, "TST_REQUIREMENT" },
            { Artifact.ArtifactTypeEnum.TestCase, "TST_TEST_CASE" },
            { Artifact.ArtifactTypeEnum.Incident, "TST_INCIDENT" },
            { Artifact.ArtifactTypeEnum.Release, "TST_RELEASE" },
            { Artifact.ArtifactTypeEnum.TestRun, "TST_TEST_RUN" },
            { Artifact.ArtifactTypeEnum.Task, "TST_TASK" },
            { Artifact.ArtifactTypeEnum.TestStep, "TST_TEST_STEP" },
            { Artifact.ArtifactTypeEnum.TestSet, "TST_TEST_SET" }
        };

        #region Documents

        /// <summary>
        /// Uploads a file as a new document of a project
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="filename">The name of the file</param>
        /// <param name="description">The description</param>
        /// <param name="authorId">The author</param>
        /// <param name="binaryData">The content of the file</param>
        /// <param name="artifactId">The artifact to attach it to (null for none)</param>
        /// <param name="artifactType">The type of that artifact</param>
        /// <param name="version">The version number (null for 1.0)</param>
        /// <param name="tags">The tags</param>
        /// <param name="documentTypeId">The document type (null for the default type of the project's template)</param>
        /// <param name="projectAttachmentFolderId">The folder (null for the project's root folder)</param>
        /// <param name="documentStatusId">The status (null for the default status of the template)</param>
        /// <returns>The id of the document</returns>
        public int Insert(int projectId, string filename, string description, int authorId, byte[] binaryData, int? artifactId, Artifact.ArtifactTypeEnum artifactType,
            string version, string tags, int? documentTypeId, int? projectAttachmentFolderId, int? documentStatusId = null)
        {
            if (binaryData == null)
            {
                throw new DataValidationException("The content of the file is required");
            }
            return InsertDocument(projectId, Attachment.AttachmentTypeEnum.File, filename, description, authorId, binaryData, artifactId, artifactType,
                version, tags, documentTypeId, projectAttachmentFolderId, documentStatusId);
        }

        /// <summary>
        /// Adds a URL as a new document of a project
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="url">The URL</param>
        /// <param name="description">The description</param>
        /// <param name="authorId">The author</param>
        /// <param name="artifactId">The artifact to attach it to (null for none)</param>
        /// <param name="artifactType">The type of that artifact</param>
        /// <param name="version">The version number (null for 1.0)</param>
        /// <param name="tags">The tags</param>
        /// <param name="documentTypeId">The document type (null for the default type of the project's template)</param>
        /// <param name="projectAttachmentFolderId">The folder (null for the project's root folder)</param>
        /// <param name="documentStatusId">The status (null for the default status of the template)</param>
        /// <returns>The id of the document</returns>
        public int Insert(int projectId, string url, string description, int authorId, int? artifactId, Artifact.ArtifactTypeEnum artifactType,
            string version, string tags, int? documentTypeId, int? projectAttachmentFolderId, int? documentStatusId = null)
        {
            return InsertDocument(projectId, Attachment.AttachmentTypeEnum.URL, url, description, authorId, null, artifactId, artifactType,
                version, tags, documentTypeId, projectAttachmentFolderId, documentStatusId);
        }

        /// <summary>
        /// Uploads a new version of a file document
        /// </summary>
        /// <param name="projectId">The project of the document</param>
        /// <param name="attachmentId">The document</param>
        /// <param name="filename">The name of the file</param>
        /// <param name="description">The description of the version</param>
        /// <param name="authorId">The author of the version</param>
        /// <param name="binaryData">The content</param>
        /// <param name="version">The version number</param>
        /// <param name="makeCurrent">Does it become the current version of the document</param>
        /// <returns>The id of the version</returns>
        public int InsertVersion(int projectId, int attachmentId, string filename, string description, int authorId, byte[] binaryData, string version, bool makeCurrent)
        {
            if (binaryData == null)
            {
                throw new DataValidationException("The content of the file is required");
            }
            return InsertDocumentVersion(projectId, attachmentId, filename, description, authorId, binaryData, version, makeCurrent);
        }

        /// <summary>
        /// Adds a new version (URL) of a URL document
        /// </summary>
        /// <returns>The id of the version</returns>
        public int InsertVersion(int projectId, int attachmentId, string url, string description, int authorId, string version, bool makeCurrent)
        {
            return InsertDocumentVersion(projectId, attachmentId, url, description, authorId, null, version, makeCurrent);
        }

        /// <summary>
        /// Retrieves a document
        /// </summary>
        /// <param name="attachmentId">The document</param>
        /// <param name="includeDeleted">Should a deleted document be returned</param>
        /// <exception cref="ArtifactNotExistsException">No such document</exception>
        public Attachment RetrieveById(int attachmentId, bool includeDeleted = false)
        {
            Attachment attachment = QueryFirst<Attachment>("SELECT * FROM TST_ATTACHMENT WHERE ATTACHMENT_ID = @Id AND (@IncludeDeleted OR NOT IS_DELETED)",
                new { Id = attachmentId, IncludeDeleted = includeDeleted });
            if (attachment == null)
            {
                throw new ArtifactNotExistsException("Document " + attachmentId + " does not exist");
            }
            return attachment;
        }

        /// <summary>
        /// Retrieves a document of a project with the names of its lookups
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such document in the project</exception>
        public ProjectAttachmentView RetrieveForProjectById2(int projectId, int attachmentId)
        {
            ProjectAttachmentView attachment = QueryFirst<ProjectAttachmentView>(
                "SELECT * FROM VW_PROJECT_ATTACHMENT_LIST WHERE PROJECT_ID = @ProjectId AND ATTACHMENT_ID = @Id AND NOT IS_DELETED",
                new { ProjectId = projectId, Id = attachmentId });
            if (attachment == null)
            {
                throw new ArtifactNotExistsException("Document " + attachmentId + " does not exist in project " + projectId);
            }
            return attachment;
        }

        /// <summary>
        /// Retrieves a page of the documents of a project
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="projectAttachmentFolderId">Only those of this folder (null for all)</param>
        /// <param name="sortProperty">The property to sort by</param>
        /// <param name="sortAscending">Ascending sort</param>
        /// <param name="startRow">The first row (from 1)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (property name -> value)</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours), for date filters</param>
        public List<ProjectAttachmentView> RetrieveForProject(int projectId, int? projectAttachmentFolderId, string sortProperty, bool sortAscending, int startRow, int numberOfRows,
            Hashtable filters = null, double utcOffset = 0)
        {
            ListQuery query = new ListQuery(typeof(ProjectAttachmentView)).And("PROJECT_ID = @ProjectId AND NOT IS_DELETED", ListQuery.P("ProjectId", projectId));
            if (projectAttachmentFolderId.HasValue)
            {
                query.And("PROJECT_ATTACHMENT_FOLDER_ID = @FolderId", ListQuery.P("FolderId", projectAttachmentFolderId.Value));
            }
            return query.Filters(filters, utcOffset).Page<ProjectAttachmentView>("VW_PROJECT_ATTACHMENT_LIST", sortProperty, sortAscending, "ATTACHMENT_ID", startRow, numberOfRows);
        }

        /// <summary>
        /// Retrieves a page of the documents of a project attached to an artifact
        /// </summary>
        public List<ProjectAttachmentView> RetrieveByArtifactId(int projectId, int artifactId, Artifact.ArtifactTypeEnum artifactType, string sortProperty, bool sortAscending,
            int startRow, int numberOfRows, Hashtable filters = null, double utcOffset = 0)
        {
            return new ListQuery(typeof(ProjectAttachmentView))
                .And("PROJECT_ID = @ProjectId AND NOT IS_DELETED", ListQuery.P("ProjectId", projectId))
                .And("ATTACHMENT_ID IN (SELECT ATTACHMENT_ID FROM TST_ARTIFACT_ATTACHMENT WHERE ARTIFACT_ID = @ArtifactId AND ARTIFACT_TYPE_ID = @ArtifactTypeId)",
                    ListQuery.P("ArtifactId", artifactId), ListQuery.P("ArtifactTypeId", (int)artifactType))
                .Filters(filters, utcOffset)
                .Page<ProjectAttachmentView>("VW_PROJECT_ATTACHMENT_LIST", sortProperty, sortAscending, "ATTACHMENT_ID", startRow, numberOfRows);
        }

        /// <summary>
        /// Retrieves the projects a document belongs to
        /// </summary>
        public List<ProjectAttachment> RetrieveProjectsByAttachmentId(int attachmentId)
        {
            List<ProjectAttachment> projectAttachments = Query<ProjectAttachment>("SELECT * FROM TST_PROJECT_ATTACHMENT WHERE ATTACHMENT_ID = @Id ORDER BY PROJECT_ID",
                new { Id = attachmentId });
            if (projectAttachments.Count > 0)
            {
                Attachment attachment = RetrieveById(attachmentId, true);
                foreach (ProjectAttachment projectAttachment in projectAttachments)
                {
                    projectAttachment.Attachment = attachment;
                }
            }
            return projectAttachments;
        }

        /// <summary>
        /// Attaches a document to an artifact (nothing happens if it already is)
        /// </summary>
        public void InsertArtifactAssociation(int projectId, int attachmentId, int artifactId, Artifact.ArtifactTypeEnum artifactType)
        {
            const string METHOD_NAME = "InsertArtifactAssociation";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            RetrieveById(attachmentId);
            Execute(@"INSERT INTO TST_ARTIFACT_ATTACHMENT (ARTIFACT_ID, ARTIFACT_TYPE_ID, ATTACHMENT_ID, PROJECT_ID) VALUES (@ArtifactId, @Type, @AttachmentId, @ProjectId)
                      ON CONFLICT DO NOTHING",
                new { ArtifactId = artifactId, Type = (int)artifactType, AttachmentId = attachmentId, ProjectId = projectId });
            RefreshAttachmentFlag(artifactType, artifactId);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Attaches the documents of one artifact to another one (used when an artifact is made from another)
        /// </summary>
        public void Copy(int projectId, Artifact.ArtifactTypeEnum sourceArtifactType, int sourceArtifactId, Artifact.ArtifactTypeEnum destArtifactType, int destArtifactId)
        {
            Execute(@"INSERT INTO TST_ARTIFACT_ATTACHMENT (ARTIFACT_ID, ARTIFACT_TYPE_ID, ATTACHMENT_ID, PROJECT_ID)
                      SELECT @DestId, @DestType, AA.ATTACHMENT_ID, AA.PROJECT_ID FROM TST_ARTIFACT_ATTACHMENT AA
                          INNER JOIN TST_ATTACHMENT A ON AA.ATTACHMENT_ID = A.ATTACHMENT_ID
                      WHERE AA.ARTIFACT_ID = @SourceId AND AA.ARTIFACT_TYPE_ID = @SourceType AND AA.PROJECT_ID = @ProjectId AND NOT A.IS_DELETED
                      ON CONFLICT DO NOTHING",
                new { DestId = destArtifactId, DestType = (int)destArtifactType, SourceId = sourceArtifactId, SourceType = (int)sourceArtifactType, ProjectId = projectId });
            RefreshAttachmentFlag(destArtifactType, destArtifactId);
        }

        /// <summary>
        /// Detaches a document from an artifact (the document stays in the project)
        /// </summary>
        public void Delete(int projectId, int attachmentId, int artifactId, Artifact.ArtifactTypeEnum artifactType)
        {
            Execute("DELETE FROM TST_ARTIFACT_ATTACHMENT WHERE PROJECT_ID = @ProjectId AND ATTACHMENT_ID = @AttachmentId AND ARTIFACT_ID = @ArtifactId AND ARTIFACT_TYPE_ID = @Type",
                new { ProjectId = projectId, AttachmentId = attachmentId, ArtifactId = artifactId, Type = (int)artifactType });
            RefreshAttachmentFlag(artifactType, artifactId);
        }

        /// <summary>
        /// Deletes a document from a project: it leaves the project and the artifacts of the project; a document that
        /// then belongs to no project goes to the recycle bin (its versions and files are kept)
        /// </summary>
        public void Delete(int projectId, int attachmentId)
        {
            const string METHOD_NAME = "Delete";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<ArtifactAttachment> associations = Query<ArtifactAttachment>("SELECT * FROM TST_ARTIFACT_ATTACHMENT WHERE PROJECT_ID = @ProjectId AND ATTACHMENT_ID = @Id",
                new { ProjectId = projectId, Id = attachmentId });
            int count = Execute("DELETE FROM TST_PROJECT_ATTACHMENT WHERE PROJECT_ID = @ProjectId AND ATTACHMENT_ID = @Id", new { ProjectId = projectId, Id = attachmentId });
            if (count == 0)
            {
                throw new ArtifactNotExistsException("Document " + attachmentId + " does not exist in project " + projectId);
            }
            Execute("DELETE FROM TST_ARTIFACT_ATTACHMENT WHERE PROJECT_ID = @ProjectId AND ATTACHMENT_ID = @Id", new { ProjectId = projectId, Id = attachmentId });
            foreach (ArtifactAttachment association in associations)
            {
                RefreshAttachmentFlag((Artifact.ArtifactTypeEnum)association.ArtifactTypeId, association.ArtifactId);
            }
            Execute(@"UPDATE TST_ATTACHMENT SET IS_DELETED = TRUE, CONCURRENCY_DATE = @Now
                      WHERE ATTACHMENT_ID = @Id AND NOT EXISTS (SELECT 1 FROM TST_PROJECT_ATTACHMENT WHERE ATTACHMENT_ID = @Id)",
                new { Now = DateTime.UtcNow, Id = attachmentId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the document types of a project template
        /// </summary>
        public List<DocumentType> RetrieveDocumentTypes(int projectTemplateId, bool activeOnly)
        {
            return Query<DocumentType>("SELECT * FROM TST_DOCUMENT_TYPE WHERE PROJECT_TEMPLATE_ID = @Id AND (NOT @ActiveOnly OR IS_ACTIVE) ORDER BY NAME, DOCUMENT_TYPE_ID",
                new { Id = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>
        /// Tells the users of the project who own it (the project owners) about a new document, except its author
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="attachmentId">The new document</param>
        /// <param name="artifactCustomProperty">Its custom property values</param>
        /// <param name="newComment">A comment to add to the message</param>
        public void SendCreationNotification(int projectId, int attachmentId, ArtifactCustomProperty artifactCustomProperty = null, string newComment = null)
        {
            ProjectAttachmentView attachment = RetrieveForProjectById2(projectId, attachmentId);
            List<int> ownerIds = QueryValues<int>("SELECT USER_ID FROM TST_PROJECT_USER WHERE PROJECT_ID = @ProjectId AND PROJECT_ROLE_ID = 1 AND USER_ID <> @AuthorId",
                new { ProjectId = projectId, AuthorId = attachment.AuthorId });
            string projectName = Scalar<string>("SELECT NAME FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = projectId });
            string subject = "[" + projectName + "] New document DC" + attachmentId + ": " + attachment.Filename;
            string body = attachment.AuthorName + " added the document '" + attachment.Filename + "' (" + attachment.DocumentTypeName + ", version "
                + attachment.CurrentVersion + ") to the folder '" + attachment.ProjectAttachmentFolderName + "'.\n\n" + attachment.Description
                + (String.IsNullOrEmpty(newComment) ? "" : "\n\n" + newComment);
            CreationNotification.Send(ownerIds, subject, body);
        }

        #endregion

        #region Versions and content

        /// <summary>
        /// Retrieves the versions of a document, the newest first
        /// </summary>
        public List<AttachmentVersionView> RetrieveVersions(int attachmentId)
        {
            return Query<AttachmentVersionView>("SELECT * FROM VW_ATTACHMENT_VERSION_LIST WHERE ATTACHMENT_ID = @Id ORDER BY UPLOAD_DATE DESC, ATTACHMENT_VERSION_ID DESC",
                new { Id = attachmentId });
        }

        /// <summary>
        /// Retrieves a version of a document, with its document
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such version</exception>
        public AttachmentVersion RetrieveVersionById(int attachmentVersionId)
        {
            AttachmentVersion version = QueryFirst<AttachmentVersion>("SELECT * FROM TST_ATTACHMENT_VERSION WHERE ATTACHMENT_VERSION_ID = @Id", new { Id = attachmentVersionId });
            if (version == null)
            {
                throw new ArtifactNotExistsException("Document version " + attachmentVersionId + " does not exist");
            }
            version.Attachment = RetrieveById(version.AttachmentId, true);
            return version;
        }

        /// <summary>
        /// Opens the content of the current version of a file document
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such document, or it has no file</exception>
        public FileStream OpenById(int attachmentId)
        {
            List<int> versionIds = QueryValues<int>(
                "SELECT ATTACHMENT_VERSION_ID FROM TST_ATTACHMENT_VERSION WHERE ATTACHMENT_ID = @Id ORDER BY IS_CURRENT DESC, UPLOAD_DATE DESC, ATTACHMENT_VERSION_ID DESC LIMIT 1",
                new { Id = attachmentId });
            if (versionIds.Count == 0)
            {
                throw new ArtifactNotExistsException("Document " + attachmentId + " does not exist");
            }
            return OpenByVersionId(versionIds[0]);
        }

        /// <summary>
        /// Opens the content of a version of a file document
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such version, or it has no file</exception>
        public FileStream OpenByVersionId(int attachmentVersionId)
        {
            string path = VersionPath(attachmentVersionId);
            if (!File.Exists(path))
            {
                throw new ArtifactNotExistsException("The file of document version " + attachmentVersionId + " is missing from the attachment folder");
            }
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        #endregion

        #region Folders

        /// <summary>
        /// Adds a folder to a project's documents
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="name">The name</param>
        /// <param name="parentProjectAttachmentFolderId">The parent folder (null for a root folder)</param>
        /// <returns>The id of the folder</returns>
        public int InsertProjectAttachmentFolder(int projectId, string name, int? parentProjectAttachmentFolderId)
        {
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the folder is required");
            }
            if (parentProjectAttachmentFolderId.HasValue && RetrieveFolderById(parentProjectAttachmentFolderId.Value).ProjectId != projectId)
            {
                throw new DataValidationException("The parent folder belongs to another project");
            }
            ProjectAttachmentFolder folder = new ProjectAttachmentFolder();
            folder.ProjectId = projectId;
            folder.Name = name.Trim();
            folder.ParentProjectAttachmentFolderId = parentProjectAttachmentFolderId;
            return Insert(folder, "TST_PROJECT_ATTACHMENT_FOLDER", "PROJECT_ATTACHMENT_FOLDER_ID");
        }

        /// <summary>
        /// Saves the changes made to a folder (its name and parent)
        /// </summary>
        /// <exception cref="DataValidationException">The folder would be placed under itself</exception>
        public void UpdateFolder(ProjectAttachmentFolder folder)
        {
            if (String.IsNullOrWhiteSpace(folder.Name))
            {
                throw new DataValidationException("The name of the folder is required");
            }
            if (folder.ParentProjectAttachmentFolderId.HasValue)
            {
                //The new parent may not be the folder or one of its subfolders
                int? parentId = folder.ParentProjectAttachmentFolderId;
                while (parentId.HasValue)
                {
                    if (parentId.Value == folder.ProjectAttachmentFolderId)
                    {
                        throw new DataValidationException("A folder cannot be moved under itself");
                    }
                    ProjectAttachmentFolder parent = RetrieveFolderById(parentId.Value);
                    if (parent.ProjectId != folder.ProjectId)
                    {
                        throw new DataValidationException("The parent folder belongs to another project");
                    }
                    parentId = parent.ParentProjectAttachmentFolderId;
                }
            }
            if (Update(folder, "TST_PROJECT_ATTACHMENT_FOLDER", "PROJECT_ATTACHMENT_FOLDER_ID") == 0)
            {
                throw new ArtifactNotExistsException("Folder " + folder.ProjectAttachmentFolderId + " does not exist");
            }
        }

        /// <summary>
        /// Deletes a folder of a project's documents with its subfolders and the documents in them
        /// </summary>
        public void DeleteFolder(int projectId, int projectAttachmentFolderId)
        {
            const string METHOD_NAME = "DeleteFolder";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            ProjectAttachmentFolder folder = RetrieveFolderById(projectAttachmentFolderId);
            if (folder.ProjectId != projectId)
            {
                throw new ArtifactNotExistsException("Folder " + projectAttachmentFolderId + " does not exist in project " + projectId);
            }
            foreach (ProjectAttachmentFolder child in RetrieveFoldersByParentId(projectId, projectAttachmentFolderId))
            {
                DeleteFolder(projectId, child.ProjectAttachmentFolderId);
            }
            foreach (int attachmentId in QueryValues<int>("SELECT ATTACHMENT_ID FROM TST_PROJECT_ATTACHMENT WHERE PROJECT_ATTACHMENT_FOLDER_ID = @Id", new { Id = projectAttachmentFolderId }))
            {
                Delete(projectId, attachmentId);
            }
            Execute("DELETE FROM TST_PROJECT_ATTACHMENT_FOLDER WHERE PROJECT_ATTACHMENT_FOLDER_ID = @Id", new { Id = projectAttachmentFolderId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves a folder
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such folder</exception>
        public ProjectAttachmentFolder RetrieveFolderById(int projectAttachmentFolderId)
        {
            ProjectAttachmentFolder folder = QueryFirst<ProjectAttachmentFolder>("SELECT * FROM TST_PROJECT_ATTACHMENT_FOLDER WHERE PROJECT_ATTACHMENT_FOLDER_ID = @Id",
                new { Id = projectAttachmentFolderId });
            if (folder == null)
            {
                throw new ArtifactNotExistsException("Folder " + projectAttachmentFolderId + " does not exist");
            }
            return folder;
        }

        /// <summary>
        /// Retrieves the folders of a project under a folder (null for the root folders), by name
        /// </summary>
        public List<ProjectAttachmentFolder> RetrieveFoldersByParentId(int projectId, int? parentProjectAttachmentFolderId)
        {
            return Query<ProjectAttachmentFolder>(
                @"SELECT * FROM TST_PROJECT_ATTACHMENT_FOLDER WHERE PROJECT_ID = @ProjectId
                  AND ((@ParentId IS NULL AND PARENT_PROJECT_ATTACHMENT_FOLDER_ID IS NULL) OR PARENT_PROJECT_ATTACHMENT_FOLDER_ID = @ParentId)
                  ORDER BY NAME, PROJECT_ATTACHMENT_FOLDER_ID",
                new { ProjectId = projectId, ParentId = parentProjectAttachmentFolderId });
        }

        /// <summary>
        /// Retrieves all the folders of a project as a tree (in the order of their indent levels)
        /// </summary>
        public List<ProjectAttachmentFolderHierarchy> RetrieveFoldersByProjectId(int projectId)
        {
            return Query<ProjectAttachmentFolderHierarchy>("SELECT * FROM VW_PROJECT_ATTACHMENT_FOLDER_HIERARCHY WHERE PROJECT_ID = @ProjectId ORDER BY INDENT_LEVEL",
                new { ProjectId = projectId });
        }

        /// <summary>
        /// Returns the id of the root folder of a project's documents (the first one by name), made when the project has none
        /// </summary>
        public int GetDefaultProjectFolder(int projectId)
        {
            List<int> ids = QueryValues<int>(
                "SELECT PROJECT_ATTACHMENT_FOLDER_ID FROM TST_PROJECT_ATTACHMENT_FOLDER WHERE PROJECT_ID = @ProjectId AND PARENT_PROJECT_ATTACHMENT_FOLDER_ID IS NULL ORDER BY NAME, PROJECT_ATTACHMENT_FOLDER_ID LIMIT 1",
                new { ProjectId = projectId });
            if (ids.Count > 0)
            {
                return ids[0];
            }
            return InsertProjectAttachmentFolder(projectId, DEFAULT_FOLDER_NAME, null);
        }

        #endregion

        #region Helpers

        /// <summary>Inserts a document with its first version, puts it in a folder of the project and attaches it</summary>
        private int InsertDocument(int projectId, Attachment.AttachmentTypeEnum attachmentType, string filenameOrUrl, string description, int authorId, byte[] binaryData,
            int? artifactId, Artifact.ArtifactTypeEnum artifactType, string version, string tags, int? documentTypeId, int? projectAttachmentFolderId, int? documentStatusId)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(filenameOrUrl))
            {
                throw new DataValidationException(attachmentType == Attachment.AttachmentTypeEnum.File ? "The name of the file is required" : "The URL is required");
            }
            int projectTemplateId = ProjectTemplateIdOf(projectId);
            if (!documentTypeId.HasValue)
            {
                documentTypeId = QueryValues<int>(
                    "SELECT DOCUMENT_TYPE_ID FROM TST_DOCUMENT_TYPE WHERE PROJECT_TEMPLATE_ID = @Id AND IS_ACTIVE ORDER BY IS_DEFAULT DESC, DOCUMENT_TYPE_ID LIMIT 1",
                    new { Id = projectTemplateId }).Select(id => (int?)id).FirstOrDefault();
                if (!documentTypeId.HasValue)
                {
                    throw new DataValidationException("The project's template has no document type");
                }
            }
            if (!documentStatusId.HasValue)
            {
                documentStatusId = QueryValues<int>(
                    "SELECT DOCUMENT_STATUS_ID FROM TST_DOCUMENT_STATUS WHERE PROJECT_TEMPLATE_ID = @Id AND IS_ACTIVE ORDER BY IS_DEFAULT DESC, POSITION, DOCUMENT_STATUS_ID LIMIT 1",
                    new { Id = projectTemplateId }).Select(id => (int?)id).FirstOrDefault();
            }
            int folderId = projectAttachmentFolderId ?? GetDefaultProjectFolder(projectId);
            if (RetrieveFolderById(folderId).ProjectId != projectId)
            {
                throw new DataValidationException("The folder belongs to another project");
            }

            DateTime now = DateTime.UtcNow;
            string filename = NameOf(attachmentType, filenameOrUrl);
            Attachment attachment = new Attachment();
            attachment.AttachmentTypeId = (int)attachmentType;
            attachment.DocumentTypeId = documentTypeId.Value;
            attachment.DocumentStatusId = documentStatusId;
            attachment.AuthorId = authorId;
            attachment.EditorId = authorId;
            attachment.Filename = filename;
            attachment.Description = description;
            attachment.UploadDate = now;
            attachment.EditedDate = now;
            attachment.ConcurrencyDate = now;
            attachment.Size = binaryData == null ? 0 : binaryData.Length;
            attachment.CurrentVersion = String.IsNullOrWhiteSpace(version) ? DEFAULT_VERSION : version.Trim();
            attachment.Tags = tags;
            int attachmentId = Insert(attachment, "TST_ATTACHMENT", "ATTACHMENT_ID");

            Execute("INSERT INTO TST_PROJECT_ATTACHMENT (PROJECT_ID, ATTACHMENT_ID, PROJECT_ATTACHMENT_FOLDER_ID, IS_KEY_DOCUMENT) VALUES (@ProjectId, @AttachmentId, @FolderId, FALSE)",
                new { ProjectId = projectId, AttachmentId = attachmentId, FolderId = folderId });

            AttachmentVersion attachmentVersion = new AttachmentVersion();
            attachmentVersion.AttachmentId = attachmentId;
            attachmentVersion.AuthorId = authorId;
            attachmentVersion.Filename = filename;
            attachmentVersion.Description = description;
            attachmentVersion.UploadDate = now;
            attachmentVersion.Size = attachment.Size;
            attachmentVersion.VersionNumber = attachment.CurrentVersion;
            attachmentVersion.IsCurrent = true;
            int attachmentVersionId = Insert(attachmentVersion, "TST_ATTACHMENT_VERSION", "ATTACHMENT_VERSION_ID");
            if (binaryData != null)
            {
                WriteVersion(attachmentVersionId, binaryData);
            }

            if (artifactId.HasValue && artifactType != Artifact.ArtifactTypeEnum.None)
            {
                InsertArtifactAssociation(projectId, attachmentId, artifactId.Value, artifactType);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return attachmentId;
        }

        /// <summary>Inserts a version of a document (and stores its content); a current one becomes the document's content</summary>
        private int InsertDocumentVersion(int projectId, int attachmentId, string filenameOrUrl, string description, int authorId, byte[] binaryData, string version, bool makeCurrent)
        {
            const string METHOD_NAME = "InsertVersion";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Attachment attachment = RetrieveById(attachmentId);
            if (Scalar<long>("SELECT COUNT(*) FROM TST_PROJECT_ATTACHMENT WHERE PROJECT_ID = @ProjectId AND ATTACHMENT_ID = @Id", new { ProjectId = projectId, Id = attachmentId }) == 0)
            {
                throw new ArtifactNotExistsException("Document " + attachmentId + " does not exist in project " + projectId);
            }
            Attachment.AttachmentTypeEnum attachmentType = (Attachment.AttachmentTypeEnum)attachment.AttachmentTypeId;
            if ((attachmentType == Attachment.AttachmentTypeEnum.File) != (binaryData != null))
            {
                throw new DataValidationException(attachmentType == Attachment.AttachmentTypeEnum.File
                    ? "A new version of a file document must be a file" : "A new version of a URL document must be a URL");
            }
            if (String.IsNullOrWhiteSpace(filenameOrUrl))
            {
                throw new DataValidationException("The name of the file or the URL is required");
            }
            if (String.IsNullOrWhiteSpace(version))
            {
                throw new DataValidationException("The version number is required");
            }

            DateTime now = DateTime.UtcNow;
            string filename = NameOf(attachmentType, filenameOrUrl);
            AttachmentVersion attachmentVersion = new AttachmentVersion();
            attachmentVersion.AttachmentId = attachmentId;
            attachmentVersion.AuthorId = authorId;
            attachmentVersion.Filename = filename;
            attachmentVersion.Description = description;
            attachmentVersion.UploadDate = now;
            attachmentVersion.Size = binaryData == null ? 0 : binaryData.Length;
            attachmentVersion.VersionNumber = version.Trim();
            attachmentVersion.IsCurrent = makeCurrent;
            if (makeCurrent)
            {
                Execute("UPDATE TST_ATTACHMENT_VERSION SET IS_CURRENT = FALSE WHERE ATTACHMENT_ID = @Id", new { Id = attachmentId });
            }
            int attachmentVersionId = Insert(attachmentVersion, "TST_ATTACHMENT_VERSION", "ATTACHMENT_VERSION_ID");
            if (binaryData != null)
            {
                WriteVersion(attachmentVersionId, binaryData);
            }

            if (makeCurrent)
            {
                Execute(@"UPDATE TST_ATTACHMENT SET FILENAME = @Filename, SIZE = @Size, CURRENT_VERSION = @Version, EDITOR_ID = @AuthorId,
                              EDITED_DATE = @Now, CONCURRENCY_DATE = @Now WHERE ATTACHMENT_ID = @Id",
                    new { Filename = filename, Size = attachmentVersion.Size, Version = attachmentVersion.VersionNumber, AuthorId = authorId, Now = now, Id = attachmentId });
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return attachmentVersionId;
        }

        /// <summary>The name kept for a file (without its folders) or URL</summary>
        private static string NameOf(Attachment.AttachmentTypeEnum attachmentType, string filenameOrUrl)
        {
            string name = filenameOrUrl.Trim();
            if (attachmentType == Attachment.AttachmentTypeEnum.File)
            {
                name = name.Substring(Math.Max(name.LastIndexOf('/'), name.LastIndexOf('\\')) + 1);
            }
            return name.Length > 255 ? name.Substring(0, 255) : name;
        }

        /// <summary>The file in the attachment folder that holds the content of a version</summary>
        private static string VersionPath(int attachmentVersionId)
        {
            return Path.Combine(Configuration.GetAttachmentFolderSetting(), attachmentVersionId + ".dat");
        }

        /// <summary>Stores the content of a version in the attachment folder</summary>
        private static void WriteVersion(int attachmentVersionId, byte[] binaryData)
        {
            string path = VersionPath(attachmentVersionId);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, binaryData);
        }

        /// <summary>Sets the IS_ATTACHMENTS flag of an artifact from its attachments</summary>
        private static void RefreshAttachmentFlag(Artifact.ArtifactTypeEnum artifactType, int artifactId)
        {
            string table;
            if (attachmentFlagTables.TryGetValue(artifactType, out table))
            {
                string keyColumn = table.Substring("TST_".Length) + "_ID";
                Execute("UPDATE " + table + " SET IS_ATTACHMENTS = EXISTS (SELECT 1 FROM TST_ARTIFACT_ATTACHMENT WHERE ARTIFACT_ID = @Id AND ARTIFACT_TYPE_ID = @Type) WHERE " + keyColumn + " = @Id",
                    new { Id = artifactId, Type = (int)artifactType });
            }
        }

        /// <summary>The template of a project</summary>
        private static int ProjectTemplateIdOf(int projectId)
        {
            List<int> ids = QueryValues<int>("SELECT PROJECT_TEMPLATE_ID FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = projectId });
            if (ids.Count == 0)
            {
                throw new ArtifactNotExistsException("Project " + projectId + " does not exist");
            }
            return ids[0];
        }

        #endregion
    }
}
