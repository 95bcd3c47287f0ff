// The generated half of MainPage, as the Silverlight build writes it from MainPage.xaml.
namespace TestTreeView1
{
    public partial class MainPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;

        internal Telerik.Windows.Controls.RadTreeView RadTreeView1;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/TestTreeView1;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
            this.RadTreeView1 = (Telerik.Windows.Controls.RadTreeView)this.FindName("RadTreeView1");
        }
    }
}
