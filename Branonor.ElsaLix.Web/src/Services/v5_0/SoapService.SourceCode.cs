using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase
    {
		/// <summary>
		/// Retrieves a collection of file matches for a source code revision
		/// </summary>
		/// <returns>List of file matches</returns>
		public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByRevision(string branchId, string revisionId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SourceCode_RetrieveFilesByRevision";
			Logger.LogEnteringEvent(METHOD_NAME);
			//Ensure authentication
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				// The authentication, project and permission checks all run before the try block.
				// Their faults therefore reach the client as thrown and never pass through
				// ConvertExceptions.
				throw CreateFault("SessionNotAuthenticated", ElsaLix.Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = this.AuthenticatedUserId;
			//Ensure authorized
			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", ElsaLix.Resources.Messages.Services_NotConnectedToProject);
			}
			// The project id comes from the session's authorized project and is the only project
			// scope used by the manager below.
			int projectId = this.AuthorizedProject;

			//Also make sure that they have the ability to execute this method based on their current role's permissions
			if (!this.IsSystemAdmin)
			{
				// System administrators skip this lookup entirely. For everyone else, a missing
				// role is treated the same as a role without source code view rights, so access is
				// denied.
				ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(this.ProjectRoleId);
				// Every method in this file requires only the source code view permission.
				// Listing, single lookups and content downloads are all gated the same way.
				if (projectRole == null || !(projectRole.IsSourceCodeView))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
				}
			}

			// Any failure from the repository layer is logged with this method's name and then
			// turned into a service fault by ConvertExceptions.
			try
			{
				SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
				int totalCount;
                // Asking for page 1 with Int32.MaxValue rows returns every file of the revision in
                // one list, sorted by Filename ascending. The total count is not sent back to the
                // caller.
                List<SourceCodeFile> sourceCodeFiles = sourceCodeManager.RetrieveFilesForRevision(revisionId, branchId, "Filename", true, 1, Int32.MaxValue, null, out totalCount);

				//See if any source code files were found, if not return null
				if (sourceCodeFiles == null)
				{
					// A null list from the manager is passed on to the caller as null, not as an
					// empty list. An empty list from the manager comes back as an empty list.
					return null;
				}
				else
				{
					List<RemoteSourceCodeFile> remoteSourceCodeFiles = new List<RemoteSourceCodeFile>();
					// Each file is copied into a new transfer object, so the list keeps the
					// manager's Filename ordering.
					foreach (SourceCodeFile sourceCodeFile in sourceCodeFiles)
					{
						RemoteSourceCodeFile remoteSourceCodeFile = new RemoteSourceCodeFile();
						PopulationFunctions.PopulateSourceCodeFile(remoteSourceCodeFile, sourceCodeFile);
						remoteSourceCodeFiles.Add(remoteSourceCodeFile);
					}

					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					return remoteSourceCodeFiles;
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves a single source code file.
		/// </summary>
		/// <param name="branchId">The artifact's parent branch/repository</param>
		/// <param name="fileId">The Id of the file to retrieve</param>
		/// <returns>File details</returns>
		/// <remarks>
		/// Note that unlike the other 'retrieve' methods, this pulls back the actual contents
		/// of the file as well, so might take a lot longer to execute and generate larger
		/// SOAP responses
		/// </remarks>
		public RemoteSourceCodeFile SourceCode_RetrieveFileById(string branchId, string fileId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SourceCode_RetrieveFileById";
			Logger.LogEnteringEvent(METHOD_NAME);
			//Ensure authentication
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", ElsaLix.Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = this.AuthenticatedUserId;
			//Ensure authorized
			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", ElsaLix.Resources.Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Also make sure that they have the ability to execute this method based on their current role's permissions
			if (!this.IsSystemAdmin)
			{
				ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(this.ProjectRoleId);
				if (projectRole == null || !(projectRole.IsSourceCodeView))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
				}
			}

			try
			{
				SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
				// This lookup returns the file's details only. Its content is fetched separately
				// through SourceCode_OpenFileById.
				SourceCodeFile sourceCodeFile = sourceCodeManager.RetrieveFileByKey(fileId, branchId);
				if (sourceCodeFile == null)
				{
					// An unknown file key gives a null result to the caller instead of a fault.
					return null;
				}
				else
				{
					RemoteSourceCodeFile remoteSourceCodeFile = new RemoteSourceCodeFile();
					PopulationFunctions.PopulateSourceCodeFile(remoteSourceCodeFile, sourceCodeFile);

					//Retrieve the parent folder info
					if (sourceCodeFile.ParentFolderId.HasValue)
					{
						// The branchId is passed by reference, so this call may change its value.
						// Nothing after this point in the method reads branchId again.
						SourceCodeFolder parentFolder = sourceCodeManager.RetrieveFolderById(sourceCodeFile.ParentFolderId.Value, ref branchId);
						if (parentFolder != null)
						{
							remoteSourceCodeFile.ParentFolder = new RemoteSourceCodeFolder();
							// Only the folder key is copied into the parent folder object. A
							// client needs a further call for any other folder details.
							remoteSourceCodeFile.ParentFolder.Id = parentFolder.FolderKey;
						}
					}
					else
					{
						// A file with no parent folder id is sent with a null ParentFolder, which
						// marks it as sitting at the repository root.
						remoteSourceCodeFile.ParentFolder = null;
					}

					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					return remoteSourceCodeFile;
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}


		/// <summary>
		/// Retrieves a list of files for an artifact
		/// </summary>
		/// <param name="artifactTypeId">The type of artifact you want to retrieve files for</param>
		/// <param name="artifactId">The id of the artifact you want to retrieve files for</param>
		/// <returns>List of source code files</returns>
		public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesForArtifact(string branchId, int artifactTypeId, int artifactId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SourceCode_RetrieveFilesForArtifact";
			Logger.LogEnteringEvent(METHOD_NAME);
			//Ensure authentication
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", ElsaLix.Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = this.AuthenticatedUserId;
			//Ensure authorized
			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", ElsaLix.Resources.Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Also make sure that they have the ability to execute this method based on their current role's permissions
			if (!this.IsSystemAdmin)
			{
				ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(this.ProjectRoleId);
				if (projectRole == null || !(projectRole.IsSourceCodeView))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
				}
			}

			try
			{
				SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
				//Retrieve all files for a given artifact
				List<SourceCodeFile> sourceCodeFiles = sourceCodeManager.RetrieveFilesForArtifact((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, null, branchId);

				if (sourceCodeFiles == null)
				{
					return null;
				}
				else
				{
					List<RemoteSourceCodeFile> remoteSourceCodeFiles = new List<RemoteSourceCodeFile>();
					foreach (SourceCodeFile sourceCodeFile in sourceCodeFiles)
					{
						RemoteSourceCodeFile remoteSourceCodeFile = new RemoteSourceCodeFile();
						PopulationFunctions.PopulateSourceCodeFile(remoteSourceCodeFile, sourceCodeFile);
						remoteSourceCodeFiles.Add(remoteSourceCodeFile);
					}
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();

					return remoteSourceCodeFiles;
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Opens the content of a specific version of a file
		/// </summary>
		/// <param name="branchId">The parent repo</param>
		/// <param name="fileId">The ID of the file</param>
		/// <param name="revisionId">The ID of the revision you want to fetch</param>
		/// <returns>The file's content</returns>
		public byte[] SourceCode_OpenFileById(string branchId, string fileId, string revisionId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SourceCode_OpenFileById";
			Logger.LogEnteringEvent(METHOD_NAME);
			//Ensure authentication
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", ElsaLix.Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = this.AuthenticatedUserId;
			//Ensure authorized
			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", ElsaLix.Resources.Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Also make sure that they have the ability to execute this method based on their current role's permissions
			if (!this.IsSystemAdmin)
			{
				ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(this.ProjectRoleId);
				if (projectRole == null || !(projectRole.IsSourceCodeView))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
				}
			}

			try
			{
				// The manager is scoped to the project taken from the session, never from the
				// request, so a caller can only reach repositories of the project they are
				// connected to.
				SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
				// Content is fetched for the given revision, so the same fileId can yield
				// different bytes for different revisionId values.
				SourceCodeFileStream sourceCodeFileStream = sourceCodeManager.OpenFile(fileId, revisionId, branchId);
				if (sourceCodeFileStream == null)
				{
					return null;
				}
				else
				{
					//We need to convert a stream into a byte array
					byte[] buffer;
					using (Stream fileStream = sourceCodeFileStream.DataStream)
					{
						// The buffer is sized from the stream's reported Length, so the data stream
						// must support Length, and the int cast limits the content to Int32.MaxValue
						// bytes.
						buffer = new BinaryReader(fileStream).ReadBytes((int)fileStream.Length);
					}

					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					return buffer;
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves a filtered set of revisions within a branch
		/// </summary>
		/// <param name="branchId">The branch or repository you want to fetch revisions for</param>
		/// <param name="startRow">The starting row</param>
		/// <param name="numberRows">The number of rows to fetch</param>
		/// <param name="remoteSort">How to sort the list</param>
		/// <param name="remoteFilters">The list of filters to use</param>
		/// <returns>Revision commit info</returns>
		public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisions(string branchId, int startRow, int numberRows, RemoteSort remoteSort, List<RemoteFilter> remoteFilters)
        {
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SourceCode_RetrieveRevisions";
			Logger.LogEnteringEvent(METHOD_NAME);
			//Ensure authentication
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", ElsaLix.Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = this.AuthenticatedUserId;
			//Ensure authorized
			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", ElsaLix.Resources.Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Also make sure that they have the ability to execute this method based on their current role's permissions
			if (!this.IsSystemAdmin)
			{
				ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(this.ProjectRoleId);
				if (projectRole == null || !(projectRole.IsSourceCodeView))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
				}
			}

			try
			{
				//First convert over the filters
				Hashtable filterHashtable = PopulationFunctions.PopulateFilters(remoteFilters);

				//Now use the generic method to build the query and filters and execute
				SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
				int revisionCount;
                // The remoteSort argument is dereferenced here, so a null sort throws inside the
                // try block and reaches the caller through ConvertExceptions rather than as a
                // named fault. The startRow and numberRows values are passed through unchanged for
                // the manager to page with.
                List<SourceCodeCommit> sourceCodeCommits = sourceCodeManager.RetrieveRevisions(branchId, remoteSort.PropertyName, remoteSort.SortAscending,
					startRow, numberRows, filterHashtable, out revisionCount);

				//See if any revisions were retrieved, if not return null
				if (sourceCodeCommits == null)
				{
					return null;
				}
				else
				{
					List<RemoteSourceCodeRevision> remoteSourceCodeRevisions = new List<RemoteSourceCodeRevision>();
					// Each commit is copied in the order the manager returned it, which keeps the
					// requested sort and paging.
					foreach (SourceCodeCommit sourceCodeCommit in sourceCodeCommits)
					{
						RemoteSourceCodeRevision remoteSourceCodeRevision = new RemoteSourceCodeRevision();
						PopulationFunctions.PopulateSourceCodeRevision(remoteSourceCodeRevision, sourceCodeCommit);
						remoteSourceCodeRevisions.Add(remoteSourceCodeRevision);
					}

					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					return remoteSourceCodeRevisions;
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves the revisions for a particular file
		/// </summary>
		/// <param name="branchId">The branch id</param>
		/// <param name="fileId">The file id</param>
		/// <returns>History of file revisions</returns>
		public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForFile(string branchId, string fileId)
        {
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SourceCode_RetrieveRevisionsForFile";
			Logger.LogEnteringEvent(METHOD_NAME);
			//Ensure authentication
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", ElsaLix.Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = this.AuthenticatedUserId;
			//Ensure authorized
			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", ElsaLix.Resources.Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Also make sure that they have the ability to execute this method based on their current role's permissions
			if (!this.IsSystemAdmin)
			{
				ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(this.ProjectRoleId);
				if (projectRole == null || !(projectRole.IsSourceCodeView))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
				}
			}

			try
			{
				//Now use the generic method to build the query and filters and execute
				SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
				int revisionCount;
				// All revisions of the file are fetched in one page, sorted by LastUpdated
				// descending, so the newest commit comes first in the returned list.
				List<SourceCodeCommit> sourceCodeCommits = sourceCodeManager.RetrieveRevisionsForFile(fileId, branchId, 
					"LastUpdated", false, 1, int.MaxValue, null, out revisionCount);

				//See if any revisions were retrieved, if not return null
				if (sourceCodeCommits == null)
				{
					return null;
				}
				else
				{
					List<RemoteSourceCodeRevision> remoteSourceCodeRevisions = new List<RemoteSourceCodeRevision>();
					foreach (SourceCodeCommit sourceCodeCommit in sourceCodeCommits)
					{
						RemoteSourceCodeRevision remoteSourceCodeRevision = new RemoteSourceCodeRevision();
						PopulationFunctions.PopulateSourceCodeRevision(remoteSourceCodeRevision, sourceCodeCommit);
						remoteSourceCodeRevisions.Add(remoteSourceCodeRevision);
					}

					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					return remoteSourceCodeRevisions;
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves a single revision detail for a particular repository (branch)
		/// </summary>
		/// <param name="branchId">The id of the repo (branch)</param>
		/// <param name="revisionId">The unique id of the revision</param>
		/// <returns>The commit details</returns>
		public RemoteSourceCodeRevision SourceCode_RetrieveRevisionById(string branchId, string revisionId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SourceCode_RetrieveRevisionById";
			Logger.LogEnteringEvent(METHOD_NAME);
			//Ensure authentication
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", ElsaLix.Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = this.AuthenticatedUserId;
			//Ensure authorized
			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", ElsaLix.Resources.Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Also make sure that they have the ability to execute this method based on their current role's permissions
			if (!this.IsSystemAdmin)
			{
				ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(this.ProjectRoleId);
				if (projectRole == null || !(projectRole.IsSourceCodeView))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
				}
			}

			try
			{
				SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

				//Now retrieve the revision
				SourceCodeCommit sourceCodeCommit = sourceCodeManager.RetrieveRevisionByKey(revisionId, branchId);
				// An unknown revision key gives null rather than a fault, the same as the single
				// file lookup.
				if (sourceCodeCommit == null)
				{
					return null;
				}
				else
				{
					RemoteSourceCodeRevision revision = new RemoteSourceCodeRevision();
					PopulationFunctions.PopulateSourceCodeRevision(revision, sourceCodeCommit);

					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					return revision;
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves a list of revisions for a particular artifact
		/// </summary>
		/// <param name="branchId">The repository (branch)</param>
		/// <param name="artifactTypeId">The type of artifact</param>
		/// <param name="artifactId">The id of the artifact</param>
		/// <returns>List of matching revisions</returns>
		public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForArtifact(string branchId, int artifactTypeId, int artifactId)
        {
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SourceCode_RetrieveRevisionsForArtifact";
			Logger.LogEnteringEvent(METHOD_NAME);
			//Ensure authentication
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", ElsaLix.Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = this.AuthenticatedUserId;
			//Ensure authorized
			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", ElsaLix.Resources.Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Also make sure that they have the ability to execute this method based on their current role's permissions
			if (!this.IsSystemAdmin)
			{
				ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(this.ProjectRoleId);
				if (projectRole == null || !(projectRole.IsSourceCodeView))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
				}
			}

			try
			{
				SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

				//Now retrieve the revisions
				List<SourceCodeCommit> sourceCodeCommits = sourceCodeManager.RetrieveRevisionsForArtifact((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, branchId);

				//See if any revisions were retrieved, if not return null
				if (sourceCodeCommits == null)
				{
					return null;
				}
				else
				{
					List<RemoteSourceCodeRevision> remoteSourceCodeRevisions = new List<RemoteSourceCodeRevision>();
					foreach (SourceCodeCommit sourceCodeCommit in sourceCodeCommits)
					{
						RemoteSourceCodeRevision remoteSourceCodeRevision = new RemoteSourceCodeRevision();
						PopulationFunctions.PopulateSourceCodeRevision(remoteSourceCodeRevision, sourceCodeCommit);
						remoteSourceCodeRevisions.Add(remoteSourceCodeRevision);
					}

					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					return remoteSourceCodeRevisions;
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}
    }
}
