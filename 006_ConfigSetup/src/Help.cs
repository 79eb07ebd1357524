/*
 * A help window whose only control is a docked web browser; the form itself has no navigation
 * logic.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Config.Setup
{
    /// <summary>
    /// Shows help in a browser that fills the form; the page, help.html in the program's folder,
    /// is set as its start address in InitializeComponent.
    /// </summary>
    public class Help : Form
    {
        private WebBrowser webBrowser1;

        private IContainer components = null;
        public Help()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The container is disposed only on a Dispose() call, not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(284, 262);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.Url = new System.Uri(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "help.html"), System.UriKind.Absolute);
            // 
            // Help
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.webBrowser1);
            this.Name = "Help";
            this.Text = "Help";
            this.ResumeLayout(false);
        }
    }
}
