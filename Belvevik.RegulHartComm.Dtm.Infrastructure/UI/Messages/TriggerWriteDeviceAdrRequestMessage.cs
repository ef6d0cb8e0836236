/*
 * Messages for writing device addresses and for a test command. The write request carries a map of
 * DeviceAdrInfo arrays keyed by string. The test command has an empty request/response pair plus a
 * result event holding one boolean. DeviceAdrInfo describes one device by short address, name,
 * type and a GUID tag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Fdt;
using Fdt.Dtm;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages
{
    [DataContract]
    public class WriteDeviceAdrRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// Get-only but still changeable: the sender fills the dictionary after the message is
        /// constructed.
        /// </summary>
        [DataMember] public Dictionary<string, DeviceAdrInfo[]> DeviceChannels { get; } = new Dictionary<string, DeviceAdrInfo[]>();
    }

    [DataContract]
    public class WriteDeviceAdrResponseMessage : DtmResponseMessage { }

    [DataContract]
    public sealed class TestCommandRequestMessage : DtmRequestMessage { }

    [DataContract]
    public sealed class TestCommandResponceMessage : DtmResponseMessage
    { }

    [DataContract]
    public class TestCommandResultMessage : DtmEventMessage
    {
        [DataMember]
        public bool Result { get; private set; }

        public TestCommandResultMessage(bool result)
        {
            Result = result;
        }
    }

    [DataContract]
    public class DeviceAdrInfo : FdtDatatype<DeviceAdrInfo>
    {
        [DataMember]
        public uint ShortAddress { get; private set; }

        [DataMember]
        public string DeviceName { get; private set; }

        [DataMember]
        public string DeviceType { get; private set; }

        [DataMember]
        public System.Guid SystemTag { get; private set; }

        public DeviceAdrInfo(uint shortAddress, string deviceName, string deviceType, System.Guid systemTag)
        {
            ShortAddress = shortAddress;
            // Unlike the other message types, null text is accepted here: a null name or type
            // becomes an empty string, so readers never see null in these two properties.
            DeviceName = deviceName ?? string.Empty;
            DeviceType = deviceType ?? string.Empty;
            SystemTag = systemTag;
        }
    }
}
