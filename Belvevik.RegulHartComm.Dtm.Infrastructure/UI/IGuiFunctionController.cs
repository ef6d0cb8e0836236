/*
 * Contract GuiFunction uses to drive its GUI controller: lifecycle hooks, forwarded standard and
 * custom actions and event delivery. DispatchCall is asynchronous unless synchronously is true,
 * and GuiFunction routes most of these hooks through it.
 */
using System;
using System.Windows.Controls;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Functions;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI
{
    public interface IGuiFunctionController
    {
        Control Control { get; }
        void OnDtmSystemGuiLabelChanged();
        void OnDtmFunctionInit();
        void OnDtmFunctionClose(ProgressCallback progress, object asyncState);
        void OnDtmSpecificEventOccurred(DtmEventMessage eventMessage);
        void InvokeStandardAction(StandardActionId action);
        void InvokeCustomAction(int actionId);
        void DispatchCall(Action action, bool synchronously = false);
        void OnUseOfOnlineFunctionAllowedChanged(bool allowed);
    }
}
