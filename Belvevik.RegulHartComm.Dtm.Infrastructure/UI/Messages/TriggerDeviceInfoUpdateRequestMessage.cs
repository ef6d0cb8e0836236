/*
 * Request/response pair and event for device information. The event carries an address range and a
 * map from string keys to arrays of DeviceAdrInfo.
 */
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

    [DataContract]
    public class DeviceInfoUpdateMessage : DtmEventMessage
    {
        [DataMember] public int MinAddress { get; private set; }
        [DataMember] public int MaxAddress { get; private set; }

        /// <summary>
        /// Starts empty and is filled after construction. The setter is private, but the dictionary
        /// itself can still be changed.
        /// </summary>
        [DataMember] public Dictionary<string, DeviceAdrInfo[]> DeviceChannels { get; private set; } = new Dictionary<string, DeviceAdrInfo[]>();

        /// <summary>
        /// Both bounds are stored exactly as given.
        /// </summary>
        public DeviceInfoUpdateMessage(int minAddress, int maxAddress)
        {
            MinAddress = minAddress;
            MaxAddress = maxAddress;
        }
    }
}
