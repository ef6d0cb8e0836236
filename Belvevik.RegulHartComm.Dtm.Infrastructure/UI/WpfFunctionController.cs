/*
 * Base for WPF controllers driven by a GuiFunction. It exposes the function's component services
 * and online-permission flags as protected properties that read through the function on every
 * access. It also supplies empty default hooks for subclasses to override and implements
 * DispatchCall on the control's dispatcher. The properties go through GuiFunction.GuiComponent, so
 * they work only after BeginInitialize has stored it.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.Functions;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI
{
    public abstract class WpfFunctionController : IGuiFunctionController
    {
        private readonly GuiFunction _function;

        protected IUserInterfaceFunctionComponent GuiComponent => _function.GuiComponent;
        protected IUserInterfaceFunctionController Function => _function.GuiComponent.Function;
        protected IDtmUiMessaging DtmUiMessaging => _function.GuiComponent.DtmUiMessaging;
        protected IDtmOperationController DtmOperation => _function.GuiComponent.DtmOperation;
        protected bool UseOfOnlineFunctionAllowed => _function.UseOfOnlineFunctionAllowed;
        protected bool IsCommunicationAllowed => _function.IsCommunicationAllowed;
        protected string UseOfOnlineFunctionAllowedErrorMessage => _function.UseOfOnlineFunctionAllowedErrorMessage;

        public abstract Control Control { get; }

        protected WpfFunctionController(GuiFunction function)
        {
            // Every service is reached through the function, so a null function is refused at
            // construction.
            _function = function ?? throw new ArgumentNullException(nameof(function));
        }

        public virtual void OnDtmSystemGuiLabelChanged() { }

        public virtual void OnDtmFunctionInit() { }

        public virtual void OnDtmFunctionClose(ProgressCallback progress, object asyncState) { }

        public virtual void OnDtmSpecificEventOccurred(DtmEventMessage eventMessage) { }

        public virtual void InvokeStandardAction(StandardActionId action) { }

        public virtual void InvokeCustomAction(int actionId) { }

        public void DispatchCall(Action action, bool synchronously = false)
        {
            // The wrapper's exception filter reads synchronously as it was passed to this call.
            if (action == null) throw new ArgumentNullException("action");
            Action wrapper = () =>
            {
                // In synchronous mode an exception from the action reaches the caller. In
                // asynchronous mode it is shown to the user, and the dispatcher does not see it.
                try
                {
                    action.Invoke();
                }
                catch (Exception e) when (!synchronously)
                {
                    GuiComponent.FrameUi.ShowMessageBox(e.Message);
                }
            };
            // Invoke blocks until the action has run on the control's dispatcher; BeginInvoke
            // queues it and returns at once. GuiFunction passes no flag, so its calls are queued.
            if (synchronously)
                this.Control.Dispatcher.Invoke(DispatcherPriority.Normal, wrapper);
            else
                this.Control.Dispatcher.BeginInvoke(DispatcherPriority.Normal, wrapper);
        }

        public virtual void OnUseOfOnlineFunctionAllowedChanged(bool allowed) { }
    }
}
