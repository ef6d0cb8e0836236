// Stand-in for the FDT 2 .NET contracts (namespaces Fdt.Dtm and Fdt.Dtm.Ui): the interfaces that a
// DTM hands to the frame, the messages between a DTM and its user interface, and the identity of
// a DTM and its device types, with only the members that the DTM calls.
using System;
using System.Runtime.Serialization;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;

namespace Fdt.Dtm
{
    /// <summary>
    /// A request from a user-interface function to its DTM.
    /// </summary>
    public abstract class DtmRequestMessage
    {
    }

    /// <summary>
    /// The DTM's answer to one request.
    /// </summary>
    public abstract class DtmResponseMessage
    {
    }

    /// <summary>
    /// An event that a DTM sends to its user-interface functions.
    /// </summary>
    [DataContract]
    public abstract class DtmEventMessage
    {
    }

    /// <summary>
    /// Notifications from child DTMs to their parent.
    /// </summary>
    public interface IChildDtmEvents
    {
        void AddressInfoChanged(Guid childDtmSystemTag, Guid protocolId);
        void NetworkDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedNetworkDataItems);
        void ProcessDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedIOSignalInfos);
        void InstanceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);
        void InstanceDataValueChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);
        void DeviceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);
        void GeneralChildDataChanged(Guid childDtmSystemTag);
    }

    /// <summary>
    /// Scans the hardware for devices.
    /// </summary>
    public interface IHardwareInformation
    {
        IAsyncResult BeginHardwareScan(Guid protocolId, ProgressCallback progress, AsyncCallback callback, object asyncState);
        DeviceScanInfo EndHardwareScan(IAsyncResult asyncResult);
        void CancelHardwareScan(IAsyncResult asyncResult);
    }

    /// <summary>
    /// The result of a hardware scan.
    /// </summary>
    public abstract class DeviceScanInfo
    {
    }

    /// <summary>
    /// The result of a hardware scan with its protocol-specific information.
    /// </summary>
    public class DeviceScanInfo<T> : DeviceScanInfo
    {
        public DeviceScanInfo(T info)
        {
            Info = info;
        }

        public T Info { get; }
    }

    /// <summary>
    /// What the frame knows of a possible deadlock.
    /// </summary>
    public class DtmDiagnosticInformation
    {
    }

    public enum StandardActionId
    {
        Close,
        Apply,
        CloseCurrentTool
    }

    /// <summary>
    /// A standard action that a user-interface function supports.
    /// </summary>
    public class StandardActionItem
    {
        public StandardActionItem(bool isSupported, StandardActionId actionId)
        {
            ActionId = actionId;
        }

        public StandardActionId ActionId { get; }
    }

    /// <summary>
    /// An action of the DTM's own that a user-interface function offers.
    /// </summary>
    public class ApplicationSpecificActionItem
    {
        public ApplicationSpecificActionItem(bool isSupported, int applicationSpecificActionId, string actionName, string description)
        {
            ApplicationSpecificActionId = applicationSpecificActionId;
            ActionName = actionName;
        }

        public int ApplicationSpecificActionId { get; }

        public string ActionName { get; }
    }

    /// <summary>
    /// The identity of a DTM or a device type.
    /// </summary>
    public class IdentityInfo
    {
        public IdentityInfo(string id, string name, string vendor)
        {
            Id = Guid.Parse(id);
            Name = name;
            Vendor = vendor;
        }

        public Guid Id { get; }

        public string Name { get; }

        public string Vendor { get; }
    }

    /// <summary>
    /// Identifies a dataset format.
    /// </summary>
    public class DatasetFormatId
    {
        public DatasetFormatId(string id)
        {
        }
    }

    public enum DeviceTypeCategory
    {
        DeviceType
    }

    public enum CommunicationCapability
    {
        None
    }

    /// <summary>
    /// The classification of a device type.
    /// </summary>
    public class DeviceClassification
    {
        public enum ClassificationId
        {
            Unknown
        }

        public DeviceClassification(ClassificationId id)
        {
        }
    }
}

namespace Fdt.Dtm.Ui
{
    public enum UiOperationMode
    {
        Generic
    }

    /// <summary>
    /// A user-interface function of a DTM, as the frame opens and closes it.
    /// </summary>
    public interface IUserInterfaceFunction
    {
        IAsyncResult BeginInitialize(IUserInterfaceFunctionComponent userInterfaceFunctionComponent, ProgressCallback progress, AsyncCallback callback, object asyncState);
        void EndInitialize(IAsyncResult asyncResult);
        object CreateControl();
        IAsyncResult BeginClose(ProgressCallback progress, AsyncCallback callback, object asyncState);
        void EndClose(IAsyncResult asyncResult);
        string DtmSystemGuiLabel { get; set; }
    }
}
