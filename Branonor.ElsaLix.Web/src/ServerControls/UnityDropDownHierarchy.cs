using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Represents a specialized implementation of the
    /// DropDownHierarchy control
    /// </summary>
	public class UnityDropDownHierarchy : DropDownHierarchy
	{
        /// <summary>
        /// Create the control
        /// </summary>
        public UnityDropDownHierarchy()
        {
        }
	}
}
