namespace ZALNERO.SuiteCommon.SuiteUi
{
    partial class SuiteAboutBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SuiteAboutBox));
            this.versionGroupBox = new global::ZALNERO.Common.UI.GroupBox();
            this.labelFirmwareVersionValue = new global::ZALNERO.Common.UI.Label();
            this.labelBuildVersionValue = new global::ZALNERO.Common.UI.Label();
            this.firmwareVersionLabel = new global::ZALNERO.Common.UI.Label();
            this.buildVersionLabel = new global::ZALNERO.Common.UI.Label();
            this.labelSuiteVersionValue = new global::ZALNERO.Common.UI.Label();
            this.suiteVersionLabel = new global::ZALNERO.Common.UI.Label();
            this.groupBoxEvrovex = new global::ZALNERO.Common.UI.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.websiteEvrovexLink = new System.Windows.Forms.LinkLabel();
            this.licenseWarning = new global::ZALNERO.Common.UI.Label();
            this.copyrightLabel = new global::ZALNERO.Common.UI.Label();
            this.licenseGroupBox = new global::ZALNERO.Common.UI.GroupBox();
            this.labelFirmwareModule = new global::ZALNERO.Common.UI.Label();
            this.versionGroupBox.SuspendLayout();
            this.groupBoxEvrovex.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // versionGroupBox
            // 
            this.versionGroupBox.CaptionFormat = default(global::ZALNERO.Common.UI.Wrap);
            this.versionGroupBox.CaptionTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.versionGroupBox.Controls.Add(this.labelFirmwareModule);
            this.versionGroupBox.Controls.Add(this.labelFirmwareVersionValue);
            this.versionGroupBox.Controls.Add(this.labelBuildVersionValue);
            this.versionGroupBox.Controls.Add(this.firmwareVersionLabel);
            this.versionGroupBox.Controls.Add(this.buildVersionLabel);
            this.versionGroupBox.Controls.Add(this.labelSuiteVersionValue);
            this.versionGroupBox.Controls.Add(this.suiteVersionLabel);
            resources.ApplyResources(this.versionGroupBox, "versionGroupBox");
            this.versionGroupBox.MakeRoomForImage = false;
            this.versionGroupBox.Name = "versionGroupBox";
            this.versionGroupBox.TabStop = false;
            // 
            // labelFirmwareVersionValue
            // 
            resources.ApplyResources(this.labelFirmwareVersionValue, "labelFirmwareVersionValue");
            this.labelFirmwareVersionValue.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.labelFirmwareVersionValue.BorderWidth = 1F;
            this.labelFirmwareVersionValue.Name = "labelFirmwareVersionValue";
            this.labelFirmwareVersionValue.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelFirmwareVersionValue.SubIndicatorItem01 = true;
            this.labelFirmwareVersionValue.SubText = "";
            this.labelFirmwareVersionValue.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // labelBuildVersionValue
            // 
            resources.ApplyResources(this.labelBuildVersionValue, "labelBuildVersionValue");
            this.labelBuildVersionValue.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.labelBuildVersionValue.BorderWidth = 1F;
            this.labelBuildVersionValue.Name = "labelBuildVersionValue";
            this.labelBuildVersionValue.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelBuildVersionValue.SubIndicatorItem01 = true;
            this.labelBuildVersionValue.SubText = "";
            this.labelBuildVersionValue.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // firmwareVersionLabel
            // 
            resources.ApplyResources(this.firmwareVersionLabel, "firmwareVersionLabel");
            this.firmwareVersionLabel.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.firmwareVersionLabel.BorderWidth = 1F;
            this.firmwareVersionLabel.Name = "firmwareVersionLabel";
            this.firmwareVersionLabel.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.firmwareVersionLabel.SubIndicatorItem01 = true;
            this.firmwareVersionLabel.SubText = "";
            this.firmwareVersionLabel.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // buildVersionLabel
            // 
            resources.ApplyResources(this.buildVersionLabel, "buildVersionLabel");
            this.buildVersionLabel.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.buildVersionLabel.BorderWidth = 1F;
            this.buildVersionLabel.Name = "buildVersionLabel";
            this.buildVersionLabel.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.buildVersionLabel.SubIndicatorItem01 = true;
            this.buildVersionLabel.SubText = "";
            this.buildVersionLabel.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // labelSuiteVersionValue
            // 
            resources.ApplyResources(this.labelSuiteVersionValue, "labelSuiteVersionValue");
            this.labelSuiteVersionValue.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.labelSuiteVersionValue.BorderWidth = 1F;
            this.labelSuiteVersionValue.Name = "labelSuiteVersionValue";
            this.labelSuiteVersionValue.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelSuiteVersionValue.SubIndicatorItem01 = true;
            this.labelSuiteVersionValue.SubText = "";
            this.labelSuiteVersionValue.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // suiteVersionLabel
            // 
            resources.ApplyResources(this.suiteVersionLabel, "suiteVersionLabel");
            this.suiteVersionLabel.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.suiteVersionLabel.BorderWidth = 1F;
            this.suiteVersionLabel.Name = "suiteVersionLabel";
            this.suiteVersionLabel.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.suiteVersionLabel.SubIndicatorItem01 = true;
            this.suiteVersionLabel.SubText = "";
            this.suiteVersionLabel.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // groupBoxEvrovex
            // 
            this.groupBoxEvrovex.CaptionFormat = default(global::ZALNERO.Common.UI.Wrap);
            this.groupBoxEvrovex.CaptionTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.groupBoxEvrovex.Controls.Add(this.pictureBox1);
            this.groupBoxEvrovex.Controls.Add(this.websiteEvrovexLink);
            this.groupBoxEvrovex.Controls.Add(this.licenseWarning);
            this.groupBoxEvrovex.Controls.Add(this.copyrightLabel);
            resources.ApplyResources(this.groupBoxEvrovex, "groupBoxEvrovex");
            this.groupBoxEvrovex.MakeRoomForImage = false;
            this.groupBoxEvrovex.Name = "groupBoxEvrovex";
            this.groupBoxEvrovex.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ZALNERO.SuiteCommon.SuiteUi.Properties.Resources.Evrovex_black_RGB;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // websiteEvrovexLink
            // 
            resources.ApplyResources(this.websiteEvrovexLink, "websiteEvrovexLink");
            this.websiteEvrovexLink.Name = "websiteEvrovexLink";
            this.websiteEvrovexLink.TabStop = true;
            this.websiteEvrovexLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.websiteEvrovexLink_LinkClicked);
            // 
            // licenseWarning
            // 
            this.licenseWarning.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.licenseWarning.BorderWidth = 1F;
            resources.ApplyResources(this.licenseWarning, "licenseWarning");
            this.licenseWarning.Name = "licenseWarning";
            this.licenseWarning.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.licenseWarning.SubIndicatorItem01 = true;
            this.licenseWarning.SubText = "";
            this.licenseWarning.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // copyrightLabel
            // 
            resources.ApplyResources(this.copyrightLabel, "copyrightLabel");
            this.copyrightLabel.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.copyrightLabel.BorderWidth = 1F;
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.copyrightLabel.SubIndicatorItem01 = true;
            this.copyrightLabel.SubText = "";
            this.copyrightLabel.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // licenseGroupBox
            // 
            this.licenseGroupBox.CaptionFormat = default(global::ZALNERO.Common.UI.Wrap);
            this.licenseGroupBox.CaptionTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            resources.ApplyResources(this.licenseGroupBox, "licenseGroupBox");
            this.licenseGroupBox.MakeRoomForImage = false;
            this.licenseGroupBox.Name = "licenseGroupBox";
            this.licenseGroupBox.TabStop = false;
            // 
            // labelFirmwareModule
            // 
            resources.ApplyResources(this.labelFirmwareModule, "labelFirmwareModule");
            this.labelFirmwareModule.BorderColor = System.Drawing.Color.FromArgb(60, 0, 0, 0);
            this.labelFirmwareModule.BorderWidth = 1F;
            this.labelFirmwareModule.Name = "labelFirmwareModule";
            this.labelFirmwareModule.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelFirmwareModule.SubIndicatorItem01 = true;
            this.labelFirmwareModule.SubText = "";
            this.labelFirmwareModule.SubTextColor = System.Drawing.Color.DarkGray;
            // 
            // SuiteAboutBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.licenseGroupBox);
            this.Controls.Add(this.versionGroupBox);
            this.Controls.Add(this.groupBoxEvrovex);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SuiteAboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SuiteAboutBox_FormClosed);
            this.versionGroupBox.ResumeLayout(false);
            this.versionGroupBox.PerformLayout();
            this.groupBoxEvrovex.ResumeLayout(false);
            this.groupBoxEvrovex.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private global::ZALNERO.Common.UI.GroupBox versionGroupBox;
        private global::ZALNERO.Common.UI.Label labelSuiteVersionValue;
        private global::ZALNERO.Common.UI.Label suiteVersionLabel;
        private global::ZALNERO.Common.UI.GroupBox groupBoxEvrovex;
        private System.Windows.Forms.LinkLabel websiteEvrovexLink;
        private global::ZALNERO.Common.UI.Label licenseWarning;
        private global::ZALNERO.Common.UI.Label copyrightLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private global::ZALNERO.Common.UI.Label labelBuildVersionValue;
        private global::ZALNERO.Common.UI.Label buildVersionLabel;
        private global::ZALNERO.Common.UI.Label labelFirmwareVersionValue;
        private global::ZALNERO.Common.UI.Label firmwareVersionLabel;
        private global::ZALNERO.Common.UI.GroupBox licenseGroupBox;
        private global::ZALNERO.Common.UI.Label labelFirmwareModule;
    }
}
