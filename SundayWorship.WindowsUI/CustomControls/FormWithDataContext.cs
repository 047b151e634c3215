/*
 * A form whose data context setter stores the new value, clears the data bindings on the form and
 * every nested control, then raises a change event.
 */
using System;
using System.Windows.Forms;

namespace SundayWorship.WindowsUI.CustomControls
{
	public class FormWithDataContext<T> : Form where T : class
	{
		private T m_dataContext;

		public T DataContext
		{
			get { return m_dataContext; }
			set
			{
				// Bindings are cleared before the event fires, so handlers can bind against the
				// new context.
				ResetDataBindings(value);
				DataContextChanged?.Invoke(this, new EventArgs());
			}
		}

		public event EventHandler DataContextChanged;

		private void ResetDataBindings(T newDataContext)
		{
			m_dataContext = newDataContext;
			ResetBindings(this);
		}

		private void ResetBindings(Control control)
		{
			control.DataBindings.Clear();
			foreach (Control childControl in control.Controls)
			{
				ResetBindings(childControl);
			}
		}
	}
}
