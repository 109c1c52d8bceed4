using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Branonor.ElsaLix.Web.Services.Ajax.Json
{
    /// <summary>
    /// The operation of an Ajax service that the navigation bar calls to keep its settings
    /// </summary>
    [ServiceContract(Name = "INavigationService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    public interface INavigationService
    {
        /// <summary>
        /// Updates the navigation bar settings of the current user in the project
        /// </summary>
        /// <param name="projectId">The current project</param>
        /// <param name="displayMode">The display mode (null: unchanged)</param>
        /// <param name="displayWidth">The width of the bar in pixels (null: unchanged)</param>
        /// <param name="minimized">Is the bar hidden (null: unchanged)</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void NavigationBar_UpdateSettings(Int32 projectId, Nullable<Int32> displayMode, Nullable<Int32> displayWidth, Nullable<Boolean> minimized);
    }
}
