/*
 * Serves the document and document-folder operations of the version 5.0 SOAP API as one part of
 * the SoapService class. Every operation follows the same path. It logs entry and its parameters,
 * checks its arguments, and checks that the session is authenticated and connected to a project.
 * It then looks up the caller's role permission for the Document artifact type and does the work
 * through AttachmentManager inside a try block. Each guard logs an exit event and flushes the
 * logger before throwing its fault, so a rejected call still leaves a matching entry/exit pair in
 * the log. Project scoping always comes from session state (AuthorizedProject, ProjectRoleId,
 * ProjectRolePermissions), never from the request.
 */
#region Using Directives

using System;
using System.ServiceModel;
using System.Collections.Generic;
using Newtonsoft.Json;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;

using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

using Branonor.ElsaLix.Web.Resources;

using System.Collections;
#endregion

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	public partial class SoapService : SoapServiceBase, ISoapService, IService
	{
		/// <summary>
		/// Returns one page of documents from a single folder of the session's project, each with
		/// its custom property values filled in. Sorting and paging values go straight to
		/// AttachmentManager.RetrieveForProject, so valid sort property names and page limits are
		/// whatever that call accepts. When it returns no rows, the method returns an empty list
		/// rather than null.
		/// </summary>
		public List<RemoteDocument> Document_RetrieveForFolder(int folderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberRows)
		{
			// The log name is built by reflection on every call from the declaring type's full
			// name, "::" and the method name, giving
			// "Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_RetrieveForFolder".
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			// The ternaries guard remoteSort against null because the null check for it only comes
			// next. Without them, a missing sort would raise a NullReferenceException here instead
			// of the ArgumentMissing fault.
			Logger.LogTraceEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Function Parameters -> folderId: " + folderId + ", remoteSort.PropertyName: " + (remoteSort == null ? "NULL" : remoteSort.PropertyName) + ", remoteSort.SortAscending: " + (remoteSort == null ? "NULL" : remoteSort.SortAscending.ToString()) + ", startingRow: " + startingRow + ", numberRows: " + numberRows);
			//Some basic validation
			if (remoteSort == null)
			{
				// The sort check runs before authentication, so a request without a sort gets
				// ArgumentMissing even from an unauthenticated session.
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Messages.Services_SortMissing);
			}

			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				// The code strings given to CreateFault ("ArgumentMissing",
				// "SessionNotAuthenticated", "NotConnectedToProject", "AuthorizationViolation")
				// are reused in the same way by every method here, so a client can branch on them.
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			// The project id comes only from the session, and every later lookup in this method is
			// scoped by it.
			int projectId = this.AuthorizedProject;

			//Next make sure that we have the necessary permission to view documents
			if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.View) == null)
			{
				// Reached either when the session has no permission table at all or when no entry
				// matches the current role, the Document artifact type and the View permission;
				// both cases are treated as a denial.
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			// Only the business work sits inside this try, so its failures are logged with the
			// method name and converted. The guard faults above are thrown outside it and reach
			// the client as created.
			try
			{
				//First we have to get the template id of the project
				TemplateManager templateManager = new TemplateManager();
				// Custom property definitions are looked up by template, not by project, so the
				// project's template id has to be resolved before the definitions can be fetched.
				int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Next format the filters
				Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

				//Now actually retrieve the list of documents
				AttachmentManager attachmentManager = new AttachmentManager();
				// folderId narrows the listing to one folder. The sort property, direction,
				// starting row, row count and the filter Hashtable built from remoteFilters are
				// forwarded as given.
				List<ProjectAttachmentView> documents = attachmentManager.RetrieveForProject(projectId, folderId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberRows, filters, 0);

				//Retrieve the custom properties defs
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				// The definitions are fetched once per call and reused for every document in the
				// loop below, instead of being looked up per row.
				List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

				// The result keeps the order of the rows returned by RetrieveForProject, one
				// RemoteDocument per row.
				List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
				foreach (ProjectAttachmentView document in documents)
				{
					RemoteDocument remoteDocument = new RemoteDocument();
					// Each view row is mapped by two calls into the same RemoteDocument: the first
					// with the row alone, the second with the row plus the template's custom
					// property definitions.
					PopulationFunctions.PopulateDocument(remoteDocument, document);
					PopulationFunctions.PopulateCustomProperties(remoteDocument, document, customProperties);
					remoteDocuments.Add(remoteDocument);
				}
				// Exit is logged and the log flushed only on the success path; on failure the
				// catch logs an error event instead.
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				return remoteDocuments;
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				// ConvertExceptions returns an exception object and this line throws it, so the
				// client receives the converted exception rather than the original one.
				throw this.ConvertExceptions(exception);
			}
		}

		/**
		 * Separate function in case we want to change functionality later
		 */
		public List<RemoteDocument> Document_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberRows)
		{
			// Same flow as Document_RetrieveForFolder, with the same guards in the same order; the
			// only difference is the folder argument given to the attachment lookup.
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.LogTraceEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Function Parameters -> remoteSort.PropertyName: " + (remoteSort == null ? "NULL" : remoteSort.PropertyName) + ", remoteSort.SortAscending: " + (remoteSort == null ? "NULL" : remoteSort.SortAscending.ToString()) + ", startingRow: " + startingRow + ", numberRows: " + numberRows);
			//Some basic validation
			if (remoteSort == null)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				// As in the folder variant, a missing sort is rejected before the session is
				// checked.
				throw CreateFault("ArgumentMissing", Messages.Services_SortMissing);
			}

			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			// All further lookups are scoped to this session project id.
			int projectId = this.AuthorizedProject;

			//Next make sure that we have the necessary permission to view documents
			if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.View) == null)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			try
			{
				//First we have to get the template id of the project
				TemplateManager templateManager = new TemplateManager();
				int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Next format the filters
				Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

				//Now actually retrieve the list of documents
				AttachmentManager attachmentManager = new AttachmentManager();
				// null is passed in the folder position where Document_RetrieveForFolder passes
				// folderId. Every other argument, including the trailing 0, is the same.
				List<ProjectAttachmentView> documents = attachmentManager.RetrieveForProject(projectId, null, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberRows, filters, 0);

				//Retrieve the custom properties defs
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				// One set of definitions from the project's template serves every row of the page.
				List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

				List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
				foreach (ProjectAttachmentView document in documents)
				{
					RemoteDocument remoteDocument = new RemoteDocument();
					PopulationFunctions.PopulateDocument(remoteDocument, document);
					PopulationFunctions.PopulateCustomProperties(remoteDocument, document, customProperties);
					remoteDocuments.Add(remoteDocument);
				}
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				// The returned list has one entry per row from RetrieveForProject, and is empty
				// when there are none.
				return remoteDocuments;
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				// The caller sees the exception returned by ConvertExceptions, not the original.
				throw this.ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Deletes an attachment in the context of one artifact by passing project, attachment,
		/// artifact id and artifact type to AttachmentManager.Delete. The permission checked is
		/// Delete on the Document artifact type, whatever artifact type the caller names.
		/// </summary>
		public void Document_DeleteFromArtifact(int attachmentId, int artifactTypeId, int artifactId)
		{
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.LogTraceEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Function Parameters -> attachmentId : " + attachmentId + ", artifactTypeId : " + artifactTypeId + ", artifactId : " + artifactId);
			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			// Authentication is checked before the project connection, so an unauthenticated
			// session always gets SessionNotAuthenticated first.
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Next make sure that we have the necessary permission to delete a document
			if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Delete) == null)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				// Both document delete operations in this file use this same Delete-on-Document
				// check and message.
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteDocuments);
			}

			try
			{
				// The cast accepts any integer, because C# does not range-check enum conversions,
				// so an unknown artifactTypeId reaches Delete unchanged.
				Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;
				AttachmentManager attachmentManager = new AttachmentManager();
				attachmentManager.Delete(projectId, attachmentId, artifactId, artifactType);
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				// Here the exception is logged, the log flushed, and the original rethrown with
				// throw; which keeps its stack trace. ConvertExceptions is not applied on this
				// path.
				Logger.Flush();
				throw;
			}
			// Exit is logged after the try block, so it is skipped whenever the delete throws.
			Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.Flush();
		}

		/// <summary>
		/// Deletes an attachment by id alone through the two-argument AttachmentManager.Delete
		/// overload. It needs the same Document Delete permission as Document_DeleteFromArtifact.
		/// </summary>
		public void Document_Delete(int attachmentId)
		{
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.LogTraceEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Function Parameters -> attachmentId : " + attachmentId);
			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Next make sure that we have the necessary permission to delete a document
			if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Delete) == null)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteDocuments);
			}

			try
			{
				AttachmentManager attachmentManager = new AttachmentManager();
				// The session's project id travels with the attachment id, so limiting the delete
				// to this project is left to Delete.
				attachmentManager.Delete(projectId, attachmentId);
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				Logger.Flush();
				throw;
			}
			// Exit logging follows the try and runs only when Delete returned normally.
			Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.Flush();
		}

		/// <summary>
		/// Returns the stored file content of one document as a byte array after confirming that
		/// the document belongs to the session's project. When the document is not found, it
		/// returns null instead of a fault.
		/// </summary>
		public byte[] Document_OpenFile(int attachmentId)
		{
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.LogTraceEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Function Parameters -> attachmentId : " + attachmentId);
			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Next make sure that we have the necessary permission to view documents
			if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.View) == null)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			try
			{
				// A single manager instance serves both the ownership check and the file open.
				AttachmentManager attachmentManager = new AttachmentManager();
				//Make sure the document belongs to this project (throws ArtifactNotExistsException if not)
				attachmentManager.RetrieveForProjectById2(projectId, attachmentId);
				// The preceding RetrieveForProjectById2 result is discarded; it is called for its
				// exception when the attachment is not in this project. It must run before
				// OpenById, which takes no project id.
				using (System.IO.FileStream fs = attachmentManager.OpenById(attachmentId))
				{
					// The whole stream is read in one ReadBytes call sized by the stream's length,
					// so the entire file is held in memory before it is returned.
					byte[] bytes = new System.IO.BinaryReader(fs).ReadBytes((int)fs.Length);
					Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
					Logger.Flush();
					// Returning from inside the using block still disposes the FileStream once the
					// value leaves the block.
					return bytes;
				}
			}
			catch (ArtifactNotExistsException)
			{
				// Any ArtifactNotExistsException raised in the try, from the ownership check or
				// from OpenById, ends here. A warning is logged with the "Application" argument
				// and null is returned, with no exit event, so callers must read a null array as
				// not found.
				Logger.LogWarningEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, Messages.Services_DocumentNotFound, "Application");
				Logger.Flush();
				return null;
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				// Every other failure is logged as an error and the converted exception is thrown.
				throw this.ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Lists the document types defined on the session project's template, optionally only the
		/// active ones. It checks authentication and project connection but makes no role
		/// permission lookup, so any session connected to the project can call it.
		/// </summary>
		public List<RemoteDocumentType> Document_RetrieveTypes(bool activeOnly)
		{
			// No parameter trace is written here; activeOnly appears only in the business call.
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			try
			{
				//First we have to get the template id of the project
				TemplateManager templateManager = new TemplateManager();
				// Document types are retrieved by template, so the project's template id is
				// resolved first.
				int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Now actually retrieve the list of document types, use the template
				AttachmentManager attachmentManager = new AttachmentManager();
				// activeOnly is forwarded unchanged; the filtering itself happens in
				// RetrieveDocumentTypes.
				List<DocumentType> documentTypes = attachmentManager.RetrieveDocumentTypes(templateId, activeOnly);

				List<RemoteDocumentType> remoteDocumentTypes = new List<RemoteDocumentType>();
				foreach (DocumentType documentType in documentTypes)
				{
					RemoteDocumentType remoteDocumentType = new RemoteDocumentType();
					// Unlike the document mapping, PopulateDocumentType also receives the
					// session's project id along with the entity.
					PopulationFunctions.PopulateDocumentType(projectId, remoteDocumentType, documentType);
					remoteDocumentTypes.Add(remoteDocumentType);
				}

				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				// An empty list is returned when the template defines no matching types.
				return remoteDocumentTypes;
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				throw this.ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Creates a folder in the session's project and returns the same request object with
		/// ProjectId and the new ProjectAttachmentFolderId filled in. It requires the Create
		/// permission on the Document artifact type.
		/// </summary>
		public RemoteDocumentFolder Document_AddFolder(RemoteDocumentFolder remoteDocumentFolder)
		{
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			// Only this trace line tolerates a null folder. A null argument passes the guards and
			// fails inside the try, where it is logged and rethrown as a NullReferenceException.
			Logger.LogTraceEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Function Parameters -> remoteDocumentFolder.Name : " + (remoteDocumentFolder == null ? "NULL" : remoteDocumentFolder.Name));
			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Next make sure that we have the necessary permission to create documents
			if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Create) == null)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestFolders);
			}

			try
			{
				AttachmentManager attachmentManager = new AttachmentManager();

				//Check if we have a parent folder and if so that it exists in this project (if not use default)
				if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
				{
					try
					{
						// A parent id is kept only if it resolves to a folder of this project. For
						// example, with session project 3, a parent folder whose ProjectId is 7 is
						// swapped for project 3's default folder, with no fault raised.
						ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
						if (projectAttachmentFolder.ProjectId != projectId)
						{
							attachmentManager.GetDefaultProjectFolder(projectId);
							remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
						}
					}
					catch (ArtifactNotExistsException)
					{
						// A parent id that names no folder at all gets the same fallback to the
						// project's default folder.
						attachmentManager.GetDefaultProjectFolder(projectId);
						remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
					}
				}
				// ProjectId is overwritten from the session, so any project id sent by the client
				// is ignored and the folder is created in the connected project.
				remoteDocumentFolder.ProjectId = projectId;
				// If no parent id was sent, it stays null and is passed that way to
				// InsertProjectAttachmentFolder. The id returned by the insert is stored on the
				// request object, which becomes the result.
				remoteDocumentFolder.ProjectAttachmentFolderId = attachmentManager.InsertProjectAttachmentFolder(remoteDocumentFolder.ProjectId, remoteDocumentFolder.Name, remoteDocumentFolder.ParentProjectAttachmentFolderId);
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				Logger.Flush();
				// The original exception propagates unchanged after being logged and flushed.
				throw;
			}
			Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.Flush();
			// The caller receives its own object back, now carrying the project id, the possibly
			// replaced parent id and the new folder id.
			return remoteDocumentFolder;
		}

		/// <summary>
		/// Renames and moves an existing folder of the session's project, and requires the Modify
		/// permission on the Document artifact type.
		/// </summary>
		public void Document_UpdateFolder(RemoteDocumentFolder remoteDocumentFolder)
		{
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.LogTraceEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Function Parameters -> remoteDocumentFolder.ProjectAttachmentFolderId : " + (remoteDocumentFolder == null || !remoteDocumentFolder.ProjectAttachmentFolderId.HasValue ? "NULL" : remoteDocumentFolder.ProjectAttachmentFolderId.Value.ToString()) + ", remoteDocumentFolder.Name : " + (remoteDocumentFolder == null ? "NULL" : remoteDocumentFolder.Name));
			//Basic validation
			if (!remoteDocumentFolder.ProjectAttachmentFolderId.HasValue)
			{
				// The folder id check runs before authentication, so a request without
				// ProjectAttachmentFolderId gets ArgumentMissing whatever the session state.
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Messages.Services_ProjectAttachmentFolderIdMissing);
			}

			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Next make sure that we have the necessary permission to modify documents
			if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Modify) == null)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestFolders);
			}

			try
			{
				AttachmentManager attachmentManager = new AttachmentManager();

				//Check if we have a parent folder and if so that it exists in this project (if not use default)
				if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
				{
					try
					{
						// Parent validation works as in Document_AddFolder: a parent from another
						// project, or one that does not exist, is replaced by the default folder.
						ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
						if (projectAttachmentFolder.ProjectId != projectId)
						{
							attachmentManager.GetDefaultProjectFolder(projectId);
							remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
						}
					}
					catch (ArtifactNotExistsException)
					{
						attachmentManager.GetDefaultProjectFolder(projectId);
						remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
					}
				}

				// The folder being edited must itself belong to the session's project. This check
				// runs after parent resolution, so the parent fallback is computed even when this
				// check then fails.
				ProjectAttachmentFolder projectDocumentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ProjectAttachmentFolderId.Value);
				if (projectDocumentFolder.ProjectId != projectId)
				{
					// This fault is caught by the catch below like any other exception, so it is
					// logged as an error and rethrown unchanged.
					throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
				}
				// StartTracking is called before Name and the parent id are assigned, so the
				// entity is tracking when the changes are made and then handed to UpdateFolder.
				projectDocumentFolder.StartTracking();
				// Both values are copied as sent: a null Name or a null parent id in the request
				// is written onto the stored folder.
				projectDocumentFolder.Name = remoteDocumentFolder.Name;
				projectDocumentFolder.ParentProjectAttachmentFolderId = remoteDocumentFolder.ParentProjectAttachmentFolderId;
				attachmentManager.UpdateFolder(projectDocumentFolder);
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				Logger.Flush();
				throw;
			}
			Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.Flush();
		}

		/// <summary>
		/// Deletes a folder after checking that it belongs to the session's project. The permission
		/// required is Create, not Delete, on the Document artifact type.
		/// </summary>
		public void Document_DeleteFolder(int projectAttachmentFolderId)
		{
			Logger.LogEnteringEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.LogTraceEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, "Function Parameters -> projectAttachmentFolderId : " + projectAttachmentFolderId);
			//First make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int? userId = this.AuthenticatedUserId;

			//Next make sure that we're connected to a project
			if (!IsAuthorized)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

			//Next make sure that we have the necessary permission to create documents
			if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Create) == null)
			{
				Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestFolders);
			}

			try
			{
				AttachmentManager attachmentManager = new AttachmentManager();

				//Make sure this folder is from the current project
				ProjectAttachmentFolder projectDocumentFolder = attachmentManager.RetrieveFolderById(projectAttachmentFolderId);
				// Whatever RetrieveFolderById raises for an unknown id is not caught separately
				// here, unlike in the parent checks of the add and update methods, so it goes
				// through the generic catch and is rethrown.
				if (projectDocumentFolder.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
				}

				// The delete runs only after the ownership check has passed, and the project id is
				// passed along with the folder id.
				attachmentManager.DeleteFolder(projectId, projectAttachmentFolderId);
			}
			catch (Exception exception)
			{
				//Log and rethrow exceptions
				Logger.LogErrorEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
				Logger.Flush();
				throw;
			}
			// Exit is logged only when the delete completed without an exception.
			Logger.LogExitingEvent(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "::" + System.Reflection.MethodBase.GetCurrentMethod().Name);
			Logger.Flush();
		}
	}
}
