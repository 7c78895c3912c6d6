using System.Windows;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// The program's start: opens the <see cref="MainWindow"/> (StartupUri in App.xaml).
    /// </summary>
    public partial class App : Application
    {
    }
}
