using System;
using System.Collections.Generic;
using System.Linq;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;
using Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress;
using Belvevik.RegulHartComm.Dtm.UserInterface.ScanDevices;
using Xunit;

namespace Belvevik.RegulHartComm.Dtm.Tests
{
    public class UserInterfaceTests
    {
        private static DeviceAdrInfo Device(uint shortAddress, string tag)
        {
            return new DeviceAdrInfo(shortAddress, tag, "type", Guid.NewGuid());
        }

        [Fact]
        public void UpdateChannelsReplacesTheChannelsWithOnePerEntry()
        {
            var viewModel = new DeviceAddressListViewModel();
            viewModel.UpdateChannels(new Dictionary<string, DeviceAdrInfo[]> { ["old"] = new DeviceAdrInfo[0] });
            viewModel.UpdateChannels(new Dictionary<string, DeviceAdrInfo[]>
            {
                ["AI1"] = new[] { Device(1, "PT-101"), Device(2, "TT-102") },
                ["AI2"] = new[] { Device(0, "LT-201") }
            });

            Assert.Equal(new[] { "AI1", "AI2" }, viewModel.Channels.Select(channel => channel.ChannelName));
            Assert.Equal(new[] { "PT-101", "TT-102" }, viewModel.Channels[0].DeviceAdrInfoList.Select(device => device.DeviceName));
            Assert.Equal(2u, viewModel.Channels[0].DeviceAdrInfoList[1].DeviceAdr);
        }

        [Fact]
        public void CheckAddressesFailsOnlyOnTheSameAddressTwiceInOneChannel()
        {
            var viewModel = new DeviceAddressListViewModel();
            viewModel.UpdateChannels(new Dictionary<string, DeviceAdrInfo[]> { ["AI1"] = new[] { Device(1, "a") }, ["AI2"] = new[] { Device(1, "b") } });
            Assert.True(viewModel.CheckAddresses());

            viewModel.UpdateChannels(new Dictionary<string, DeviceAdrInfo[]> { ["AI1"] = new[] { Device(1, "a"), Device(1, "b") }, ["AI2"] = new[] { Device(2, "c") } });
            Assert.False(viewModel.CheckAddresses());
        }

        [Fact]
        public void ScanUpdateBuildsChannelMasterDeviceAndReplacesTheOldTree()
        {
            var master = new MasterDeviceInfo("Primary master");
            master.SlaveDevices.Add(new SlaveDeviceInfo("PT-101", 1));
            var channel = new ChannelDeviceInfo("AI1");
            channel.MasterDevices.Add(master);
            var viewModel = new ScanDevicesViewModel();

            viewModel.Update(new[] { new ChannelDeviceInfo("old") });
            viewModel.Update(new[] { channel });

            var channelNode = Assert.Single(viewModel.Nodes);
            Assert.Equal("AI1", channelNode.Name);
            Assert.Equal("Primary master", Assert.Single(channelNode.Nodes).Name);
            Assert.Equal("PT-101 (1)", Assert.Single(Assert.Single(channelNode.Nodes).Nodes).Name);
        }
    }
}
