/*
 * Tests the parts that RegulHartCommDtm hands to a frame through their FDT interfaces: reporting,
 * hardware scan, device and instance data reads and the function list, along with DtmFunction's
 * factory methods. Each asynchronous call is begun and ended at once on the test thread. Where an
 * AsyncCallback is passed, it is a TaskCompletionSource's SetResult, so the test can wait for the
 * callback and check the IAsyncResult it received. Folders are new temporary directories under a
 * fresh Guid, so runs don't see each other's report files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belvevik.RegulHartComm.Dtm.Infrastructure;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Infrastructure;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Hart;
using Fdt.Hart;
using Hart;
using Xunit;

namespace Belvevik.RegulHartComm.Dtm.Tests
{
    /// <summary>
    /// The parts that the DTM hands on to the frame, as their FDT interfaces.
    /// </summary>
    public class InfrastructureTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own DTM. It has no
        /// devices, and the hardware scan test still expects the tag "tag".
        /// </summary>
        private readonly RegulHartCommDtm _dtm = new RegulHartCommDtm(new DtmComponent(), new List<HartDevice>());

        [Fact]
        public void ReportOneIsWrittenIntoTheFolderWithProgressToOneHundred()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var progress = new List<int>();
            var state = new object();
            var calledBack = new TaskCompletionSource<IAsyncResult>();

            var reporting = _dtm.Reporting;
            // The progress callback records each percentage in order. The AsyncCallback completes
            // calledBack with the IAsyncResult it is given, and state is the object that must come
            // back as its AsyncState.
            var result = reporting.EndGenerateReport(reporting.BeginGenerateReport(1, new Uri(folder.FullName + "/"), (info, progressState) => progress.Add(info.Percent), calledBack.SetResult, state));

            Assert.Equal("TestReport.xhtml", result);
            // The callback may arrive after EndGenerateReport has returned, so the test waits up
            // to ten seconds for it rather than checking at once.
            Assert.True(calledBack.Task.Wait(TimeSpan.FromSeconds(10)));
            Assert.Same(state, calledBack.Task.Result.AsyncState);
            Assert.Contains("This is a test report", File.ReadAllText(Path.Combine(folder.FullName, result)));
            // Expects 101 reports in order: 0, 1, … 99, then a final 100.
            Assert.Equal(Enumerable.Range(0, 100).Concat(new[] { 100 }), progress);
        }

        [Fact]
        public void ReportFailsOnAnotherIdAndACancelledRunRemovesTheFile()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var reporting = _dtm.Reporting;

            // Only report id 1 is offered. With id 2 the FdtOperationFailedException may come from
            // either BeginGenerateReport or EndGenerateReport, since the lambda makes both calls.
            Assert.Throws<FdtOperationFailedException>(() => reporting.EndGenerateReport(reporting.BeginGenerateReport(2, new Uri(folder.FullName + "/"), (info, state) => { }, null, null)));

            var cancelled = reporting.BeginGenerateReport(1, new Uri(folder.FullName + "/"), (info, state) => { }, null, null);
            // Cancelling before the end is requested makes EndGenerateReport throw
            // OperationCanceledException instead of returning a file name. The partly written
            // TestReport.xhtml must not be left in the folder.
            reporting.CancelGenerateReport(cancelled);
            Assert.Throws<OperationCanceledException>(() => reporting.EndGenerateReport(cancelled));
            Assert.False(File.Exists(Path.Combine(folder.FullName, "TestReport.xhtml")));
        }

        [Fact]
        public void HardwareScanGivesTheHartDeviceAndFailsForAnotherProtocol()
        {
            var hardware = _dtm.HardwareInformation;

            var scan = hardware.EndHardwareScan(hardware.BeginHardwareScan(HartBasicInfo.ProtocolId, (info, state) => { }, null, null));
            // The scan result's runtime type must be exactly DeviceScanInfo of HartDeviceScanInfo;
            // Info holds the HART details.
            var hartScan = Assert.IsType<DeviceScanInfo<HartDeviceScanInfo>>(scan).Info;
            Assert.Equal(HartBasicInfo.ProtocolId, hartScan.ProtocolId);
            Assert.Equal("tag", hartScan.Address.Tag);

            // Any protocol id other than HartBasicInfo.ProtocolId, here a fresh Guid, must fail
            // the scan.
            Assert.Throws<FdtOperationFailedException>(() => hardware.EndHardwareScan(hardware.BeginHardwareScan(Guid.NewGuid(), (info, state) => { }, null, null)));
        }

        [Fact]
        public void ReadCallsBackWithTheCallersStateAndGivesAnEmptyList()
        {
            // Method groups let one helper check both data interfaces, which share the same
            // Begin/End read signatures.
            AssertReadCallsBack(_dtm.DeviceData.BeginRead, _dtm.DeviceData.EndRead);
            AssertReadCallsBack(_dtm.InstanceData.BeginRead, _dtm.InstanceData.EndRead);
        }

        private static void AssertReadCallsBack(
            Func<FdtList<ReadRequest>, ProgressCallback<FdtList<ResponseInfo>>, AsyncCallback, object, IAsyncResult> beginRead,
            Func<IAsyncResult, FdtList<ResponseInfo>> endRead)
        {
            var state = new object();
            var calledBack = new TaskCompletionSource<IAsyncResult>();

            // Sends an empty request list and no progress callback; only the completion callback
            // and state are checked.
            beginRead(new FdtList<ReadRequest>(), null, calledBack.SetResult, state);

            Assert.True(calledBack.Task.Wait(TimeSpan.FromSeconds(10)));
            Assert.Same(state, calledBack.Task.Result.AsyncState);
            // The result is ended with the IAsyncResult that the callback received. An empty
            // request list yields an empty response list.
            Assert.Empty(endRead(calledBack.Task.Result));
            // A null IAsyncResult must be rejected with ArgumentNullException rather than some
            // other failure.
            Assert.Throws<ArgumentNullException>(() => endRead(null));
        }

        [Fact]
        public void DtmListsItsUiFunctions()
        {
            // The DTM lists two functions, ids 11 and 12 in that order, and neither is hidden.
            Assert.Equal(new[] { 11, 12 }, _dtm.Functions.Select(function => function.FunctionId));
            Assert.All(_dtm.Functions, function => Assert.False(function.Hidden));
        }

        [Fact]
        public void FunctionDescriptionsInvertVisibleAndTreatNullListsByTheirKind()
        {
            var function = new DtmFunction(3, "name", "description");

            // The factory takes visible and sets Hidden to its inverse: visible false gives Hidden
            // true.
            Assert.True(function.CreateNewUiFunction(visible: false).Hidden);
            var command = function.CreateNewCommandFunction();
            // Command functions come without argument lists: both stay null rather than empty.
            Assert.Null(command.InputArguments);
            Assert.Null(command.OutputArguments);

            var none = new StaticFunctionArgumentDescription[0];
            // Each of the three list arguments to CreateNewStaticFunction is checked on its own. A
            // null in any single position throws ArgumentNullException, while empty arrays are
            // accepted as the others.
            Assert.Throws<ArgumentNullException>(() => function.CreateNewStaticFunction(null, none, new BusCategory[0]));
            Assert.Throws<ArgumentNullException>(() => function.CreateNewStaticFunction(none, null, new BusCategory[0]));
            Assert.Throws<ArgumentNullException>(() => function.CreateNewStaticFunction(none, none, null));
        }
    }
}
