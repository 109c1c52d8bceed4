using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	public partial class RestService : RestServiceBase, IRestService
	{
		/// <summary>
		/// Adds a new requirement
		/// </summary>
		/// <param name="remoteRequirement">The requirement to create</param>
		/// <param name="project_id">The id of the project the requirement will be added to</param>
		/// <param name="indent_position">Indent the new requirement the specified amount.  Use negatives to promote a requirement to a higher indent level, leave zero or missing for default</param>
		/// <returns>the newly created requirement with the ID populated</returns>
		public RemoteRequirement Requirement_Create2(string project_id, string indent_position, RemoteRequirement remoteRequirement)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create1");

			// Callers may not choose the id. A body that already carries RequirementId is rejected
			// before any authentication or database work.
			if (remoteRequirement.RequirementId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create1");
				Logger.Flush();
				throw CreateFault("DataObjectPrimaryKeyNotNull", Web.Resources.Messages.Services_RequirementIdNotNull);
			}
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create1");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create1");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Convert the input values to int32s
			int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
			int indentPosition = Rest.RestUtils.ConvertToInt32(indent_position, "indent_position");

			//Need to verify that they have permission to have access to the project
			Business.ProjectManager projectManager = new Business.ProjectManager();
			// Project membership is checked before the artifact permission. A user outside the
			// project gets the project message, not the requirement message.
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create1");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}

			//Check that the user is authorized to view this item in this project
			//Check that the user has permissions to create new requirements
			const DataModel.Project.PermissionEnum permission = DataModel.Project.PermissionEnum.Create;
			// Creating a requirement needs the Create permission on requirements. View permission
			// alone is not enough.
			if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, permission))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create1");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, System.Net.HttpStatusCode.Unauthorized);
			}

			//Get the project's template id
			var templateManager = new Business.TemplateManager();
			// The template id is needed both for the legacy id conversion and for the custom
			// property definitions.
			int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

			//Get the author id param. for the requirement, or use the current user
			int authorId = userId;
			// If no AuthorId is supplied, the calling user is recorded as the author.
			if (remoteRequirement.AuthorId.HasValue)
			{
				authorId = remoteRequirement.AuthorId.Value;
			}

			//Convert the requirement status object to an enum
			DataModel.Requirement.RequirementStatusEnum requirementStatus = DataModel.Requirement.RequirementStatusEnum.Requested;
			//Legacy support only
			if (remoteRequirement.StatusId.HasValue)
			{
				// The cast does not check that the number is a defined member of the enum.
				// Whatever integer is supplied is passed on to the insert as is.
				requirementStatus = (DataModel.Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
			}

			// The project id from the URL replaces any value in the body. The custom property step
			// below reads ProjectId.Value and relies on it being set here.
			remoteRequirement.ProjectId = projectId;

			//Now instantiate a requirement object and get it to add the requirement in the data layer
			var requirementManager = new Business.RequirementManager();

			//Check for any legacy static ids and convert to their IDs in this template
			//Requirement Type
			if (remoteRequirement.ImportanceId >= 1 && remoteRequirement.ImportanceId <= 4 || (remoteRequirement.RequirementTypeId >= 1 && remoteRequirement.RequirementTypeId <= 6))
			{
				// This must run before the insert so that the stored importance and type ids
				// belong to this project's template.
				DataObjects.UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteRequirement);
			}

			//Check the custom property values before the requirement is inserted
			DataModel.ArtifactCustomProperty checkedCustomProperties = null;
			var preInsertErrors = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperties, remoteRequirement, projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, 0, projectTemplateId);
			if (preInsertErrors != null && preInsertErrors.Count > 0)
			{
				throw CreateValidationException(preInsertErrors);
			}

			//Call the business object to add the new requirement
			remoteRequirement.RequirementId = requirementManager.Insert(
					userId,
					projectId,
					remoteRequirement.ReleaseId,
					remoteRequirement.ComponentId,
					null, //We don't allow mapping of requirements parent_requirement_id when editing via services
					requirementStatus,
					remoteRequirement.RequirementTypeId,
					authorId,
					remoteRequirement.OwnerId,
					remoteRequirement.ImportanceId,
					remoteRequirement.Name,
					remoteRequirement.Description,
					remoteRequirement.EstimatePoints,
					userId,
					false,
					true
				);

			//We need to indent/or promote the requirement, if the indent position is set
			if (indentPosition > 0)
			{
				// Each Indent call moves the requirement one level. An indent_position of 2 makes
				// two calls, and 0 makes none.
				for (int i = 0; i < indentPosition; i++)
				{
					requirementManager.Indent(userId, projectId, remoteRequirement.RequirementId.Value);
				}
			}
			if (indentPosition < 0)
			{
				// This counts down to the negative value. For example, -2 runs with i = 0 and i =
				// -1, so it makes two Outdent calls.
				for (int i = 0; i > indentPosition; i--)
				{
					requirementManager.Outdent(userId, projectId, remoteRequirement.RequirementId.Value);
				}
			}

			//We also need to populate any custom properties
			var customPropertyManager = new Business.CustomPropertyManager();
			DataModel.ArtifactCustomProperty artifactCustomProperties = null;

			// Custom properties are saved after the insert because they need the new
			// RequirementId. The values were already checked before the insert.
			var validationErrors = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteRequirement, remoteRequirement.ProjectId.Value, DataModel.Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);
			if (validationErrors != null && validationErrors.Count > 0)
			{
				throw CreateValidationException(validationErrors);
			}

			//Now save using the API method so that the array indexes are updated appropriately
			customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId);

			//Force the creation notification, even though the edit wasn't done in the UI
			requirementManager.SendCreationNotification(remoteRequirement.RequirementId.Value, artifactCustomProperties);

			// The same object that was passed in is returned, now with RequirementId and ProjectId
			// filled in.
			return remoteRequirement;
		}

		/// <summary>
		/// Adds a new requirement
		/// </summary>
		/// <param name="remoteRequirement">The new requirement to create</param>
		/// <param name="project_id">The id of the project the requirement will be added to</param>
		/// <param name="parent_requirement_id">Optionally, add a new item as a child of an existing requirement.  Pass in null, if not applicable</param>
		/// <returns>the newly created requirement with the ID populated</returns>
		public RemoteRequirement Requirement_Create3(string project_id, string parent_requirement_id, RemoteRequirement remoteRequirement)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create2");

			if (remoteRequirement.RequirementId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create2");
				Logger.Flush();
				throw CreateFault("DataObjectPrimaryKeyNotNull", Web.Resources.Messages.Services_RequirementIdNotNull);
			}
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create2");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create2");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Convert the input values to int32s
			int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
			// This is null when no parent is given, and that null decides between InsertChild and
			// a top level Insert below.
			int? parentRequirementId = Rest.RestUtils.ConvertToInt32Nullable(parent_requirement_id, "parent_requirement_id");

			//Need to verify that they have permission to have access to the project
			Business.ProjectManager projectManager = new Business.ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create2");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}

			//Check that the user is authorized to view this item in this project
			//Check that the user has permissions to create new requirements
			const DataModel.Project.PermissionEnum permission = DataModel.Project.PermissionEnum.Create;
			if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, permission))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Create2");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, System.Net.HttpStatusCode.Unauthorized);
			}

			//Get the project's template id
			var templateManager = new Business.TemplateManager();
			int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

			//Get the author id param. for the requirement, or use the current user
			int authorId = userId;
			if (remoteRequirement.AuthorId.HasValue)
			{
				authorId = remoteRequirement.AuthorId.Value;
			}

			//Convert the requirement status object to an enum
			DataModel.Requirement.RequirementStatusEnum requirementStatus = DataModel.Requirement.RequirementStatusEnum.Requested;
			//Legacy support only
			if (remoteRequirement.StatusId.HasValue)
			{
				requirementStatus = (DataModel.Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
			}

			remoteRequirement.ProjectId = projectId;

			//Now instantiate a requirement object and get it to add the requirement in the data layer
			var requirementManager = new Business.RequirementManager();

			//Check for any legacy static ids and convert to their IDs in this template
			//Requirement Type
			if (remoteRequirement.ImportanceId >= 1 && remoteRequirement.ImportanceId <= 4 || (remoteRequirement.RequirementTypeId >= 1 && remoteRequirement.RequirementTypeId <= 6))
			{
				DataObjects.UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteRequirement);
			}

			//Check the custom property values before the requirement is inserted
			DataModel.ArtifactCustomProperty checkedCustomProperties = null;
			var preInsertErrors = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperties, remoteRequirement, projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, 0, projectTemplateId);
			if (preInsertErrors != null && preInsertErrors.Count > 0)
			{
				throw CreateValidationException(preInsertErrors);
			}

			//Call the business object to add the new requirement
			if (parentRequirementId.HasValue)
			{
				// With a parent id, the business layer places the requirement under that parent.
				// No indent or outdent step is used in this method.
				remoteRequirement.RequirementId = requirementManager.InsertChild(
						userId,
						projectId,
						remoteRequirement.ReleaseId,
						remoteRequirement.ComponentId,
						parentRequirementId.Value,
						requirementStatus,
						remoteRequirement.RequirementTypeId,
						authorId,
						remoteRequirement.OwnerId,
						remoteRequirement.ImportanceId,
						remoteRequirement.Name,
						remoteRequirement.Description,
						remoteRequirement.EstimatePoints,
						userId);
			}
			else
			{
				// The null parent here matches the top level insert in Requirement_Create2.
				remoteRequirement.RequirementId = requirementManager.Insert(
						userId,
						projectId,
						remoteRequirement.ReleaseId,
						remoteRequirement.ComponentId,
						null,
						requirementStatus,
						remoteRequirement.RequirementTypeId,
						authorId,
						remoteRequirement.OwnerId,
						remoteRequirement.ImportanceId,
						remoteRequirement.Name,
						remoteRequirement.Description,
						remoteRequirement.EstimatePoints,
						userId,
						false,
						true
					);
			}

			//We also need to populate any custom properties
			var customPropertyManager = new Business.CustomPropertyManager();
			DataModel.ArtifactCustomProperty artifactCustomProperties = null;

			// This needs RequirementId, which only exists after one of the inserts above.
			var validationErrors = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteRequirement, remoteRequirement.ProjectId.Value, DataModel.Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);
			if (validationErrors != null && validationErrors.Count > 0)
			{
				throw CreateValidationException(validationErrors);
			}

			//Now save using the API method so that the array indexes are updated appropriately
			customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId);

			//Force the creation notification, even though the edit wasn't done in the UI
			requirementManager.SendCreationNotification(remoteRequirement.RequirementId.Value, artifactCustomProperties);

			return remoteRequirement;
		}

		/// <summary>
		/// Removes the coverage (association) between a requirement and a test case in a project
		/// </summary>
		/// <param name="remoteReqTestCaseMapping">The requirement-test case association that should be removed</param>
		/// <param name="project_id">The id of the project</param>
		public void Requirement_RemoveTestCoverage(string project_id, RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RemoveTestCoverage");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RemoveTestCoverage");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RemoveTestCoverage");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Convert the input values to int32s
			int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

			//Need to verify that they have permission to have access to the project
			Business.ProjectManager projectManager = new Business.ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RemoveTestCoverage");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}

			//Check that the user has permissions to edit test cases
			const DataModel.Project.PermissionEnum permission = DataModel.Project.PermissionEnum.Modify;
			// Removing coverage is checked against Modify on test cases, not against a requirement
			// permission.
			if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, permission))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RemoveTestCoverage");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, System.Net.HttpStatusCode.Unauthorized);
			}

			try
			{
				//Instantiate a testcase manager
				var testCaseManager = new Business.TestCaseManager();

				//Since the test coverage methods work with multiple test cases (in the case of multiple selection) convert the single test case product id into a list
				List<int> testCaseIds = new List<int>();
				// The business method takes a list of test case ids, so this single id is wrapped
				// in a one item list.
				testCaseIds.Add(remoteReqTestCaseMapping.TestCaseId);

				//Call the method to remove the test case from the requirement
				testCaseManager.RemoveFromRequirement(projectId, remoteReqTestCaseMapping.RequirementId, testCaseIds);
			}
			//Log and rethrow any exceptions
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RemoveTestCoverage", exception);
				Logger.Flush();
				// A bare throw rethrows the original exception with its stack trace intact, after
				// it has been logged.
				throw;
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RemoveTestCoverage");
			Logger.Flush();
		}

		/// <summary>
		/// Retrieves the details of all of the user's requirements in the specified project in a list
		/// </summary>
		/// <param name="remoteFilters">The list of filters to appy to the retrieval</param>
		/// <param name="project_id">The id of the project</param>
		/// <param name="starting_row">The starting row to return (for paging)</param>
		/// <param name="number_of_rows">The number of rows to return (for paging)</param>
		/// <returns>List of requirements</returns>
		public List<RemoteRequirement> Requirement_Retrieve1(string project_id, string starting_row, string number_of_rows, List<RemoteFilter> remoteFilters)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Retrieve");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Retrieve");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Retrieve");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Convert the input values to int32s
			int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
			// The startingRow and numberOfRows values are passed straight to the business layer
			// without local range checks.
			int startingRow = Rest.RestUtils.ConvertToInt32(starting_row, "starting_row");
			int numberOfRows = Rest.RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");

			//Need to verify that they have permission to have access to the project
			Business.ProjectManager projectManager = new Business.ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Retrieve");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}

			//Check that the user is authorized to view this item in this project
			//Check that the user has permissions to view the list of requirements
			const DataModel.Project.PermissionEnum permission = DataModel.Project.PermissionEnum.View;
			if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, permission))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Retrieve");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, System.Net.HttpStatusCode.Unauthorized);
			}

			try
			{
				//Get the project's template id
				var templateManager = new Business.TemplateManager();
				int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Populate the filters collection
				var filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

				//Instantiate a business object and get the list of requirements
				var requirementManager = new Business.RequirementManager();
				// Paging and filtering happen in this one call, so only the requested page is
				// turned into remote objects.
				List<DataModel.RequirementView> requirements = requirementManager.Retrieve(0, projectId, startingRow, numberOfRows, filters, 0);

				//Also grab the custom properties for the artifact type and make sure they are in synch
				var customPropertyManager = new Business.CustomPropertyManager();
				// The definitions are fetched once for the template and reused for every row in
				// the loop.
				List<DataModel.CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.Requirement);

				//Populate the return list
				List<RemoteRequirement> returnRequirements = new List<RemoteRequirement>();
				foreach (DataModel.RequirementView requirement in requirements)
				{
					var dataObject = new RemoteRequirement();
					DataObjects.PopulationFunctions.PopulateRequirement(dataObject, requirement);
					// Custom property values are read from the row itself, using the definitions
					// fetched above.
					DataObjects.PopulationFunctions.PopulateCustomProperties(dataObject, requirement, customProperties);
					returnRequirements.Add(dataObject);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Retrieve");
				Logger.Flush();

				return returnRequirements;
			}
			//Log and rethrow any exceptions
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Retrieve", exception);
				// Unlike the coverage method, exceptions here are logged and then converted before
				// being rethrown.
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves the details of all of the user's requirements in the specified project in a list
		/// </summary>
		/// <param name="project_id">The id of the project</param>
		/// <param name="starting_row">The starting row to return (for paging)</param>
		/// <param name="number_of_rows">The number of rows to return (for paging)</param>
		/// <returns>List of requirements</returns>
		public List<RemoteRequirement> Requirement_Retrieve2(string project_id, string starting_row, string number_of_rows)
		{
			//Just call the other method without any filters
			return Requirement_Retrieve1(project_id, starting_row, number_of_rows, null);
		}

		/// <summary>
		/// Retrieves the details a specific requirement given its id
		/// </summary>
		/// <param name="project_id">The id of the project</param>
		/// <param name="requirement_id">The id of the requirement we want to retrieve</param>
		/// <returns>The requested requirement</returns>
		public RemoteRequirement Requirement_RetrieveById(string project_id, string requirement_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveById");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveById");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveById");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Convert the input values to int32s
			int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = Rest.RestUtils.ConvertToInt32(requirement_id, "requirement_id");

			//Need to verify that they have permission to have access to the project
			Business.ProjectManager projectManager = new Business.ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveById");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}

			//Check that the user is authorized to view this item in this project
			//Check that the user has permissions to view requirements
			const DataModel.Project.PermissionEnum permission = DataModel.Project.PermissionEnum.View;
			if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, permission))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveById");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, System.Net.HttpStatusCode.Unauthorized);
			}

			//Instantiate the requirements and custom property managers
			var requirementManager = new Business.RequirementManager();
			var customPropertyManager = new Business.CustomPropertyManager();

			try
			{
				//Get the project's template id
				var templateManager = new Business.TemplateManager();
				int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Call the business object to get the requirement
				DataModel.RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);

				//Get the requirement's custom property values
				DataModel.ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, requirementId, DataModel.Artifact.ArtifactTypeEnum.Requirement);

				//Check that the requirement belongs to the project
				if (requirement.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Populate the data object and return
				RemoteRequirement dataObject = new RemoteRequirement();
				DataObjects.PopulationFunctions.PopulateRequirement(dataObject, requirement);

				//Convert the custom properties into their remote counter-parts
				if (artifactCustomProperty != null)
				{
					DataObjects.PopulationFunctions.PopulateCustomProperties(dataObject, artifactCustomProperty);
				}

				//Get the requirement's steps
				var requirementSteps = requirementManager.RetrieveSteps(requirementId);
				// Steps is only created when steps exist, so a requirement without steps is
				// returned with Steps left unassigned rather than as an empty list.
				if (requirementSteps.Count > 0)
				{
					dataObject.Steps = new List<RemoteRequirementStep>();
					foreach (DataModel.RequirementStep requirementStepDataItem in requirementSteps)
					{
						RemoteRequirementStep requirementStepData = new RemoteRequirementStep();
						DataObjects.PopulationFunctions.PopulateRequirementStep(requirementStepData, requirementStepDataItem);
						dataObject.Steps.Add(requirementStepData);
					}
				}
				
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveById");
				Logger.Flush();
				return dataObject;
			}
			//We need to handle Artifact Does Not Exist Exceptions in a particular way
			//and NOT log them as errors as they are a common occurence when deep-linking
			//to an artifact that has been deleted.
			catch (Business.ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveById", Resources.Messages.Services_RequirementNotFound, "Application");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, System.Net.HttpStatusCode.NotFound);
			}
		}

	}
}
