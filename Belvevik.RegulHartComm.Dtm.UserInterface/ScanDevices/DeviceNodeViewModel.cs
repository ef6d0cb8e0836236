/*
 * Holds one node of the device tree shown in the scan view: a name that raises change
 * notifications and a collection of child nodes, so entries can nest.
 */
using System.Collections.ObjectModel;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ScanDevices
{
    public class DeviceNodeViewModel : PropertyNotificationObject
    {
        private string _name = string.Empty;

        public string Name
        {
            get => _name;
            set
            {
                // Null is ignored, so Name keeps its previous value and starts out empty rather
                // than null.
                if (value == null) return;
                SetProperty(ref _name, value, nameof(Name));
            }
        }

        public ObservableCollection<DeviceNodeViewModel> Nodes { get; } = new ObservableCollection<DeviceNodeViewModel>();
    }
}
