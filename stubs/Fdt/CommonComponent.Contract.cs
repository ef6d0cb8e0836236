// Stand-in for the DTM Common Component's contracts (namespaces Fdt.Dtm.CommonComponent.Contract
// and its .Configuration, .DtmOperations and .UserInterface): what the component gives a DTM and
// its user-interface functions, and the catalog entry of a DTM, with only the members that the
// DTM calls.
using System;
using System.Collections.Generic;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;

namespace Fdt.Dtm.CommonComponent.Contract
{
    /// <summary>
    /// What the component gives one DTM instance.
    /// </summary>
    public interface IDtmComponent
    {
        IDtmOperationController DtmOperation { get; }
        DtmRuntimeInformation RuntimeInformation { get; }
    }

    /// <summary>
    /// What is known of a DTM instance at run time.
    /// </summary>
    public class DtmRuntimeInformation
    {
        public DtmRuntimeInformation(Guid dtmSystemTag)
        {
            DtmSystemTag = dtmSystemTag;
        }

        public Guid DtmSystemTag { get; }
    }

    public interface IDtmCustomSettings
    {
    }

    public interface IDtmLogger
    {
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.Configuration
{
    /// <summary>
    /// Marks the class that gives a DTM's catalog entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtmConfigurationAttribute : Attribute
    {
        public DtmConfigurationAttribute(string vendor, string name)
        {
        }
    }

    /// <summary>
    /// A dataset format that the DTM can read.
    /// </summary>
    public class CompatibleDatasetFormat
    {
        public CompatibleDatasetFormat(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// A type that the DTM supports.
    /// </summary>
    public abstract class TypeConfiguration
    {
        protected TypeConfiguration(IdentityInfo identity)
        {
            Identity = identity;
        }

        public IdentityInfo Identity { get; }
    }

    /// <summary>
    /// A device type that the DTM supports, and the bus it is reached on.
    /// </summary>
    public class DeviceTypeConfiguration : TypeConfiguration
    {
        public DeviceTypeConfiguration(DeviceTypeCategory category, IdentityInfo identity, DatasetFormatId datasetFormat,
            BusCategory busCategory, CommunicationCapability communicationCapability, DeviceClassification classification)
            : base(identity)
        {
            BusCategory = busCategory;
        }

        public BusCategory BusCategory { get; }
    }

    /// <summary>
    /// A DTM's catalog entry.
    /// </summary>
    public interface IDtmConfiguration
    {
        IdentityInfo DtmIdentity { get; }
        IEnumerable<CompatibleDatasetFormat> CompatibleDatasetFormats { get; }
        void Initialize(string dtmRootPath, IDtmCustomSettings customSettings, IDtmLogger dtmLogger);
        IEnumerable<TypeConfiguration> GetDeviceTypes(ProgressCallback progressCallback);
        TypeConfiguration GetDeviceType(Guid identifier);
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.DtmOperations
{
    public enum DtmOperationExecutionType
    {
        Serial,
        Parallel,
        Asynchronous
    }

    /// <summary>
    /// Given to the body of a running operation.
    /// </summary>
    public class DtmOperationContext
    {
    }

    /// <summary>
    /// Tells the body of a running operation that it was cancelled.
    /// </summary>
    public class DtmOperationCancellationToken
    {
        private volatile bool _isCancellationRequested;

        public bool IsCancellationRequested => _isCancellationRequested;

        public void ThrowIfCancellationRequested()
        {
            if (_isCancellationRequested)
            {
                throw new OperationCanceledException();
            }
        }

        internal void Cancel()
        {
            _isCancellationRequested = true;
        }
    }

    /// <summary>
    /// Starts the operations of a DTM or a user-interface function.
    /// </summary>
    public interface IDtmOperationController
    {
        void Start(DtmOperation operation, DtmOperationExecutionType executionType);
        void Start(string groupName, DtmOperation operation, DtmOperationExecutionType executionType);
        void WaitAll(Func<string, bool> groupFilter);
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.UserInterface
{
    /// <summary>
    /// The DTM's end of the messages from its user-interface functions.
    /// </summary>
    public interface IDtmUiMessaging
    {
        IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requests, ProgressCallback progress = null, AsyncCallback callback = null, object asyncState = null);
        FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult);
        event Action<FdtList<DtmEventMessage>> DtmSpecificEventOccured;
    }

    /// <summary>
    /// The frame's side of one open user-interface function.
    /// </summary>
    public interface IUserInterfaceFunctionController
    {
        void SetStandardActions(FdtList<StandardActionItem> standardActions);
        void SetCustomActions(FdtList<ApplicationSpecificActionItem> customActions);
        void SendCloseRequest();
    }

    /// <summary>
    /// The frame's own user interface.
    /// </summary>
    public interface IFrameUi
    {
        void ShowMessageBox(string text);
    }

    /// <summary>
    /// What the component gives one user-interface function.
    /// </summary>
    public interface IUserInterfaceFunctionComponent
    {
        IUserInterfaceFunctionController Function { get; }
        IDtmUiMessaging DtmUiMessaging { get; }
        IDtmOperationController DtmOperation { get; }
        IFrameUi FrameUi { get; }
    }

    /// <summary>
    /// A user-interface function that can also run as a command.
    /// </summary>
    public interface IUserInterfaceCommandFunction : IUserInterfaceFunction, ICommandFunction
    {
    }
}
