using System.Windows;

namespace Seldavex.TitanPlatform.FirmwareUpgradeLibra
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
