using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Web;
using System.Web.SessionState;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>Adds a new incident status in the system</summary>
        /// <returns>The incident status in its final form</returns>
        /// <exception cref="System.ServiceModel.FaultException{ExceptionDetail}">Summary of exception</exception>
        /// <exception cref="System.ServiceModel.FaultException{ValidationFaultMessage}">Some information was invalid</exception>
        public RemoteIncidentStatus Incident_AddStatus(string project_id, RemoteIncidentStatus remoteIncidentStatus)
        {
            const string FUNCTION_NAME = "Incident_AddStatus";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);

            // Two checks follow: the request must be authenticated, and it must also carry a user
            // id. A missing id is treated as -1 and rejected the same way, both as 401 without a
            // message.
            if (!IsAuthenticated)
            {
                //Log the error for debugging purposes
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
                // The log is flushed before each early throw, so the exit event is written even
                // though the method leaves by an exception.
                Logger.Flush();

                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                int authUserId = (AuthenticatedUserId.HasValue)
                    ? AuthenticatedUserId.Value
                    : -1;
                if (authUserId < 0)
                {
                    //Log the error for debugging purposes
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
                    Logger.Flush();

                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //Convert the parameters
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

				//Make sure we have access to this project
				ProjectManager projectManager = new ProjectManager();
				// Project membership is checked before role permission. A caller outside the
				// project therefore gets the project message, not the permission one.
				if (!projectManager.RetrieveForUser(authUserId).Any(p => p.ProjectId == projectId))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
				}

				//Make sure we have permissions for this product
				if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateIncidents, System.Net.HttpStatusCode.Unauthorized);
				}

                //Populate the actual artifact
                try
                {
                    //Get the project template id
                    TemplateManager templateManager = new TemplateManager();
                    int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //Insert the incident status
                    IncidentManager incidentManager = new IncidentManager();
                    // The new status is stored against the project's template, not the project
                    // itself. The id it gets back is written onto the caller's object, so the
                    // response is the same data the caller sent plus its new id.
                    remoteIncidentStatus.IncidentStatusId = incidentManager.IncidentStatus_Insert(projectTemplateId, remoteIncidentStatus.Name, remoteIncidentStatus.Open, false, remoteIncidentStatus.Active);
                    return remoteIncidentStatus;
                }
                catch (System.ServiceModel.Web.WebFaultException<ValidationFaultMessage> ex)
                {
                    //Log the exception
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME, ex.Detail.Summary, "Application");

                    //Then just re-throw
                    throw;
                }
                catch (System.ServiceModel.Web.WebFaultException ex)
                {
                    //Log the exception
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME, ex.Message);

                    //Then just re-throw
                    throw;
                }
                catch (Exception ex)
                {
                    //Log the exception
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME, ex);
                    //Return a formatted exception
                    throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.BadRequest);
                }                      
            }
        }

        /// <summary>Adds a new incident type in the system</summary>
        /// <returns>The incident type in its final form</returns>
        /// <exception cref="System.ServiceModel.FaultException{ExceptionDetail}">Summary of exception</exception>
        /// <exception cref="System.ServiceModel.FaultException{ValidationFaultMessage}">Some information was invalid</exception>
        public RemoteIncidentType Incident_AddType(string project_id, RemoteIncidentType remoteIncidentType)
        {
            const string FUNCTION_NAME = "Incident_AddType";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);

            if (!IsAuthenticated)
            {
                //Log the error for debugging purposes
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
                Logger.Flush();

                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                int authUserId = (AuthenticatedUserId.HasValue)
                    ? AuthenticatedUserId.Value
                    : -1;
                if (authUserId < 0)
                {
                    //Log the error for debugging purposes
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
                    Logger.Flush();

                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //Convert the parameters
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

				//Make sure we have access to this project
				ProjectManager projectManager = new ProjectManager();
				if (!projectManager.RetrieveForUser(authUserId).Any(p => p.ProjectId == projectId))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
				}

				//Make sure we have permissions for this product
				if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateIncidents, System.Net.HttpStatusCode.Unauthorized);
				}

                //Populate the actual artifact
                try
                {
                    //Get the project template id
                    TemplateManager templateManager = new TemplateManager();
                    int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //Insert the incident type
                    IncidentManager incidentManager = new IncidentManager();
                    // The new type is also stored against the project's template. The returned id
                    // is copied onto the caller's object, which is sent back as the result. The
                    // null and false here are fixed values that the caller cannot set.
                    remoteIncidentType.IncidentTypeId = incidentManager.InsertIncidentType(projectTemplateId, remoteIncidentType.Name, null, remoteIncidentType.Issue, remoteIncidentType.Risk, false, remoteIncidentType.Active);
                    return remoteIncidentType;
                }
                catch (System.ServiceModel.Web.WebFaultException<ValidationFaultMessage> ex)
                {
                    //Log the exception
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME, ex.Detail.Summary, "Application");

                    //Then just re-throw
                    throw;
                }
                catch (System.ServiceModel.Web.WebFaultException ex)
                {
                    //Log the exception
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME, ex.Message);

                    //Then just re-throw
                    throw;
                }
                catch (Exception ex)
                {
                    //Log the exception
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME, ex);
                    //Return a formatted exception
                    throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.BadRequest);
                }                      
            }
        }

        /// <summary>Lets you retrieve a filtered set of incidents using custom filters and sorting</summary>
        /// <returns>Array of incidents (a subset of the fields will be populated)</returns>
        /// <exception cref="System.ServiceModel.FaultException{ExceptionDetail}">Summary of exception</exception>
        /// <remarks>
        /// Use this method to retrieve incidents a subset at a time. This limits the load on the server
        /// by not transmitting and encrypting a large dataset. 
        /// 
        /// Filtering is done via the remoteFilters collection. This is an array of structures
        /// with a propertyName and one or more propertyValues. The property name corresponds to the
        /// attibutes listed when you describe the RemoteIncident data object, after removing the
        /// 'IncidentC_' at the front.
        /// 
        /// The values are the list of values that will be OR'd together. Note that for numeric fields,
        /// string values may be used to convert enumerated list property values to numerics using
        /// the 'click here to set values' setting at the project level. Alternatively for numeric
        /// fields the underlying seeded numeric values can be passed.
        /// 
        /// Summary of custom filters:
        /// 
        /// Text fields: Creator, Description, IncidentStatus, Name, OpenerName, OwnerName, Type
        /// 
        ///     Special characters:
        ///         ? - matches any single character 
        ///         * - matches a sequence of characters 
        ///         | - OR operator, for OR'ing 2 conditions together 
        ///         "" - for grouping conditions, and for searching special words 
        ///         ( ) - for grouping conditions 
        ///     Example ways of OR'ing two conditions. 
        ///         the first group must be contained within " " and separated by | 
        ///         the second group (optional) must be contained within ( ) separated by , 
        ///             "gold|salesman"(customer, account, vip) 
        ///             "gold|salesman"customer,"gold|salesman"account,"gold|salesman"vip 
        /// 
        /// Options: ALL, None, *, !*, "blue|red", !"blue|red"
        /// 
        ///     ALL - returns items where the field has a value
        ///     None - returns items where the field is empty
        /// 
        /// Date fields: ClosedDate, CreationDate, DetectedReleaseVersionNumber, LastUpdateDate, ResolvedReleaseVersionNumber, VerifiedReleaseVersionNumber
        /// 
        ///     Options: this week, last week, today or yesterday
        /// 
        /// Numeric fields: CompletionPercent, EstimatedEffort, IncidentId, IncidentStatusId, IncidentSeverityId, ActualEffort, Priority, IncidentTypeId, RemainingEffort, VerifiedReleaseId, ResolvedReleaseId, DetectedReleaseId, TestSetId, TestRunId, RequirementId
        /// 
        ///     Special characters:     
        ///         ? - matches any single character 
        ///         * - matches a sequence of characters 
        /// 
        /// Options: ALL, None, 0, !0, 5, > 5, >= 5, 6, < -5, <= 3, !< 3, 1-3, 5-6, !2
        /// 
        ///     ALL - returns items where the field has a value
        ///     None - returns items where the field is empty
        ///     Inequalities - can use <, >, <=, >=, ! to negate
        ///     Ranges - Use a dash to denote a range
        ///     Exclusion - Use ! to denote NOT individual numbers/range
        ///     Negation - ! can be used with all numeric options including None and ALL
        /// 
        /// Special fields: IncidentStatusName, IncidentTypeName, ResolvedReleaseName, VerifiedReleaseName, Category, DetectedReleaseName, IncidentSeverityName 
        /// 
        ///     Use the text field rules for values such as Category and Name
        ///     Use the Numeric Field rules for values such as IncidentStatusId or IncidentSeverityId
        ///     The include special filter allows you to see inactive Incident Types and Statuses:
        ///         When used by itself, you will see all active or inactive items
        ///         When combined with another filter, you will only see any inactive items that match the filter.
        ///         Example: "include",None
        /// 
        /// </remarks>
        public List<RemoteIncident> Incident_Retrieve3(
            string project_id,
            string start_row,
            string number_rows,
            string sort_by,
            List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "Incident_Retrieve3";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                //Log the error for debugging purposes
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve3");
                Logger.Flush();

                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                int authUserId = (AuthenticatedUserId.HasValue) ? AuthenticatedUserId.Value : -1;
                if (authUserId < 0)
                {
                    //Log the error for debugging purposes
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve3");
                    Logger.Flush();

                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //Convert the parameters
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                // Paging values come straight from the caller. For example, start_row 1 with
                // number_rows 15 asks the manager for the first fifteen matching incidents in the
                // chosen order.
                int iStartRow = RestUtils.ConvertToInt32(start_row, "start_row");
                int iNumberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
                // An empty or null sort_by falls back to CreationDate. Any other value is only
                // trimmed before it is passed on, so surrounding spaces in a column name are
                // tolerated.
                string sSortBy = (String.IsNullOrEmpty(sort_by)) ? "CreationDate" : sort_by.Trim();
                // The sort direction is fixed, so every sort column, including the CreationDate
                // default, comes back newest or highest first. Only the column can be chosen by
                // the caller.
                bool sortDescending = true;

				//Make sure we have access to this project
				ProjectManager projectManager = new ProjectManager();
				if (!projectManager.RetrieveForUser(authUserId).Any(p => p.ProjectId == projectId))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
					Logger.Flush();

					// The message includes the requested project id. A caller can see which id was
					// refused.
					throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
				}

				//Make sure we have permissions for this product and type
				if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, System.Net.HttpStatusCode.Unauthorized);
				}

                //Convert the parameters
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
                IncidentManager incidentManager = new IncidentManager();

                try
                {
                    //Also get the project template id
                    TemplateManager templateManager = new TemplateManager();
                    // Custom property definitions are defined per template, so the template id is
                    // resolved from the project first.
                    int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //Retrieve the actual artifacts
                    List<IncidentView> incidents = incidentManager.Retrieve(projectId, sSortBy, sortDescending,
                        iStartRow, iNumberRows, filters, 0, false);

                    //Get the count of custom properties for this artifacts
                    CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                    // The definitions are fetched once per call and reused for every row, rather
                    // than queried per incident.
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);

                    //Now populate and format the return collection
                    List<RemoteIncident> retVal = new List<RemoteIncident>();
                    foreach (IncidentView item in incidents)
                    {
                        RemoteIncident remoteIncident = new RemoteIncident();
                        // No test run step list is passed here, so incidents in a list result
                        // never carry their step links. Only Incident_RetrieveById fills them in.
                        PopulationFunctions.PopulateIncident(remoteIncident, item, null);
                        // Custom property values are read from the list row itself, using the
                        // definitions fetched once above. The single-incident call uses a separate
                        // per-artifact lookup instead.
                        PopulationFunctions.PopulateCustomProperties(remoteIncident, item, customProperties);
                        retVal.Add(remoteIncident);
                    }

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve3");
                    Logger.Flush();
                    
                    return retVal;
                }
                catch (Exception ex)
                {
                    //Log the exception
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve3", ex);

                    //Return a formatted exception
                    throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.BadRequest);
                }
            }
        }

        /// <summary>Retrieves all the comments for a particular incident</summary>
        /// <returns>Array of comments</returns>
        /// <exception cref="System.ServiceModel.FaultException{ExceptionDetail}">Summary of exception</exception>
        /// <exception cref="System.ServiceModel.FaultException{ValidationFaultMessage}">Some information was invalid</exception>
        public List<RemoteComment> Incident_RetrieveComments(
            string project_id,
            string incident_id)
        {
            const string METHOD_NAME = "Incident_RetrieveComments";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                //Log the error for debugging purposes
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();

                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                int authUserId = (AuthenticatedUserId.HasValue) ? AuthenticatedUserId.Value : -1;
                if (authUserId < 0)
                {
                    //Log the error for debugging purposes
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                    Logger.Flush();

                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //Convert the parameters
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

				//Make sure we have access to this project
				ProjectManager projectManager = new ProjectManager();
				if (!projectManager.RetrieveForUser(authUserId).Any(p => p.ProjectId == projectId))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
				}

				//Make sure we have permissions for this product and type
				if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, System.Net.HttpStatusCode.Unauthorized);
				}

				//Populate the actual artifact
                IncidentManager incidentManager = new IncidentManager();
				try
				{
                    // An incident id that does not exist raises ArtifactNotExistsException, which
                    // the handler below turns into a 404.
                    Incident artifact = incidentManager.RetrieveById(incidentId, true, false, false);

                    //Make sure the artifact belongs to the passed in project id
                    if (artifact.ProjectId != projectId)
                    {
                        // Incidents are looked up by id alone, so this check stops a caller from
                        // reading an incident in another project. That caller could otherwise pass
                        // a project they can access together with the other project's incident id.
                        throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.Unauthorized);
                    }

                    // Comments are returned oldest first, whatever order the incident's
                    // resolutions are held in.
                    List<IncidentResolution> comments = artifact.Resolutions.OrderBy(r => r.CreationDate).ToList();

                    //Now populate and format the return collection
                    List<RemoteComment> retVal = new List<RemoteComment>();
                    foreach (IncidentResolution item in comments)
				    {
					    RemoteComment remoteComment = new RemoteComment();
					    remoteComment.CommentId = item.IncidentResolutionId;
					    remoteComment.ArtifactId = item.IncidentId;
					    remoteComment.UserId = item.CreatorId;
					    remoteComment.Text = item.Resolution;
					    remoteComment.CreationDate = item.CreationDate;
					    // Every comment returned here is reported as not deleted.
					    remoteComment.IsDeleted = false;
					    // The creator's full name is read from the Creator of each resolution, so
					    // that user record must be loaded along with the incident.
					    remoteComment.UserName = item.Creator.FullName;
					    retVal.Add(remoteComment);
				    }

					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
					Logger.Flush();

					return retVal;
				}
                catch (ArtifactNotExistsException)
			    {
				    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, Resources.Messages.Services_IncidentNotFound, "Application");
					Logger.Flush();

					// A missing incident is reported as 404 with a fixed message rather than the
					// exception text.
					throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_IncidentNotFound, System.Net.HttpStatusCode.NotFound);
			    }
			    catch (Exception ex)
			    {
				    //Log the exception
				    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, ex);

				    //Return a formatted exception
				    throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.BadRequest);
			    }
            }
        }

        /// <summary>
        /// Retrieves a single incident using its ID (includes custom properties)
        /// </summary>
        /// <returns>The incident object</returns>
        /// <exception cref="System.ServiceModel.FaultException{ExceptionDetail}">Summary of exception</exception>
        /// <exception cref="System.ServiceModel.FaultException{ValidationFaultMessage}">Some information was invalid</exception>
        public RemoteIncident Incident_RetrieveById(
            string project_id,
            string incident_id)
        {
            const string FUNCTION_NAME = "Incident_RetrieveById";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);

            if (!IsAuthenticated)
            {
                //Log the error for debugging purposes
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
                Logger.Flush();

                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                //Make sure we have authenticated
                int authUserId = (AuthenticatedUserId.HasValue) ? AuthenticatedUserId.Value : -1;
                if (authUserId < 0)
                {
	                //Log the error for debugging purposes
	                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
	                Logger.Flush();

                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

				//Convert the parameters
				int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

				//Make sure we have access to this project
				ProjectManager projectManager = new ProjectManager();
				if (!projectManager.RetrieveForUser(authUserId).Any(p => p.ProjectId == projectId))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
				}

				//Make sure we have permissions for this product and type
				if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
				{
					//Log the error for debugging purposes
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
					Logger.Flush();

					throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, System.Net.HttpStatusCode.Unauthorized);
				}

				//Populate the actual artifact
				IncidentManager incidentManager = new IncidentManager();
				try
				{
					//We need to do a full retrieval to also get the custom properties
                    IncidentView artifactView = incidentManager.RetrieveById2(incidentId, false);

                    //Make sure the artifact belongs to the passed in project id
                    if (artifactView.ProjectId != projectId)
                    {
                        throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.Unauthorized);
                    }

					//Also get the project template id
					TemplateManager templateManager = new TemplateManager();
					int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

					//Populate the custom properties
					CustomPropertyManager customPropertyManager = new CustomPropertyManager();
					// This per-artifact custom property record is the source for the custom fields
					// on a single incident.
					ArtifactCustomProperty acp = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, incidentId, Artifact.ArtifactTypeEnum.Incident, true, null);

                    //Retrieve the test run step mappings
                    List<int> testRunStepsMap = null;
                    List<TestRunStepIncidentView> testRunStepsMapList = incidentManager.Incident_RetrieveTestRunSteps(incidentId);
                    // When the incident has no linked test run steps, testRunStepsMap stays null
                    // rather than becoming an empty list. PopulateIncident then receives the same
                    // null as in the list call.
                    if (testRunStepsMapList != null && testRunStepsMapList.Count > 0)
                    {
                        // Only the step ids are kept from the mapping rows.
                        testRunStepsMap = testRunStepsMapList.Select(t => t.TestRunStepId).ToList();
                    }

					//Now populate the remote artifact
					RemoteIncident remoteIncident = new RemoteIncident();
					PopulationFunctions.PopulateIncident(remoteIncident, artifactView, testRunStepsMap);
                    // This overload takes the per-artifact record, unlike the list call, which
                    // reads values from the view row.
                    PopulationFunctions.PopulateCustomProperties(remoteIncident, acp);

					//Log successful function exit
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME);
					Logger.Flush();

					//Return populated object
					return remoteIncident;
				}
                catch (ArtifactNotExistsException)
                {
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME, Resources.Messages.Services_IncidentNotFound, "Application");
                    Logger.Flush();

                    // A missing incident is reported as 404 here too, the same as in the comments
                    // call.
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_IncidentNotFound, System.Net.HttpStatusCode.NotFound);
                }
                catch (Exception ex)
                {
                    //Log the exception
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + FUNCTION_NAME, ex);
                    //Return a formatted exception
                    throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.BadRequest);
                }
            }
        }
    }
}
