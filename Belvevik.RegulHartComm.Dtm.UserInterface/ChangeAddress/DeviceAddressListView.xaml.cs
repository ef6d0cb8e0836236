/*
 * Code-behind for the WPF view that the address-list controller creates, exposes as its control,
 * and binds to its view model.
 */
using System.Windows;
using System.Windows.Controls;


namespace Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress
{
    /// <summary>
    ///     Interaction logic for DeviceAddressListView.xaml
    /// </summary>
    public partial class DeviceAddressListView : UserControl
    {
        public DeviceAddressListView()
        {
            // Loads the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
