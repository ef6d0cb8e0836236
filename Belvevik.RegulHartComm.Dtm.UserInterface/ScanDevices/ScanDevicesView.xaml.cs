/*
 * A WPF user control for the scan-devices view, whose content is declared in ScanDevicesView.xaml.
 */
using System.Windows.Controls;


namespace Belvevik.RegulHartComm.Dtm.UserInterface.ScanDevices
{
    /// <summary>
    ///     Interaction logic for ScanDevicesView.xaml
    /// </summary>
    public partial class ScanDevicesView : UserControl
    {
        public ScanDevicesView()
        {
            // Loads the controls declared in the XAML; they do not exist before this call.
            InitializeComponent();
        }
    }
}
