using System;
using AvForm;

namespace IMailer
{
    /// <summary>
    /// Un message dans sa propre fenêtre
    /// </summary>
    public class IMailReader : VForm
    {
        private CtrlIMailReader ctrlIMailReader;
        private string _NoMail;
        private string _Directory;

        public IMailReader(string NoMail, string Directory)
        {
            _NoMail = NoMail;
            _Directory = Directory;
            InitializeComponent();
            // The window title follows the subject once the control reports the message loaded.
            ctrlIMailReader.OnMsgLoaded += (sender, e) => { this.Text = ctrlIMailReader.Email.Subject; };
        }

        private void IMailReader_Load(object sender, EventArgs e)
        {
            // Loading waits for Load, after InitializeComponent has created the control.
            ctrlIMailReader.LoadIMail(_NoMail, _Directory);
        }

        #region Code généré par le Concepteur Windows Form
        private void InitializeComponent()
        {
            this.ctrlIMailReader = new CtrlIMailReader();
            this.SuspendLayout();
            // 
            // ctrlIMailReader
            // 
            this.ctrlIMailReader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlIMailReader.Name = "ctrlIMailReader";
            // 
            // IMailReader
            // 
            this.AuthorizePlugin = false;
            this.ClientSize = new System.Drawing.Size(800, 400);
            this.Controls.Add(this.ctrlIMailReader);
            this.Name = "IMailReader";
            this.Text = "Message";
            this.Load += new System.EventHandler(this.IMailReader_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
