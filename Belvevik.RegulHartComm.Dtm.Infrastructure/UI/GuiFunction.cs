/*
 * Base for an FDT user-interface function that owns one GUI controller and drives it through a
 * fixed lifecycle. BeginInitialize stores the component and subscribes to DTM-specific events, and
 * CreateControl asks the subclass for a controller. ControlLoaded marks the controller ready, and
 * BeginClose/EndClose detach and release it. Calls into the controller after CreateControl go
 * through its DispatchCall, asynchronously by default. Event messages are buffered under a lock
 * until the control is loaded, then flushed in batches; UseOfOnlineFunctionAllowedMessage is
 * handled here and not forwarded.
 */
using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI
{
    public abstract class GuiFunction : IUserInterfaceFunction
    {
        private string _dtmSystemGuiLabel;
        private IGuiFunctionController _controller;
        /// <summary>
        /// Set inside a dispatched call and read by the event handler and the label setter on other
        /// threads, hence volatile. While it is false, events and label changes are held back
        /// instead of dispatched.
        /// </summary>
        private volatile bool _controlLoaded;
        /// <summary>
        /// Pending events. The list is swapped for a new one on each flush, not cleared, so it must
        /// only be read or replaced while holding _eventMessagesSyncObject.
        /// </summary>
        private FdtList<DtmEventMessage> _eventMessages;
        private readonly object _eventMessagesSyncObject;
        public IUserInterfaceFunctionComponent GuiComponent { get; private set; }
        public IUserInterfaceFunctionController Function => GuiComponent.Function;
        public IDtmUiMessaging DtmUiMessaging => GuiComponent.DtmUiMessaging;

        protected GuiFunction()
        {
            _controller = null;
            _dtmSystemGuiLabel = null;
            // IsCommunicationAllowed and UseOfOnlineFunctionAllowedErrorMessage have no setter, so
            // they keep false and null for the object's lifetime. Only UseOfOnlineFunctionAllowed
            // changes later, through event messages.
            IsCommunicationAllowed = false;
            UseOfOnlineFunctionAllowed = false;
            UseOfOnlineFunctionAllowedErrorMessage = null;
            _controlLoaded = false;
            _eventMessages = new FdtList<DtmEventMessage>();
            _eventMessagesSyncObject = new object();
        }

        public IAsyncResult BeginInitialize(IUserInterfaceFunctionComponent userInterfaceFunctionComponent, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            // Assigned before the operation starts, because the operation body, GuiCommandFunction
            // and WpfFunctionController all reach their services through GuiComponent.
            GuiComponent = userInterfaceFunctionComponent;
            var ar = new DtmOperation($"{nameof(GuiFunction)}.{nameof(BeginInitialize)}",
                (DtmOperationContext op) =>
                {
                    // Because the subscription happens here, events can arrive before any control
                    // exists; they wait in _eventMessages until ControlLoaded.
                    DtmUiMessaging.DtmSpecificEventOccured += _onDtmSpecificEventOccured;
                    Initialize();
                },
                callback, asyncState);
            GuiComponent.DtmOperation.Start(ar, DtmOperationExecutionType.Parallel);
            return ar;
        }

        public void EndInitialize(IAsyncResult asyncResult)
        {
            // Only a DtmOperation is accepted. The finally block disposes it even when Wait
            // throws.
            if (asyncResult is DtmOperation op == false)
            {
                throw new FdtInvalidReferenceException("The 'asyncResult' argument contains a wrong reference.");
            }
            try
            {
                op.Wait();
            }
            finally
            {
                op.Dispose();
            }
        }

        object IUserInterfaceFunction.CreateControl()
        {
            _controller = this.CreateController();
            // A label set before the control existed is pushed to the new controller here, called
            // directly and not through DispatchCall.
            if (_dtmSystemGuiLabel != null)
                _controller.OnDtmSystemGuiLabelChanged();
            return _controller.Control;
        }

        protected abstract IGuiFunctionController CreateController();

        public void ControlLoaded()
        {
            // On the control's thread, the label and init hooks run first. The flag is set before
            // the flush, so an event added after the flag flips dispatches its own flush, and one
            // added before it is picked up by this flush.
            _controller.DispatchCall(() =>
            {
                _controller.OnDtmSystemGuiLabelChanged();
                _controller.OnDtmFunctionInit();
                _controlLoaded = true;
                _sendEventMessages();
            });
        }

        public IAsyncResult BeginClose(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            var ar = new DtmOperation($"{nameof(GuiFunction)}.Close", (DtmOperationContext op) =>
            {
                // _controller is null if CreateControl was never called, so the hook is skipped
                // then.
                _controller?.OnDtmFunctionClose(progress, asyncState);
                GuiComponent.DtmUiMessaging.DtmSpecificEventOccured -= _onDtmSpecificEventOccured;
                // Waits for every operation outside the Release group. This close operation is
                // itself started in that group, so it does not wait on itself.
                GuiComponent.DtmOperation.WaitAll(groupName => groupName != "Release");
            }, callback, asyncState);
            GuiComponent.DtmOperation.Start("Release", ar, DtmOperationExecutionType.Parallel);
            return ar;
        }

        public void EndClose(IAsyncResult asyncResult)
        {
            if (asyncResult is DtmOperation ar == false)
            {
                throw new FdtInvalidReferenceException("The 'asyncResult' argument contains a wrong reference.");
            }
            try
            {
                ar.Wait();
            }
            finally
            {
                ar.Dispose();
                // The controller is dropped once closed. Any later call that uses _controller
                // needs a new CreateControl first.
                _controller = null;
            }
        }

        public void InvokeStandardAction(StandardActionId action)
        {
            // Needs CreateControl to have run. The action is forwarded asynchronously to the
            // controller through DispatchCall.
            _controller.DispatchCall(() =>
            {
                _controller.InvokeStandardAction(action);
            });
        }

        public void InvokeCustomAction(int actionId)
        {
            _controller.DispatchCall(() =>
            {
                _controller.InvokeCustomAction(actionId);
            });
        }

        protected virtual void Initialize() { }

        public void PossibleDeadlockDetected(DtmDiagnosticInformation diagnosticInformation)
        {
            // This method can be used to log additional information when a possible deadlock is detected.
        }

        public string DtmSystemGuiLabel
        {
            get { return _dtmSystemGuiLabel; }
            set
            {
                // Null or empty labels are rejected. The controller is told about a change only
                // once the control is loaded, because CreateControl and ControlLoaded pick up any
                // earlier value.
                if (string.IsNullOrEmpty(value)) throw new FdtInvalidValueException("The DtmSystemGuiLabel value cannot be null or empty string.");
                _dtmSystemGuiLabel = value;
                if (_controlLoaded)
                    _controller.DispatchCall(() =>
                    {
                        _controller.OnDtmSystemGuiLabelChanged();
                    });
            }
        }

        public bool UseOfOnlineFunctionAllowed { get; private set; }
        public bool IsCommunicationAllowed { get; }
        public string UseOfOnlineFunctionAllowedErrorMessage { get; }

        public virtual UiOperationMode OperationMode => UiOperationMode.Generic;

        private void _onDtmSpecificEventOccured(FdtList<DtmEventMessage> eventMessages)
        {
            // Messages are added under the lock. A flush is dispatched only after load, so before
            // that the messages just accumulate.
            if (eventMessages == null) throw new ArgumentNullException(nameof(eventMessages));
            lock (_eventMessagesSyncObject)
            {
                _eventMessages.AddRange(eventMessages);
            }

            if (_controlLoaded) _controller.DispatchCall(_sendEventMessages);
        }

        private void _sendEventMessages()
        {
            FdtList<DtmEventMessage> messages;
            // The list is swapped out under the lock, so controller handlers run without holding
            // it, and messages arriving meanwhile go to the new list for the next flush.
            lock (_eventMessagesSyncObject)
            {
                messages = _eventMessages;
                _eventMessages = new FdtList<DtmEventMessage>();
            }

            // Send event messages to the GUI component.
            foreach (var eventMessage in messages)
            {
                // Online-permission messages update this class's own state. All other messages go
                // to the controller in arrival order.
                if (eventMessage is UseOfOnlineFunctionAllowedMessage useOfOnlineFunctionAllowedMessage)
                {
                    _setUseOfOnlineFunctionAllowed(useOfOnlineFunctionAllowedMessage.IsAllowed);
                }
                else
                {
                    _controller.OnDtmSpecificEventOccurred(eventMessage);
                }
            }
        }

        private void _setUseOfOnlineFunctionAllowed(bool allowed)
        {
            bool changed = false;
            // The controller hears only real changes. Starting from false, messages true, true,
            // false give two notifications.
            if (UseOfOnlineFunctionAllowed != allowed)
            {
                UseOfOnlineFunctionAllowed = allowed;
                changed = true;
            }

            if (changed)
                _controller.OnUseOfOnlineFunctionAllowedChanged(allowed);
        }
    }
}
