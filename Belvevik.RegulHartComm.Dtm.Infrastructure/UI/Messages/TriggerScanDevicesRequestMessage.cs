/*
 * Request/response pair for a device scan, plus the result event, which describes a three-level
 * tree. Channels hold master devices, masters hold slave devices, and each slave has a name and a
 * short address. Every node's child list starts empty and is filled after construction, and each
 * level requires a name.
 */
using System.Runtime.Serialization;
using Fdt;
using Fdt.Dtm;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages
{
    [DataContract]
    public sealed class TriggerScanDevicesRequestMessage : DtmRequestMessage { }

    [DataContract]
    public sealed class TriggerScanDevicesResponseMessage : DtmResponseMessage { }

    [DataContract]
    public class ChannelDeviceInfo : FdtDatatype<ChannelDeviceInfo>
    {
        [DataMember] public string Name { get; private set; }
        [DataMember] public FdtList<MasterDeviceInfo> MasterDevices { get; private set; } = new FdtList<MasterDeviceInfo>();

        public ChannelDeviceInfo(string name)
        {
            // A null name throws ArgumentNullException; master and slave names follow the same
            // rule.
            Name = name ?? throw new System.ArgumentNullException(nameof(name));
        }
    }

    [DataContract]
    public class MasterDeviceInfo : FdtDatatype<MasterDeviceInfo>
    {
        [DataMember] public string Name { get; private set; }
        [DataMember] public FdtList<SlaveDeviceInfo> SlaveDevices { get; private set; } = new FdtList<SlaveDeviceInfo>();

        public MasterDeviceInfo(string name)
        {
            Name = name ?? throw new System.ArgumentNullException(nameof(name));
        }
    }

    [DataContract]
    public class SlaveDeviceInfo : FdtDatatype<SlaveDeviceInfo>
    {
        [DataMember] public string Name { get; private set; }
        /// <summary>
        /// Kept as a signed int, while DeviceAdrInfo.ShortAddress is a uint.
        /// </summary>
        [DataMember] public int ShortAdr { get; private set; }

        public SlaveDeviceInfo(string name, int shortAdr)
        {
            Name = name ?? throw new System.ArgumentNullException(nameof(name));
            ShortAdr = shortAdr;
        }
    }

    [DataContract]
    public class ScanDevicesMessage : DtmEventMessage
    {
        /// <summary>
        /// Created empty, so a scan that finds nothing gives an event with an empty list instead of
        /// null.
        /// </summary>
        [DataMember] public FdtList<ChannelDeviceInfo> ChannelDevices { get; private set; } = new FdtList<ChannelDeviceInfo>();
    }
}
