using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Ajax.DataObjects;

namespace Branonor.ElsaLix.Web.Services.Ajax.Json
{
    /// <summary>
    /// The operations of an Ajax service that the AJAX form manager calls to load and save the artifact shown in a form
    /// </summary>
    /// <remarks>
    /// The client posts the parameters as the members of one JSON object and reads the result as JSON
    /// </remarks>
    [ServiceContract(Name = "IFormService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    [ServiceKnownType(typeof(SortedDataItem))]
    public interface IFormService
    {
        /// <summary>
        /// Retrieves the artifact shown in the form
        /// </summary>
        /// <param name="projectId">The current project</param>
        /// <param name="artifactId">The id of the artifact (the primary key of the form)</param>
        /// <returns>The fields of the artifact</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        DataItem Form_Retrieve(int projectId, int? artifactId);

        /// <summary>
        /// Saves the fields of the form back to the artifact
        /// </summary>
        /// <param name="projectId">The current project</param>
        /// <param name="dataItem">The fields of the form (its primary key is the artifact's id)</param>
        /// <param name="operation">The operation to be performed</param>
        /// <param name="signature">The user's e-signature, when the workflow asks for one</param>
        /// <returns>The validation messages (empty when saved)</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        List<ValidationMessage> Form_Save(int projectId, DataItem dataItem, String operation, Signature signature);
    }
}
