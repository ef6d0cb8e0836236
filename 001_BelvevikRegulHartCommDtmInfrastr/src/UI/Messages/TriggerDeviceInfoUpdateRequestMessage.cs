using System.Collections.Generic;
using System.Runtime.Serialization;
using Fdt;
using Fdt.Dtm;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages
{
    [DataContract]
    public sealed class TriggerDeviceInfoUpdateRequestMessage : DtmRequestMessage { }

    [DataContract]
    public sealed class TriggerDeviceInfoUpdateResponseMessage : DtmResponseMessage { }

    /// <summary>
    /// Address entries per string key. The min and max addresses are fixed at construction, and the
    /// dictionary starts empty.
    /// </summary>
    [DataContract]
    public class DeviceInfoUpdateMessage : DtmEventMessage
    {
        public int MinAddress { get; }
        public int MaxAddress { get; }

        [DataMember] public Dictionary<string, DeviceAdrInfo[]> DeviceChannels { get; } = new Dictionary<string, DeviceAdrInfo[]>();

        public DeviceInfoUpdateMessage(int minAddress, int maxAddress)
        {
            MinAddress = minAddress;
            MaxAddress = maxAddress;
        }
    }
}
