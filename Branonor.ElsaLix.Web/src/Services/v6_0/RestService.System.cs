using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region System

        /// <summary>
        /// Returns the URL of a specific artifact
        /// </summary>
        /// <param name="navigation_link_id">The navigation id of the link we want</param>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_id">The id of the artifact (null for parent pages)</param>
        /// <param name="tab_name">If you want to specify a sub-page (optional)</param>
        /// <returns>String containing URL</returns>
        /// <remarks>
        /// This is designed to allow external tools to have a simple way to get URLs to artifacts without knowing the url structure.
        /// </remarks>
        public string System_GetArtifactUrl(string navigation_link_id, string project_id, string artifact_id, string tab_name)
        {
            // This method does no authentication or membership check; it only builds a page
            // address from the numbers given.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME + "System_GetArtifactUrl");

            //Convert the project to an int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int navigationId = RestUtils.ConvertToInt32(navigation_link_id, "navigation_link_id");
            // No artifact id (a parent page) is taken as 0, the list page.
            int artifactId = RestUtils.ConvertToInt32Nullable(artifact_id, "artifact_id") ?? 0;
            string tabName = tab_name;

            //Call the URL rewriter utility method
            UrlRoots.NavigationLinkEnum navigationLink = (UrlRoots.NavigationLinkEnum)navigationId;
            string url = UrlRewriterModule.RetrieveRewriterURL(navigationLink, projectId, artifactId, tabName);
            Logger.LogExitingEvent(CLASS_NAME + "System_GetArtifactUrl");
            return url;
        }

        /// <summary>
        /// Returns the ID of the project that an artifact belongs to
        /// </summary>
        /// <param name="artifact_type_id">The id of the artifact type</param>
        /// <param name="artifact_id">The artifact id</param>
        /// <returns>ID of project that it belongs to</returns>
        /// <remarks>
        /// This is designed to allow external tools to determine the project of a specified artifact in generic fashion
        /// </remarks>
        public int System_GetProjectIdForArtifact(string artifact_type_id, string artifact_id)
        {
            //The return value that we send back
            int projectId = 0;

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "System_GetSettings");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "System_GetSettings");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the strings to ints and enumerations
            int artifactType = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            try
            {
                //We need to switch on the artifact type
                Artifact.ArtifactTypeEnum artifactTypeEnum = (Artifact.ArtifactTypeEnum)artifactType;
                // Any artifact type without a case here, and any id whose lookup finds nothing,
                // leaves the result at 0, so 0 means "unknown or not found" to the caller. No
                // project membership check is made on the result.
                switch (artifactTypeEnum)
                {
                    //Automation Hosts
                    case Artifact.ArtifactTypeEnum.AutomationHost:
                        AutomationManager automationManager = new AutomationManager();
                        AutomationHostView automationHost = automationManager.RetrieveHostById(artifactId, true);
                        if (automationHost != null)
                        {
                            projectId = automationHost.ProjectId;
                        }
                        break;

                    //Incidents/Bugs
                    case Artifact.ArtifactTypeEnum.Incident:
                        IncidentManager incidentManager = new IncidentManager();
                        Incident incident = incidentManager.RetrieveById(artifactId, false, true);
                        if (incident != null)
                        {
                            projectId = incident.ProjectId;
                        }
                        break;

                    //Release/Iteration
                    case Artifact.ArtifactTypeEnum.Release:
                        ReleaseManager releaseManager = new ReleaseManager();
                        // The first argument is passed as null here and in several later lookups;
                        // the trailing true is passed as the same flag value for these lookups.
                        ReleaseView release = releaseManager.RetrieveById2(null, artifactId, true);
                        if (release != null)
                        {
                            projectId = release.ProjectId;
                        }
                        break;

                    //Requirements
                    case Artifact.ArtifactTypeEnum.Requirement:
                        RequirementManager requirementManager = new RequirementManager();
                        RequirementView requirement = requirementManager.RetrieveById2(null, artifactId, true);
                        if (requirement != null)
                        {
                            projectId = requirement.ProjectId;
                        }
                        break;

                    //Task
                    case Artifact.ArtifactTypeEnum.Task:
                        TaskManager taskManager = new TaskManager();
                        Task task = taskManager.RetrieveById(artifactId, true);
                        if (task != null)
                        {
                            projectId = task.ProjectId;
                        }
                        break;

                    //Test Case
                    case Artifact.ArtifactTypeEnum.TestCase:
                        TestCaseManager testCaseManager = new TestCaseManager();
                        TestCaseView testCase = testCaseManager.RetrieveById(null, artifactId, true);
                        if (testCase != null)
                        {
                            projectId = testCase.ProjectId;
                        }
                        break;

                    //Test Run
                    case Artifact.ArtifactTypeEnum.TestRun:
                        TestRunManager testRunManager = new TestRunManager();
                        TestRunView testRun = testRunManager.RetrieveById(artifactId);
                        if (testRun != null)
                        {
                            projectId = testRun.ProjectId;
                        }
                        break;

                    //Test Set
                    case Artifact.ArtifactTypeEnum.TestSet:
                        TestSetManager testSetManager = new TestSetManager();
                        TestSetView testSet = testSetManager.RetrieveById(null, artifactId, true);
                        if (testSet != null)
                        {
                            projectId = testSet.ProjectId;
                        }
                        break;

                    //Test Step
                    case Artifact.ArtifactTypeEnum.TestStep:
                        TestCaseManager testStepManager = new TestCaseManager();
                        TestStep testStep = testStepManager.RetrieveStepById(null, artifactId, false);
                        // A test step carries no project id of its own, so the project is taken
                        // from its parent test case; a step without a loaded test case gives 0.
                        if (testStep != null && testStep.TestCase != null)
                        {
                            projectId = testStep.TestCase.ProjectId;
                        }
                        break;

                    //Risk
                    case Artifact.ArtifactTypeEnum.Risk:
                        RiskManager riskManager = new RiskManager();
                        DataModel.Risk risk = riskManager.Risk_RetrieveById(artifactId, false);
                        if (risk != null)
                        {
                            projectId = risk.ProjectId;
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                // The error is logged with the requested type and id and then rethrown unchanged,
                // without ConvertExceptions, unlike the component methods.
                Logger.LogErrorEvent(CLASS_NAME + "System_GetSettings", exception, "Pulling project id for: Type #" + artifactType + ", ID #" + artifactId, "Application");
                throw;
            }


            return projectId;
        }

        /// <summary>
        /// Returns the server date/time
        /// </summary>
        public DateTime System_GetServerDateTime()
        {
            // Always UTC, so clients must convert to local time themselves.
            return DateTime.UtcNow;
        }

        /// <summary>
        /// Returns the web server's current application URL
        /// </summary>
        public string System_GetWebServerUrl()
        {
            // Read from stored configuration, not from the incoming request, so it can differ from
            // the address the caller actually used.
            return ConfigurationSettings.Default.General_WebServerUrl;
        }

        /// <summary>
        /// Returns the name of the current product
        /// </summary>
        public string System_GetProductName()
        {
            return ConfigurationSettings.Default.License_ProductType;
        }

        #endregion
    }
}
