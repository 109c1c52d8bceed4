using System;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService
    {
        public RemoteProject Project_Create(RemoteProject remoteProject, int? existingProjectId)
        {
            // Get the method name so that we can include it in any exception messages

            const string METHOD_NAME = CLASS_NAME + "Project_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //There are a number of validation rules that cannot be checked via partial classes under WCF, so manually set
            if (remoteProject.ProjectId != null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_ProjectIdNotNull);
            }

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized to create projects - system administrators only
            int userId = this.AuthenticatedUserId;
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateProjects);
            }

            //We need to populate the description and website to empty string where needed
            String description = "";
            String website = "";
            if (!String.IsNullOrEmpty(remoteProject.Description))
            {
                description = remoteProject.Description;
            }
            if (!String.IsNullOrEmpty(remoteProject.Website))
            {
                website = remoteProject.Website;
            }

            //Need to fix the working hours and days per week so they work as the old numeric system
            if (remoteProject.WorkingHours < 1)
            {
                remoteProject.WorkingHours = 8;
            }
            if (remoteProject.WorkingDays < 1)
            {
                remoteProject.WorkingDays = 5;
            }

            //Create a new project. No data items and full permissions are created by default
            ProjectManager project = new ProjectManager();

            if (existingProjectId.HasValue)
            {
                //We need to make a copy based on another project
                int newProjectId = project.CreateFromExisting(
                    remoteProject.Name,
                    description,
                    website,
                    existingProjectId.Value,
                    true,
                    false,
                    remoteProject.Active,
                    remoteProject.WorkingHours,
                    remoteProject.WorkingDays,
                    remoteProject.NonWorkingHours);

                //Need to now update the new project with any additional fields
                remoteProject.ProjectId = newProjectId;

            }
            else
            {
                //Create using regular insert mechanism
                int projectId = project.Insert(
                    remoteProject.Name, //Name
                    null, //ProjectGroupId
                    description, //Description 
                    website, //Website
                    remoteProject.Active, //IsActive
                    null, //ProjectAttachmentTypeId
                    remoteProject.WorkingHours, //WorkingHours
                    remoteProject.WorkingDays, //WorkingDays
                    remoteProject.NonWorkingHours, //NonWorkingHours
                    true, //IsTaskBurndown (default to true)
                    true, //IsTaskWorkEffort (default to true)
                    true, //IsAutoTaskTotals (default to true)
                    true, //IsAutoTestConfiguration (default to true)
                    false, //Allow Task Estimation
                    false, //Allow Sprint Incremental Estimation
                    1.0M, //SprintPointsPerStoryPoint
                    480, //SprintHoursPerStoryPoint
                    null, //SprintDefaultDuration
                    true, //IsShowAllChanges
                    true, //IsShowRelationships
                    true, //IsBetaTrialEnabled
                    userId); //CreatorId
                remoteProject.ProjectId = projectId;
            }


            //Make sure the user is connected to this new project
            Connection_ConnectToProject((int)remoteProject.ProjectId);
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteProject;
        }
    }
}
