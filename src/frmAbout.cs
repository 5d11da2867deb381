using System;
using System.Drawing;
using System.Windows.Forms;
namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class frmAbout : System.Windows.Forms.Form
    {
        #region Constructor

        public frmAbout()
        {
            // The labels only exist after this call, so their texts must be set afterwards.
            InitializeComponent();
            labelProduct.Text = AppConfig.AssemblyInfo.ProductName;
            labelVersion.Text = "Version " + AppConfig.AssemblyInfo.Version;
            labelCopyright.Text = AppConfig.AssemblyInfo.Copyright;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Shows the about box as a dialog of the owner.
        /// </summary>
        public static void ShowAbout(IWin32Window owner)
        {
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so the using
            // block releases it.
            using (frmAbout about = new frmAbout())
            {
                about.ShowDialog(owner);
            }
        }

        #endregion Methods

        private void InitializeComponent()
        {
            labelProduct = new Label();
            labelVersion = new Label();
            labelCopyright = new Label();
            buttonOk = new Button();
            SuspendLayout();
            // 
            // labelProduct
            // 
            labelProduct.AutoSize = true;
            labelProduct.Location = new Point(12, 12);
            labelProduct.Name = "labelProduct";
            labelProduct.TabIndex = 0;
            // 
            // labelVersion
            // 
            labelVersion.AutoSize = true;
            labelVersion.Location = new Point(12, 36);
            labelVersion.Name = "labelVersion";
            labelVersion.TabIndex = 1;
            // 
            // labelCopyright
            // 
            labelCopyright.AutoSize = true;
            labelCopyright.Location = new Point(12, 60);
            labelCopyright.Name = "labelCopyright";
            labelCopyright.TabIndex = 2;
            // 
            // buttonOk
            // 
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new Point(217, 88);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(75, 23);
            buttonOk.TabIndex = 3;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            // 
            // frmAbout
            // 
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(304, 123);
            Controls.Add(labelProduct);
            Controls.Add(labelVersion);
            Controls.Add(labelCopyright);
            Controls.Add(buttonOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAbout";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About";
            ResumeLayout(false);
            PerformLayout();
        }

        internal Label labelProduct;
        internal Label labelVersion;
        internal Label labelCopyright;
        internal Button buttonOk;
    }
}
