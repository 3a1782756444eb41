namespace Youtube_Downloader {
	partial class mainFrm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainFrm));
			this.txtUrls = new System.Windows.Forms.TextBox();
			this.pasteButton = new System.Windows.Forms.Button();
			this.clearButton = new System.Windows.Forms.Button();
			this.videoButton = new System.Windows.Forms.Button();
			this.audioButton = new System.Windows.Forms.Button();
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.videoOpt = new System.Windows.Forms.ComboBox();
			this.audioOpt = new System.Windows.Forms.ComboBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.progIndicator = new System.Windows.Forms.ProgressBar();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sectionButton = new System.Windows.Forms.Button();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtUrls
			// 
			this.txtUrls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtUrls.Location = new System.Drawing.Point(12, 83);
			this.txtUrls.Multiline = true;
			this.txtUrls.Name = "txtUrls";
			this.txtUrls.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtUrls.Size = new System.Drawing.Size(560, 72);
			this.txtUrls.TabIndex = 0;
			this.txtUrls.TextChanged += new System.EventHandler(this.txtUrls_TextChanged);
			// 
			// pasteButton
			// 
			this.pasteButton.Location = new System.Drawing.Point(12, 34);
			this.pasteButton.Name = "pasteButton";
			this.pasteButton.Size = new System.Drawing.Size(75, 23);
			this.pasteButton.TabIndex = 1;
			this.pasteButton.Text = "Paste";
			this.pasteButton.UseVisualStyleBackColor = true;
			this.pasteButton.Click += new System.EventHandler(this.pasteButton_Click);
			// 
			// clearButton
			// 
			this.clearButton.Location = new System.Drawing.Point(93, 34);
			this.clearButton.Name = "clearButton";
			this.clearButton.Size = new System.Drawing.Size(75, 23);
			this.clearButton.TabIndex = 2;
			this.clearButton.Text = "Clear";
			this.clearButton.UseVisualStyleBackColor = true;
			this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
			// 
			// videoButton
			// 
			this.videoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.videoButton.Location = new System.Drawing.Point(326, 34);
			this.videoButton.Name = "videoButton";
			this.videoButton.Size = new System.Drawing.Size(120, 23);
			this.videoButton.TabIndex = 4;
			this.videoButton.Text = "Video Download";
			this.videoButton.UseVisualStyleBackColor = true;
			this.videoButton.Click += new System.EventHandler(this.videoButton_Click);
			// 
			// audioButton
			// 
			this.audioButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.audioButton.Location = new System.Drawing.Point(452, 34);
			this.audioButton.Name = "audioButton";
			this.audioButton.Size = new System.Drawing.Size(120, 23);
			this.audioButton.TabIndex = 3;
			this.audioButton.Text = "Audio Download";
			this.audioButton.UseVisualStyleBackColor = true;
			this.audioButton.Click += new System.EventHandler(this.audioButton_Click);
			// 
			// txtOutput
			// 
			this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtOutput.Location = new System.Drawing.Point(12, 159);
			this.txtOutput.Multiline = true;
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.ReadOnly = true;
			this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtOutput.Size = new System.Drawing.Size(560, 162);
			this.txtOutput.TabIndex = 5;
			// 
			// videoOpt
			// 
			this.videoOpt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.videoOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.videoOpt.FormattingEnabled = true;
			this.videoOpt.Location = new System.Drawing.Point(13, 329);
			this.videoOpt.Name = "videoOpt";
			this.videoOpt.Size = new System.Drawing.Size(121, 21);
			this.videoOpt.TabIndex = 6;
			this.videoOpt.SelectedIndexChanged += new System.EventHandler(this.videoOpt_SelectedIndexChanged);
			// 
			// audioOpt
			// 
			this.audioOpt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.audioOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.audioOpt.FormattingEnabled = true;
			this.audioOpt.Location = new System.Drawing.Point(140, 329);
			this.audioOpt.Name = "audioOpt";
			this.audioOpt.Size = new System.Drawing.Size(121, 21);
			this.audioOpt.TabIndex = 7;
			this.audioOpt.SelectedIndexChanged += new System.EventHandler(this.audioOpt_SelectedIndexChanged);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Location = new System.Drawing.Point(452, 329);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(120, 23);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel Download";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 67);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(310, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "Place URLs Here (You can place mutiple URLs in multiple lines.)";
			// 
			// progIndicator
			// 
			this.progIndicator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.progIndicator.Location = new System.Drawing.Point(279, 329);
			this.progIndicator.Name = "progIndicator";
			this.progIndicator.Size = new System.Drawing.Size(167, 23);
			this.progIndicator.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progIndicator.TabIndex = 10;
			// 
			// menuStrip1
			// 
			this.menuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Padding = new System.Windows.Forms.Padding(3, 1, 0, 1);
			this.menuStrip1.Size = new System.Drawing.Size(584, 24);
			this.menuStrip1.TabIndex = 11;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.checkUpdateToolStripMenuItem,
			this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 22);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// checkUpdateToolStripMenuItem
			// 
			this.checkUpdateToolStripMenuItem.Name = "checkUpdateToolStripMenuItem";
			this.checkUpdateToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
			this.checkUpdateToolStripMenuItem.Text = "Check for Update...";
			this.checkUpdateToolStripMenuItem.Click += new System.EventHandler(this.checkUpdateToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 22);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
			this.aboutToolStripMenuItem.Text = "About Youtube Downloader...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// sectionButton
			// 
			this.sectionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sectionButton.Location = new System.Drawing.Point(245, 34);
			this.sectionButton.Name = "sectionButton";
			this.sectionButton.Size = new System.Drawing.Size(75, 23);
			this.sectionButton.TabIndex = 12;
			this.sectionButton.Text = "Section...";
			this.sectionButton.UseVisualStyleBackColor = true;
			this.sectionButton.Click += new System.EventHandler(this.sectionButton_Click);
			// 
			// mainFrm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 361);
			this.Controls.Add(this.sectionButton);
			this.Controls.Add(this.progIndicator);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.audioOpt);
			this.Controls.Add(this.videoOpt);
			this.Controls.Add(this.txtOutput);
			this.Controls.Add(this.videoButton);
			this.Controls.Add(this.audioButton);
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.pasteButton);
			this.Controls.Add(this.txtUrls);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "mainFrm";
			this.Text = "Youtube Downloader";
			this.Activated += new System.EventHandler(this.mainFrm_Activated);
			this.Load += new System.EventHandler(this.mainFrm_Load);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.TextBox txtUrls;
		private System.Windows.Forms.Button pasteButton;
		private System.Windows.Forms.Button clearButton;
		private System.Windows.Forms.Button videoButton;
		private System.Windows.Forms.Button audioButton;
		private System.Windows.Forms.TextBox txtOutput;
		private System.Windows.Forms.ComboBox videoOpt;
		private System.Windows.Forms.ComboBox audioOpt;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progIndicator;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem checkUpdateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.Button sectionButton;
	}
}
