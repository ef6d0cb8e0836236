/*
 * Turns scan results into the tree shown by the scan view, with channels at the top, their master
 * devices below them, and slave devices as leaves.
 */
using System.Collections.ObjectModel;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ScanDevices
{
    public class ScanDevicesViewModel : PropertyNotificationObject
    {
        public ObservableCollection<DeviceNodeViewModel> Nodes { get; } = new ObservableCollection<DeviceNodeViewModel>();

        public void Update(ChannelDeviceInfo[] channels)
        {
            // The tree is rebuilt from scratch on each call, so nodes from earlier results never
            // remain.
            Nodes.Clear();
            foreach (var ch in channels)
            {
                var chNode = new DeviceNodeViewModel { Name = ch.Name };
                foreach (var m in ch.MasterDevices)
                {
                    var mNode = new DeviceNodeViewModel { Name = m.Name };
                    foreach (var s in m.SlaveDevices)
                        mNode.Nodes.Add(new DeviceNodeViewModel { Name = $"{s.Name} ({s.ShortAdr})" });
                    chNode.Nodes.Add(mNode);
                }
                Nodes.Add(chNode);
            }
        }
    }
}
