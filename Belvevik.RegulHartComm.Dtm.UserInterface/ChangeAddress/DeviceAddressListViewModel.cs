using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress
{
    /// <summary>
    /// Holds the channels of the address tree and the address range that the DTM reported.
    /// </summary>
    public class DeviceAddressListViewModel : PropertyNotificationObject
    {
        private readonly ObservableCollection<ChannelViewModel> _channels = new ObservableCollection<ChannelViewModel>();
        private int _minAddress;
        private int _maxAddress;

        public DeviceAddressListViewModel()
        {
            Channels = new ReadOnlyObservableCollection<ChannelViewModel>(_channels);
        }

        /// <summary>
        ///     Gets the channels that the tree shows.
        /// </summary>
        /// <value>The channels.</value>
        public ReadOnlyObservableCollection<ChannelViewModel> Channels { get; }

        /// <summary>
        ///     Gets or sets the lowest device address.
        /// </summary>
        /// <value>The lowest device address.</value>
        public int MinAddress
        {
            get => _minAddress;
            set => SetProperty(ref _minAddress, value);
        }

        /// <summary>
        ///     Gets or sets the highest device address.
        /// </summary>
        /// <value>The highest device address.</value>
        public int MaxAddress
        {
            get => _maxAddress;
            set => SetProperty(ref _maxAddress, value);
        }

        /// <summary>
        ///     Checks that no channel holds the same device address twice.
        /// </summary>
        /// <returns>The check result.</returns>
        public bool CheckAddresses()
        {
            return _channels.All(channel => channel.CheckAddresses());
        }

        /// <summary>
        ///     Replaces the channels with one channel per entry of the device info.
        /// </summary>
        /// <param name="deviceChannels">The devices per channel name.</param>
        public void UpdateChannels(Dictionary<string, DeviceAdrInfo[]> deviceChannels)
        {
            _channels.Clear();

            foreach (var deviceChannel in deviceChannels)
            {
                var channel = new ChannelViewModel { ChannelName = deviceChannel.Key };
                channel.UpdateDeviceList(deviceChannel.Value);
                _channels.Add(channel);
            }
        }
    }
}
