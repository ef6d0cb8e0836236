/*
 * Offers one fixed report and generates it as an asynchronous DTM operation. BeginGenerateReport
 * wraps the work in a DtmOperation<string>, starts it serially on the component's operation
 * controller and returns it as the IAsyncResult that CancelGenerateReport and EndGenerateReport
 * cast back. The work writes a fixed XHTML file, then runs a simulated progress loop that can be
 * cancelled. On cancellation the file is removed and the operation ends with the token's
 * cancellation exception.
 */
using System;
using System.IO;
using System.Threading;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Reporting;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure
{
    public sealed class ReportingDummy : IReporting
    {
        #region Private data

        /// <summary>
        /// The only id BeginGenerateReport accepts; it must match the id given to the
        /// ExecutableReport in the constructor.
        /// </summary>
        private const int ReportId = 1;
        private const string ReportContent = "<body><h1>This is a test report created using DTM Common Component!</h1></body>";
        private const string ReportFileName = "TestReport.xhtml";
        private ReportInfo _reportInfo;
        private IDtmComponent _dtmComponent;

        #endregion

        public ReportingDummy(IDtmComponent dtmComponent)
        {
            _dtmComponent = dtmComponent;
            // Built once and never reassigned, so Reports returns the same single-entry list on
            // every call.
            _reportInfo = new ReportInfo
            {
                AvailableReports = new FdtList<ReportItem>
                {
                    new ExecutableReport("Test report", false, ReportId)
                }
            };
        }

        #region IReporting Members

        public ReportInfo Reports => _reportInfo;

        #endregion

        public IAsyncResult BeginGenerateReport(int reportId, Uri directoryPath, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            var ar = new DtmOperation<string>("GenerateReport",
                (DtmOperationContext context, DtmOperationCancellationToken cancelToken) =>
                {
                    if (reportId != ReportId)
                        throw new FdtOperationFailedException("Invalid report id found.");

                    // File.CreateText creates the file, or overwrites one of the same name in the
                    // target directory, before any progress is reported.
                    var file = File.CreateText(Path.Combine(directoryPath.LocalPath, ReportFileName));
                    file.WriteLine(ReportContent);
                    file.Close();
                    file.Dispose();

                    // 100 steps of 50 ms give about five seconds of simulated work. Progress for
                    // step i is sent before the cancel check, so a cancel seen at step 30 still
                    // reports 30 and then jumps to 100 below.
                    for (int i = 0; i < 100; i++)
                    {
                        progress(new ProgressInfo(i), asyncState);
                        if (cancelToken.IsCancellationRequested) break;
                        Thread.Sleep(50);
                    }

                    progress(new ProgressInfo(100), asyncState);
                    if (cancelToken.IsCancellationRequested)
                    {
                        // The file written above is removed before the exception, so a cancelled
                        // run leaves no report behind.
                        File.Delete(Path.Combine(directoryPath.LocalPath, ReportFileName));
                        cancelToken.ThrowIfCancellationRequested();
                    }
                    // The result is the bare file name, relative to directoryPath, and
                    // EndGenerateReport hands it back.
                    return ReportFileName;
                }
                , callback, asyncState);
            _dtmComponent.DtmOperation.Start(ar, DtmOperationExecutionType.Serial);
            return ar;
        }

        public void CancelGenerateReport(IAsyncResult asyncResult)
        {
            ((DtmOperation<string>)asyncResult).Cancel();
        }

        public string EndGenerateReport(IAsyncResult asyncResult)
        {
            return ((DtmOperation<string>)asyncResult).GetResult();
        }
    }
}
