using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;


namespace Branonor.ElsaLix.Web.Services.v5_0
{
	/// <summary>
	/// Defines the methods exposed by the REST version of the web service (endpoint) that are
	/// related to document management
	/// </summary>
	/// <remarks>
	/// Not all of the standard web services are implemented. Those that aren't exposed
	/// via the REST interface shouldn't appear in this definition file.
	/// </remarks>
	public partial class RestService : RestServiceBase, IRestService
	{

		/// <summary>
		/// Retrieves a list of documents for the specified project using optional filters applied in bulk
		/// Does not include the folder information. Supports pagination
		/// </summary>
		/// <param name="project_id">The id of the project we're retrieving the documents for</param>
		/// <param name="start_row">The first row to be retrieved (1st = 1)</param>
		/// <param name="number_rows">The number of rows to retrieve (-1 = all)</param>
		/// <param name="sort_by">The sort string to apply (FieldName 'asc'|'desc', separated by commas)</param>
		/// <param name="remoteFilters">An array of filter objects (name + value)</param>
		/// <returns>List of remote documents</returns>
		public List<RemoteDocument> Document_Retrieve2(string project_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve2");

			//Make sure we're authenticated as all actions from here on in require it
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve2");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Make sure we're using the correct profile
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve2");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the IDs to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
			int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
			// An empty or missing sort string falls back to sorting by Filename. A non-empty one
			// is trimmed and passed through unchanged, so its field names and 'asc'/'desc' tokens
			// must already match what the attachment manager accepts.
			string sortBy = (String.IsNullOrEmpty(sort_by)) ? "Filename" : sort_by.Trim();

			//Make sure that the current user has access to this project
			ProjectManager projectManager = new ProjectManager();
			// Project membership is decided by the list of projects returned for the user. A
			// project id that does not appear in that list is refused with 401, even if the
			// project exists.
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve2");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the current user has permissions to view this type of artifact
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve2");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
			}

			// Both the project-access check and the View check run before this point, so an
			// unauthorized caller gets a 401 and never reaches the 400 that the catch below turns
			// every other failure into.
			try
			{
				//Get the project's template id
				TemplateManager templateManager = new TemplateManager();
				int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Populate the filter hashtable
				Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

				//Retrieve the list of document in the project, using the pagination, without folders
				AttachmentManager attachmentManager = new AttachmentManager();
				// Passing null as the folder lists documents from the whole project rather than
				// from one folder. That is the only difference from the folder variant, which
				// passes the parsed folder id here.
				List<ProjectAttachmentView> documents = attachmentManager.RetrieveForProject(projectId, null, sortBy, true, startRow, numberRows, filters, 0);

				//Get the custom property list
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

				//Convert to the web-service format
				List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
				// Custom property definitions are fetched once per request and reused for every
				// row, so each document is mapped against the same definition list.
				foreach (ProjectAttachmentView document in documents)
				{
					RemoteDocument remoteDocument = new RemoteDocument();
					PopulationFunctions.PopulateDocument(remoteDocument, document);
					PopulationFunctions.PopulateCustomProperties(remoteDocument, document, customProperties);

					remoteDocuments.Add(remoteDocument);
				}

				//Return the results
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve2");
				Logger.Flush();
				return remoteDocuments;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve2", exception);

				// Any failure inside the try, such as a bad filter, an unknown sort field or a
				// missing template, reaches the client as a 400 carrying the raw exception
				// message.
				throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}
		}

		/// <summary>
		/// Retrieves a list of documents for the specified project using optional filters applied in bulk
		/// Supports pagination
		/// </summary>
		/// <param name="project_id">The id of the project we're retrieving the documents for</param>
		/// <param name="folder_id">The id of the folder we're retrieving the documents from</param>
		/// <param name="start_row">The first row to be retrieved (1st = 1)</param>
		/// <param name="number_rows">The number of rows to retrieve (-1 = all)</param>
		/// <param name="sort_by">The sort string to apply (FieldName 'asc'|'desc', separated by commas)</param>
		/// <param name="remoteFilters">An array of filter objects (name + value)</param>
		/// <returns>List of remote documents</returns>
		public List<RemoteDocument> Document_RetrieveForFolder(string project_id, string folder_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForFolder");

			//Make sure we're authenticated as all actions from here on in require it
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForFolder");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Make sure we're using the correct profile
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForFolder");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the IDs to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
			int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
			int folderId = RestUtils.ConvertToInt32(folder_id, "folder_id");
			string sortBy = (String.IsNullOrEmpty(sort_by)) ? "Filename" : sort_by.Trim();

			//Make sure that the current user has access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForFolder");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the current user has permissions to view this type of artifact
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForFolder");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
			}

			try
			{
				//Get the project's template id
				TemplateManager templateManager = new TemplateManager();
				int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Populate the filter hashtable
				Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

				//Retrieve the list of document in the project, using the pagination, filtered by the specific folder
				AttachmentManager attachmentManager = new AttachmentManager();
				// This call differs from the project-wide listing only in passing the folder id.
				// Because folder_id is parsed as a required integer, a request without a folder
				// fails at conversion instead of listing the whole project.
				List<ProjectAttachmentView> documents = attachmentManager.RetrieveForProject(projectId, folderId, sortBy, true, startRow, numberRows, filters, 0);

				//Get the custom property list
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

				//Convert to the web-service format
				List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
				foreach (ProjectAttachmentView document in documents)
				{
					RemoteDocument remoteDocument = new RemoteDocument();
					PopulationFunctions.PopulateDocument(remoteDocument, document);
					PopulationFunctions.PopulateCustomProperties(remoteDocument, document, customProperties);

					remoteDocuments.Add(remoteDocument);
				}

				//Return the results
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForFolder");
				Logger.Flush();
				return remoteDocuments;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForFolder", exception);

				throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}
		}

		/// <summary>
		/// Returns all information about a specific document
		/// </summary>
		/// <param name="project_id">The id of the project we're retrieving the document for</param>
		/// <param name="document_id">The document we're retrieving</param>
		/// <returns>The remote document</returns>
		public RemoteDocument Document_RetrieveById(string project_id, string document_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveById");

			//Make sure we're authenticated as all actions from here on in require it
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveById");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Make sure we're using the correct profile
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveById");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the IDs to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

			//Make sure that the current user has access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveById");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the current user has permissions to view this type of artifact
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveById");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
			}

			try
			{
				//Get the project's template id
				TemplateManager templateManager = new TemplateManager();
				int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Now retrieve the artifact
				//NOTE: Need to perform a project-specific retrieve to ensure that the user belongs to the project
				AttachmentManager attachmentManager = new AttachmentManager();
				// The document is looked up through the project as well as its own id, so an id
				// belonging to another project is not returned under this project's path.
				ProjectAttachmentView document = attachmentManager.RetrieveForProjectById2(projectId, documentId);

				//Also get the custom properties
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				ArtifactCustomProperty customProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, documentId, Artifact.ArtifactTypeEnum.Document, true, null);

				//Convert to the web-service format
				RemoteDocument remoteDocument = new RemoteDocument();
				PopulationFunctions.PopulateDocument(remoteDocument, document);
				PopulationFunctions.PopulateCustomProperties(remoteDocument, customProperty);

				//Also need to get the versions associated with this document using a separate function that retrieves
				//changed ones only, not all history entries
				List<AttachmentVersionView> versions = attachmentManager.RetrieveVersions(documentId);
				remoteDocument.Versions = new List<RemoteDocumentVersion>();
				foreach (AttachmentVersionView version in versions)
				{
					RemoteDocumentVersion remoteDocumentVersion = new RemoteDocumentVersion();
					PopulationFunctions.PopulateDocumentVersion(remoteDocumentVersion, version);

					remoteDocument.Versions.Add(remoteDocumentVersion);
				}

				//Now get any artifacts linked to this document
				ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
				List<ArtifactAttachmentView> artifactAttachments = artifactLinkManager.RetrieveByAttachmentId(projectId, documentId);
				// AttachedArtifacts is assigned only when at least one link exists. With no links
				// it stays unset, unlike Versions, so clients must allow for it being absent.
				if (artifactAttachments != null && artifactAttachments.Count > 0)
				{
					remoteDocument.AttachedArtifacts = new List<RemoteLinkedArtifact>();
					foreach (ArtifactAttachmentView artifactAttachment in artifactAttachments)
					{
						RemoteLinkedArtifact remoteArtifactAttachment = new RemoteLinkedArtifact();
						PopulationFunctions.PopulateArtifactAttachment(remoteArtifactAttachment, artifactAttachment);

						remoteDocument.AttachedArtifacts.Add(remoteArtifactAttachment);
					}
				}

				//Return the results
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveById");
				Logger.Flush();
				return remoteDocument;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveById", Resources.Messages.Services_DocumentNotFound);

				throw new WebFaultException<string>(Resources.Messages.Services_DocumentNotFound, HttpStatusCode.NotFound);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveById", exception);

				throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}
		}

		/// <summary>
		/// Attaches an existing document to an artifact.
		/// </summary>
		/// <param name="project_id">The id of the project</param>
		/// <param name="artifact_type_id">The type of artifact to add the document to</param>
		/// <param name="artifact_id">The id of the artifact to add the document to</param>
		/// <param name="document_id">The id of the document</param>
		/// <exception cref="WebFaultException">Raised if any errors occur</exception>
		public void Document_AddToArtifactId(string project_id, string artifact_type_id, string artifact_id, string document_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddToArtifactId");

			//Make sure we're authenticated as all actions from here on in require it
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddToArtifactId");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Make sure we're using the correct profile
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddToArtifactId");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the IDs to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
			int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");
			int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

			//Make sure that the current user has access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddToArtifactId");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			// The integer is cast to the enum without any range check. An undefined type value
			// goes on to the permission checks and the association call as it is.
			Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

			//Make sure that the current user has permissions to edit this type of artifact
			bool hasPermissions = IsAuthorized(projectId, artifactType, Project.PermissionEnum.Modify) || IsAuthorized(projectId, artifactType, Project.PermissionEnum.Create);
			if (!hasPermissions)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddToArtifactId");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
			}

			//Make sure that the current user has permissions to view this type of artifact
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddToArtifactId");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
			}

			try
			{
				AttachmentManager attachmentManager = new AttachmentManager();
				// This method never flushes the log on success, unlike the other methods in this
				// file, so the exit event may stay buffered until a later flush.
				attachmentManager.InsertArtifactAssociation(projectId, documentId, artifactId, artifactType);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddToArtifactId", exception);

				throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}

			//Return the results
			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddToArtifactId");
		}

		/// <summary>
		/// Remove an association between an existing document and artifact
		/// </summary>
		/// <param name="project_id">The project that contains the artifacts</param>
		/// <param name="artifact_type_id">The type of artifact to remove the document from</param>
		/// <param name="artifact_id">The id of the artifact to remove the document from</param>
		/// <param name="document_id">The id of the document to remove from the association</param>
		public void Document_DeleteFromArtifact(string project_id, string artifact_type_id, string artifact_id, string document_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFromArtifact");

			//Make sure we're authenticated as all actions from here on in require it
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFromArtifact");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Make sure we're using the correct profile
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFromArtifact");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the IDs to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
			int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");
			int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

			//Make sure that the current user has access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFromArtifact");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

			//Make sure that the current user has permissions to edit this type of artifact
			if (!IsAuthorized(projectId, artifactType, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFromArtifact");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
			}

			try
			{
				AttachmentManager attachmentManager = new AttachmentManager();
				// The project, document, item and item type are all passed in, so only this one
				// link between the document and the item is removed. Any failure, including a link
				// that does not exist, is reported as a 400.
				attachmentManager.Delete(projectId, documentId, artifactId, artifactType);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFromArtifact", exception);

				throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}
			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFromArtifact");
			Logger.Flush();
        }
    }
}
