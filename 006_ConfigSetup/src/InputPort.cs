/*
 * A dialog that shows the TracerPort value stored under an HKLM registry key and lets the user
 * enter a new one. On load, the current value goes into a read-only box. OK checks the number,
 * writes it back, restarts the ArchiveTracerMT processes and closes the dialog. The new-port box
 * takes only digits, Delete and Backspace: KeyDown decides whether a key is invalid and sets a
 * flag, and the KeyPress that follows uses the flag to drop the character.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Diagnostics;

namespace Config.Setup
{
    public class InputPort : Form
    {
        private Button buttonCancel;
        private Button buttonOK;
        private TextBox textBoxNewPort;
        private TextBox textBoxOldPort;
        private Label labelNewPort;
        private Label labelOldPort;
		/// <summary>
		/// Set on each KeyDown and cleared by the next KeyPress; true means that character is
		/// swallowed.
		/// </summary>
		private bool m_invalidKey = false;

        private IContainer components = null;

        public InputPort()
        {
            InitializeComponent();
        }


        private void InputPort_Load(object sender, EventArgs e)
        {
			 try
			 {
				  int port;
				  // If the key is missing, OpenSubKey returns null and GetValue throws; that, or a
				  // stored value that is not an int, ends in the catch. A missing value shows as
				  // 0.
				  using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regkey))
				  {
						port = (int) key.GetValue("TracerPort", 0);
				  }
				  textBoxOldPort.Text = port.ToString(); 
				  textBoxNewPort.Focus();
			 }
			 catch (Exception)
			 {
				 textBoxOldPort.Text = "";
				 MessageBox.Show(UserMessages.LOAD_PORT_ERROR, this.Text);
			 }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			 try
			 {
				  int port = Convert.ToInt32(textBoxNewPort.Text);

				  // Accepts 0 or 1024 through 65535, e.g. 80 and 70000 are rejected while 8080 and
				  // 0 pass. Empty or non-numeric text throws in Convert.ToInt32 and ends in the
				  // save-error branch.
				  if (((port >= 65536) || (port <= 1023)) && (port != 0))
				  {
						MessageBox.Show(UserMessages.ENTER_VALID_PORT, this.Text);
						textBoxNewPort.Text = "";
						textBoxNewPort.Focus();
				  }
				  else
				  {
						// Opened writable; if that is refused or the key is missing, the catch
						// runs and nothing is restarted.
						using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regkey, true))
						{
							 key.SetValue("TracerPort", port);
						}
						Restart();
						this.Close();
				  }
			 }
			 catch (Exception)
			 {
				  textBoxNewPort.Text = "";
				  textBoxNewPort.Focus();
				  MessageBox.Show(UserMessages.SAVE_PORT_ERROR, this.Text);
			 }
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			 this.Close();
		}

        private static string regkey = @"Software\CG\PACS";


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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputPort));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.textBoxNewPort = new System.Windows.Forms.TextBox();
			this.textBoxOldPort = new System.Windows.Forms.TextBox();
			this.labelNewPort = new System.Windows.Forms.Label();
			this.labelOldPort = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = null;
			this.buttonCancel.AccessibleName = null;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackgroundImage = null;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = null;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.AccessibleDescription = null;
			this.buttonOK.AccessibleName = null;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.BackgroundImage = null;
			this.buttonOK.Font = null;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// textBoxNewPort
			// 
			this.textBoxNewPort.AccessibleDescription = null;
			this.textBoxNewPort.AccessibleName = null;
			resources.ApplyResources(this.textBoxNewPort, "textBoxNewPort");
			this.textBoxNewPort.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBoxNewPort.BackgroundImage = null;
			this.textBoxNewPort.Font = null;
			this.textBoxNewPort.Name = "textBoxNewPort";
			this.textBoxNewPort.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxNewPort_KeyDown);
			this.textBoxNewPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxNewPort_KeyPress);
			// 
			// textBoxOldPort
			// 
			this.textBoxOldPort.AccessibleDescription = null;
			this.textBoxOldPort.AccessibleName = null;
			resources.ApplyResources(this.textBoxOldPort, "textBoxOldPort");
			this.textBoxOldPort.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBoxOldPort.BackgroundImage = null;
			this.textBoxOldPort.Font = null;
			this.textBoxOldPort.Name = "textBoxOldPort";
			this.textBoxOldPort.ReadOnly = true;
			this.textBoxOldPort.TabStop = false;
			// 
			// labelNewPort
			// 
			this.labelNewPort.AccessibleDescription = null;
			this.labelNewPort.AccessibleName = null;
			resources.ApplyResources(this.labelNewPort, "labelNewPort");
			this.labelNewPort.Font = null;
			this.labelNewPort.Name = "labelNewPort";
			// 
			// labelOldPort
			// 
			this.labelOldPort.AccessibleDescription = null;
			this.labelOldPort.AccessibleName = null;
			resources.ApplyResources(this.labelOldPort, "labelOldPort");
			this.labelOldPort.Font = null;
			this.labelOldPort.Name = "labelOldPort";
			// 
			// InputPort
			// 
			this.AcceptButton = this.buttonOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = null;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxNewPort);
			this.Controls.Add(this.textBoxOldPort);
			this.Controls.Add(this.labelNewPort);
			this.Controls.Add(this.labelOldPort);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = null;
			this.Name = "InputPort";
			this.Load += new System.EventHandler(this.InputPort_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
        }



		/// <summary>
		/// Kills every process whose name contains ArchiveTracerMT, ignoring case, and waits up to
		/// 5 s for each before starting a new one. A process that cannot be killed is passed over.
		/// Any other error, including a failed start, is ignored.
		/// </summary>
		private void Restart()
		{
			 try
			 {
				  Process[] procs = Process.GetProcesses();
					 foreach (Process proc in procs)
					 {
						  int index = proc.ProcessName.IndexOf("ArchiveTracerMT", 0, StringComparison.CurrentCultureIgnoreCase);

						  if (index >= 0)
						  {
								try
								{
									 proc.Kill();
									 proc.WaitForExit(5000);
								}
								catch (Exception)
								{}
						  }
					 }
				Process.Start("ArchiveTracerMT.exe");
			 }
			 catch (Exception)
			 {}
		}

        /// <summary>
        /// Runs on KeyPress, so one flagged KeyDown blocks only the next character.
        /// </summary>
        private void ResetInvalidKey(KeyPressEventArgs e)
        {
            if (m_invalidKey)
            {
                e.Handled = true;
            }
            m_invalidKey = false;
        }

        /// <summary>
        /// Flags any key that is neither a top-row digit (D0–D9) nor a keypad digit (NumPad0–NumPad9),
        /// except Delete and Backspace, so the following KeyPress drops it. Each key decides anew,
        /// as keys such as the arrows have no KeyPress that would clear the flag; a digit with
        /// Shift or another modifier held stays flagged.
        /// </summary>
        private void ValidateKeyAsNr(KeyEventArgs e)
        {
            m_invalidKey = e.Modifiers != Keys.None;
            if (((e.KeyCode < Keys.D0) || (e.KeyCode > Keys.D9)) && ((e.KeyCode < Keys.NumPad0) || (e.KeyCode > Keys.NumPad9)))
            {
                if ((e.KeyCode != Keys.Delete) && (e.KeyCode != Keys.Back))
                {
                    m_invalidKey = true;
                }
            }
        }

        private void textBoxNewPort_KeyDown(object sender, KeyEventArgs e)
        {
            ValidateKeyAsNr(e);
        }

        private void textBoxNewPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            ResetInvalidKey(e);
        }
    }

}
