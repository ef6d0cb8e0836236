using System;
using System.Threading;
using Fdt;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Hart;
using Fdt.Dtm.Network.Hart;
using Fdt.Hart;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure
{
	/// <summary>
	/// Represents a dummy for <see cref="IHardwareInformation"/>.
	/// </summary>
	public sealed class HardwareInformationDummy : IHardwareInformation
	{
		/// <summary>
		/// Built once and returned for every scan, so all callers share the same instance.
		/// </summary>
		private readonly DeviceScanInfo _deviceScanInfo;
		private readonly IDtmComponent _component;

		/// <summary>
		/// Initializes a new instance of the HardwareInformationDummy class.
		/// </summary>
		/// <param name="component">IDtmComponent</param>
		public HardwareInformationDummy(IDtmComponent component)
		{
			_component = component;

			// A single fixed HART device on FSK with zero numeric fields and an empty long address
			// stands in for a scanned device.
			_deviceScanInfo = new DeviceScanInfo<HartDeviceScanInfo>(
				new HartDeviceScanInfo(
					HartBasicInfo.ProtocolId,
					new HartDeviceAddress(
						0,
						"tag",
						"tag",
						0,
						new HartLongAddress()),
					0,
					0,
					0,
					0,
					0,
					0,
					0,
					0,
					0,
					HartInfo.CreatePhysicalLayerFsk(),
					0));
		}

		/// <summary>
		/// Begins the hardware scan procedure to retrieve basic devicde information.
		/// </summary>
		/// <param name="protocolId">The Id of the protocol.</param>
		/// <param name="progress">Callback method to implement progress report.</param>
		/// <param name="callback">The callback method called when operation is completed.</param>
		/// <param name="asyncState">The async state.</param>
		/// <returns>
		/// A stateless object containing information required to be used for the asynchronous call <see cref="EndHardwareScan"/>.
		/// </returns>
		public IAsyncResult BeginHardwareScan(Guid protocolId, ProgressCallback progress, AsyncCallback callback, object asyncState)
		{
			var operation = new DtmOperation<DeviceScanInfo>(
				"GetHardwareInformation",
				(context, cancelToken) =>
				{
					// Any protocol other than HART fails the operation; the exception comes back
					// from EndHardwareScan.
					if( protocolId != HartBasicInfo.ProtocolId )
					{
						throw new Fdt.FdtOperationFailedException( "Invalid protocol identifier." );
					}

					// One hundred steps of 20 ms give a simulated scan of about 2 seconds,
					// reporting 0 to 99.
					for (int i = 0; i < 100; i++)
					{
						// The progress callback is invoked without a null check, so a caller
						// passing null makes the operation fail at the first step.
						progress(new ProgressInfo(i), asyncState);
						if (cancelToken.IsCancellationRequested)
						{
							// Leaving the loop still sends the final 100 percent report before the
							// cancellation is raised.
							break;
						}
						Thread.Sleep(20);
					}

					// Reports 100 even on cancellation so progress displays always reach their
					// end.
					progress(new ProgressInfo(100), asyncState);

					// Raised after the final report so that a cancelled scan ends in cancellation,
					// not in a result.
					cancelToken.ThrowIfCancellationRequested();

					return _deviceScanInfo;
				}, callback);

			// The callback given to the operation is run by the framework when the scan completes.
			_component.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous);

			return operation;
		}

		/// <summary>
		/// Ends the hardware scan procedure.
		/// </summary>
		/// <param name="asyncResult">The result of the  asynchronous call <see cref="BeginHardwareScan"/>.</param>
		/// <returns>
		/// The device scan information <see cref="DeviceScanInfo"/>.
		/// </returns>
		public DeviceScanInfo EndHardwareScan(IAsyncResult asyncResult)
		{
			// There is no null check here; a null asyncResult fails inside the cast.
			return ((DtmOperation<DeviceScanInfo>)asyncResult).GetResult();
		}

		/// <summary>
		/// Cancels the hardware scan procedure.
		/// </summary>
		/// <param name="asyncResult">The result of the  asynchronous call <see cref="BeginHardwareScan"/>.</param>
		public void CancelHardwareScan(IAsyncResult asyncResult)
		{
			((DtmOperation<DeviceScanInfo>)asyncResult).Cancel();
		}
	}
}
