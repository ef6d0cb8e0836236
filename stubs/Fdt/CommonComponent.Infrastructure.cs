// Stand-in for the DTM Common Component's infrastructure (namespaces
// Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations and Fdt.Dtm.CommonComponent.Infrastructure):
// operations that really run, the controller that starts them, and the components that the frame
// gives a DTM and each of its user-interface functions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;

namespace Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations
{
    /// <summary>
    /// An operation: its body runs once when a controller starts it, then the callback is called
    /// with the operation itself.
    /// </summary>
    public class DtmOperation : IAsyncResult, IDisposable
    {
        private readonly Func<DtmOperationContext, DtmOperationCancellationToken, object> _body;
        private readonly AsyncCallback _callback;
        private readonly DtmOperationCancellationToken _cancellationToken = new DtmOperationCancellationToken();
        private readonly ManualResetEvent _completed = new ManualResetEvent(false);
        private volatile bool _isCompleted;
        private Exception _error;

        public DtmOperation(string name, Action<DtmOperationContext> body, AsyncCallback callback = null, object asyncState = null)
            : this(name, (context, cancellationToken) => { body(context); return null; }, callback, asyncState)
        {
        }

        protected DtmOperation(string name, Func<DtmOperationContext, DtmOperationCancellationToken, object> body, AsyncCallback callback, object asyncState)
        {
            _body = body;
            _callback = callback;
            AsyncState = asyncState;
        }

        public object AsyncState { get; }

        public WaitHandle AsyncWaitHandle => _completed;

        public bool CompletedSynchronously => false;

        public bool IsCompleted => _isCompleted;

        protected object Result { get; private set; }

        /// <summary>
        /// Blocks until the body has ended, and rethrows what it threw.
        /// </summary>
        public void Wait()
        {
            if (!_isCompleted)
            {
                _completed.WaitOne();
            }

            if (_error != null)
            {
                ExceptionDispatchInfo.Capture(_error).Throw();
            }
        }

        public void Cancel()
        {
            _cancellationToken.Cancel();
        }

        public void Dispose()
        {
            _completed.Close();
        }

        internal void Run()
        {
            try
            {
                Result = _body(new DtmOperationContext(), _cancellationToken);
            }
            catch (Exception e)
            {
                _error = e;
            }

            _isCompleted = true;
            _completed.Set();
            _callback?.Invoke(this);
        }
    }

    /// <summary>
    /// An operation whose body gives a result.
    /// </summary>
    public class DtmOperation<T> : DtmOperation
    {
        public DtmOperation(string name, Func<DtmOperationContext, DtmOperationCancellationToken, T> body, AsyncCallback callback = null, object asyncState = null)
            : base(name, (context, cancellationToken) => body(context, cancellationToken), callback, asyncState)
        {
        }

        /// <summary>
        /// Blocks until the body has ended, and gives its result or rethrows what it threw.
        /// </summary>
        public T GetResult()
        {
            Wait();
            return (T)Result;
        }
    }

    /// <summary>
    /// Runs serial operations one after another, and parallel and asynchronous ones at once, each
    /// on a thread of its own.
    /// </summary>
    public class DtmOperationController : IDtmOperationController
    {
        private readonly List<KeyValuePair<string, Task>> _started = new List<KeyValuePair<string, Task>>();
        private Task _lastSerial = Task.FromResult(0);

        public void Start(DtmOperation operation, DtmOperationExecutionType executionType)
        {
            Start(null, operation, executionType);
        }

        public void Start(string groupName, DtmOperation operation, DtmOperationExecutionType executionType)
        {
            lock (_started)
            {
                Task task = executionType == DtmOperationExecutionType.Serial
                    ? _lastSerial = _lastSerial.ContinueWith(previous => operation.Run(), TaskContinuationOptions.LongRunning)
                    : Task.Factory.StartNew(operation.Run, TaskCreationOptions.LongRunning);
                _started.Add(new KeyValuePair<string, Task>(groupName, task));
            }
        }

        public void WaitAll(Func<string, bool> groupFilter)
        {
            Task[] tasks;
            lock (_started)
            {
                tasks = _started.Where(started => groupFilter(started.Key)).Select(started => started.Value).ToArray();
            }

            Task.WaitAll(tasks);
        }
    }
}

namespace Fdt.Dtm.CommonComponent.Infrastructure
{
    /// <summary>
    /// The component of one DTM instance.
    /// </summary>
    public class DtmComponent : IDtmComponent
    {
        public IDtmOperationController DtmOperation { get; } = new DtmOperationController();

        public DtmRuntimeInformation RuntimeInformation { get; } = new DtmRuntimeInformation(Guid.NewGuid());
    }

    /// <summary>
    /// The component of one open user-interface function, talking to the given DTM.
    /// </summary>
    public class UserInterfaceFunctionComponent : IUserInterfaceFunctionComponent, IUserInterfaceFunctionController, IFrameUi
    {
        public UserInterfaceFunctionComponent(IDtmUiMessaging dtmUiMessaging)
        {
            DtmUiMessaging = dtmUiMessaging;
        }

        public IUserInterfaceFunctionController Function => this;

        public IDtmUiMessaging DtmUiMessaging { get; }

        public IDtmOperationController DtmOperation { get; } = new DtmOperationController();

        public IFrameUi FrameUi => this;

        public FdtList<StandardActionItem> StandardActions { get; private set; }

        public FdtList<ApplicationSpecificActionItem> CustomActions { get; private set; }

        public bool CloseRequested { get; private set; }

        public void SetStandardActions(FdtList<StandardActionItem> standardActions)
        {
            StandardActions = standardActions;
        }

        public void SetCustomActions(FdtList<ApplicationSpecificActionItem> customActions)
        {
            CustomActions = customActions;
        }

        public void SendCloseRequest()
        {
            CloseRequested = true;
        }

        public void ShowMessageBox(string text)
        {
            Console.WriteLine(text);
        }
    }
}
