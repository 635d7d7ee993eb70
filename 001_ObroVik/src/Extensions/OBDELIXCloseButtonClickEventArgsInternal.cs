using System;

namespace ObroVik.Extensions
{
	/// <summary>
	/// Contains information about add-in close button click.
	/// </summary>
    public class OBDELIXCloseButtonClickEventArgsInternal : EventArgs, IDisposable
	{
		/// <summary>
		/// Indicates whether to close the add-in or not.
        /// true means will close (if it's dockable it will be deactivated). false means it will not close (if it's dockable it will not deactivate)
        /// By default close the form
        /// </summary>
        public bool CloseForm
		{
			get { return fCloseForm; }
			set 
			{
				// Only assigns when the value actually changes.
				if (value != fCloseForm)
				{
					fCloseForm = value;
				}
			}
		}

        private bool fCloseForm = true;

		internal OBDELIXCloseButtonClickEventArgsInternal()
		{
            // Also defaults to closing, matching the field initializer.
            fCloseForm = true;
		}

        #region IDisposable Members

        /// <summary>
        /// Nothing to release; present so callers can treat the arguments as disposable.
        /// </summary>
        void System.IDisposable.Dispose()
        {
        }

        #endregion
    }
}
