// Stand-in for the FDT 2 .NET contracts (namespace Fdt.Dtm.DataAccess): access to a DTM's
// instance data and to the data in its device, with only the members that the DTM calls.
using System;

namespace Fdt.Dtm.DataAccess
{
    public delegate void DataInfoChangedEventHandler(Guid dtmSystemTag, FdtList<IdReference> changedAccessibleData);

    public delegate void ModifiedInDeviceChangedEventHandler(Guid dtmSystemTag, bool modifiedInDevice);

    public delegate void ModifiedInDtmChangedEventHandler(Guid dtmSystemTag, bool modifiedInDtm);

    public enum ModificationInDevice
    {
        NotModified
    }

    public enum ModificationInDtm
    {
        NotModified
    }

    /// <summary>
    /// Describes the data that can be read and written.
    /// </summary>
    public class DataInfo
    {
    }

    public class ReadRequest
    {
    }

    public class WriteRequest
    {
    }

    public class ResponseInfo
    {
    }

    /// <summary>
    /// Reads and writes data, as the instance data and the device data both do.
    /// </summary>
    public interface IDataAccess
    {
        IAsyncResult BeginGetDataInfo(ProgressCallback progress, AsyncCallback callback, object asyncState);
        void CancelGetDataInfo(IAsyncResult asyncResult);
        DataInfo EndGetDataInfo(IAsyncResult asyncResult);
        IAsyncResult BeginRead(FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState);
        void CancelRead(IAsyncResult asyncResult);
        FdtList<ResponseInfo> EndRead(IAsyncResult asyncResult);
        IAsyncResult BeginWrite(FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState);
        void CancelWrite(IAsyncResult asyncResult);
        FdtList<ResponseInfo> EndWrite(IAsyncResult asyncResult);
        event DataInfoChangedEventHandler DataInfoChanged;
    }

    /// <summary>
    /// The DTM's instance data.
    /// </summary>
    public interface IInstanceData : IDataAccess
    {
        ModificationInDtm ModifiedInDtm { get; }
        event DataInfoChangedEventHandler DataValueChanged;
        event ModifiedInDtmChangedEventHandler ModifiedInDtmChanged;
    }

    /// <summary>
    /// The data in the device.
    /// </summary>
    public interface IDeviceData : IDataAccess
    {
        ModificationInDevice ModifiedInDevice { get; }
        event ModifiedInDeviceChangedEventHandler ModifiedInDeviceChanged;
    }
}
