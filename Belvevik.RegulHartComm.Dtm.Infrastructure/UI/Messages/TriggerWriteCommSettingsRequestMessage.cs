/*
 * Request to write communication settings, carrying an IP address and a thumbprint, together with
 * its empty response type.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages
{
    [DataContract]
    public class WriteCommSettingsRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public IPAddress IpAddress { get; private set; }
        [DataMember]
        public string Thumbprint { get; private set; }

        public WriteCommSettingsRequestMessage(IPAddress ipAddress, string thumbprint)
        {
            // Both values must be non-null; otherwise construction fails with
            // ArgumentNullException.
            this.IpAddress = ipAddress ?? throw new ArgumentNullException(nameof(ipAddress));
            this.Thumbprint = thumbprint ?? throw new ArgumentNullException(nameof(thumbprint));
        }
    }

    [DataContract]
    public sealed class WriteCommSettingsResponceMessage : DtmResponseMessage { }
}
