using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an incident workflow transition between two statuses
    /// </summary>
    public class RemoteWorkflowIncidentTransition
    {
        /// <summary>
        /// Can the detector execute the transition
        /// </summary>
        public bool ExecuteByDetector;

        /// <summary>
        /// Can the owner execute the transition
        /// </summary>
        public bool ExecuteByOwner;

        /// <summary>
        /// The id of the status the transition starts from
        /// </summary>
        public int IncidentStatusId_Input;

        /// <summary>
        /// The name of the status the transition starts from
        /// </summary>
        public string IncidentStatusName_Input;

        /// <summary>
        /// The id of the status the transition leads to
        /// </summary>
        public int IncidentStatusId_Output;

        /// <summary>
        /// The name of the status the transition leads to
        /// </summary>
        public string IncidentStatusName_Output;

        /// <summary>
        /// The name of the transition
        /// </summary>
        public string Name;

        /// <summary>
        /// The id of the workflow
        /// </summary>
        public int WorkflowId;

        /// <summary>
        /// The id of the transition
        /// </summary>
        public int TransitionId;
    }
}
