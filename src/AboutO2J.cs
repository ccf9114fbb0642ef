using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Shows the add-in's name and version.
    /// </summary>
    public class AboutO2J : Form
    {
        private readonly ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());

        private Label labelName;
        private Label labelVersion;
        private Button buttonOk;

        public AboutO2J()
        {
            InitializeComponent();
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            this.Text = string.Format(_resMan.GetString("aboutTitle"), assemblyName.Name);
            this.labelName.Text = assemblyName.Name;
            this.labelVersion.Text = string.Format(_resMan.GetString("aboutVersion"), assemblyName.Version);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.labelVersion = new Label();
            this.buttonOk = new Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Font = new Font(Control.DefaultFont.FontFamily, 12F, FontStyle.Bold);
            this.labelName.Location = new Point(12, 16);
            this.labelName.Size = new Size(296, 26);
            this.labelName.Name = "labelName";
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new Point(12, 48);
            this.labelVersion.Size = new Size(296, 20);
            this.labelVersion.Name = "labelVersion";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new Point(233, 80);
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Text = _resMan.GetString("ok");
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // AboutO2J
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonOk;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(320, 117);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "AboutO2J";
            this.ResumeLayout(false);
        }
    }
}
