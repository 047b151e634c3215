using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SundayWorship.Configuration;

namespace SundayWorship.WindowsUI.CustomControls
{
    public partial class FormWithSizeMemory<T> : FormWithDataContext<T> where T: class
    {
        /// <summary>
        /// A name used to store form size in registry.
        /// </summary>
        protected virtual string RegValueName
        {
            // With the default empty name every derived form that does not override this shares
            // one stored entry.
            get { return string.Empty; }
        }

        /// <summary>
        /// Form specific values saved after the bounds; derived forms that save any override this.
        /// </summary>
        protected virtual int[] GetAdditionalFormParams()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Receives the values GetAdditionalFormParams saved, in the same order.
        /// </summary>
        protected virtual void SetAdditionalFormParams(int[] values)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Bounds are saved even if a handler cancels the close, because the save runs after the
        /// base call regardless of e.Cancel.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            SaveFormSizeAndPositionSettings();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Restoring on every show also resets a form that is hidden and shown again to its
            // last saved bounds.
            if (Visible)
                SetFormSizeFromRegistry();
        }

        protected void SaveFormSizeAndPositionSettings()
        {
            // Do not save location of hidden forms. It results in 
            // screen size * -2 values.
            if (!Visible)
                return;

            try
            {
                //
                // Retrieve and save form size and position info.
                //
                try
                {
                    var ints = new List<int>();
                    // Negative coordinates are clamped to zero, so a form left partly off the left
                    // or top edge returns at the edge.
                    ints.Add(Math.Max(0, DesktopBounds.Left));
                    ints.Add(Math.Max(0, DesktopBounds.Top));
                    // Width and height are capped at the primary working area, so a form stretched
                    // across several screens comes back no larger than the primary screen.
                    ints.Add(Math.Min(Screen.PrimaryScreen.WorkingArea.Width, DesktopBounds.Width));
                    ints.Add(Math.Min(Screen.PrimaryScreen.WorkingArea.Height, DesktopBounds.Height));
                    ints.AddRange(GetAdditionalFormParams());

                    PerUserOptions.Options.SaveFormBounds(RegValueName, ints);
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
            var numbers = PerUserOptions.Options.GetFormBounds(RegValueName);
            // Fewer than four stored values means nothing usable was saved, so the designer size
            // and position stay.
            if (numbers.Count < 4)
                return;

            DesktopBounds = new Rectangle(numbers[0], numbers[1], numbers[2], numbers[3]);

            // Make sure that a form is always visible (not hidden).
            if (Left + Width < 0 ||
                Left > Screen.PrimaryScreen.WorkingArea.Width ||
                Top + Height < 0 ||
                Top > Screen.PrimaryScreen.WorkingArea.Height)
            {
                // An 800x600 form centred on the primary working area; the offsets are half of 600
                // and half of 800.
                Width = 800;
                Height = 600;
                Top = Screen.PrimaryScreen.WorkingArea.Height / 2 - 300;
                Left = Screen.PrimaryScreen.WorkingArea.Width / 2 - 400;
            }

            //
            // Correct the rest of values (size of controls, etc.).
            //
            try
            {
                // The first four values are the bounds; whatever follows belongs to the derived
                // form, in the order GetAdditionalFormParams produced it.
                numbers.RemoveRange(0, 4);
                SetAdditionalFormParams(numbers.ToArray());
            }
            catch (Exception ex)
            {
                Logger.Log("Failed to set form specific control settings. {0}", ex.Message);
            }
        }
    }
}
