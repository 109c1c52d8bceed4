/*
 * Declares a service contract with two operations: one starts a background process, and the other
 * reads a process's status by its string id.
 */
using Branonor.ElsaLix.Web.Services.Ajax.DataObjects;
using System.Collections.Generic;
using System.ServiceModel;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Launches background processes and reports their status
    /// </summary>
    [ServiceContract(Name = "BackgroundProcessService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    public interface IBackgroundProcessService
    {
        /// <summary>
        /// Besides the operation name, this takes three generic parameters of different types;
        /// projectId and parameter1 may be null.
        /// </summary>
        [OperationContract]
        string LaunchNewProcess(int? projectId, string operation, int? parameter1, List<int> parameter2, string parameter3);

        /// <summary>
        /// Looks up a process by its string id and returns its status.
        /// </summary>
        [OperationContract]
        ProcessStatus GetProcessStatus(string processId);
    }
}
