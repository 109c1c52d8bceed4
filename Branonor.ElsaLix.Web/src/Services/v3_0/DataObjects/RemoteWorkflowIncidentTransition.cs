/*
 * Describes one incident workflow transition: its name, workflow ID and transition ID, the input
 * and output incident statuses given by ID and name, and flags for execution by the detector and
 * by the owner.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a transition for an incident workflow
    /// </summary>
    public class RemoteWorkflowIncidentTransition
    {
        public bool ExecuteByDetector;

        public bool ExecuteByOwner;

        public int IncidentStatusId_Input;

        public string IncidentStatusName_Input;

        public int IncidentStatusId_Output;

        public string IncidentStatusName_Output;

        public string Name;

        public int WorkflowId;

        public int TransitionId;
    }
}
