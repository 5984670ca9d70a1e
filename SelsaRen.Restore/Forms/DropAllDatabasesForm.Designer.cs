namespace SelsaRen.Restore.Forms
{
    partial class DropAllDatabasesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropAllDatabasesForm));
            this.ppDropProgress = new DevExpress.XtraWaitForm.ProgressPanel();
            this.SuspendLayout();
            // 
            // ppDropProgress
            // 
            this.ppDropProgress.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ppDropProgress.Appearance.Options.UseBackColor = true;
            this.ppDropProgress.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.ppDropProgress.Caption = "SelsaRen Restore";
            this.ppDropProgress.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.ppDropProgress.Description = "Removing all restored databases";
            this.ppDropProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ppDropProgress.Location = new System.Drawing.Point(0, 0);
            this.ppDropProgress.Name = "ppDropProgress";
            this.ppDropProgress.ShowToolTips = false;
            this.ppDropProgress.Size = new System.Drawing.Size(300, 100);
            this.ppDropProgress.TabIndex = 3;
            this.ppDropProgress.Text = "progressPanel1";
            this.ppDropProgress.UseWaitCursor = true;
            // 
            // DropAllDatabasesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 100);
            this.Controls.Add(this.ppDropProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DropAllDatabasesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelsaRen Restore";
            this.Shown += new System.EventHandler(this.DropAllDatabasesForm_Shown);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraWaitForm.ProgressPanel ppDropProgress;
    }
}
