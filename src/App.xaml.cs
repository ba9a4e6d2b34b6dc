using System.Windows;

namespace WpfAppUpdate
{
    public partial class App : Application
    {
    }
}
