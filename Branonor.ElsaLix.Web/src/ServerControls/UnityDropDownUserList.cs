using System.Web.UI;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A drop down list of users
    /// </summary>
    public class UnityDropDownUserList : DropDownUserList
    {
    }
}
