using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Stubs.SourceCode;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The business object of the source code of a project: the branches, folders, files and revisions of its
    /// repository (read through the version-control provider), the associations of artifacts with files and
    /// revisions, and the choices each user made on the source code pages.
    /// </summary>
    /// <remarks>
    /// Keys are the ones of the repository: a branch by its name, a revision by its hash, a file or folder by its
    /// path from the root folder ("/" for the root folder itself, "/src/main.c" for a file). The pages also use
    /// numbers for files, folders and revisions; each key gets one, kept in TST_SOURCE_CODE_KEY.
    /// The repository is the folder that the SourceCode_RepositoryPath setting names.
    /// </remarks>
    public class SourceCodeManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.SourceCodeManager::";

        /// <summary>The key of the root folder</summary>
        public const string ROOT_FOLDER_KEY = "/";

        private const string KEY_TYPE_FILE = "F";
        private const string KEY_TYPE_FOLDER = "D";
        private const string KEY_TYPE_REVISION = "R";

        private const string COLLECTION_GENERAL = "SourceCodeList.GeneralSettings";
        private const string COLLECTION_FILE_FILTERS = "SourceCodeFileList.Filters";
        private const string COLLECTION_FILE_LIST = "SourceCodeFileList.General";

        private readonly int? projectId;
        private GitRepository repository;
        private readonly Dictionary<string, List<GitTreeEntry>> trees = new Dictionary<string, List<GitTreeEntry>>();
        private readonly Dictionary<string, List<GitCommit>> logs = new Dictionary<string, List<GitCommit>>();
        private string defaultBranch;

        /// <summary>
        /// A manager for the work that needs no repository (removing associations)
        /// </summary>
        public SourceCodeManager()
        {
        }

        /// <summary>
        /// A manager for the source code of a project
        /// </summary>
        /// <param name="projectId">The project</param>
        public SourceCodeManager(int projectId)
        {
            this.projectId = projectId;
        }

        #region Branches and folders

        /// <summary>
        /// Retrieves the branches of the repository, the default one first
        /// </summary>
        public List<SourceCodeBranch> RetrieveBranches()
        {
            return Call(() => Repository.Branches().Select(b => new SourceCodeBranch { BranchKey = b.Name, Name = b.Name, IsDefault = b.IsDefault }).ToList());
        }

        /// <summary>
        /// Retrieves the folders under a folder of a branch (null for the root folder itself)
        /// </summary>
        /// <param name="parentFolderId">The number of the parent folder (null for the root folder)</param>
        /// <param name="branchKey">The branch (null for the default one)</param>
        public List<SourceCodeFolder> RetrieveFoldersByParentId(int? parentFolderId, string branchKey)
        {
            return Call(() =>
            {
                string branch = Branch(branchKey);
                if (!parentFolderId.HasValue)
                {
                    return new List<SourceCodeFolder> { RootFolder() };
                }
                string parentKey = KeyForId(KEY_TYPE_FOLDER, parentFolderId.Value);
                string parentPath = PathOf(parentKey);
                List<GitTreeEntry> folders = Tree(branch).Where(e => e.IsFolder && e.ParentPath == parentPath).OrderBy(e => e.Name, StringComparer.OrdinalIgnoreCase).ToList();
                Dictionary<string, int> ids = IdsForKeys(KEY_TYPE_FOLDER, folders.Select(f => KeyOf(f.Path)));
                return folders.Select(f => new SourceCodeFolder
                {
                    FolderId = ids[KeyOf(f.Path)],
                    FolderKey = KeyOf(f.Path),
                    Name = f.Name,
                    ParentFolderId = parentFolderId,
                    IsRoot = false
                }).ToList();
            });
        }

        /// <summary>
        /// Retrieves a folder of a branch by its key (null if the branch has no such folder)
        /// </summary>
        public SourceCodeFolder RetrieveFolderByKey(string folderKey, string branchKey)
        {
            return Call(() => NullIfMissing(() => Folder(NormalizeKey(folderKey), Branch(branchKey))));
        }

        /// <summary>
        /// Retrieves a folder by its number
        /// </summary>
        /// <param name="folderId">The number of the folder</param>
        /// <param name="branchKey">The branch (the default one when null; set to the branch used)</param>
        /// <returns>The folder, null if there is none</returns>
        public SourceCodeFolder RetrieveFolderById(int folderId, ref string branchKey)
        {
            string requestedBranch = branchKey;
            string branch = Call(() => Branch(requestedBranch));
            branchKey = branch;
            return Call(() => NullIfMissing(() => Folder(KeyForId(KEY_TYPE_FOLDER, folderId), branch)));
        }

        /// <summary>
        /// Retrieves the folder holding a file (null if the branch has no such file)
        /// </summary>
        public SourceCodeFolder RetrieveFolderByFileKey(string fileKey, string branchKey)
        {
            return Call(() => NullIfMissing(() =>
            {
                string branch = Branch(branchKey);
                GitTreeEntry entry = FileEntry(NormalizeKey(fileKey), branch);
                return Folder(KeyOf(entry.ParentPath), branch);
            }));
        }

        #endregion

        #region Files

        /// <summary>
        /// Retrieves a page of the files of a folder, each with its last revision
        /// </summary>
        /// <param name="folderId">The number of the folder</param>
        /// <param name="sortProperty">The property to sort by (Name, Size, AuthorName, LastUpdateDate, RevisionName)</param>
        /// <param name="sortAscending">Ascending sort</param>
        /// <param name="startRow">The first row (from 1)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (property name -> value)</param>
        /// <param name="branchKey">The branch (the default one when null; set to the branch used)</param>
        /// <param name="totalCount">Set to the number of files that match the filters</param>
        public List<SourceCodeFile> RetrieveFilesByFolderId(int folderId, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters,
            ref string branchKey, ref int totalCount)
        {
            string requestedBranch = branchKey;
            string branch = Call(() => Branch(requestedBranch));
            branchKey = branch;
            int count = 0;
            List<SourceCodeFile> files = Call(() =>
            {
                string folderKey = KeyForId(KEY_TYPE_FOLDER, folderId);
                string folderPath = PathOf(folderKey);
                List<SourceCodeFile> all = Files(Tree(branch).Where(e => !e.IsFolder && e.ParentPath == folderPath), branch, folderId);
                return Page(all, sortProperty, sortAscending, startRow, numberOfRows, filters, "Name", out count);
            });
            totalCount = count;
            return files;
        }

        /// <summary>
        /// Retrieves a file of a branch by its key, with its last revision (null if the branch has no such file)
        /// </summary>
        public SourceCodeFile RetrieveFileByKey(string fileKey, string branchKey)
        {
            return Call(() => NullIfMissing(() =>
            {
                string branch = Branch(branchKey);
                GitTreeEntry entry = FileEntry(NormalizeKey(fileKey), branch);
                return Files(new[] { entry }, branch, null)[0];
            }));
        }

        /// <summary>
        /// Retrieves a page of the files a revision changed, each with what happened to it
        /// </summary>
        public List<SourceCodeFile> RetrieveFilesForRevision(string revisionKey, string branchKey, string sortProperty, bool sortAscending, int startRow, int numberOfRows,
            Hashtable filters, out int totalCount)
        {
            int count = 0;
            List<SourceCodeFile> files = Call(() =>
            {
                string branch = Branch(branchKey);
                GitCommit commit = Commit(revisionKey);
                Dictionary<string, int> fileIds = IdsForKeys(KEY_TYPE_FILE, commit.Changes.Select(c => KeyOf(c.Path)));
                Dictionary<string, int> folderIds = IdsForKeys(KEY_TYPE_FOLDER, commit.Changes.Select(c => KeyOf(ParentOf(c.Path))));
                int revisionId = IdsForKeys(KEY_TYPE_REVISION, new[] { commit.Hash })[commit.Hash];
                Dictionary<string, GitTreeEntry> entries = Tree(commit.Hash).Where(e => !e.IsFolder).ToDictionary(e => e.Path);
                List<SourceCodeFile> all = commit.Changes.Select(change =>
                {
                    GitTreeEntry entry;
                    entries.TryGetValue(change.Path, out entry);
                    return new SourceCodeFile
                    {
                        FileId = fileIds[KeyOf(change.Path)],
                        FileKey = KeyOf(change.Path),
                        Name = change.Path.Substring(change.Path.LastIndexOf('/') + 1),
                        Path = KeyOf(change.Path),
                        Size = entry == null ? 0 : (int)Math.Min(entry.Size, Int32.MaxValue),
                        AuthorName = commit.AuthorName,
                        LastUpdateDate = commit.Date,
                        RevisionId = revisionId,
                        RevisionKey = commit.Hash,
                        RevisionName = ShortName(commit.Hash),
                        Action = change.Action,
                        ParentFolderId = folderIds[KeyOf(ParentOf(change.Path))],
                        BranchKey = branch
                    };
                }).ToList();
                return Page(all, sortProperty, sortAscending, startRow, numberOfRows, filters, "Name", out count);
            });
            totalCount = count;
            return files;
        }

        /// <summary>
        /// Retrieves the files associated with an artifact (as they are in the branch, or the default branch)
        /// </summary>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="filters">The filters (property name -> value)</param>
        /// <param name="branchKey">The branch (null for the default branch)</param>
        public List<SourceCodeFile> RetrieveFilesForArtifact(Artifact.ArtifactTypeEnum artifactType, int artifactId, Hashtable filters, string branchKey = null)
        {
            return Call(() =>
            {
                string branch = Branch(branchKey);
                List<string> keys = QueryValues<string>(
                    "SELECT DISTINCT FILE_KEY FROM TST_ARTIFACT_SOURCE_CODE_FILE WHERE PROJECT_ID = @ProjectId AND ARTIFACT_TYPE_ID = @Type AND ARTIFACT_ID = @ArtifactId ORDER BY FILE_KEY",
                    new { ProjectId = ProjectId, Type = (int)artifactType, ArtifactId = artifactId });
                Dictionary<string, GitTreeEntry> entries = Tree(branch).Where(e => !e.IsFolder).ToDictionary(e => KeyOf(e.Path));
                List<SourceCodeFile> files = Files(keys.Where(entries.ContainsKey).Select(k => entries[k]), branch, null);
                int count;
                return Page(files, "Name", true, 1, Int32.MaxValue, filters, "Name", out count);
            });
        }

        /// <summary>
        /// Opens a file as of a revision (or as of the branch when no revision is given)
        /// </summary>
        /// <param name="fileKey">The file</param>
        /// <param name="revisionKey">The revision (null or empty for the branch's version)</param>
        /// <param name="branchKey">The branch (null for the default one)</param>
        /// <exception cref="ArtifactNotExistsException">The file is not in that revision</exception>
        public SourceCodeFileStream OpenFile(string fileKey, string revisionKey, string branchKey)
        {
            return Call(() =>
            {
                string key = NormalizeKey(fileKey);
                string revision = String.IsNullOrWhiteSpace(revisionKey) ? Branch(branchKey) : Commit(revisionKey).Hash;
                if (!Tree(revision).Any(e => !e.IsFolder && KeyOf(e.Path) == key))
                {
                    throw new ArtifactNotExistsException("The file '" + key + "' is not in revision '" + revision + "'");
                }
                byte[] content = Repository.ReadFile(revision, PathOf(key));
                return new SourceCodeFileStream
                {
                    FileKey = key,
                    RevisionKey = String.IsNullOrWhiteSpace(revisionKey) ? null : revision,
                    BranchKey = String.IsNullOrWhiteSpace(revisionKey) ? revision : branchKey,
                    DataStream = new MemoryStream(content, false)
                };
            });
        }

        /// <summary>
        /// Closes a file opened with <see cref="OpenFile"/>
        /// </summary>
        public void CloseFile(SourceCodeFileStream fileStream)
        {
            if (fileStream != null && fileStream.DataStream != null)
            {
                fileStream.DataStream.Dispose();
                fileStream.DataStream = null;
            }
        }

        /// <summary>
        /// Returns the key of the file that a number stands for
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No file has that number</exception>
        public string GetFileKeyForId(int fileId, string branchKey)
        {
            return KeyForId(KEY_TYPE_FILE, fileId);
        }

        #endregion

        #region Revisions

        /// <summary>
        /// Retrieves a page of the revisions of a branch
        /// </summary>
        /// <param name="branchKey">The branch (null for the default one)</param>
        /// <param name="sortProperty">The property to sort by (Name, AuthorName, UpdateDate, Message)</param>
        /// <param name="sortAscending">Ascending sort</param>
        /// <param name="startRow">The first row (from 1)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (property name -> value)</param>
        /// <param name="totalCount">Set to the number of revisions that match the filters</param>
        public List<SourceCodeCommit> RetrieveRevisions(string branchKey, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters, out int totalCount)
        {
            int count = 0;
            List<SourceCodeCommit> commits = Call(() => Page(Commits(Log(Branch(branchKey))), sortProperty, sortAscending, startRow, numberOfRows, filters, "UpdateDate", out count));
            totalCount = count;
            return commits;
        }

        /// <summary>
        /// Retrieves a page of the revisions of a branch that changed a file
        /// </summary>
        public List<SourceCodeCommit> RetrieveRevisionsForFile(string fileKey, string branchKey, string sortProperty, bool sortAscending, int startRow, int numberOfRows,
            Hashtable filters, out int totalCount)
        {
            int count = 0;
            List<SourceCodeCommit> commits = Call(() =>
            {
                string key = NormalizeKey(fileKey);
                List<GitCommit> log = Log(Branch(branchKey)).Where(c => c.Changes.Any(change => KeyOf(change.Path) == key)).ToList();
                return Page(Commits(log), sortProperty, sortAscending, startRow, numberOfRows, filters, "UpdateDate", out count);
            });
            totalCount = count;
            return commits;
        }

        /// <summary>
        /// Retrieves a revision by its key (its hash, whole or abbreviated); null if there is none
        /// </summary>
        public SourceCodeCommit RetrieveRevisionByKey(string revisionKey, string branchKey)
        {
            return Call(() => NullIfMissing(() => Commits(new List<GitCommit> { Commit(revisionKey) })[0]));
        }

        /// <summary>
        /// Retrieves the revisions of a branch associated with an artifact: the ones associated with it by hand, and
        /// the ones whose message names it as [prefix:id] (e.g. [IN:12])
        /// </summary>
        public List<SourceCodeCommit> RetrieveRevisionsForArtifact(Artifact.ArtifactTypeEnum artifactType, int artifactId, string branchKey)
        {
            return Call(() =>
            {
                HashSet<string> associated = new HashSet<string>(QueryValues<string>(
                    "SELECT REVISION_KEY FROM TST_ARTIFACT_SOURCE_CODE_REVISION WHERE PROJECT_ID = @ProjectId AND ARTIFACT_TYPE_ID = @Type AND ARTIFACT_ID = @ArtifactId",
                    new { ProjectId = ProjectId, Type = (int)artifactType, ArtifactId = artifactId }));
                string prefix = Scalar<string>("SELECT PREFIX FROM TST_ARTIFACT_TYPE WHERE ARTIFACT_TYPE_ID = @Type", new { Type = (int)artifactType });
                Regex token = new Regex(@"\[" + Regex.Escape(prefix ?? "") + @":" + artifactId + @"\]", RegexOptions.IgnoreCase);
                List<GitCommit> log = Log(Branch(branchKey))
                    .Where(c => associated.Contains(c.Hash) || associated.Any(k => k.Length >= 4 && c.Hash.StartsWith(k, StringComparison.OrdinalIgnoreCase))
                        || (prefix != null && token.IsMatch(c.Message)))
                    .ToList();
                return Commits(log);
            });
        }

        /// <summary>
        /// Returns the key of the revision that a number stands for
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No revision has that number</exception>
        public string GetRevisionKeyForId(int revisionId, string branchKey)
        {
            return KeyForId(KEY_TYPE_REVISION, revisionId);
        }

        #endregion

        #region Associations

        /// <summary>
        /// Associates an artifact with a file
        /// </summary>
        /// <returns>The id of the association</returns>
        public int AddFileAssociation(int projectId, string fileKey, Artifact.ArtifactTypeEnum artifactType, int artifactId, DateTime creationDate, string branchKey, string comment)
        {
            const string METHOD_NAME = "AddFileAssociation";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (!ArtifactLinkManager.ArtifactExists(artifactType, artifactId))
            {
                throw new ArtifactLinkDestNotFoundException("The artifact " + artifactType + " " + artifactId + " does not exist");
            }
            string key = NormalizeKey(fileKey);
            long existing = Scalar<long>(
                "SELECT COUNT(*) FROM TST_ARTIFACT_SOURCE_CODE_FILE WHERE PROJECT_ID = @ProjectId AND FILE_KEY = @FileKey AND ARTIFACT_TYPE_ID = @Type AND ARTIFACT_ID = @ArtifactId",
                new { ProjectId = projectId, FileKey = key, Type = (int)artifactType, ArtifactId = artifactId });
            if (existing > 0)
            {
                throw new EntityConstraintViolationException("The artifact is already associated with the file");
            }
            int id = Scalar<int>(
                @"INSERT INTO TST_ARTIFACT_SOURCE_CODE_FILE (PROJECT_ID, ARTIFACT_TYPE_ID, ARTIFACT_ID, FILE_KEY, BRANCH_KEY, CREATION_DATE, COMMENT)
                  VALUES (@ProjectId, @Type, @ArtifactId, @FileKey, @BranchKey, @CreationDate, @Comment) RETURNING ARTIFACT_SOURCE_CODE_FILE_ID",
                new { ProjectId = projectId, Type = (int)artifactType, ArtifactId = artifactId, FileKey = key, BranchKey = branchKey, CreationDate = creationDate, Comment = comment });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return id;
        }

        /// <summary>
        /// Associates an artifact with a revision
        /// </summary>
        /// <returns>The id of the association</returns>
        public int AddRevisionAssociation(int projectId, string revisionKey, Artifact.ArtifactTypeEnum artifactType, int artifactId, DateTime creationDate, string branchKey, string comment)
        {
            const string METHOD_NAME = "AddRevisionAssociation";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (!ArtifactLinkManager.ArtifactExists(artifactType, artifactId))
            {
                throw new ArtifactLinkDestNotFoundException("The artifact " + artifactType + " " + artifactId + " does not exist");
            }
            if (String.IsNullOrWhiteSpace(revisionKey))
            {
                throw new DataValidationException("The revision is required");
            }
            long existing = Scalar<long>(
                "SELECT COUNT(*) FROM TST_ARTIFACT_SOURCE_CODE_REVISION WHERE PROJECT_ID = @ProjectId AND REVISION_KEY = @RevisionKey AND ARTIFACT_TYPE_ID = @Type AND ARTIFACT_ID = @ArtifactId",
                new { ProjectId = projectId, RevisionKey = revisionKey.Trim(), Type = (int)artifactType, ArtifactId = artifactId });
            if (existing > 0)
            {
                throw new EntityConstraintViolationException("The artifact is already associated with the revision");
            }
            int id = Scalar<int>(
                @"INSERT INTO TST_ARTIFACT_SOURCE_CODE_REVISION (PROJECT_ID, ARTIFACT_TYPE_ID, ARTIFACT_ID, REVISION_KEY, BRANCH_KEY, CREATION_DATE, COMMENT)
                  VALUES (@ProjectId, @Type, @ArtifactId, @RevisionKey, @BranchKey, @CreationDate, @Comment) RETURNING ARTIFACT_SOURCE_CODE_REVISION_ID",
                new { ProjectId = projectId, Type = (int)artifactType, ArtifactId = artifactId, RevisionKey = revisionKey.Trim(), BranchKey = branchKey, CreationDate = creationDate, Comment = comment });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return id;
        }

        /// <summary>
        /// Removes an association of an artifact with a file
        /// </summary>
        public void RemoveFileAssociation(string fileKey, Artifact.ArtifactTypeEnum artifactType, int artifactLinkId)
        {
            Execute("DELETE FROM TST_ARTIFACT_SOURCE_CODE_FILE WHERE ARTIFACT_SOURCE_CODE_FILE_ID = @Id AND FILE_KEY = @FileKey AND ARTIFACT_TYPE_ID = @Type",
                new { Id = artifactLinkId, FileKey = NormalizeKey(fileKey), Type = (int)artifactType });
        }

        /// <summary>
        /// Removes an association of an artifact with a revision
        /// </summary>
        public void RemoveRevisionAssociation(int artifactLinkId)
        {
            Execute("DELETE FROM TST_ARTIFACT_SOURCE_CODE_REVISION WHERE ARTIFACT_SOURCE_CODE_REVISION_ID = @Id", new { Id = artifactLinkId });
        }

        /// <summary>
        /// Returns the key of the file of an association
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such association</exception>
        public string GetFileKeyForAssociation(int artifactLinkId)
        {
            List<string> keys = QueryValues<string>("SELECT FILE_KEY FROM TST_ARTIFACT_SOURCE_CODE_FILE WHERE ARTIFACT_SOURCE_CODE_FILE_ID = @Id", new { Id = artifactLinkId });
            if (keys.Count == 0)
            {
                throw new ArtifactNotExistsException("Source code association " + artifactLinkId + " does not exist");
            }
            return keys[0];
        }

        /// <summary>
        /// Retrieves the artifacts associated with a file
        /// </summary>
        public List<ArtifactLinkView> RetrieveAssociationsForFile(string fileKey, string branchKey)
        {
            return Query<ArtifactLinkView>(
                @"SELECT A.ARTIFACT_SOURCE_CODE_FILE_ID AS ARTIFACT_LINK_ID, A.ARTIFACT_ID, A.ARTIFACT_TYPE_ID, T.NAME AS ARTIFACT_TYPE_NAME,
                      FN_ARTIFACT_NAME(A.ARTIFACT_TYPE_ID, A.ARTIFACT_ID) AS ARTIFACT_NAME, 1 AS ARTIFACT_LINK_TYPE_ID, LT.NAME AS ARTIFACT_LINK_TYPE_NAME,
                      A.CREATION_DATE, A.COMMENT
                  FROM TST_ARTIFACT_SOURCE_CODE_FILE A
                      INNER JOIN TST_ARTIFACT_TYPE T ON A.ARTIFACT_TYPE_ID = T.ARTIFACT_TYPE_ID
                      INNER JOIN TST_ARTIFACT_LINK_TYPE LT ON LT.ARTIFACT_LINK_TYPE_ID = 1
                  WHERE A.PROJECT_ID = @ProjectId AND A.FILE_KEY = @FileKey
                  ORDER BY A.CREATION_DATE DESC, A.ARTIFACT_SOURCE_CODE_FILE_ID",
                new { ProjectId = ProjectId, FileKey = NormalizeKey(fileKey) });
        }

        /// <summary>
        /// Retrieves the artifacts associated with a revision: by hand, and those its message names as [prefix:id]
        /// (these have no association id)
        /// </summary>
        public List<ArtifactLinkView> RetrieveAssociationsForRevision(string revisionKey, string branchKey)
        {
            return Call(() =>
            {
                GitCommit commit = Commit(revisionKey);
                List<ArtifactLinkView> links = Query<ArtifactLinkView>(
                    @"SELECT A.ARTIFACT_SOURCE_CODE_REVISION_ID AS ARTIFACT_LINK_ID, A.ARTIFACT_ID, A.ARTIFACT_TYPE_ID, T.NAME AS ARTIFACT_TYPE_NAME,
                          FN_ARTIFACT_NAME(A.ARTIFACT_TYPE_ID, A.ARTIFACT_ID) AS ARTIFACT_NAME, 1 AS ARTIFACT_LINK_TYPE_ID, LT.NAME AS ARTIFACT_LINK_TYPE_NAME,
                          A.CREATION_DATE, A.COMMENT
                      FROM TST_ARTIFACT_SOURCE_CODE_REVISION A
                          INNER JOIN TST_ARTIFACT_TYPE T ON A.ARTIFACT_TYPE_ID = T.ARTIFACT_TYPE_ID
                          INNER JOIN TST_ARTIFACT_LINK_TYPE LT ON LT.ARTIFACT_LINK_TYPE_ID = 1
                      WHERE A.PROJECT_ID = @ProjectId AND (A.REVISION_KEY = @Hash OR (LENGTH(A.REVISION_KEY) >= 4 AND @Hash LIKE A.REVISION_KEY || '%'))
                      ORDER BY A.CREATION_DATE DESC, A.ARTIFACT_SOURCE_CODE_REVISION_ID",
                    new { ProjectId = ProjectId, Hash = commit.Hash });

                //The artifacts the message names
                List<ArtifactType> types = Query<ArtifactType>("SELECT * FROM TST_ARTIFACT_TYPE");
                foreach (Match match in Regex.Matches(commit.Message ?? "", @"\[([A-Za-z]{2}):(\d+)\]"))
                {
                    ArtifactType type = types.FirstOrDefault(t => String.Equals(t.Prefix, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
                    int artifactId;
                    if (type == null || !Int32.TryParse(match.Groups[2].Value, out artifactId) || links.Any(l => l.ArtifactTypeId == type.ArtifactTypeId && l.ArtifactId == artifactId))
                    {
                        continue;
                    }
                    string name = Scalar<string>("SELECT FN_ARTIFACT_NAME(@Type, @Id)", new { Type = type.ArtifactTypeId, Id = artifactId });
                    if (name == null)
                    {
                        continue;
                    }
                    ArtifactLinkView link = new ArtifactLinkView();
                    link.ArtifactId = artifactId;
                    link.ArtifactTypeId = type.ArtifactTypeId;
                    link.ArtifactTypeName = type.Name;
                    link.ArtifactName = name;
                    link.ArtifactLinkTypeId = (int)ArtifactLink.ArtifactLinkTypeEnum.Related;
                    link.CreationDate = commit.Date;
                    link.CreatorName = commit.AuthorName;
                    link.Comment = commit.Subject;
                    links.Add(link);
                }
                return links;
            });
        }

        #endregion

        #region The users' choices

        /// <summary>Returns the branch a user last chose in a project (null when none)</summary>
        public static string Get_UserSelectedBranch(int userId, int projectId)
        {
            return GetSetting<string>(userId, projectId, COLLECTION_GENERAL, "SelectedBranch", null);
        }

        /// <summary>Remembers the branch a user chose in a project</summary>
        public static void Set_UserSelectedBranch(int userId, int projectId, string branchKey)
        {
            SetSetting(userId, projectId, COLLECTION_GENERAL, "SelectedBranch", branchKey);
        }

        /// <summary>Remembers the folder a user last opened in a project</summary>
        public static void Set_UserSelectedSourceFolder(int userId, int projectId, string folderKey)
        {
            SetSetting(userId, projectId, COLLECTION_GENERAL, "SelectedFolder", folderKey);
        }

        /// <summary>Returns the filters a user set on the file list of a project</summary>
        public static Hashtable Get_UserFilterFiles(int userId, int projectId)
        {
            Hashtable filters = new Hashtable();
            foreach (KeyValuePair<string, object> entry in GetSettings(userId, projectId, COLLECTION_FILE_FILTERS))
            {
                filters[entry.Key] = entry.Value;
            }
            return filters;
        }

        /// <summary>Returns the page size and current page a user has on the file list of a project</summary>
        public static void Get_UserPagnationFiles(int userId, int projectId, out int pageSize, out int currentPage)
        {
            pageSize = GetSetting<int>(userId, projectId, COLLECTION_FILE_LIST, "NumberRowsPerPage", 15);
            currentPage = GetSetting<int>(userId, projectId, COLLECTION_FILE_LIST, "CurrentPage", 1);
            if (pageSize < 1)
            {
                pageSize = 15;
            }
            if (currentPage < 1)
            {
                currentPage = 1;
            }
        }

        /// <summary>Returns how a user sorts the file list of a project</summary>
        public static void Get_UserSortFiles(int userId, int projectId, out bool sortAscending, out string sortProperty)
        {
            sortAscending = GetSetting<bool>(userId, projectId, COLLECTION_FILE_LIST, "SortAscending", true);
            sortProperty = GetSetting<string>(userId, projectId, COLLECTION_FILE_LIST, "SortProperty", "Name");
        }

        #endregion

        #region Helpers

        /// <summary>The project of the manager</summary>
        private int ProjectId
        {
            get
            {
                if (!projectId.HasValue)
                {
                    throw new InvalidOperationException("This work needs a SourceCodeManager made for a project");
                }
                return projectId.Value;
            }
        }

        /// <summary>The repository of the project (the folder of the SourceCode_RepositoryPath setting)</summary>
        private GitRepository Repository
        {
            get
            {
                if (repository == null)
                {
                    string path = ConfigurationSettings.Default.SourceCode_RepositoryPath;
                    if (String.IsNullOrWhiteSpace(path))
                    {
                        throw new SourceCodeProviderLoadingException("No source code repository is set (setting SourceCode_RepositoryPath)");
                    }
                    path = path.Replace("{ProjectId}", ProjectId.ToString(CultureInfo.InvariantCulture));
                    try
                    {
                        repository = new GitRepository(path);
                    }
                    catch (GitException exception)
                    {
                        throw new SourceCodeProviderLoadingException(exception.Message, exception);
                    }
                }
                return repository;
            }
        }

        /// <summary>Runs provider work, turning its errors into the ones the callers catch</summary>
        private static T Call<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (GitException exception)
            {
                throw new SourceCodeProviderGeneralException(exception.Message, exception);
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                throw new SourceCodeProviderLoadingException("The git command cannot be run: " + exception.Message, exception);
            }
        }

        /// <summary>Runs a lookup, giving null for a file, folder or revision that does not exist</summary>
        private static T NullIfMissing<T>(Func<T> lookup) where T : class
        {
            try
            {
                return lookup();
            }
            catch (ArtifactNotExistsException)
            {
                return null;
            }
        }

        /// <summary>The branch to read: the given one if it exists, else the default one</summary>
        private string Branch(string branchKey)
        {
            List<GitBranch> branches = Repository.Branches();
            if (!String.IsNullOrWhiteSpace(branchKey) && branches.Any(b => b.Name == branchKey))
            {
                return branchKey;
            }
            if (defaultBranch == null)
            {
                GitBranch branch = branches.FirstOrDefault(b => b.IsDefault) ?? branches.FirstOrDefault();
                if (branch == null)
                {
                    throw new SourceCodeProviderGeneralException("The repository has no branch");
                }
                defaultBranch = branch.Name;
            }
            return defaultBranch;
        }

        private List<GitTreeEntry> Tree(string revision)
        {
            List<GitTreeEntry> tree;
            if (!trees.TryGetValue(revision, out tree))
            {
                tree = Repository.Tree(revision);
                trees[revision] = tree;
            }
            return tree;
        }

        private List<GitCommit> Log(string branch)
        {
            List<GitCommit> log;
            if (!logs.TryGetValue(branch, out log))
            {
                log = Repository.Log(branch);
                logs[branch] = log;
            }
            return log;
        }

        private GitCommit Commit(string revisionKey)
        {
            GitCommit commit = String.IsNullOrWhiteSpace(revisionKey) || revisionKey.StartsWith("-", StringComparison.Ordinal) ? null : Repository.Commit(revisionKey.Trim());
            if (commit == null)
            {
                throw new ArtifactNotExistsException("The revision '" + revisionKey + "' does not exist");
            }
            return commit;
        }

        /// <summary>The root folder</summary>
        private SourceCodeFolder RootFolder()
        {
            return new SourceCodeFolder
            {
                FolderId = IdsForKeys(KEY_TYPE_FOLDER, new[] { ROOT_FOLDER_KEY })[ROOT_FOLDER_KEY],
                FolderKey = ROOT_FOLDER_KEY,
                Name = new DirectoryInfo(Repository.Path.TrimEnd('/', '\\')).Name,
                ParentFolderId = null,
                IsRoot = true
            };
        }

        /// <summary>A folder of a branch</summary>
        private SourceCodeFolder Folder(string folderKey, string branch)
        {
            if (folderKey == ROOT_FOLDER_KEY)
            {
                return RootFolder();
            }
            GitTreeEntry entry = Tree(branch).FirstOrDefault(e => e.IsFolder && KeyOf(e.Path) == folderKey);
            if (entry == null)
            {
                throw new ArtifactNotExistsException("The folder '" + folderKey + "' is not in branch '" + branch + "'");
            }
            string parentKey = KeyOf(entry.ParentPath);
            Dictionary<string, int> ids = IdsForKeys(KEY_TYPE_FOLDER, new[] { folderKey, parentKey });
            return new SourceCodeFolder
            {
                FolderId = ids[folderKey],
                FolderKey = folderKey,
                Name = entry.Name,
                ParentFolderId = ids[parentKey],
                IsRoot = false
            };
        }

        /// <summary>A file of a branch</summary>
        private GitTreeEntry FileEntry(string fileKey, string branch)
        {
            GitTreeEntry entry = Tree(branch).FirstOrDefault(e => !e.IsFolder && KeyOf(e.Path) == fileKey);
            if (entry == null)
            {
                throw new ArtifactNotExistsException("The file '" + fileKey + "' is not in branch '" + branch + "'");
            }
            return entry;
        }

        /// <summary>Files of a branch, each with the last revision of the branch that changed it</summary>
        private List<SourceCodeFile> Files(IEnumerable<GitTreeEntry> entries, string branch, int? folderId)
        {
            List<GitTreeEntry> list = entries.ToList();
            Dictionary<string, int> fileIds = IdsForKeys(KEY_TYPE_FILE, list.Select(e => KeyOf(e.Path)));
            Dictionary<string, int> folderIds = IdsForKeys(KEY_TYPE_FOLDER, list.Select(e => KeyOf(e.ParentPath)));

            //The newest revision of the branch that changed each file
            Dictionary<string, GitCommit> lastCommits = new Dictionary<string, GitCommit>();
            HashSet<string> wanted = new HashSet<string>(list.Select(e => e.Path));
            foreach (GitCommit commit in Log(branch))
            {
                foreach (GitChange change in commit.Changes)
                {
                    if (wanted.Contains(change.Path) && !lastCommits.ContainsKey(change.Path))
                    {
                        lastCommits[change.Path] = commit;
                    }
                }
                if (lastCommits.Count == wanted.Count)
                {
                    break;
                }
            }
            Dictionary<string, int> revisionIds = IdsForKeys(KEY_TYPE_REVISION, lastCommits.Values.Select(c => c.Hash));

            return list.Select(e =>
            {
                GitCommit commit;
                lastCommits.TryGetValue(e.Path, out commit);
                GitChange change = commit == null ? null : commit.Changes.First(c => c.Path == e.Path);
                return new SourceCodeFile
                {
                    FileId = fileIds[KeyOf(e.Path)],
                    FileKey = KeyOf(e.Path),
                    Name = e.Name,
                    Path = KeyOf(e.Path),
                    Size = (int)Math.Min(e.Size, Int32.MaxValue),
                    AuthorName = commit == null ? null : commit.AuthorName,
                    LastUpdateDate = commit == null ? DateTime.MinValue : commit.Date,
                    RevisionId = commit == null ? 0 : revisionIds[commit.Hash],
                    RevisionKey = commit == null ? null : commit.Hash,
                    RevisionName = commit == null ? null : ShortName(commit.Hash),
                    Action = change == null ? null : change.Action,
                    ParentFolderId = folderId ?? folderIds[KeyOf(e.ParentPath)],
                    BranchKey = branch
                };
            }).ToList();
        }

        /// <summary>Revisions as the pages show them</summary>
        private List<SourceCodeCommit> Commits(List<GitCommit> commits)
        {
            Dictionary<string, int> ids = IdsForKeys(KEY_TYPE_REVISION, commits.Select(c => c.Hash));
            return commits.Select(c => new SourceCodeCommit
            {
                RevisionId = ids[c.Hash],
                RevisionKey = c.Hash,
                Name = ShortName(c.Hash),
                AuthorName = c.AuthorName,
                Message = c.Message,
                UpdateDate = c.Date,
                ContentChanged = c.Changes.Any(change => change.Action != "TypeChanged"),
                PropertiesChanged = c.Changes.Any(change => change.Action == "TypeChanged")
            }).ToList();
        }

        /// <summary>Filters, sorts and pages a list by property names</summary>
        private static List<T> Page<T>(List<T> items, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters, string defaultSort, out int totalCount)
        {
            IEnumerable<T> result = items;
            if (filters != null)
            {
                foreach (DictionaryEntry filter in filters)
                {
                    PropertyInfo property = PropertyOf(typeof(T), filter.Key as string);
                    if (property == null || filter.Value == null)
                    {
                        continue;
                    }
                    object wanted = filter.Value;
                    result = result.Where(item => Matches(property.GetValue(item, null), wanted)).ToList();
                }
            }
            List<T> filtered = result.ToList();
            totalCount = filtered.Count;

            PropertyInfo sort = PropertyOf(typeof(T), sortProperty) ?? PropertyOf(typeof(T), defaultSort);
            IOrderedEnumerable<T> sorted = sortAscending
                ? filtered.OrderBy(item => sort.GetValue(item, null), Comparer<object>.Create(CompareValues))
                : filtered.OrderByDescending(item => sort.GetValue(item, null), Comparer<object>.Create(CompareValues));
            return sorted.Skip(Math.Max(0, startRow - 1)).Take(Math.Max(0, numberOfRows)).ToList();
        }

        /// <summary>The property a sort or filter name stands for (the names the pages use included)</summary>
        private static PropertyInfo PropertyOf(Type type, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }
            switch (name)
            {
                case "Filename":
                case "FileName":
                    name = "Name";
                    break;
                case "LastUpdated":
                case "CommitDate":
                case "UpdateDate":
                    name = type == typeof(SourceCodeCommit) ? "UpdateDate" : "LastUpdateDate";
                    break;
            }
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        private static bool Matches(object value, object wanted)
        {
            if (wanted is DateRange)
            {
                DateRange range = (DateRange)wanted;
                if (!(value is DateTime))
                {
                    return false;
                }
                DateTime date = (DateTime)value;
                return (!range.StartDate.HasValue || date >= range.StartDate.Value.Date)
                    && (!range.EndDate.HasValue || date < range.EndDate.Value.Date.AddDays(1));
            }
            if (value == null)
            {
                return false;
            }
            if (value is string)
            {
                return ((string)value).IndexOf(wanted.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
            }
            if (value is DateTime)
            {
                DateTime date;
                return DateTime.TryParse(wanted.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date) && ((DateTime)value).Date == date.Date;
            }
            return String.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(wanted, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        private static int CompareValues(object x, object y)
        {
            if (x == null || y == null)
            {
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }
            if (x is string)
            {
                return String.Compare((string)x, (string)y, StringComparison.OrdinalIgnoreCase);
            }
            return Comparer<object>.Default.Compare(x, y);
        }

        /// <summary>The numbers of keys, made for the keys that have none yet</summary>
        private Dictionary<string, int> IdsForKeys(string keyType, IEnumerable<string> keys)
        {
            string[] distinct = keys.Distinct().ToArray();
            if (distinct.Length == 0)
            {
                return new Dictionary<string, int>();
            }
            Execute(@"INSERT INTO TST_SOURCE_CODE_KEY (PROJECT_ID, KEY_TYPE, KEY_TEXT) SELECT @ProjectId, @KeyType, K FROM UNNEST(@Keys) AS K
                      ON CONFLICT (PROJECT_ID, KEY_TYPE, KEY_TEXT) DO NOTHING",
                new { ProjectId = ProjectId, KeyType = keyType, Keys = distinct });
            Dictionary<string, int> ids = new Dictionary<string, int>();
            using (Npgsql.NpgsqlConnection connection = OpenConnection())
            using (Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(
                "SELECT KEY_TEXT, SOURCE_CODE_KEY_ID FROM TST_SOURCE_CODE_KEY WHERE PROJECT_ID = @ProjectId AND KEY_TYPE = @KeyType AND KEY_TEXT = ANY(@Keys)", connection))
            {
                command.Parameters.AddWithValue("ProjectId", ProjectId);
                command.Parameters.AddWithValue("KeyType", keyType);
                command.Parameters.AddWithValue("Keys", distinct);
                using (Npgsql.NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ids[reader.GetString(0)] = reader.GetInt32(1);
                    }
                }
            }
            return ids;
        }

        /// <summary>The key a number stands for</summary>
        private string KeyForId(string keyType, int id)
        {
            List<string> keys = QueryValues<string>("SELECT KEY_TEXT FROM TST_SOURCE_CODE_KEY WHERE SOURCE_CODE_KEY_ID = @Id AND KEY_TYPE = @KeyType AND (@ProjectId IS NULL OR PROJECT_ID = @ProjectId)",
                new { Id = id, KeyType = keyType, ProjectId = projectId });
            if (keys.Count == 0)
            {
                throw new ArtifactNotExistsException("No source code " + (keyType == KEY_TYPE_FILE ? "file" : keyType == KEY_TYPE_FOLDER ? "folder" : "revision") + " has the number " + id);
            }
            return keys[0];
        }

        /// <summary>The key of a repository path ("src/a.c" -> "/src/a.c", "" -> "/")</summary>
        private static string KeyOf(string path)
        {
            return "/" + (path ?? "").Trim('/');
        }

        /// <summary>A key as the manager keeps it (with its leading /, without a trailing one)</summary>
        private static string NormalizeKey(string key)
        {
            return KeyOf((key ?? "").Replace('\\', '/'));
        }

        /// <summary>The repository path of a key</summary>
        private static string PathOf(string key)
        {
            return (key ?? "").Trim('/');
        }

        private static string ParentOf(string path)
        {
            return path.Contains("/") ? path.Substring(0, path.LastIndexOf('/')) : "";
        }

        /// <summary>The name shown for a revision (its abbreviated hash)</summary>
        private static string ShortName(string hash)
        {
            return hash.Length > 8 ? hash.Substring(0, 8) : hash;
        }

        /// <summary>The entries of one of the user's settings collections of a project</summary>
        private static List<KeyValuePair<string, object>> GetSettings(int userId, int projectId, string collectionName)
        {
            List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();
            using (Npgsql.NpgsqlConnection connection = OpenConnection())
            using (Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(
                @"SELECT PCE.ENTRY_KEY, PCE.ENTRY_VALUE, PCE.ENTRY_TYPE_CODE FROM TST_PROJECT_COLLECTION_ENTRY PCE
                      INNER JOIN TST_PROJECT_COLLECTION PCL ON PCE.PROJECT_COLLECTION_ID = PCL.PROJECT_COLLECTION_ID
                  WHERE PCE.USER_ID = @UserId AND PCE.PROJECT_ID = @ProjectId AND PCL.NAME = @Name ORDER BY PCE.ENTRY_KEY", connection))
            {
                command.Parameters.AddWithValue("UserId", userId);
                command.Parameters.AddWithValue("ProjectId", projectId);
                command.Parameters.AddWithValue("Name", collectionName);
                using (Npgsql.NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string text = reader.IsDBNull(1) ? "" : reader.GetString(1);
                        entries.Add(new KeyValuePair<string, object>(reader.GetString(0), Deserialize(text, (TypeCode)reader.GetInt32(2))));
                    }
                }
            }
            return entries;
        }

        private static T GetSetting<T>(int userId, int projectId, string collectionName, string key, T defaultValue)
        {
            foreach (KeyValuePair<string, object> entry in GetSettings(userId, projectId, collectionName))
            {
                if (entry.Key == key && entry.Value is T)
                {
                    return (T)entry.Value;
                }
            }
            return defaultValue;
        }

        /// <summary>Stores one entry of one of the user's settings collections of a project (null removes it)</summary>
        private static void SetSetting(int userId, int projectId, string collectionName, string key, string value)
        {
            int collectionId = Scalar<int>(
                @"INSERT INTO TST_PROJECT_COLLECTION (NAME) VALUES (@Name) ON CONFLICT (NAME) DO NOTHING;
                  SELECT PROJECT_COLLECTION_ID FROM TST_PROJECT_COLLECTION WHERE NAME = @Name", new { Name = collectionName });
            Execute("DELETE FROM TST_PROJECT_COLLECTION_ENTRY WHERE PROJECT_ID = @ProjectId AND USER_ID = @UserId AND PROJECT_COLLECTION_ID = @CollectionId AND ENTRY_KEY = @Key",
                new { ProjectId = projectId, UserId = userId, CollectionId = collectionId, Key = key });
            if (value != null)
            {
                Execute(@"INSERT INTO TST_PROJECT_COLLECTION_ENTRY (PROJECT_ID, USER_ID, PROJECT_COLLECTION_ID, ENTRY_KEY, ENTRY_VALUE, ENTRY_TYPE_CODE)
                          VALUES (@ProjectId, @UserId, @CollectionId, @Key, @Value, @TypeCode)",
                    new { ProjectId = projectId, UserId = userId, CollectionId = collectionId, Key = key, Value = value, TypeCode = (int)TypeCode.String });
            }
        }

        /// <summary>A stored setting as its value (as the settings collections store them)</summary>
        private static object Deserialize(string text, TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    return Boolean.Parse(text);
                case TypeCode.Int32:
                    return Int32.Parse(text, CultureInfo.InvariantCulture);
                case TypeCode.Int16:
                    return Int16.Parse(text, CultureInfo.InvariantCulture);
                case TypeCode.Int64:
                    return Int64.Parse(text, CultureInfo.InvariantCulture);
                case TypeCode.DateTime:
                    return DateTime.ParseExact(text, "yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }

        #endregion
    }
}
