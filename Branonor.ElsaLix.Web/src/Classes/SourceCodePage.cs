using System.Collections.Generic;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// The base of the source code pages of a project (file and revision details)
    /// </summary>
    public class SourceCodePage : PageLayout
    {
        /// <summary>
        /// Fills the menu of the repository's branches and returns the branch shown: the one the user last chose
        /// in the project, else the default branch
        /// </summary>
        /// <param name="sourceCodeManager">The source code of the project</param>
        /// <param name="mnuBranches">The menu of the branches</param>
        /// <param name="clickHandler">Handles the choice of a branch in the menu</param>
        /// <returns>The key of the branch shown (null when the repository has none)</returns>
        protected string LoadBranchList(SourceCodeManager sourceCodeManager, DropMenu mnuBranches, DropMenuEventHandler clickHandler)
        {
            List<SourceCodeBranch> branches = sourceCodeManager.RetrieveBranches();
            string userBranchKey = SourceCodeManager.Get_UserSelectedBranch(UserId, ProjectId);

            SourceCodeBranch selectedBranch = null;
            SourceCodeBranch defaultBranch = null;
            mnuBranches.Items.Clear();
            foreach (SourceCodeBranch branch in branches)
            {
                mnuBranches.Items.Add(new ListItem(branch.Name, branch.BranchKey));
                if (branch.BranchKey == userBranchKey)
                {
                    selectedBranch = branch;
                }
                if (branch.IsDefault && defaultBranch == null)
                {
                    defaultBranch = branch;
                }
            }
            if (selectedBranch == null)
            {
                selectedBranch = defaultBranch ?? ((branches.Count > 0) ? branches[0] : null);
            }

            mnuBranches.Click += clickHandler;
            if (selectedBranch == null)
            {
                return null;
            }
            mnuBranches.Text = selectedBranch.Name;
            return selectedBranch.BranchKey;
        }

        /// <summary>
        /// The types of artifact that can be associated with a file or revision (for the association dialog):
        /// the id of each type and its name
        /// </summary>
        protected SortedList<int, string> GetArtifactTypeList()
        {
            SortedList<int, string> artifactTypes = new SortedList<int, string>();
            artifactTypes.Add((int)DataModel.Artifact.ArtifactTypeEnum.Requirement, Resources.Fields.Requirement);
            artifactTypes.Add((int)DataModel.Artifact.ArtifactTypeEnum.TestCase, Resources.Fields.TestCase);
            artifactTypes.Add((int)DataModel.Artifact.ArtifactTypeEnum.Incident, Resources.Fields.Incident);
            artifactTypes.Add((int)DataModel.Artifact.ArtifactTypeEnum.Release, Resources.Fields.Release);
            artifactTypes.Add((int)DataModel.Artifact.ArtifactTypeEnum.TestRun, Resources.Fields.TestRun);
            artifactTypes.Add((int)DataModel.Artifact.ArtifactTypeEnum.Task, Resources.Fields.Task);
            artifactTypes.Add((int)DataModel.Artifact.ArtifactTypeEnum.TestSet, Resources.Fields.TestSet);
            return artifactTypes;
        }
    }
}
