using System;
using System.Linq;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using static Branonor.ElsaLix.DataModel.Artifact;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The REST API for Release/Iteration/Task management
    /// </summary>
    public partial class RestService : IRestService
    {
        /// <summary>
        /// Retrieves the custom properties that exist for a particular project and artifact type
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="artifact_type_name">The name of the artifact type (e.g. Requirement)</param>
        public List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(string project_id, string artifact_type_name)
        {
            // Fully qualified name used as the key for every log event in this call, so entry,
            // exit and error lines from one request can be matched up.
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_RetrieveForArtifactType";
            Logger.LogEnteringEvent(METHOD);

            //Make sure we authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                // Being authenticated is not enough on its own: a session without a user id is
                // also refused, because the membership lookup below reads
                // AuthenticatedUserId.Value and would throw otherwise.
                if (!this.AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
            }

            //Convert the incoming parameters to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the list of projects for the current user, so a
            // non-member gets the same 401 whether or not the project exists.
            List<ProjectForUserView> projectsMembershipsList = projectManager.RetrieveForUser(this.AuthenticatedUserId.Value);
            if (projectsMembershipsList.Any(p => p.ProjectId == projectId))
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                // Custom property definitions hang off the project template, not the project, so
                // the template id is looked up first and used as the key below.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Get the artifact type from the name
                ArtifactTypeEnum artifactType;
                // The match ignores case, so "requirement" and "Requirement" both resolve.
                // Anything unmatched is rejected with 406 before any definitions are read.
                if (!Enum.TryParse<ArtifactTypeEnum>(artifact_type_name, true, out artifactType))
                {
                    Logger.LogWarningEvent(METHOD, "The passed in 'artifact_type_name' doesn't match a valid artifact type");
                    Logger.Flush();
                    throw new WebFaultException<string>("The passed in 'artifact_type_name' doesn't match a valid artifact type", HttpStatusCode.NotAcceptable);
                }

                //Get the custom properties for this project and type
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Definitions are fetched once for the whole artifact type, and each one becomes
                // one entry in the result, in the order returned.
                List<CustomProperty> customPropertySchemaList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, artifactType, false, false, false);

                List<RemoteCustomProperty> remoteProperties = new List<RemoteCustomProperty>();
                foreach (CustomProperty customPropertyDefinition in customPropertySchemaList)
                {
                    RemoteCustomProperty remoteProperty = new RemoteCustomProperty(projectId, customPropertyDefinition);
                    if (customPropertyDefinition.CustomPropertyListId.HasValue)
                    {
                        // Goes back through the public endpoint with the caller's original
                        // project_id string, so the authentication, membership and
                        // template-ownership checks run again for each list. A failure there
                        // surfaces as that method's 400 fault and aborts the whole call.
                        remoteProperty.CustomList = this.CustomProperty_RetrieveCustomListById(project_id, customPropertyDefinition.CustomPropertyListId.Value.ToString());
                    }
                    else
                    {
                        // Properties with no list are returned with an explicit null so clients
                        // can tell plain properties from list-based ones.
                        remoteProperty.CustomList = null;
                    }
                    remoteProperties.Add(remoteProperty);
                }

                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return remoteProperties;
            }
            else
            {
                //Nope, not in the project
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                // The message includes the parsed project id, and the status is 401 rather than
                // 404.
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Retrieves the details for a custom list
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="custom_list_id">The custom list id</param>
        public RemoteCustomList CustomProperty_RetrieveCustomListById(string project_id, string custom_list_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_RetrieveCustomListById";
            Logger.LogEnteringEvent(METHOD);

            //Make sure we authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!this.AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
            }

            //Convert the incoming parameters to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both ids are parsed before the membership check, so a malformed id is reported even
            // for a project the caller does not belong to.
            int customListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsMembershipsList = projectManager.RetrieveForUser(this.AuthenticatedUserId.Value);
            if (projectsMembershipsList.Any(p => p.ProjectId == projectId))
            {
                // Every failure inside this block, including the two checks below, is logged and
                // returned as 400 with the exception's message text as the body.
                try
                {
                    //Get the project template
                    TemplateManager templateManager = new TemplateManager();
                    int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //Get the custom list
                    CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                    CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, true, false, false);
                    // A missing list is reported as a 400 with a message, not as a 404.
                    if (customPropertyList == null)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                    }

                    //Make sure the list belongs to the template
                    if (customPropertyList.ProjectTemplateId != projectTemplateId)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                    }

                    RemoteCustomList remoteCustomList = new RemoteCustomList(projectId, customPropertyList);
                    // Starts from an empty list, so a custom list with no values is returned with
                    // an empty Values collection rather than null.
                    remoteCustomList.Values = new List<RemoteCustomListValue>();
                    foreach (CustomPropertyValue customPropertyValue in customPropertyList.Values)
                    {
                        RemoteCustomListValue remoteValue = new RemoteCustomListValue(customPropertyValue);
                        remoteCustomList.Values.Add(remoteValue);
                    }

                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    return remoteCustomList;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent(METHOD, exception);
                    throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
                }
            }
            else
            {
                //Nope, not in the project
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Retrieves a list of all the releases in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <remarks>
        /// This method is not paginated
        /// </remarks>
        public List<RemoteRelease> Release_Retrieve1(string project_id)
        {
            // This method logs the exit events below under the same name as the other methods.
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_Retrieve1";

            //Make sure we authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!this.AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
            }
            //Convert the incoming parameters to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsMembershipsList = projectManager.RetrieveForUser(this.AuthenticatedUserId.Value);
            if (projectsMembershipsList.Any(p => p.ProjectId == projectId))
            {
                // Membership alone does not grant access; the user's role must also have View
                // permission on releases. Failure returns 401 with a release-specific message.
                if (!IsAuthorized(projectId, ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
                }
                else
                {
                    // Any exception while loading or converting releases is logged and returned as
                    // 400 with its message.
                    try
                    {
                        //Get the project template
                        TemplateManager templateManager = new TemplateManager();
                        int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                        //Get the elements - note that all arguments are correctly supplied here so exceptions are not expected from the below lines
                        ReleaseManager releaseManager = new ReleaseManager();
                        List<ReleaseView> releases = releaseManager.RetrieveByProjectId(projectId, false, true, false);

                        //Next we need to populate the custom property data
                        CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                        // Release custom property definitions are loaded once and shared by every
                        // release in the loop instead of being looked up per release.
                        List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, ArtifactTypeEnum.Release, false, false, false);
                        List<RemoteRelease> releasesArray = new List<RemoteRelease>();
                        foreach (ReleaseView release in releases)
                        {
                            //Create the new release object
                            RemoteRelease releaseArt = new RemoteRelease();
                            // Standard fields are filled first, then the custom property values
                            // are mapped onto the same object using the shared definitions.
                            PopulationFunctions.PopulateRelease(releaseArt, release);

                            //Populate the custom property data
                            PopulationFunctions.PopulateCustomProperties(releaseArt, release, customPropertyDefinitions);

                            //Add to the collection
                            releasesArray.Add(releaseArt);
                        }

                        Logger.LogExitingEvent(METHOD);
                        Logger.Flush();
                        return releasesArray;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent(METHOD, exception);
                        throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
                    }
                }
            }
            else
            {
                //Nope, not in the project
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Retrieves a list of releases in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The index of the first row to retrieve</param>
        /// <param name="number_rows">The number of rows to retrieve</param>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <remarks>
        /// This method is paginated
        /// </remarks>
        public List<RemoteRelease> Release_Retrieve2(string project_id, string start_row, string number_rows, List<RemoteFilter> remoteFilters)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_Retrieve2";
            Logger.LogEnteringEvent(METHOD);

            //Make sure we authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!this.AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
            }

            //Convert the incoming parameters to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Paging values are parsed here and passed as given to the release manager; a
            // non-numeric value is rejected by the conversion before any data is read.
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsMembershipsList = projectManager.RetrieveForUser(this.AuthenticatedUserId.Value);
            if (projectsMembershipsList.Any(p => p.ProjectId == projectId))
            {
                // Same rule as the unpaged listing: View permission on releases is required on top
                // of membership.
                if (!this.IsAuthorized(projectId, ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
                }
                else
                {
                    //Get the project template
                    TemplateManager templateManager = new TemplateManager();
                    int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //Populate the filters hashtable object (the RemoteSort object is not used for this artifact, we use the ProjectSorting entries instead)
                    Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                    //Get the elements - note that all arguments are correctly supplied here so exceptions are not expected from the below lines
                    ReleaseManager releaseManager = new ReleaseManager();
                    // Only the rows in the requested page that pass the filters are converted
                    // below, so the custom property work scales with the page size, not with the
                    // project.
                    List<ReleaseView> releases = releaseManager.RetrieveByProjectId(0, projectId, startRow, numberRows, filters, 0, false);

                    //Next we need to populate the custom property data
                    CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                    List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, ArtifactTypeEnum.Release, false, false, false);
                    List<RemoteRelease> releasesArray = new List<RemoteRelease>();
                    foreach (ReleaseView release in releases)
                    {
                        //Create the new release object
                        RemoteRelease releaseArt = new RemoteRelease();
                        PopulationFunctions.PopulateRelease(releaseArt, release);

                        //Populate the custom property data
                        PopulationFunctions.PopulateCustomProperties(releaseArt, release, customPropertyDefinitions);

                        //Add to the collection
                        releasesArray.Add(releaseArt);
                    }

                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    return releasesArray;
                }
            }
            else
            {
                //Nope, not in the project
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Retrieves details on a single release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        public RemoteRelease Release_RetrieveById(string project_id, string release_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_RetrieveById";
            Logger.LogEnteringEvent(METHOD);

            //Make sure we authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!this.AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
            }
            //Convert the incoming parameters to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The release id is parsed up front so a bad value fails before any database access.
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsMembershipsList = projectManager.RetrieveForUser(this.AuthenticatedUserId.Value);
            if (projectsMembershipsList.Any(p => p.ProjectId == projectId))
            {
                if (!IsAuthorized(projectId, ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
                }
                else
                {
                    //Create the needed business objects
                    ReleaseManager releaseManager = new ReleaseManager();
                    CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                    // Only ArtifactNotExistsException is turned into 404 here. Other exceptions,
                    // including the project mismatch fault below, leave this block unchanged.
                    try
                    {
                        //Get the project template
                        TemplateManager templateManager = new TemplateManager();
                        int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                        //Get the element
                        ReleaseView release = releaseManager.RetrieveById2(projectId, releaseId, false);

                        //Get the custom properties - note that all arguments are correctly supplied here so exceptions are not expected from the below lines
                        ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, releaseId, ArtifactTypeEnum.Release, true, null);

                        //Make sure the project id matches - so the user cannot edit artifacts not in the right project
                        if (release.ProjectId != projectId)
                        {
                            throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                        }

                        //Create the new data object for the web service
                        RemoteRelease releaseArt = new RemoteRelease();

                        //Populate the data object
                        PopulationFunctions.PopulateRelease(releaseArt, release);
                        // With no stored custom values, the release is returned with only its
                        // standard fields filled.
                        if (customProperties != null)
                        {
                            PopulationFunctions.PopulateCustomProperties(releaseArt, customProperties);
                        }

                        Logger.LogExitingEvent(METHOD);
                        Logger.Flush();
                        return releaseArt;
                    }
                    catch (ArtifactNotExistsException)
                    {
                        Logger.LogWarningEvent(METHOD, Resources.Messages.Services_ReleaseNotFound);
                        Logger.Flush();
                        // The not-found case is logged as a warning, not an error, since it is a
                        // normal client mistake.
                        throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
                    }
                }
            }
            else
            {
                //Nope, not in the project
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Adds mappings between the release and test cases
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="testCaseIds">The test case ids to link to the release</param>
        public void Release_AddTestMapping(string project_id, string release_id, int[] testCaseIds)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_AddTestMapping";
            Logger.LogEnteringEvent(METHOD);

            //Make sure we authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!this.AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
            }

            //Make sure we have ids in the arrays
            if (testCaseIds == null || testCaseIds.Length < 1)
            {
                //Just return - nothing to map
                return;
            }

            //Convert the incoming parameters to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsMembershipsList = projectManager.RetrieveForUser(this.AuthenticatedUserId.Value);
            if (projectsMembershipsList.Any(p => p.ProjectId == projectId))
            {
                // Linking needs Edit permission on test cases, not on releases, because the
                // mapping is stored against the test cases.
                if (!IsAuthorized(projectId, ArtifactTypeEnum.Test, Project.PermissionEnum.Edit))
                {
                    Logger.LogExitingEvent(METHOD);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
                }
                else
                {
                    TestCaseManager testCaseManager = new TestCaseManager();
                    try
                    {
                        // All ids are passed in one call; the array is copied into a list because
                        // the manager takes a List of int.
                        testCaseManager.AddToRelease(projectId, releaseId, testCaseIds.ToList<int>());
                    }
                    catch (EntityConstraintViolationException)
                    {
                        //Don't raise an error event if the mapping already exists, just swallow and continue
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent(METHOD, exception);
                        Logger.Flush();
                        // Other failures are logged and rethrown unchanged rather than wrapped in
                        // a 400 fault as in the retrieval methods.
                        throw;
                    }
                }
            }
            else
            {
                //Nope, not in the project
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            // Reached only when the mapping succeeded or a constraint violation was swallowed;
            // every other path has already thrown.
            Logger.LogExitingEvent(METHOD);
            Logger.Flush();
        }
    }
}
