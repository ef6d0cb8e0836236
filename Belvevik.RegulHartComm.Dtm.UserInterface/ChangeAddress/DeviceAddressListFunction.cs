using Fdt;
using Fdt.Deployment;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Functions;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;
using Belvevik.RegulHartComm.Dtm.UserInterface.Resources;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress
{

    /// <summary>
    /// <para>This class would be implemented in the DTM assembly in order to provide the DtmUserInterfaceFunction instance.</para>
    /// <para>
    /// It will be called by the FDT framework.
    /// To be called, it has to complete some requirements:
    /// <list type="bullet">
    /// <item>
    /// Deriving base GuiFunction class
    /// </item>
    /// <item>
    /// Adorning with DtmUserInterfaceFunctionAttribute
    /// </item>
    /// <item>
    /// Specifying the actual function type ID
    /// </item>
    /// </list>
    /// </para>
    /// </summary>
    [DtmUserInterfaceFunction(11)]
    [DtmUserInterfaceFunctionControl(UiControlType.PresentationFoundation)]//this defines the WPF control as default user interface
    public class DeviceAddressListFunction : GuiFunction
    {
        /// <summary>
        /// Must match the ID registered in Initialize and checked in InvokeCustomAction.
        /// </summary>
        public const int REFRESH_CUSTOM_ACTION = 10;

        protected override void Initialize()
        {
            // Only Close and Apply are declared, so other standard actions land in the
            // controller's default branch.
            StandardActionItem closeAction = new StandardActionItem(isSupported:true, StandardActionId.Close);
            StandardActionItem applyAction = new StandardActionItem(isSupported:true, StandardActionId.Apply);
            var standardActionItems = new FdtList<StandardActionItem>()
                {
                 closeAction,
                 applyAction
                };

            // Registers the refresh action under REFRESH_CUSTOM_ACTION. Its name is also used as
            // its description.
            var refreshCustomAction = new ApplicationSpecificActionItem(
                true,
                applicationSpecificActionId: REFRESH_CUSTOM_ACTION,
                actionName: Strings.RefreshCustomActionName,
                description: Strings.RefreshCustomActionName);

            var applicationSpecificActionItems =
                new FdtList<ApplicationSpecificActionItem>()
                {
                    refreshCustomAction
                };

            // Actions are set before the first request, so they are in place even if that request
            // is slow.
            Function.SetStandardActions(standardActionItems);
            Function.SetCustomActions(applicationSpecificActionItems);

            var initRequests = new FdtList<DtmRequestMessage>()
            {
                new TriggerDeviceInfoUpdateRequestMessage()
            };
            // This first info request is sent synchronously. EndSendMessages blocks Initialize
            // until the send finishes, and a failure surfaces here.
            var initAsyncResult = DtmUiMessaging.BeginSendMessages(initRequests);
            DtmUiMessaging.EndSendMessages(initAsyncResult);
        }

        protected override IGuiFunctionController CreateController()
        {
            return new DeviceAddressListController(this);
        }

    }
}
