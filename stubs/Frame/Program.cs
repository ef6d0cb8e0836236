// Stand-in for the FDT frame application: the start. It shows the DTM's catalog entry, creates the
// DTM on the devices of a network file, opens and closes its user-interface functions as a frame
// does (without a WPF control, since WPF does not run here), generates its report and runs its
// hardware scan, and prints what comes back.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Belvevik.RegulHartComm.Dtm.Configuration;
using Belvevik.RegulHartComm.Dtm.Infrastructure;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;
using Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress;
using Fdt.Deployment;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Infrastructure;
using Fdt.Dtm.Hart;
using Fdt.Dtm.Ui;
using Fdt.Hart;
using Hart;

namespace Frame
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Frame.exe <network file> <report folder>");
                return 2;
            }

            var configuration = new DtmConfiguration();
            configuration.Initialize(AppDomain.CurrentDomain.BaseDirectory, null, null);
            var identity = configuration.DtmIdentity;
            Console.WriteLine($"DTM: {identity.Name} by {identity.Vendor} {identity.Id:B}");
            foreach (var format in configuration.CompatibleDatasetFormats)
            {
                Console.WriteLine($"  dataset format: {format.Name}");
            }

            foreach (DeviceTypeConfiguration deviceType in configuration.GetDeviceTypes(null))
            {
                var protocol = deviceType.BusCategory.ProtocolId == HartBasicInfo.ProtocolId ? "HART" : deviceType.BusCategory.ProtocolId.ToString("B");
                Console.WriteLine($"  device type: {deviceType.Identity.Name} {deviceType.Identity.Id:B} on {protocol}");
            }

            var component = new DtmComponent();
            var dtm = new RegulHartCommDtm(component, HartNetwork.Load(args[0]));
            Console.WriteLine($"Functions of DTM {component.RuntimeInformation.DtmSystemTag:B}:");
            foreach (var function in dtm.Functions)
            {
                Console.WriteLine($"  {function.FunctionId}: {function.Label}");
            }

            dtm.DtmSpecificEventOccured += messages => messages.ForEach(PrintEvent);

            var uiFunctionTypes = LoadableTypes(typeof(DeviceAddressListFunction).Assembly)
                .Select(type => new { type, attribute = (DtmUserInterfaceFunctionAttribute)Attribute.GetCustomAttribute(type, typeof(DtmUserInterfaceFunctionAttribute)) })
                .Where(found => found.attribute != null)
                .OrderBy(found => found.attribute.FunctionId);
            foreach (var found in uiFunctionTypes)
            {
                Console.WriteLine($"Opening UI function {found.attribute.FunctionId} ({found.type.Name})");
                var function = (IUserInterfaceFunction)Activator.CreateInstance(found.type);
                var uiComponent = new UserInterfaceFunctionComponent(dtm);
                function.EndInitialize(function.BeginInitialize(uiComponent, null, null, null));
                Console.WriteLine("  standard actions: " + string.Join(", ", uiComponent.StandardActions.Select(action => action.ActionId)));
                Console.WriteLine("  custom actions: " + string.Join(", ", uiComponent.CustomActions.Select(action => $"{action.ApplicationSpecificActionId} {action.ActionName}")));
                function.EndClose(function.BeginClose(null, null, null));
                Console.WriteLine($"Closed UI function {found.attribute.FunctionId}");
            }

            var reporting = dtm.Reporting;
            var reportFolder = new Uri(Path.GetFullPath(args[1]) + Path.DirectorySeparatorChar);
            var report = reporting.EndGenerateReport(reporting.BeginGenerateReport(1, reportFolder, (progress, state) => { }, null, null));
            Console.WriteLine("Report written: " + Path.Combine(reportFolder.LocalPath, report));

            var hardware = dtm.HardwareInformation;
            var scan = (DeviceScanInfo<HartDeviceScanInfo>)hardware.EndHardwareScan(hardware.BeginHardwareScan(HartBasicInfo.ProtocolId, (progress, state) => { }, null, null));
            Console.WriteLine($"Hardware scan found: {scan.Info.Address.Tag} at polling address {scan.Info.Address.PollingAddress} on {scan.Info.PhysicalLayer.Name}");
            return 0;
        }

        /// <summary>
        /// The types of the assembly that load here: the views derive from WPF types, which don't.
        /// </summary>
        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null).ToArray();
            }
        }

        private static void PrintEvent(DtmEventMessage message)
        {
            switch (message)
            {
                case DeviceInfoUpdateMessage deviceInfo:
                    Console.WriteLine($"  device info (addresses {deviceInfo.MinAddress} to {deviceInfo.MaxAddress}):");
                    foreach (var channel in deviceInfo.DeviceChannels)
                    {
                        foreach (var device in channel.Value)
                        {
                            Console.WriteLine($"    {channel.Key}: {device.DeviceName}, {device.DeviceType}, address {device.ShortAddress}");
                        }
                    }

                    break;
                case ScanDevicesMessage scan:
                    Console.WriteLine("  scan:");
                    foreach (var channel in scan.ChannelDevices)
                    {
                        foreach (var master in channel.MasterDevices)
                        {
                            foreach (var slave in master.SlaveDevices)
                            {
                                Console.WriteLine($"    {channel.Name} > {master.Name} > {slave.Name} ({slave.ShortAdr})");
                            }
                        }
                    }

                    break;
            }
        }
    }
}
