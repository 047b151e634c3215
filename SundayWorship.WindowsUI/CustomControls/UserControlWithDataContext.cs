using System;
using System.Windows.Forms;

namespace SundayWorship.WindowsUI.CustomControls
{
	/// <summary>
	/// A user control with a data context, as FormWithDataContext is for a form.
	/// </summary>
	public class UserControlWithDataContext<T> : UserControl where T : class
	{
		private T m_dataContext;

		public T DataContext
		{
			get { return m_dataContext; }
			set
			{
				m_dataContext = value;
				ResetBindings(this);
				DataContextChanged?.Invoke(this, new EventArgs());
			}
		}

		public event EventHandler DataContextChanged;

		private static void ResetBindings(Control control)
		{
			control.DataBindings.Clear();
			foreach (Control childControl in control.Controls)
			{
				ResetBindings(childControl);
			}
		}
	}
}
