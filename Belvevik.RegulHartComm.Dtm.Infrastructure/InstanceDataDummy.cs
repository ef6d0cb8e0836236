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
	/// Represents a dummy for <see cref="IInstanceData"/>.
	/// </summary>
	public class InstanceDataDummy : IInstanceData
	{
		/// <summary>
		/// Used to start operations and to supply the system tag for events.
		/// </summary>
		private readonly IDtmComponent _dtmComponent;

		/// <summary>
		/// Initializes a new instance of the InstanceDataDummy class.
		/// </summary>
		/// <param name="dtmComponent">IDtmComponent</param>
		public InstanceDataDummy(IDtmComponent dtmComponent)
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
			// As in the other placeholders, the caller's callback and state are passed to the
			// operation.
			var operation = new DtmOperation<DataInfo>(
				"IInstanceData.BeginGetDataInfo",
				(context, cancellationToken) =>
				{
					// An empty DataInfo means no instance data is exposed.
					return new DataInfo();
				}, callback, asyncState);

			// The operation may finish before this method returns.
			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous);

			return operation;
		}

		/// <summary>
		/// Cancels the get data info.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		public void CancelGetDataInfo(IAsyncResult asyncResult)
		{
			// Guards against null before the cast so the error names the argument.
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

			// Only an asyncResult created by BeginGetDataInfo of this type passes the cast.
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
					// Every read returns an empty response list whatever was requested.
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
			// Read and write results share a type, so this cast also accepts a write result.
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

			// GetResult also rethrows failures or cancellation from the operation.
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
					// Write requests are ignored; nothing is stored in the instance data.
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
			// A null check keeps the failure as an argument error rather than a null reference.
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

			// The same cast as EndRead, because both operations produce a response list.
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
			// A local copy keeps the null check and the call on the same delegate.
			DataInfoChangedEventHandler handler = DataInfoChanged;
			if (handler != null)
			{
				// The DTM system tag identifies the source instance to subscribers.
				handler.Invoke(_dtmComponent.RuntimeInformation.DtmSystemTag, changedaccessbiledata);
			}
		}

		#endregion

		#region IDeviceData Members

		/// <summary>
		/// Indicates whether the instance data has been modified in the device since the latest download or upload.
		/// </summary>
		/// <value>The modified in device.</value>
		public ModificationInDtm ModifiedInDtm
		{
			get
			{
				// Always NotModified, so ModifiedInDtmChanged has nothing to report.
				return ModificationInDtm.NotModified;
			}
		}
		/// <summary>
		/// Is raised when the instance data has modified in the device or modification state is changed due to a download or an upload.
		/// </summary>
		public event ModifiedInDtmChangedEventHandler ModifiedInDtmChanged;

		/// <summary>
		/// Is called when the instance data has modified in the device or modification state is changed due to a download or an upload.
		/// </summary>
		/// <param name="modifiedindtm">Indicates whether the instance data has been modified in the device since the latest download or upload.</param>
		private void OnModifiedInDtmChanged(bool modifiedindtm)
		{
			// Copy before testing so a concurrent unsubscribe cannot cause a null call.
			ModifiedInDtmChangedEventHandler handler = ModifiedInDtmChanged;
			if (handler != null)
			{
				// The flag is passed on unchanged to subscribers.
				handler(_dtmComponent.RuntimeInformation.DtmSystemTag, modifiedindtm);
			}
		}

		#endregion

		#region IDataValueBase Members

		/// <summary>
		/// Is raised when a value contained in the data container has been changed
		/// </summary>
		public event DataInfoChangedEventHandler DataValueChanged;

		/// <summary>
		/// Tell the caller that the data has been changed
		/// </summary>
		/// <param name="changedaccessbiledata">A list of changed data</param>
		private void OnDataValueChanged(FdtList<IdReference> changedaccessbiledata)
		{
			// DataValueChanged reuses the DataInfoChanged delegate type, so one handler can serve
			// both events.
			DataInfoChangedEventHandler handler = DataValueChanged;
			if (handler != null)
			{
				// Raised with the same system tag as the info event, so subscribers can pair value
				// and info changes.
				handler.Invoke(_dtmComponent.RuntimeInformation.DtmSystemTag, changedaccessbiledata);
			}
		}
		#endregion
	}
}
