/*
 * Message types for communication settings: an empty request/response pair and an event carrying
 * an IP address and a thumbprint string. The file also holds the event that switches whether
 * online functions may be used, which GuiFunction consumes itself.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages
{
    [DataContract]
    public sealed class TriggerComSettingsUpdateRequestMessage : DtmRequestMessage { }

    [DataContract]
    public sealed class TriggerCommSettingsUpdateResponseMessage : DtmResponseMessage { }

    [DataContract]
    public class CommSettingsUpdateMessage : DtmEventMessage
    {
        [DataMember]
        public IPAddress IpAddress { get; private set; }
        [DataMember]
        public string Thumbprint { get; private set; }
        public CommSettingsUpdateMessage(IPAddress ipAddress, string thumbprint)
        {
            // Both values are required. A null argument throws ArgumentNullException instead of
            // producing a partial message.
            IpAddress = ipAddress ?? throw new ArgumentNullException(nameof(ipAddress));
            Thumbprint = thumbprint ?? throw new ArgumentNullException(nameof(thumbprint));
        }
    }

    [DataContract]
    public sealed class UseOfOnlineFunctionAllowedMessage : DtmEventMessage
    {
        [DataMember]
        public bool IsAllowed { get; private set; }

        public UseOfOnlineFunctionAllowedMessage(bool isAllowed)
        {
            // GuiFunction compares this flag with its current state and notifies the controller
            // only when it differs.
            IsAllowed = isAllowed;
        }
    }
}
