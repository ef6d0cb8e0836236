/*
 * Runs the DTM's user-interface functions as a frame would. Each is created directly, initialized
 * with a UserInterfaceFunctionComponent whose messaging goes to the DTM, and then checked through
 * its actions, the events it makes the DTM raise, and the view models that consume those events.
 * Requests go back through BeginSendMessages and EndSendMessages. The device list loaded from
 * network.txt is the same list the DTM holds, so address writes show up in it. The view models,
 * RelayCommand and a GuiCommandFunction subclass are also tested on their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Belvevik.RegulHartComm.Dtm.Infrastructure;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Utils;
using Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress;
using Belvevik.RegulHartComm.Dtm.UserInterface.ScanDevices;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure;
using Fdt.Dtm.Functions;
using Hart;
using Xunit;

namespace Belvevik.RegulHartComm.Dtm.Tests
{
    /// <summary>
    /// The UI functions run against the DTM as the frame joins them: created by the frame,
    /// initialized with a component whose messaging is the DTM.
    /// </summary>
    public class UserInterfaceTests
    {
        /// <summary>
        /// Loaded relative to the working directory. The same list is given to the DTM, so a write
        /// through the DTM changes these HartDevice objects, which the address test reads back.
        /// </summary>
        private readonly List<HartDevice> _devices = HartNetwork.Load("network.txt");
        private readonly RegulHartCommDtm _dtm;
        private readonly List<DtmEventMessage> _events = new List<DtmEventMessage>();

        public UserInterfaceTests()
        {
            _dtm = new RegulHartCommDtm(new DtmComponent(), _devices);
            // Each raised event carries a list of messages, and AddRange keeps all of them in
            // arrival order, so tests can take the single or the last one.
            _dtm.DtmSpecificEventOccured += _events.AddRange;
        }

        /// <summary>
        /// Begins and ends initialization at once without callbacks. Returns the component so the
        /// test can see which standard and custom actions the function registered on it.
        /// </summary>
        private UserInterfaceFunctionComponent Open(GuiFunction function)
        {
            var component = new UserInterfaceFunctionComponent(_dtm);
            function.EndInitialize(function.BeginInitialize(component, null, null, null));
            return component;
        }

        /// <summary>
        /// Device type is fixed and each device gets a new system tag, so only the address and tag
        /// matter to the tests that use it.
        /// </summary>
        private static DeviceAdrInfo Device(uint shortAddress, string tag)
        {
            return new DeviceAdrInfo(shortAddress, tag, "type", Guid.NewGuid());
        }

        /// <summary>
        /// The event as a user interface receives it when the frame passes it by data contract.
        /// </summary>
        private static T Serialized<T>(T message)
        {
            // A DataContractSerializer round trip through memory. Members that don't survive it
            // come back missing, so the assertions see only what a user interface would receive.
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, message);
                // Rewinds to the start so ReadObject reads what WriteObject just wrote.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void ChangeAddressDeliversTheDevicesAndApplyWritesTheNewAddress()
        {
            var function = new DeviceAddressListFunction();
            var component = Open(function);
            // Order matters: Close must come before Apply.
            Assert.Equal(new[] { StandardActionId.Close, StandardActionId.Apply }, component.StandardActions.Select(action => action.ActionId).ToArray());
            Assert.Equal("Refresh", Assert.Single(component.CustomActions).ActionName);

            // Opening the function must have raised exactly one message, a device info update, and
            // it is checked after a serialization round trip.
            var update = Serialized(Assert.IsType<DeviceInfoUpdateMessage>(Assert.Single(_events)));
            Assert.Equal(new[] { 0, 63 }, new[] { update.MinAddress, update.MaxAddress });
            var viewModel = new DeviceAddressListViewModel();
            viewModel.UpdateChannels(update.DeviceChannels);
            Assert.Equal(new[] { "AI1", "AI2" }, viewModel.Channels.Select(channel => channel.ChannelName));
            // The tags of all channels, flattened in channel order, must match the file's device
            // order. So network.txt lists AI1's devices before AI2's.
            Assert.Equal(_devices.Select(device => device.Tag), viewModel.Channels.SelectMany(channel => channel.DeviceAdrInfoList).Select(device => device.DeviceName));

            // Channels[1] is AI2, and its first device is LT-201, as the assertion two lines below
            // relies on. Its address changes from whatever the file gave to 7.
            viewModel.Channels[1].DeviceAdrInfoList[0].DeviceAdr = 7;
            // The request as DeviceAddressListController builds it on Apply.
            var request = new WriteDeviceAdrRequestMessage();
            foreach (var channel in viewModel.Channels)
            {
                // Each channel name becomes one dictionary key, and its devices are copied into
                // new DeviceAdrInfo entries carrying the edited address.
                request.DeviceChannels.Add(channel.ChannelName, channel.DeviceAdrInfoList
                    .Select(device => new DeviceAdrInfo(device.DeviceAdr, device.DeviceName, device.DeviceType, device.SystemTag)).ToArray());
            }

            // The write must answer with exactly one message of the write-response type.
            Assert.IsType<WriteDeviceAdrResponseMessage>(Assert.Single(Send(request)));
            Assert.Equal(7, _devices.Single(device => device.Tag == "LT-201").ShortAddress);

            // A trigger request makes the DTM raise a new device info update. The last event must
            // show AI2's first device at 7, as a uint this time.
            Send(new TriggerDeviceInfoUpdateRequestMessage());
            Assert.Equal(7u, ((DeviceInfoUpdateMessage)_events.Last()).DeviceChannels["AI2"][0].ShortAddress);
            function.EndClose(function.BeginClose(null, null, null));
        }

        [Fact]
        public void ScanDevicesYieldsTheNetworkTree()
        {
            var component = Open(new ScanDevicesFunction());
            // Unlike the address list, this function registers one standard action only.
            Assert.Equal(StandardActionId.CloseCurrentTool, Assert.Single(component.StandardActions).ActionId);

            var viewModel = new ScanDevicesViewModel();
            // The tree has three levels, channel, master and slave. A slave node is named "tag
            // (short address)", as in "PT-101 (1)" for the device at address 1.
            viewModel.Update(Serialized(Assert.IsType<ScanDevicesMessage>(Assert.Single(_events))).ChannelDevices.ToArray());
            Assert.Equal(new[] { "AI1", "AI2" }, viewModel.Nodes.Select(node => node.Name));
            Assert.Equal(new[] { "Primary master", "Secondary master" }, viewModel.Nodes[0].Nodes.Select(node => node.Name));
            Assert.Equal(new[] { "PT-101 (1)", "TT-102 (2)" }, viewModel.Nodes[0].Nodes[0].Nodes.Select(node => node.Name));
        }

        [Fact]
        public void ARequestOfAnotherTypeFailsTheSend()
        {
            // A request type that the DTM does not handle makes the whole send fail with
            // FdtOperationFailedException.
            Assert.Throws<FdtOperationFailedException>(() => Send(new TestCommandRequestMessage()));
        }

        private FdtList<DtmResponseMessage> Send(DtmRequestMessage request)
        {
            // Wraps the single request in a list and ends the send at once, returning the
            // responses that the DTM produced for it.
            return _dtm.EndSendMessages(_dtm.BeginSendMessages(new FdtList<DtmRequestMessage>(request)));
        }

        [Fact]
        public void UpdateChannelsReplacesTheChannelsWithOnePerEntry()
        {
            var viewModel = new DeviceAddressListViewModel();
            // The first update with a channel "old" is there to prove the second one replaces it
            // rather than adding to it.
            viewModel.UpdateChannels(new Dictionary<string, DeviceAdrInfo[]> { ["old"] = new DeviceAdrInfo[0] });
            viewModel.UpdateChannels(new Dictionary<string, DeviceAdrInfo[]>
            {
                ["AI1"] = new[] { Device(1, "PT-101"), Device(2, "TT-102") },
                ["AI2"] = new[] { Device(0, "LT-201") }
            });

            Assert.Equal(new[] { "AI1", "AI2" }, viewModel.Channels.Select(channel => channel.ChannelName));
            Assert.Equal(new[] { "PT-101", "TT-102" }, viewModel.Channels[0].DeviceAdrInfoList.Select(device => device.DeviceName));
            // The second AI1 device was built with short address 2, and DeviceAdr carries it
            // through as 2u.
            Assert.Equal(2u, viewModel.Channels[0].DeviceAdrInfoList[1].DeviceAdr);
        }

        [Fact]
        public void CheckAddressesFailsOnlyOnTheSameAddressTwiceInOneChannel()
        {
            var viewModel = new DeviceAddressListViewModel();
            viewModel.UpdateChannels(new Dictionary<string, DeviceAdrInfo[]> { ["AI1"] = new[] { Device(1, "a") }, ["AI2"] = new[] { Device(1, "b") } });
            // Address 1 in AI1 and address 1 in AI2 don't clash, because only addresses within one
            // channel are compared.
            Assert.True(viewModel.CheckAddresses());

            viewModel.UpdateChannels(new Dictionary<string, DeviceAdrInfo[]> { ["AI1"] = new[] { Device(1, "a"), Device(1, "b") }, ["AI2"] = new[] { Device(2, "c") } });
            // AI1 now holds two devices at address 1, so the check returns false even though AI2
            // is fine.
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

            // An earlier tree with a channel "old" must be gone after the next Update; only AI1
            // remains.
            viewModel.Update(new[] { new ChannelDeviceInfo("old") });
            viewModel.Update(new[] { channel });

            var channelNode = Assert.Single(viewModel.Nodes);
            Assert.Equal("AI1", channelNode.Name);
            Assert.Equal("Primary master", Assert.Single(channelNode.Nodes).Name);
            Assert.Equal("PT-101 (1)", Assert.Single(Assert.Single(channelNode.Nodes).Nodes).Name);
        }

        [Fact]
        public void GuiFunctionRejectsAnEmptyLabelAndAForeignAsyncResult()
        {
            var function = new DeviceAddressListFunction();

            // Setting the label to an empty string is refused with FdtInvalidValueException.
            Assert.Throws<FdtInvalidValueException>(() => function.DtmSystemGuiLabel = string.Empty);
            // Task implements IAsyncResult, so a completed task stands for a result that this
            // function did not create. Ending it must throw FdtInvalidReferenceException.
            Assert.Throws<FdtInvalidReferenceException>(() => function.EndInitialize(Task.CompletedTask));
            Assert.Throws<FdtInvalidReferenceException>(() => function.EndClose(Task.CompletedTask));
        }

        /// <summary>
        /// Stands in for a caller of the library base GuiCommandFunction.
        /// </summary>
        private class CommandFunction : GuiCommandFunction
        {
            /// <summary>
            /// The instance that ExecuteCommand returns; the test checks by reference that
            /// EndExecute hands back this same object.
            /// </summary>
            public readonly FunctionResult Result = new FunctionResult();

            protected override FunctionResult ExecuteCommand(int functionId, FdtList<FunctionArgument> parameters, ProgressCallback progress, DtmOperationCancellationToken cancellationToken)
            {
                return Result;
            }

            protected override IGuiFunctionController CreateController()
            {
                // No controller is made. The test's Open still has to succeed, so initialization
                // must accept a null controller.
                return null;
            }
        }

        [Fact]
        public void GuiCommandFunctionGivesExecuteCommandsResultAndRejectsAForeignAsyncResult()
        {
            var function = new CommandFunction();
            Open(function);

            // Runs function 1 with an empty argument list and no progress callback, AsyncCallback
            // or state.
            Assert.Same(function.Result, function.EndExecute(function.BeginExecute(1, new FdtList<FunctionArgument>(), null, null, null)));
            // Cancel and End both reject an IAsyncResult that did not come from BeginExecute.
            Assert.Throws<FdtInvalidReferenceException>(() => function.CancelExecute(Task.CompletedTask));
            Assert.Throws<FdtInvalidReferenceException>(() => function.EndExecute(Task.CompletedTask));
        }

        [Fact]
        public void RelayCommandRunsItsActionWhenItsPredicateAllows()
        {
            object executed = null;
            // Execute stores its parameter in executed. The predicate allows any non-null
            // parameter.
            var command = new RelayCommand(parameter => executed = parameter, parameter => parameter != null);

            Assert.False(command.CanExecute(null));
            Assert.True(command.CanExecute(1));
            // Built without a predicate, the command can execute even with a null parameter.
            Assert.True(new RelayCommand(parameter => { }).CanExecute(null));
            command.Execute(1);
            Assert.Equal(1, executed);
        }
    }
}
