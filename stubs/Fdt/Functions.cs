// Stand-in for the FDT 2 .NET contracts (namespaces Fdt.Dtm.Functions and Fdt.Dtm.Reporting): the
// descriptions of a DTM's functions, command functions and reports, with only the members that
// the DTM calls.
using System;

namespace Fdt.Dtm.Functions
{
    public class FunctionArgumentDescription
    {
    }

    public class ExecutableFunctionArgumentDescription : FunctionArgumentDescription
    {
    }

    public class StaticFunctionArgumentDescription : FunctionArgumentDescription
    {
    }

    public class FunctionArgument
    {
    }

    public class FunctionResult
    {
    }

    /// <summary>
    /// A function that the frame can start.
    /// </summary>
    public abstract class ExecutableFunction
    {
        protected ExecutableFunction(int functionId, string label, bool enabled, bool hidden)
        {
            FunctionId = functionId;
            Label = label;
            Hidden = hidden;
        }

        public int FunctionId { get; }

        public string Label { get; }

        public bool Hidden { get; }

        public string Descriptor { get; set; }

        public ApplicationId? ApplicationId { get; set; }
    }

    /// <summary>
    /// A function with a user interface.
    /// </summary>
    public class UiFunction : ExecutableFunction
    {
        public UiFunction(int functionId, string label, bool enabled, bool hidden) : base(functionId, label, enabled, hidden)
        {
        }

        public FdtList<FunctionArgumentDescription> Parameters { get; set; }
    }

    /// <summary>
    /// A function run as a command, without a user interface.
    /// </summary>
    public class CommandFunction : ExecutableFunction
    {
        public CommandFunction(int functionId, string label, bool enabled, bool hidden) : base(functionId, label, enabled, hidden)
        {
        }

        public FdtList<FunctionArgumentDescription> InputArguments { get; set; }

        public FdtList<FunctionArgumentDescription> OutputArguments { get; set; }
    }

    /// <summary>
    /// A function described in the DTM's static information.
    /// </summary>
    public class StaticFunctionDescription
    {
        public ApplicationId? ApplicationId { get; set; }

        public string Descriptor { get; set; }

        public int FunctionId { get; set; }

        public string Label { get; set; }

        public FdtList<BusCategory> ProtocolIds { get; set; }

        public FdtList<FunctionArgumentDescription> InputParameters { get; set; }

        public FdtList<FunctionArgumentDescription> ReturnParameters { get; set; }

        public FdtList<SemanticInfo> SemanticInfos { get; set; }
    }

    /// <summary>
    /// Runs a command function.
    /// </summary>
    public interface ICommandFunction
    {
        IAsyncResult BeginExecute(int functionId, FdtList<FunctionArgument> parameters, ProgressCallback progress, AsyncCallback callback, object asyncState);
        void CancelExecute(IAsyncResult asyncResult);
        FunctionResult EndExecute(IAsyncResult asyncResult);
    }
}

namespace Fdt.Dtm.Reporting
{
    public abstract class ReportItem
    {
    }

    /// <summary>
    /// A report that the DTM generates.
    /// </summary>
    public class ExecutableReport : ReportItem
    {
        public ExecutableReport(string label, bool isDefault, int reportId)
        {
        }
    }

    /// <summary>
    /// The reports that a DTM offers.
    /// </summary>
    public class ReportInfo
    {
        public FdtList<ReportItem> AvailableReports { get; set; }
    }

    /// <summary>
    /// Generates the DTM's reports.
    /// </summary>
    public interface IReporting
    {
        ReportInfo Reports { get; }
        IAsyncResult BeginGenerateReport(int reportId, Uri directoryPath, ProgressCallback progress, AsyncCallback callback, object asyncState);
        void CancelGenerateReport(IAsyncResult asyncResult);
        string EndGenerateReport(IAsyncResult asyncResult);
    }
}
