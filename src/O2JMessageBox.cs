using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Non-modal confirmation with an optional link to the issue it is about.
    /// </summary>
    public class O2JMessageBox : Form
    {
        private readonly ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        private readonly string _url;

        private Label labelText;
        private LinkLabel linkLabelUrl;
        private Button buttonOk;

        public O2JMessageBox(string text, string title) : this(text, title, null)
        {
        }

        public O2JMessageBox(string text, string title, string url)
        {
            _url = url;
            InitializeComponent();
            this.Text = title;
            this.labelText.Text = text;
            this.labelText.Height = TextRenderer.MeasureText(text ?? "", this.labelText.Font, new Size(this.labelText.Width, 0), TextFormatFlags.WordBreak).Height + 4;
            int top = this.labelText.Bottom + 8;
            if (!string.IsNullOrEmpty(url))
            {
                this.linkLabelUrl.Text = url;
                this.linkLabelUrl.Top = top;
                top = this.linkLabelUrl.Bottom + 8;
            }
            else
            {
                this.linkLabelUrl.Visible = false;
            }
            this.buttonOk.Top = top + 4;
            this.ClientSize = new Size(this.ClientSize.Width, this.buttonOk.Bottom + 12);
        }

        private void linkLabelUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.linkLabelUrl.LinkVisited = true;
            Process.Start(new ProcessStartInfo(_url));
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelText = new Label();
            this.linkLabelUrl = new LinkLabel();
            this.buttonOk = new Button();
            this.SuspendLayout();
            // 
            // labelText
            // 
            this.labelText.Location = new Point(12, 16);
            this.labelText.Size = new Size(376, 20);
            this.labelText.Name = "labelText";
            // 
            // linkLabelUrl
            // 
            this.linkLabelUrl.AutoEllipsis = true;
            this.linkLabelUrl.Location = new Point(12, 44);
            this.linkLabelUrl.Size = new Size(376, 20);
            this.linkLabelUrl.Name = "linkLabelUrl";
            this.linkLabelUrl.TabIndex = 1;
            this.linkLabelUrl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelUrl_LinkClicked);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonOk.Location = new Point(313, 72);
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = _resMan.GetString("ok");
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // O2JMessageBox
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonOk;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(400, 110);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.linkLabelUrl);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "O2JMessageBox";
            this.ResumeLayout(false);
        }
    }
}
