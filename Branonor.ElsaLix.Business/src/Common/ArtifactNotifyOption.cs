namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// Who, besides the chosen users and roles, is notified of changes to an artifact (the project's artifact notify type ids)
    /// </summary>
    public enum ArtifactNotifyOption
    {
        /// <summary>The user who created the artifact</summary>
        Creator = 1,
        /// <summary>The user the artifact is assigned to</summary>
        ArtifactOwner = 2
    }
}
