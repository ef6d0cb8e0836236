/*
 * Checks the catalog entry that DtmConfiguration gives without Initialize being called: its fixed
 * identity, a single dataset format, and a single device type on the HART protocol that can be
 * looked up again by its id. An id that is not one of its device types makes GetDeviceType throw
 * InvalidOperationException.
 */
using System;
using Belvevik.RegulHartComm.Dtm.Configuration;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Hart;
using Xunit;

namespace Belvevik.RegulHartComm.Dtm.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void CatalogEntryGivesTheIdentityAndOneHartDeviceTypeFoundByItsId()
        {
            var configuration = new DtmConfiguration();

            Assert.Equal(new Guid("6817AB03-F49C-4FBA-8F67-03F4FA8C8768"), configuration.DtmIdentity.Id);
            Assert.Equal("Regul HART Communication Dtm", configuration.DtmIdentity.Name);
            Assert.Equal("Belvevik-Systems Ltd.", configuration.DtmIdentity.Vendor);
            Assert.Equal("progId", Assert.Single(configuration.CompatibleDatasetFormats).Name);

            // Assert.Single makes the test fail if GetDeviceTypes lists zero or several entries,
            // and IsType requires the concrete DeviceTypeConfiguration.
            var deviceType = Assert.IsType<DeviceTypeConfiguration>(Assert.Single(configuration.GetDeviceTypes(null)));
            Assert.Equal("Regul HART Communication", deviceType.Identity.Name);
            Assert.Equal(HartBasicInfo.ProtocolId, deviceType.BusCategory.ProtocolId);
            // Assert.Same requires the lookup by id to return the very object that GetDeviceTypes
            // listed, not an equal copy.
            Assert.Same(deviceType, configuration.GetDeviceType(deviceType.Identity.Id));
        }

        [Fact]
        public void AnUnknownDeviceTypeIdFails()
        {
            Assert.Throws<InvalidOperationException>(() => new DtmConfiguration().GetDeviceType(Guid.NewGuid()));
        }
    }
}
