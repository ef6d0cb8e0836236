using System;
using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Reporting;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;
using Hart;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure
{
	/// <summary>
	/// The DTM that reaches the HART devices on the controller's channels. It hands its parts on to
	/// the frame and answers the requests of its user-interface functions.
	/// </summary>
	public class RegulHartCommDtm : IDtmUiMessaging
	{
		/// <summary>
		/// The HART polling address range that the address list offers.
		/// </summary>
		private const int MinShortAddress = 0;
		private const int MaxShortAddress = 63;

		private readonly IDtmComponent _dtmComponent;
		private readonly List<HartDevice> _devices;

		/// <summary>
		/// Initializes a new instance of the RegulHartCommDtm class.
		/// </summary>
		/// <param name="dtmComponent">IDtmComponent</param>
		/// <param name="devices">The HART devices on the controller's channels.</param>
		public RegulHartCommDtm(IDtmComponent dtmComponent, List<HartDevice> devices)
		{
			_dtmComponent = dtmComponent;
			_devices = devices;

			InstanceData = new InstanceDataDummy(dtmComponent);
			DeviceData = new DeviceDataDummy(dtmComponent);
			HardwareInformation = new HardwareInformationDummy(dtmComponent);
			Reporting = new ReportingDummy(dtmComponent);
			ChildDtmEvents = new ChildDtmEventsDummy();

			Functions = new FdtList<UiFunction>
			{
				new DtmFunction(11, "Change address", "Changes the short addresses of the HART devices.").CreateNewUiFunction(),
				new DtmFunction(12, "Scan devices", "Shows the HART devices on each channel.").CreateNewUiFunction()
			};
		}

		public IInstanceData InstanceData { get; }

		public IDeviceData DeviceData { get; }

		public IHardwareInformation HardwareInformation { get; }

		public IReporting Reporting { get; }

		public IChildDtmEvents ChildDtmEvents { get; }

		/// <summary>
		/// Gets the user-interface functions that the frame can open.
		/// </summary>
		public FdtList<UiFunction> Functions { get; }

		#region IDtmUiMessaging Members

		/// <summary>
		/// Is raised with the events that answer the requests.
		/// </summary>
		public event Action<FdtList<DtmEventMessage>> DtmSpecificEventOccured;

		/// <summary>
		/// Begins handling the requests of a user-interface function.
		/// </summary>
		/// <param name="requests">The requests.</param>
		/// <param name="progress">Callback method to implement progress report.</param>
		/// <param name="callback">The callback method called when operation is completed.</param>
		/// <param name="asyncState">The async state.</param>
		/// <returns>The result of the async operation.</returns>
		public IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requests, ProgressCallback progress = null, AsyncCallback callback = null, object asyncState = null)
		{
			var operation = new DtmOperation<FdtList<DtmResponseMessage>>(
				"IDtmUiMessaging.BeginSendMessages",
				(context, cancellationToken) =>
				{
					var responses = new FdtList<DtmResponseMessage>();
					foreach (var request in requests)
					{
						responses.Add(_handleRequest(request));
					}

					return responses;
				}, callback, asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous);

			return operation;
		}

		/// <summary>
		/// Ends handling the requests.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		/// <returns>One response per request.</returns>
		public FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult)
		{
			return ((DtmOperation<FdtList<DtmResponseMessage>>)asyncResult).GetResult();
		}

		#endregion

		private DtmResponseMessage _handleRequest(DtmRequestMessage request)
		{
			switch (request)
			{
				case TriggerDeviceInfoUpdateRequestMessage _:
					var deviceInfo = new DeviceInfoUpdateMessage(MinShortAddress, MaxShortAddress);
					foreach (var channel in _devices.GroupBy(device => device.Channel))
					{
						deviceInfo.DeviceChannels.Add(channel.Key, channel
							.Select(device => new DeviceAdrInfo((uint)device.ShortAddress, device.Tag, device.DeviceType, device.Id))
							.ToArray());
					}

					_raiseEvent(deviceInfo);
					return new TriggerDeviceInfoUpdateResponseMessage();

				case WriteDeviceAdrRequestMessage write:
					foreach (var adrInfo in write.DeviceChannels.Values.SelectMany(adrInfos => adrInfos))
					{
						_devices.First(device => device.Id == adrInfo.SystemTag).ShortAddress = (int)adrInfo.ShortAddress;
					}

					return new WriteDeviceAdrResponseMessage();

				case TriggerScanDevicesRequestMessage _:
					var scan = new ScanDevicesMessage();
					foreach (var channel in _devices.GroupBy(device => device.Channel))
					{
						var channelInfo = new ChannelDeviceInfo(channel.Key);
						foreach (var master in channel.GroupBy(device => device.Master))
						{
							var masterInfo = new MasterDeviceInfo(master.Key);
							masterInfo.SlaveDevices.AddRange(master.Select(device => new SlaveDeviceInfo(device.Tag, device.ShortAddress)));
							channelInfo.MasterDevices.Add(masterInfo);
						}

						scan.ChannelDevices.Add(channelInfo);
					}

					_raiseEvent(scan);
					return new TriggerScanDevicesResponseMessage();

				default:
					throw new FdtOperationFailedException("Unknown request: " + request.GetType().Name);
			}
		}

		private void _raiseEvent(DtmEventMessage eventMessage)
		{
			DtmSpecificEventOccured?.Invoke(new FdtList<DtmEventMessage>(eventMessage));
		}
	}
}
