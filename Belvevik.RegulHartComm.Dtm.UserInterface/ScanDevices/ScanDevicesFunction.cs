/*
 * Declares the scan-devices user interface function with a WPF control. On initialization it
 * offers the close standard action and a refresh custom action. It then sends one scan trigger
 * request and waits for the send to complete. The controller it creates handles those actions and
 * the scan result messages that follow.
 */
using Fdt;
using Fdt.Deployment;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Functions;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;
using Belvevik.RegulHartComm.Dtm.UserInterface.Resources;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ScanDevices
{
    [DtmUserInterfaceFunction(12)]
    [DtmUserInterfaceFunctionControl(UiControlType.Wpf)]
    public class ScanDevicesFunction : GuiFunction
    {
        /// <summary>
        /// Must match the id checked in ScanDevicesController.InvokeCustomAction, or refresh does
        /// nothing.
        /// </summary>
        public const int REFRESH_CUSTOM_ACTION = 10;

        protected override void Initialize()
        {
            var standardActions = new FdtList<StandardActionItem>
            {
                new StandardActionItem(true, StandardActionId.CloseCurrentTool)
            };

            var customActions = new FdtList<ApplicationSpecificActionItem>
            {
                new ApplicationSpecificActionItem(true, REFRESH_CUSTOM_ACTION, Strings.RefreshCustomActionName,
                    Strings.RefreshCustomActionName)
            };

            Function.SetStandardActions(standardActions);
            Function.SetCustomActions(customActions);

            var requestQueue = new FdtList<DtmRequestMessage> { new TriggerScanDevicesRequestMessage() };
            var asyncResult = DtmUiMessaging.BeginSendMessages(requestQueue, null, null, null);
            DtmUiMessaging.EndSendMessages(asyncResult);
        }

        protected override IGuiFunctionController CreateController() => new ScanDevicesController(this);
    }
}
