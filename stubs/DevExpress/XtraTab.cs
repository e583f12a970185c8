// Stand-in for DevExpress.XtraTab (not served here): a plain TabControl and its pages.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage
        {
            get => (XtraTabPage)SelectedTab;
            set => SelectedTab = value;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A page with PageVisible = false leaves the tab strip.</summary>
    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;

        public bool PageVisible
        {
            get => pageVisible;
            set
            {
                pageVisible = value;
                if (!value && Parent is TabControl tabControl) tabControl.TabPages.Remove(this);
            }
        }
    }
}
