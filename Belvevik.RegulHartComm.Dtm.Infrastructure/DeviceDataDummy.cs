using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.DataAccess;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure
{
	/// <summary>
	/// Represents a dummy for <see cref="IDeviceData"/>.
	/// </summary>
	public class DeviceDataDummy : IDeviceData
	{
		/// <summary>
		/// Needed only to start operations and to read the system tag passed to event handlers.
		/// </summary>
		private readonly IDtmComponent _dtmComponent;

		/// <summary>
		/// Initializes a new instance of the DeviceDataDummy class.
		/// </summary>
		/// <param name="dtmComponent">IDtmComponent</param>
		public DeviceDataDummy(IDtmComponent dtmComponent)
		{
			_dtmComponent = dtmComponent;
		}

		#region IInstanceData Members

		/// <summary>
		/// Begins the GetDataInfo operation
		/// </summary>
		/// <param name="progress">Callback method to implement progress report</param>
		/// <param name="callback">The callback method called when operation is completed.</param>
		/// <param name="asyncState">The async state.</param>
		/// <returns>The result of the async operation.</returns>
		public IAsyncResult BeginGetDataInfo(ProgressCallback progress, AsyncCallback callback, object asyncState)
		{
			// The operation calls the caller's AsyncCallback when it completes, and carries the
			// asyncState as its AsyncState.
			var operation = new DtmOperation<DataInfo>(
				"IInstanceData.BeginGetDataInfo",
				(context, cancellationToken) =>
				{
					// An empty DataInfo stands for a device with no accessible data.
					return new DataInfo();
				}, callback, asyncState);

			// Starting before returning means the caller may find the operation already finished
			// when it calls End or Cancel.
			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous);

			return operation;
		}

		/// <summary>
		/// Cancels the get data info.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		public void CancelGetDataInfo(IAsyncResult asyncResult)
		{
			// The null check gives a clear argument error instead of a null reference from the
			// cast below.
			if (asyncResult == null)
			{
				throw new ArgumentNullException("asyncResult");
			}

			((DtmOperation<DataInfo>)asyncResult).Cancel();
		}

		/// <summary>
		/// Ends the get data info.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		/// <returns>The data info.</returns>
		public DataInfo EndGetDataInfo(IAsyncResult asyncResult)
		{
			if (asyncResult == null)
			{
				throw new ArgumentNullException("asyncResult");
			}

			// The cast requires the same object returned by BeginGetDataInfo; a result from
			// another source throws an invalid cast.
			return ((DtmOperation<DataInfo>)asyncResult).GetResult();
		}

		/// <summary>
		/// Begins the read operation
		/// </summary>
		/// <param name="readRequests">An array of ReadRequest saved from a BeginGetData call.</param>
		/// <param name="progress">Callback method to implement progress report</param>
		/// <param name="callback">The callback method called when operation is completed.</param>
		/// <param name="asyncState">The async state.</param>
		/// <returns>The result of the async operation.</returns>
		public IAsyncResult BeginRead(FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState)
		{
			var operation = new DtmOperation<FdtList<ResponseInfo>>(
				"IInstanceData.BeginRead",
				(context, cancellationToken) =>
				{
					// The read requests are ignored and an empty response list is returned, so
					// every read yields zero responses regardless of how many were requested.
					return new FdtList<ResponseInfo>();
				}, callback, asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous);

			return operation;
		}

		/// <summary>
		/// Cancels the read.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		public void CancelRead(IAsyncResult asyncResult)
		{
			// An asyncResult from BeginGetDataInfo would fail the cast below, because read results
			// are typed as a list of responses.
			if (asyncResult == null)
			{
				throw new ArgumentNullException("asyncResult");
			}

			((DtmOperation<FdtList<ResponseInfo>>)asyncResult).Cancel();
		}

		/// <summary>
		/// Ends the read.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		/// <returns></returns>
		public FdtList<ResponseInfo> EndRead(IAsyncResult asyncResult)
		{
			if (asyncResult == null)
			{
				throw new ArgumentNullException("asyncResult");
			}

			// Results from BeginRead and BeginWrite share one type, so either one passes this
			// cast.
			return ((DtmOperation<FdtList<ResponseInfo>>)asyncResult).GetResult();
		}

		/// <summary>
		/// Begins the write operation.
		/// </summary>
		/// <param name="writeRequests">An array of WriteRequests saved from a BeginGetData call</param>
		/// <param name="progress">Callback method to implement progress report</param>
		/// <param name="callback">The callback method called when operation is completed.</param>
		/// <param name="asyncState">The async state.</param>
		/// <returns>The result of the async operation.</returns>
		public IAsyncResult BeginWrite(FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState)
		{
			var operation = new DtmOperation<FdtList<ResponseInfo>>(
				"IInstanceData.BeginWrite",
				(context, cancellationToken) =>
				{
					// Write requests are discarded; nothing reaches the device and the response
					// list is empty.
					return new FdtList<ResponseInfo>();
				}, callback, asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous);

			return operation;
		}

		/// <summary>
		/// Cancels the write.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		public void CancelWrite(IAsyncResult asyncResult)
		{
			if (asyncResult == null)
			{
				throw new ArgumentNullException("asyncResult");
			}

			((DtmOperation<FdtList<ResponseInfo>>)asyncResult).Cancel();
		}

		/// <summary>
		/// Ends the write.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		/// <returns></returns>
		public FdtList<ResponseInfo> EndWrite(IAsyncResult asyncResult)
		{
			if (asyncResult == null)
			{
				throw new ArgumentNullException("asyncResult");
			}

			// GetResult also surfaces any exception or cancellation raised inside the operation.
			return ((DtmOperation<FdtList<ResponseInfo>>)asyncResult).GetResult();
		}

		/// <summary>
		/// Is raised when one of the DataInfo structures has been changed
		/// </summary>
		public event DataInfoChangedEventHandler DataInfoChanged;

		/// <summary>
		/// Is called when one of the DataInfo structures has been changed
		/// </summary>
		/// <param name="changedaccessbiledata"></param>
		private void OnDataInfoChanged(FdtList<IdReference> changedaccessbiledata)
		{
			// Copying the delegate first keeps a concurrent unsubscribe from nulling it between
			// the check and the call.
			DataInfoChangedEventHandler handler = DataInfoChanged;
			if (handler != null)
			{
				// Handlers receive this DTM's system tag so they can tell which instance raised
				// the change.
				handler.Invoke(_dtmComponent.RuntimeInformation.DtmSystemTag, changedaccessbiledata);
			}
		}

		#endregion

		#region IDeviceData Members

		/// <summary>
		/// Indicates whether the instance data has been modified in the device since the latest download or upload.
		/// </summary>
		/// <value>The modified in device.</value>
		public ModificationInDevice ModifiedInDevice
		{
			get
			{
				// Always NotModified, so ModifiedInDeviceChanged has no reason to fire.
				return ModificationInDevice.NotModified;
			}
		}
		/// <summary>
		/// Is raised when the instance data has modified in the device or modification state is changed due to a download or an upload.
		/// </summary>
		public event ModifiedInDeviceChangedEventHandler ModifiedInDeviceChanged;

		/// <summary>
		/// Is called when the instance data has modified in the device or modification state is changed due to a download or an upload.
		/// </summary>
		/// <param name="modifiedonline">Indicates whether the instance data has been modified in the device since the latest download or upload.</param>
		private void OnModifiedInDeviceChanged(bool modifiedonline)
		{
			ModifiedInDeviceChangedEventHandler handler = ModifiedInDeviceChanged;
			if (handler != null)
			{
				// The bool is passed on as given; it is not mapped to a ModificationInDevice
				// value.
				handler(_dtmComponent.RuntimeInformation.DtmSystemTag, modifiedonline);
			}
		}

		#endregion
	}
}
