using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SundayWorship.Configuration;

namespace SundayWorship.WindowsUI.CustomControls
{
  /// <summary>
  /// Derived forms override RegValueName, GetAdditionalFormParams and SetAdditionalFormParams; the
  /// base accessors throw, and failures are logged.
  /// </summary>
  public class FormWithSizeMemory : Form
  {
    private const int GENERIC_FORM_PARAMETER_COUNT = 4;

    /// <summary>
    /// Key to be used to store and load the window options from the app
    /// settings.
    /// </summary>
    protected virtual String RegValueName
    {
      get { return String.Empty; }
    }

    /// <summary>
    /// Get form specific parameters that should also be saved to the application
    /// settings. 
    /// </summary>
    /// <returns>An array of dimensions specific to the individual form.</returns>
    protected virtual int[] GetAdditionalFormParams()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Set form specific parameters that were saved to the application
    /// settings. 
    /// </summary>
    /// <param name="values">An array of dimensions specific to the individual
    /// form.</param>
    protected virtual void SetAdditionalFormParams(int[] values)
    {
      throw new NotImplementedException();
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      base.OnClosing(e);
      SaveFormSizeAndPositionSettings();
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      if (this.Visible)
        SetFormSizeFromRegistry();
    }

    protected void SaveFormSizeAndPositionSettings()
    {
      // A hidden form is not saved, so bounds read while hidden cannot overwrite the last shown
      // position.
      if (!this.Visible)
        return;

      try
      {
        try
        {
          // Save main form area.
          List<int> allValues = new List<int>();
          allValues.Add(Math.Max(0, this.DesktopBounds.Left));
          allValues.Add(Math.Max(0, this.DesktopBounds.Top));
          // Width and height are capped at the primary screen's working area, while left and top
          // are only floored at zero.
          allValues.Add(Math.Min(Screen.PrimaryScreen.WorkingArea.Width, this.DesktopBounds.Width));
          allValues.Add(Math.Min(Screen.PrimaryScreen.WorkingArea.Height, this.DesktopBounds.Height));

          // Save subclasses stuff.
          allValues.AddRange(this.GetAdditionalFormParams());

          PerUserOptions.Options.SaveFormBounds(RegValueName, allValues);
        }
        catch (Exception ex)
        {
          Logger.Log("Failed to get form specific parameters. {0}", ex.Message);
        }
      }
      catch (Exception ex)
      {
        Logger.Log("Failed to save window & control sizes. {0}", ex.Message);
      }
    }

    private void SetFormSizeFromRegistry()
    {
      List<int> bounds = PerUserOptions.Options.GetFormBounds(RegValueName);

      // Fewer than four stored values, including none saved yet, leaves the designer bounds in
      // place and skips the form specific values too.
      if (bounds.Count < GENERIC_FORM_PARAMETER_COUNT)
        return;

      this.DesktopBounds = new System.Drawing.Rectangle(bounds[0], bounds[1], bounds[2], bounds[3]);

      // If the form is not visible in any way, set it to default. 
      if ((this.Left + this.Width < 0) || (this.Left > Screen.PrimaryScreen.WorkingArea.Width) ||
          (this.Top + this.Height < 0) || (this.Top > Screen.PrimaryScreen.WorkingArea.Height))
      {
        this.Width = 800;
        this.Height = 600;
        this.Top = (Screen.PrimaryScreen.WorkingArea.Height / 2) - (300);
        this.Left = (Screen.PrimaryScreen.WorkingArea.Width / 2) - (400);
      }
      
      // Set parameters specific to the form.
      try
      {
        // Drops left, top, width and height so derived forms receive only their own values, in the
        // order they returned them on save.
        bounds.RemoveRange(0, GENERIC_FORM_PARAMETER_COUNT);
        this.SetAdditionalFormParams(bounds.ToArray());
      }
      catch (Exception ex)
      {
        Logger.Log("Failed to set form specific control settings. {0}", ex.Message);
      }
    }
  }
}
