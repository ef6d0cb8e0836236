using System.Collections.Generic;
using System.Collections.ObjectModel;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress
{
    /// <summary>
    /// Holds one channel and its field devices for the address tree. Duplicate addresses are
    /// checked per channel, so two channels may reuse the same address.
    /// </summary>
    public class ChannelViewModel : PropertyNotificationObject
    {
        private readonly ObservableCollection<DeviceAddressInfoViewModel> _deviceAdrInfoList = new ObservableCollection<DeviceAddressInfoViewModel>();
        private string _channelName = string.Empty;

        public ChannelViewModel()
        {
            DeviceAdrInfoList = new ReadOnlyObservableCollection<DeviceAddressInfoViewModel>(_deviceAdrInfoList);
        }

        /// <summary>
        ///     Checks that enumerable _deviceAdrInfoList contains unique IDs for the newly set device address.
        /// </summary>
        /// <returns>The check result.</returns>
        public bool CheckAddresses()
        {
            // Only addresses within this channel are compared. An empty channel passes.
            var adrSet = new HashSet<uint>();
            foreach (var adrInfo in _deviceAdrInfoList)
            {
                // The first repeat fails the check, so with addresses 1, 2, 1 the result is false
                // once the third entry is reached.
                if (adrSet.Contains(adrInfo.DeviceAdr))
                {
                    return false;
                }

                adrSet.Add(adrInfo.DeviceAdr);
            }

            return true;
        }

        /// <summary>
        ///     Gets or sets the name of the channel.
        /// </summary>
        /// <value>The name of the channel.</value>
        public string ChannelName
        {
            get => _channelName;
            set
            {
                // A null name is ignored and the previous name stays, so the bound text never
                // becomes null.
                if (value == null)
                {
                    return;
                }
                
                SetProperty(ref _channelName, value);
            }
        }

        /// <summary>
        ///     Gets the device list.
        /// </summary>
        /// <value>The device list.</value>
        public ReadOnlyObservableCollection<DeviceAddressInfoViewModel> DeviceAdrInfoList { get; }

        /// <summary>
        ///     Updates the device list.
        /// </summary>
        /// <param name="deviceList">The new device list.</param>
        public void UpdateDeviceList(IEnumerable<DeviceAdrInfo> deviceList)
        {
            // Clearing first replaces the whole list. Any unsaved address edits in this channel
            // are lost on each device info update.
            _deviceAdrInfoList.Clear();

            foreach (var newDeviceInfo in deviceList)
            {
                // The system tag is only settable through the constructor, so it is carried over
                // here and identifies the device when the addresses are written back.
                _deviceAdrInfoList.Add(new DeviceAddressInfoViewModel(newDeviceInfo.SystemTag)
                {
                    DeviceAdr = newDeviceInfo.ShortAddress,
                    DeviceName = newDeviceInfo.DeviceName,
                    DeviceType = newDeviceInfo.DeviceType
                });
            }
        }
    }
}
