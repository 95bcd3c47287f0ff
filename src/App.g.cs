// The generated half of App, as the Silverlight build writes it from App.xaml.
namespace TestTreeView1
{
    public partial class App
    {
        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/TestTreeView1;component/App.xaml", System.UriKind.Relative));
        }
    }
}
