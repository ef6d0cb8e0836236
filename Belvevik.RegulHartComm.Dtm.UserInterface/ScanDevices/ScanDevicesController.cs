/*
 * Connects the scan-devices function to its WPF view. It builds the view with a new view model as
 * its data context and closes the tool on the standard close action. When a scan result message
 * arrives, it rebuilds the tree, and the refresh action clears the tree and sends a new scan
 * trigger request.
 */
using System.Windows.Controls;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Functions;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ScanDevices
{
    public class ScanDevicesController : WpfFunctionController
    {
        private readonly ScanDevicesView _control;
        private readonly ScanDevicesViewModel _vm;

        public override Control Control => _control;

        public ScanDevicesController(GuiFunction function) : base(function)
        {
            _vm = new ScanDevicesViewModel();
            _control = new ScanDevicesView { DataContext = _vm };
        }

        public override void InvokeStandardAction(StandardActionId action)
        {
            if (action == StandardActionId.CloseCurrentTool) GuiComponent.Function.SendCloseRequest();
        }

        public override void OnDtmSpecificEventOccurred(DtmEventMessage message)
        {
            // Other DTM event messages are ignored, and each scan result replaces the whole tree
            // through Update.
            if (message is ScanDevicesMessage scan)
                _vm.Update(scan.ChannelDevices.ToArray());
        }

        public override void InvokeCustomAction(int actionId)
        {
            if (actionId != ScanDevicesFunction.REFRESH_CUSTOM_ACTION) return;
            // Clearing first leaves the tree empty until the next scan result message fills it
            // again.
            _vm.Nodes.Clear();
            var msg = new FdtList<DtmRequestMessage> { new TriggerScanDevicesRequestMessage() };
            DtmUiMessaging.BeginSendMessages(msg, null, ar =>
            {
                DtmUiMessaging.EndSendMessages(ar);
            }, null);
        }
    }
}
