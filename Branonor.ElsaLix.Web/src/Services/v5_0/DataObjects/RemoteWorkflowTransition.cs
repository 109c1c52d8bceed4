namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// One move from the input status to the output status within a workflow. Each status is sent
    /// as both an id and a name. ExecuteByCreator, ExecuteByOwner and RequireSignature are separate
    /// flags and can combine.
    /// </summary>
    public class RemoteWorkflowTransition
    {
        /// <summary>
        /// Whether the creator can execute the transition
        /// </summary>
        public bool ExecuteByCreator;

        /// <summary>
        /// Whether the owner can execute the transition
        /// </summary>
        public bool ExecuteByOwner;

        /// <summary>
        /// The id of the input status
        /// </summary>
        public int StatusId_Input;

        /// <summary>
        /// The name of the input status
        /// </summary>
        public string StatusName_Input;

        /// <summary>
        /// The id of the output status
        /// </summary>
        public int StatusId_Output;

        /// <summary>
        /// The name of the output status
        /// </summary>
        public string StatusName_Output;

        /// <summary>
        /// The name of the transition e.g. Start Work, Flag, Approve, etc
        /// </summary>
        public string Name;

        /// <summary>
        /// The id of the workflow
        /// </summary>
        public int WorkflowId;

        /// <summary>
        /// The id of the transition (not used for editing)
        /// </summary>
        public int TransitionId;

        /// <summary>
        /// Does it require a signature to execute
        /// </summary>
        public bool RequireSignature;
    }
}
