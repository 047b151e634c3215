namespace SundayWorship.WindowsUI.Schedules
{
	partial class ScheduleManagerControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.PictureBox pictureBox1;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleManagerControl));
			this.m_scheduleTitlePanel = new System.Windows.Forms.Panel();
			this.m_scheduleTitleLabel = new System.Windows.Forms.Label();
			this.m_scheduleToolStrip = new System.Windows.Forms.ToolStrip();
			this.m_scheduleOpenButton = new System.Windows.Forms.ToolStripButton();
			this.m_scheduleNewButton = new System.Windows.Forms.ToolStripButton();
			this.m_scheduleSaveButton = new System.Windows.Forms.ToolStripButton();
			this.m_schedulePrintBtn = new System.Windows.Forms.ToolStripButton();
			this.m_scheduleDeleteBtn = new System.Windows.Forms.ToolStripButton();
			this.m_scheduleItemPropertiesButton = new System.Windows.Forms.ToolStripButton();
			this.m_scheduleUpButton = new System.Windows.Forms.ToolStripButton();
			this.m_scheduleDownBtn = new System.Windows.Forms.ToolStripButton();
			this.m_scheduleGoLiveBtn = new System.Windows.Forms.ToolStripButton();
			this.m_scheduleList = new System.Windows.Forms.ListBox();
			this.ScheduleContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_openScheduleDialog = new System.Windows.Forms.OpenFileDialog();
			this.m_saveScheduleDialog = new System.Windows.Forms.SaveFileDialog();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
			this.m_scheduleTitlePanel.SuspendLayout();
			this.m_scheduleToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			pictureBox1.Image = global::SundayWorship.WindowsUI.Properties.Resources.calendar_list;
			pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			pictureBox1.Location = new System.Drawing.Point(4, 3);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(16, 16);
			pictureBox1.TabIndex = 1;
			pictureBox1.TabStop = false;
			// 
			// m_scheduleTitlePanel
			// 
			this.m_scheduleTitlePanel.Controls.Add(pictureBox1);
			this.m_scheduleTitlePanel.Controls.Add(this.m_scheduleTitleLabel);
			this.m_scheduleTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_scheduleTitlePanel.Location = new System.Drawing.Point(0, 0);
			this.m_scheduleTitlePanel.Name = "m_scheduleTitlePanel";
			this.m_scheduleTitlePanel.Size = new System.Drawing.Size(310, 25);
			this.m_scheduleTitlePanel.TabIndex = 4;
			// 
			// m_scheduleTitleLabel
			// 
			this.m_scheduleTitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_scheduleTitleLabel.AutoEllipsis = true;
			this.m_scheduleTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.m_scheduleTitleLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_scheduleTitleLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_scheduleTitleLabel.Location = new System.Drawing.Point(26, 4);
			this.m_scheduleTitleLabel.Name = "m_scheduleTitleLabel";
			this.m_scheduleTitleLabel.Size = new System.Drawing.Size(277, 18);
			this.m_scheduleTitleLabel.TabIndex = 0;
			this.m_scheduleTitleLabel.Text = "Schedule:";
			// 
			// m_scheduleToolStrip
			// 
			this.m_scheduleToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_scheduleOpenButton,
			this.m_scheduleNewButton,
			this.m_schedulePrintBtn,
			this.m_scheduleSaveButton,
			this.m_scheduleDeleteBtn,
			this.m_scheduleItemPropertiesButton,
			this.m_scheduleUpButton,
			this.m_scheduleDownBtn,
			this.m_scheduleGoLiveBtn});
			this.m_scheduleToolStrip.Location = new System.Drawing.Point(0, 25);
			this.m_scheduleToolStrip.Name = "m_scheduleToolStrip";
			this.m_scheduleToolStrip.Size = new System.Drawing.Size(310, 25);
			this.m_scheduleToolStrip.TabIndex = 5;
			this.m_scheduleToolStrip.Text = "toolStrip1";
			this.m_scheduleToolStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnScheduleButtonClicked);
			// 
			// m_scheduleOpenButton
			// 
			this.m_scheduleOpenButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_scheduleOpenButton.Image = global::SundayWorship.WindowsUI.Properties.Resources.folder_open_table;
			this.m_scheduleOpenButton.ImageTransparentColor = System.Drawing.Color.Black;
			this.m_scheduleOpenButton.Name = "m_scheduleOpenButton";
			this.m_scheduleOpenButton.Size = new System.Drawing.Size(23, 22);
			this.m_scheduleOpenButton.Text = "Open";
			this.m_scheduleOpenButton.ToolTipText = "Open a saved schedule";
			// 
			// m_scheduleNewButton
			// 
			this.m_scheduleNewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_scheduleNewButton.Image = global::SundayWorship.WindowsUI.Properties.Resources.calendar__plus;
			this.m_scheduleNewButton.ImageTransparentColor = System.Drawing.Color.Black;
			this.m_scheduleNewButton.Name = "m_scheduleNewButton";
			this.m_scheduleNewButton.Size = new System.Drawing.Size(23, 22);
			this.m_scheduleNewButton.Text = "Create a new schedule";
			// 
			// m_scheduleSaveButton
			// 
			this.m_scheduleSaveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_scheduleSaveButton.Enabled = false;
			this.m_scheduleSaveButton.Image = ((System.Drawing.Image)(resources.GetObject("m_scheduleSaveButton.Image")));
			this.m_scheduleSaveButton.ImageTransparentColor = System.Drawing.Color.Black;
			this.m_scheduleSaveButton.Name = "m_scheduleSaveButton";
			this.m_scheduleSaveButton.Size = new System.Drawing.Size(23, 22);
			this.m_scheduleSaveButton.Text = "Save";
			this.m_scheduleSaveButton.ToolTipText = "Save the current schedule";
			// 
			// m_schedulePrintBtn
			// 
			this.m_schedulePrintBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_schedulePrintBtn.Image = global::SundayWorship.WindowsUI.Properties.Resources.printer;
			this.m_schedulePrintBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_schedulePrintBtn.Name = "m_schedulePrintBtn";
			this.m_schedulePrintBtn.Size = new System.Drawing.Size(23, 22);
			this.m_schedulePrintBtn.Text = "Print the current schedule";
			// 
			// m_scheduleDeleteBtn
			// 
			this.m_scheduleDeleteBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_scheduleDeleteBtn.Enabled = false;
			this.m_scheduleDeleteBtn.Image = global::SundayWorship.WindowsUI.Properties.Resources.cross_script;
			this.m_scheduleDeleteBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_scheduleDeleteBtn.Name = "m_scheduleDeleteBtn";
			this.m_scheduleDeleteBtn.Size = new System.Drawing.Size(23, 22);
			this.m_scheduleDeleteBtn.Text = "Delete";
			this.m_scheduleDeleteBtn.ToolTipText = "Delete entry from this schedule";
			// 
			// m_scheduleItemPropertiesButton
			// 
			this.m_scheduleItemPropertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_scheduleItemPropertiesButton.Enabled = false;
			this.m_scheduleItemPropertiesButton.Image = global::SundayWorship.WindowsUI.Properties.Resources.PropertiesHS;
			this.m_scheduleItemPropertiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_scheduleItemPropertiesButton.Name = "m_scheduleItemPropertiesButton";
			this.m_scheduleItemPropertiesButton.Size = new System.Drawing.Size(23, 22);
			this.m_scheduleItemPropertiesButton.Click += new System.EventHandler(this.OnScheduleItemPropertiesButtonClicked);
			// 
			// m_scheduleUpButton
			// 
			this.m_scheduleUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_scheduleUpButton.Enabled = false;
			this.m_scheduleUpButton.Image = ((System.Drawing.Image)(resources.GetObject("m_scheduleUpButton.Image")));
			this.m_scheduleUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_scheduleUpButton.Name = "m_scheduleUpButton";
			this.m_scheduleUpButton.Size = new System.Drawing.Size(23, 22);
			this.m_scheduleUpButton.Text = "Move schedule item up";
			// 
			// m_scheduleDownBtn
			// 
			this.m_scheduleDownBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_scheduleDownBtn.Enabled = false;
			this.m_scheduleDownBtn.Image = ((System.Drawing.Image)(resources.GetObject("m_scheduleDownBtn.Image")));
			this.m_scheduleDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_scheduleDownBtn.Name = "m_scheduleDownBtn";
			this.m_scheduleDownBtn.Size = new System.Drawing.Size(23, 22);
			this.m_scheduleDownBtn.Text = "Move schedule item down";
			// 
			// m_scheduleGoLiveBtn
			// 
			this.m_scheduleGoLiveBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_scheduleGoLiveBtn.Enabled = false;
			this.m_scheduleGoLiveBtn.Image = ((System.Drawing.Image)(resources.GetObject("m_scheduleGoLiveBtn.Image")));
			this.m_scheduleGoLiveBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_scheduleGoLiveBtn.Name = "m_scheduleGoLiveBtn";
			this.m_scheduleGoLiveBtn.Size = new System.Drawing.Size(23, 22);
			this.m_scheduleGoLiveBtn.Text = "Send to live";
			// 
			// m_scheduleList
			// 
			this.m_scheduleList.AllowDrop = true;
			this.m_scheduleList.ContextMenuStrip = this.ScheduleContextMenu;
			this.m_scheduleList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_scheduleList.FormattingEnabled = true;
			this.m_scheduleList.IntegralHeight = false;
			this.m_scheduleList.Location = new System.Drawing.Point(0, 50);
			this.m_scheduleList.Name = "m_scheduleList";
			this.m_scheduleList.Size = new System.Drawing.Size(310, 191);
			this.m_scheduleList.TabIndex = 6;
			this.m_scheduleList.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnScheduleDragDrop);
			this.m_scheduleList.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnScheduleDragEnter);
			// 
			// ScheduleContextMenu
			// 
			this.ScheduleContextMenu.Name = "ScheduleContextMenu";
			this.ScheduleContextMenu.Size = new System.Drawing.Size(61, 4);
			this.ScheduleContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnScheduleContextMenuItemClicked);
			// 
			// m_openScheduleDialog
			// 
			this.m_openScheduleDialog.DefaultExt = "sch";
			this.m_openScheduleDialog.Filter = "Sunday Worship schedules|*.sch";
			this.m_openScheduleDialog.Title = "Open schedule";
			// 
			// m_saveScheduleDialog
			// 
			this.m_saveScheduleDialog.DefaultExt = "sch";
			this.m_saveScheduleDialog.Filter = "Sunday Worship schedules|*.sch";
			this.m_saveScheduleDialog.Title = "Save schedule";
			// 
			// ScheduleManagerControl
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_scheduleList);
			this.Controls.Add(this.m_scheduleToolStrip);
			this.Controls.Add(this.m_scheduleTitlePanel);
			this.Name = "ScheduleManagerControl";
			this.Size = new System.Drawing.Size(310, 241);
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
			this.m_scheduleTitlePanel.ResumeLayout(false);
			this.m_scheduleToolStrip.ResumeLayout(false);
			this.m_scheduleToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Panel m_scheduleTitlePanel;
		private System.Windows.Forms.Label m_scheduleTitleLabel;
		private System.Windows.Forms.ToolStrip m_scheduleToolStrip;
		private System.Windows.Forms.ToolStripButton m_scheduleOpenButton;
		private System.Windows.Forms.ToolStripButton m_scheduleNewButton;
		private System.Windows.Forms.ToolStripButton m_scheduleSaveButton;
		private System.Windows.Forms.ToolStripButton m_schedulePrintBtn;
		private System.Windows.Forms.ToolStripButton m_scheduleDeleteBtn;
		private System.Windows.Forms.ToolStripButton m_scheduleItemPropertiesButton;
		private System.Windows.Forms.ToolStripButton m_scheduleUpButton;
		private System.Windows.Forms.ToolStripButton m_scheduleDownBtn;
		private System.Windows.Forms.ToolStripButton m_scheduleGoLiveBtn;
		private System.Windows.Forms.ListBox m_scheduleList;
		private System.Windows.Forms.OpenFileDialog m_openScheduleDialog;
		private System.Windows.Forms.SaveFileDialog m_saveScheduleDialog;
		private System.Windows.Forms.ContextMenuStrip ScheduleContextMenu;
	}
}
