/*
 * Base for UI functions that are also command functions. BeginExecute wraps the abstract
 * ExecuteCommand in a DtmOperation<FunctionResult>, starts it serially on GuiComponent's operation
 * controller and returns the operation, which CancelExecute and EndExecute take back. GuiComponent
 * is set by GuiFunction.BeginInitialize, so that call must come before BeginExecute.
 */
using System;
using Fdt;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI
{
    public abstract class GuiCommandFunction : GuiFunction, IUserInterfaceCommandFunction, ICommandFunction
    {
        public IAsyncResult BeginExecute(int functionId, FdtList<FunctionArgument> parameters, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            var op = new DtmOperation<FunctionResult>
            (
                $"{nameof(GuiCommandFunction)}.{nameof(BeginExecute)}",
                (DtmOperationContext context, DtmOperationCancellationToken cancellationToken) =>
                    { return ExecuteCommand(functionId, parameters, progress, cancellationToken); },
                callback,
                asyncState
            );
            this.GuiComponent.DtmOperation.Start(op, DtmOperationExecutionType.Serial);
            return op;
        }

        public void CancelExecute(IAsyncResult asyncResult)
        {
            // Any IAsyncResult that is not a DtmOperation<FunctionResult> is rejected with
            // FdtInvalidReferenceException, here and in EndExecute.
            if (!(asyncResult is DtmOperation<FunctionResult> op))
                throw new FdtInvalidReferenceException();
            op.Cancel();
        }

        public FunctionResult EndExecute(IAsyncResult asyncResult)
        {
            if (!(asyncResult is DtmOperation<FunctionResult> op))
                throw new FdtInvalidReferenceException();
            return op.GetResult();
        }

        /// <summary>
        /// Runs inside the operation started by BeginExecute and receives that operation's
        /// cancellation token and the caller's progress callback. Its return value is what
        /// EndExecute yields through GetResult.
        /// </summary>
        protected abstract FunctionResult ExecuteCommand(int functionId, FdtList<FunctionArgument> parameters, ProgressCallback progress, DtmOperationCancellationToken cancellationToken);
    }
}
