/*
 * Describes one DTM and the single HART device type it supports to the host framework. The DTM
 * identity and dataset formats are rebuilt on each read. The device type list is built once, on
 * the first call to either lookup method, and is then kept in a shared field. Initialize stores
 * nothing, so no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Hart;

namespace Belvevik.RegulHartComm.Dtm.Configuration
{
    [DtmConfiguration("BelvevikSystems", "RegulHart")]
    public class DtmConfiguration : IDtmConfiguration
    {
        private const string DTM_ID = "{6817AB03-F49C-4FBA-8F67-03F4FA8C8768}";
        private const string DTM_NAME = "Regul HART Communication Dtm";
        private const string DTM_VENDOR = "Belvevik-Systems Ltd.";

        private const string DEVICE_TYPE_ID = "{B7F7E512-6E71-4FAD-A491-C10B6C7788DB}";
        private const string DEVICE_TYPE_NAME = "Regul HART Communication";

        private const string DATASET_ID = "{FC01F3A0-6C0F-4EEF-ACB1-9DEEB8EB964B}";

        /// <summary>
        /// Null until the first lookup, then holds the one-entry list that both lookup methods
        /// return.
        /// </summary>
        private List<TypeConfiguration> _typeConfigurations;

        public IdentityInfo DtmIdentity => new IdentityInfo(DTM_ID, DTM_NAME, DTM_VENDOR);

        public IEnumerable<CompatibleDatasetFormat>
            CompatibleDatasetFormats => 
            new List<CompatibleDatasetFormat>()
            {
                new CompatibleDatasetFormat("progId"),
            };

        public void Initialize(string dtmRootPath, IDtmCustomSettings customSettings, IDtmLogger dtmLogger)
        {
        }

        /// <summary>
        /// The progress callback is ignored, and every call after the first returns the same cached
        /// list.
        /// </summary>
        public IEnumerable<TypeConfiguration> GetDeviceTypes(ProgressCallback progressCallback) => _typeConfigurations ?? (_typeConfigurations = createDeviceTypeList());

        public TypeConfiguration GetDeviceType(Guid identifier)
        {
            // This applies the same lazy fill as GetDeviceTypes, so a lookup works even if the
            // list was never requested.
            if (_typeConfigurations == null)
            {
                _typeConfigurations = createDeviceTypeList();
            }

            // First throws InvalidOperationException when no entry has this identifier, and the
            // list holds only the device type.
            return _typeConfigurations.First(tc => tc.Identity.Id == identifier);
        }

        private static List<TypeConfiguration> createDeviceTypeList()
        {
            var deviceTypeIdentityInfo = new
                    IdentityInfo(DEVICE_TYPE_ID, DEVICE_TYPE_NAME, DTM_VENDOR);

            // The device type is tied to the HART bus category and is reported with no
            // communication capability.
            var busType = HartBasicInfo.CreateBusCategory(BusCategory.CategoryType.HartBusCategory);

            var classification = new DeviceClassification(DeviceClassification.ClassificationId.Unknown);

            var deviceTypeConfiguration = new DeviceTypeConfiguration(DeviceTypeCategory.DeviceType,
                deviceTypeIdentityInfo, new DatasetFormatId(DATASET_ID), busType, CommunicationCapability.None, classification);

            return new List<TypeConfiguration>() { deviceTypeConfiguration };
        }
    }
}
