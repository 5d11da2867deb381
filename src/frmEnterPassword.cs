/*
 * Modal WinForms dialog that asks the user for a password. The OK button copies the text box
 * contents into Password and closes with DialogResult.OK. Cancel closes without setting Password,
 * so callers should read it only after an OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class frmEnterPassword : System.Windows.Forms.Form
    {
        #region Member Variables

        private string m_sPassword;

        private System.ComponentModel.IContainer components;

        #endregion Member Variables

        #region Properties

        /// <summary>
        /// Stays null until OK is clicked; the private setter means only btnOk_Click fills it.
        /// </summary>
        public string Password
        {
            get { return m_sPassword; }
            private set { m_sPassword = value; }
        }

        #endregion Properties

        #region Constructor

        public frmEnterPassword()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Event Handlers

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Password = textPassword.Text;

            this.DialogResult = DialogResult.OK;

            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Leaves Password untouched; the button's DialogResult.Cancel setting supplies the
            // result the caller sees.
            this.Close();
        }

        #endregion Event Handlers

        #region Overridden Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Overridden Methods

        /// <summary>
        /// The password box masks input with PasswordChar 'l' drawn in the Wingdings font, so the
        /// mask glyph depends on that font.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            labelPrompt = new Label();
            labelMessage = new Label();
            textPassword = new TextBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // 
            // labelPrompt
            // 
            labelPrompt.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            labelPrompt.BorderStyle = BorderStyle.Fixed3D;
            labelPrompt.Location = new Point(8, 16);
            labelPrompt.Name = "lblPassword";
            labelPrompt.Size = new Size(324, 20);
            labelPrompt.TabIndex = 0;
            labelPrompt.Text = "Enter your password:";
            labelPrompt.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelMessage
            // 
            labelMessage.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            labelMessage.AutoSize = true;
            labelMessage.Location = new Point(8, 72);
            labelMessage.Name = "lblOperatorAccess";
            labelMessage.Size = new Size(308, 13);
            labelMessage.TabIndex = 1;
            labelMessage.Text = "(*Operator access will give you an operator view of the Configuration window.)";
            // 
            // textPassword
            // 
            textPassword.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            textPassword.BackColor = Color.FromKnownColor(KnownColor.HotTrack);
            textPassword.Font = new Font("Wingdings", 15.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)2);
            textPassword.ForeColor = Color.FromArgb(0, 0, 192);
            textPassword.Location = new Point(8, 40);
            textPassword.Name = "txtPassword";
            textPassword.PasswordChar = 'l';
            textPassword.Size = new Size(324, 27);
            textPassword.TabIndex = 2;
            // 
            // buttonOk
            // 
            buttonOk.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new Point(176, 96);
            buttonOk.Name = "btnOk";
            buttonOk.Size = new Size(75, 23);
            buttonOk.TabIndex = 3;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler(btnOk_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(256, 96);
            buttonCancel.Name = "btnCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // frmEnterPassword
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(338, 127);
            ControlBox = false;
            Controls.Add(labelPrompt);
            Controls.Add(labelMessage);
            Controls.Add(textPassword);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            Name = "frmEnterPassword";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Password Entry";
            TopMost = true;
            ResumeLayout(false);
            PerformLayout();
        }

        internal Label labelPrompt;
        internal Label labelMessage;
        internal TextBox textPassword;
        internal Button buttonOk;
        internal Button buttonCancel;
    }
}
