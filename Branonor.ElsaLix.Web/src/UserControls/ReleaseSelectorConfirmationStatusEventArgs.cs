using System;

namespace Branonor.ElsaLix.Web.UserControls
{
	/// <summary>
	/// This class stores the event args for propertychanged
	/// for the releaseselector component
	/// </summary>
	public class ReleaseSelectorConfirmationStatusEventArgs : EventArgs
	{
		private bool requireConfirm;
		
		/// <summary>
		/// This constructor simple takes in the status and sets the property
		/// </summary>
		public ReleaseSelectorConfirmationStatusEventArgs(bool requireConfirm)
		{
			this.requireConfirm = requireConfirm;
		}

		/// <summary>
		/// Returns true or false depending on if confirmation is required
		/// </summary>
		public bool RequireConfirm
		{
			get
			{
				return this.requireConfirm;
			}
			set
			{
				// The value stays writable after construction, so any handler given these args can
				// change what the raiser reads back.
				this.requireConfirm = value;
			}
		}
	}
}
