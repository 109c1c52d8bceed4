/*
 * Declares a service contract with a single operation that the association panel calls to create a
 * new linked item from a list of selected item ids.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Services used by the association panel
    /// </summary>
    [ServiceContract(Name = "IAssociationPanelService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    internal interface IAssociationPanelService
    {
        /// <summary>
        /// Both folderId and the selected list are passed as given, and folderId may be null; the
        /// call returns a string.
        /// </summary>
        [OperationContract]
        string AssociationPanel_CreateNewLinkedItem(int projectId, int artifactId, int artifactTypeId, List<int> selectedItems, int? folderId);
    }
}
