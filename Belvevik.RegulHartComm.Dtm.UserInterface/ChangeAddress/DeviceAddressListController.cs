using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Messages;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress
{
    /// <summary>
    ///     <para>
    ///         This instance provides the methods and properties that are necessary
    ///         to access the performability and the methods programatically.
    ///     </para>
    ///     <para>It will be called by the FDT framework.</para>
    /// </summary>
    public class DeviceAddressListController : WpfFunctionController
    {
        /// <summary>
        /// The view and its view model are created once per controller and live as long as it does.
        /// </summary>
        private readonly DeviceAddressListView _control;
        private readonly DeviceAddressListViewModel _vm;

        #region construction

        /// <summary>
        ///     <para>Initializes a new instance of the <see cref="DeviceAddressListController" /> class.</para>
        /// </summary>
        /// <param name="function">This parameter forms the link to the function in the metadata.</param>
        /// <remarks>This object will be instantiated by the FDT framework.</remarks>
        public DeviceAddressListController(GuiFunction function) : base(function)
        {
            _vm = new DeviceAddressListViewModel();
            _control = new DeviceAddressListView { DataContext = _vm };
        }

        #endregion

        #region WPF control

        /// <summary>
        ///     <para>Provides access to the WPF control being associated with this controller.</para>
        /// </summary>
        /// <value>The WPF control with which this controller is associated.</value>
        /// <remarks>
        ///     <para>
        ///         This property is being called (once) by the framework after the
        ///         constructor has finished.
        ///     </para>
        /// </remarks>
        public override System.Windows.Controls.Control Control => _control;

        /// <summary>
        ///     <para>Indicates that a DTM specific message has been received.</para>
        ///     <para>It will be called by the FDT framework.</para>
        /// </summary>
        /// <param name="message">The DTM specific message that has been received.</param>
        /// <remarks>
        ///     <para>Such messages may be sent by the peer DTM of this function.</para>
        /// </remarks>
        public override void OnDtmSpecificEventOccurred(DtmEventMessage message)
        {
            // Only device info updates are handled. Other DTM specific messages are ignored.
            if (message is DeviceInfoUpdateMessage update)
            {
                // The limits are set before the channels are rebuilt, so the new lists already see
                // the current range.
                _vm.MinAddress = update.MinAddress;
                _vm.MaxAddress = update.MaxAddress;

                _vm.UpdateChannels(update.DeviceChannels);
            }
        }

        #endregion

        #region public methods

        /// <summary>
        ///     <para>Call this method when a standard action shall be performed.</para>
        ///     <para>It will be called by the FDT framework.</para>
        /// </summary>
        /// <param name="action">
        ///     The identifier of the standard action.
        /// </param>
        public override void InvokeStandardAction(StandardActionId action)
        {
            switch (action)
            {
                case StandardActionId.Close:
                    GuiComponent.Function.SendCloseRequest();
                    break;
                case StandardActionId.Apply:
                {
                    // Nothing is sent unless every channel passes the duplicate check. One bad
                    // channel blocks the write for all channels.
                    if (_vm.CheckAddresses())
                    {
                        var request = new WriteDeviceAdrRequestMessage();
                        foreach (var channel in _vm.Channels)
                        {
                            var deviceAdrInfos = new List<DeviceAdrInfo>();

                            foreach (var newDeviceInfo in channel.DeviceAdrInfoList)
                            {
                                // New address records are built from the edited view models, so
                                // the request holds the values as they were when Apply was
                                // pressed, not live view models.
                                deviceAdrInfos.Add(new DeviceAdrInfo(newDeviceInfo.DeviceAdr, newDeviceInfo.DeviceName, newDeviceInfo.DeviceType, newDeviceInfo.SystemTag));
                            }

                            // The channel name is the key, so two channels with the same name
                            // would collide when added.
                            request.DeviceChannels.Add(channel.ChannelName, deviceAdrInfos.ToArray());
                        }

                        var requests = new FdtList<DtmRequestMessage>(request);
                        // The send runs as an asynchronous DTM operation so the screen is not
                        // blocked while the device is written.
                        var operationFunction = new DtmOperation(
                            "ApplyChanges", 
                            context =>
                            {
                                var asyncResult = DtmUiMessaging.BeginSendMessages(requests);
                                try
                                {
                                    // EndSendMessages waits for completion and rethrows a send
                                    // failure, which is caught here and shown instead of being
                                    // lost in the background operation.
                                    DtmUiMessaging.EndSendMessages(asyncResult);
                                }
                                catch (Exception e)
                                {
                                    GuiComponent.FrameUi.ShowMessageBox(e.Message);
                                }
                            });

                        GuiComponent.DtmOperation.Start(operationFunction, DtmOperationExecutionType.Asynchronous);
                    }
                    else
                    {
                        // Shown when any channel holds the same address twice. No request is sent.
                        GuiComponent.FrameUi.ShowMessageBox("Error: duplicate device address");
                    }
                }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        ///     Called when a custom action shall be performed.
        /// </summary>
        /// <param name="actionId">        The action Identifier.</param>
        public override void InvokeCustomAction(int actionId)
        {
            if (actionId == DeviceAddressListFunction.REFRESH_CUSTOM_ACTION)
            {
                var request = new FdtList<DtmRequestMessage>
                {
                    new TriggerDeviceInfoUpdateRequestMessage()
                };

                // Fire and forget. The callback only ends the send, and new data arrives later
                // through OnDtmSpecificEventOccurred.
                this.DtmUiMessaging.BeginSendMessages(request, null, (asyncResult) =>
                {
                    this.DtmUiMessaging.EndSendMessages(asyncResult);
                });
            }
        }

        #endregion
    }
}
