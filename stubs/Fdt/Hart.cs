// Stand-in for the FDT 2 HART protocol contracts (namespaces Fdt.Hart, Fdt.Dtm.Hart,
// Fdt.Dtm.Network.Hart and Fdt.Communication.Hart): the HART protocol's identity, device
// addresses and scan information, with only the members that the DTM calls.
using System;
using Fdt.Communication.Hart;
using Fdt.Dtm.Network.Hart;

namespace Fdt.Hart
{
    /// <summary>
    /// The HART protocol's identity.
    /// </summary>
    public static class HartBasicInfo
    {
        public static readonly Guid ProtocolId = new Guid("5E4A2B6C-91D3-4F0A-B7C8-2D1E6F3A9B40");

        public static BusCategory CreateBusCategory(BusCategory.CategoryType category)
        {
            return new BusCategory(ProtocolId, category);
        }
    }
}

namespace Fdt.Communication.Hart
{
    /// <summary>
    /// The physical layer that a HART device talks on.
    /// </summary>
    public class PhysicalLayer
    {
        public PhysicalLayer(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class HartInfo
    {
        public static PhysicalLayer CreatePhysicalLayerFsk()
        {
            return new PhysicalLayer("FSK");
        }
    }
}

namespace Fdt.Dtm.Network.Hart
{
    /// <summary>
    /// The long (unique) address of a HART device.
    /// </summary>
    public class HartLongAddress
    {
    }

    /// <summary>
    /// Where a HART device is found on its network.
    /// </summary>
    public class HartDeviceAddress
    {
        public HartDeviceAddress(int pollingAddress, string tag, string longTag, int masterAddress, HartLongAddress longAddress)
        {
            PollingAddress = pollingAddress;
            Tag = tag;
        }

        public int PollingAddress { get; }

        public string Tag { get; }
    }
}

namespace Fdt.Dtm.Hart
{
    /// <summary>
    /// What a hardware scan found of one HART device.
    /// </summary>
    public class HartDeviceScanInfo
    {
        public HartDeviceScanInfo(Guid protocolId, HartDeviceAddress address, int manufacturerId, int deviceType,
            int deviceRevision, int softwareRevision, int hardwareRevision, int hartRevision, int deviceId,
            int preambles, int flags, PhysicalLayer physicalLayer, int configurationChangeCounter)
        {
            ProtocolId = protocolId;
            Address = address;
            PhysicalLayer = physicalLayer;
        }

        public Guid ProtocolId { get; }

        public HartDeviceAddress Address { get; }

        public PhysicalLayer PhysicalLayer { get; }
    }
}
