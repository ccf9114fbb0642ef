using System.Drawing;
using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Window for a page the embedded browser of CreateIssueBrowser opens in a new window.
    /// </summary>
    public class Popup : Form
    {
        public O2JWebBrowser WebBrowser1;

        public Popup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.WebBrowser1 = new O2JWebBrowser();
            this.SuspendLayout();
            // 
            // WebBrowser1
            // 
            this.WebBrowser1.Dock = DockStyle.Fill;
            this.WebBrowser1.Name = "WebBrowser1";
            this.WebBrowser1.ScriptErrorsSuppressed = true;
            // 
            // Popup
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.WebBrowser1);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "Popup";
            this.ResumeLayout(false);
        }
    }
}
