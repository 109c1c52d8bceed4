using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Web.Services.Rest;
using Inf = Branonor.ElsaLix.DataModel;
using Bus = Branonor.ElsaLix.Business;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	/// <summary>
	/// Implements the REST service interface for ElsaLix. Note that there is no actual
	/// REST service per se, it's really just a set of methods that use service behaviors
	/// like WebInvoke and WebGet. WCF handles converting JSON requests into the parameters
	/// for these methods and serializing the return object.
	/// </summary>
	public partial class RestService : RestServiceBase, IRestService
	{
		/// <summary>
		/// Handles the POST /users/{user_id}/add_contact service endpoint
		/// </summary>
		/// <param name="user_id">The ID of the user to add</param>
		public void User_AddContact(string user_id)
		{
			const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::User_AddContact";
			Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD);

			// These throws sit outside the try, so the exit event is logged and flushed here.
			// Nothing else would record it.
			if (!this.IsAuthenticated)
			{
				Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD);
				Branonor.ElsaLix.Common.Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			else
			{
				// A caller can pass IsAuthenticated and still have no user id, so both are checked
				// before .Value is read.
				if (!this.AuthenticatedUserId.HasValue)
				{
					Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD);
					Branonor.ElsaLix.Common.Logger.Flush();
					throw new WebFaultException(HttpStatusCode.Unauthorized);
				}
			}

			//Get the full user we're dealing with
			int currentUserId = this.AuthenticatedUserId.Value;

			//Next get the user-id
			int userId = RestUtils.ConvertToInt32(user_id, "user_id");

			// The user_id conversion runs before this try, so a bad value never reaches the error
			// log or ConvertExceptions.
			try
			{
				//Actually update the user-contact. They can only update where they are a team member (presides
				//in a project where the contact is also an active member)
				Bus.UserManager userManager = new Bus.UserManager();
				Bus.ProjectManager projectManager = new Bus.ProjectManager();
				List<Inf.ProjectForUserView> projectMemberships = projectManager.RetrieveForUser(currentUserId);
				List<Inf.ProjectForUserView> contactProjectMemberships = projectManager.RetrieveForUser(userId);

				// A contact can only be added when the two users share at least one project. If
				// either user has no projects, this is false and the add is refused.
				if (projectMemberships.Any(p => contactProjectMemberships.Any(q => q.ProjectId == p.ProjectId)))
				{
					userManager.UserContact_Add(currentUserId, userId);
				}
				else
				{
					// This fault is raised inside the try, so the catch below logs it as an error
					// and passes it through ConvertExceptions like any other failure.
					throw CreateFault("NotAuthorizedAddContact", Resources.Messages.Services_NotAuthorizedAddContact);
				}

				// The exit event is only logged on success. Failures log an error event instead.
				Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD);
				Branonor.ElsaLix.Common.Logger.Flush();
			}
			catch (Exception exception)
			{
				Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD, exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Handles the POST /users/{user_id}/remove_contact service endpoint
		/// </summary>
		/// <param name="user_id">The ID of the user</param>
		public void User_RemoveContact(string user_id)
		{
			const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RemoveContact";
			Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD);

			if (!this.IsAuthenticated)
			{
				Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD);
				Branonor.ElsaLix.Common.Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			else
			{
				if (!this.AuthenticatedUserId.HasValue)
				{
					Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD);
					Branonor.ElsaLix.Common.Logger.Flush();
					throw new WebFaultException(HttpStatusCode.Unauthorized);
				}
			}

			//Get the full user we're dealing with
			int currentUserId = this.AuthenticatedUserId.Value;

			//Next get the user-id
			int userId = RestUtils.ConvertToInt32(user_id, "user_id");

			try
			{
				//Actually remove the user-contact
				Bus.UserManager userManager = new Bus.UserManager();

				// Unlike adding, removal needs no shared project.
				userManager.UserContact_Remove(currentUserId, userId);

				Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD);
				Branonor.ElsaLix.Common.Logger.Flush();
			}
			catch (Exception exception)
			{
				Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD, exception);
				throw ConvertExceptions(exception);
			}
		}
	}
}
