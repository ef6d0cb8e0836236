using System;
using Belvevik.RegulHartComm.Dtm.Infrastructure.UI;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.ChangeAddress
{
    /// <summary>
    /// One editable device row. The address is the only field the user changes in the view.
    /// </summary>
    public class DeviceAddressInfoViewModel : PropertyNotificationObject
    {
        private string _deviceName = string.Empty;
        private string _deviceType = string.Empty;
        private uint _deviceAdr;

        /// <summary>
        ///     Gets or sets the device name.
        /// </summary>
        /// <value>The device name.</value>
        public string DeviceName
        {
            get => _deviceName;
            set
            {
                // A null name is ignored, and the previous or empty value stays.
                if (value == null)
                {
                    return;
                }
                
                SetProperty(ref _deviceName, value);
            }
        }

        /// <summary>
        ///     Gets or sets the device type.
        /// </summary>
        /// <value>The device type.</value>
        public string DeviceType
        {
            get => _deviceType;
            set
            {
                // A null type is ignored, and the previous or empty value stays.
                if (value == null)
                {
                    return;
                }
                
                SetProperty(ref _deviceType, value);
            }
        }

        /// <summary>
        ///     Gets or sets the device address.
        /// </summary>
        /// <value>The device address.</value>
        public uint DeviceAdr
        {
            get => _deviceAdr;
            set
            {
                // Being uint, the address can't be negative. The text box binding rejects
                // non-numeric or negative input before it gets here, but no MinAddress or
                // MaxAddress range is enforced.
                SetProperty(ref _deviceAdr, value);
            }
        }

        /// <summary>
        ///     Gets the system-wide unique ID of the device.
        /// </summary>
        /// <value>The device system tag.</value>
        public Guid SystemTag { get; }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="systemTag">SystemTag of the device</param>
        public DeviceAddressInfoViewModel(Guid systemTag)
        {

            // The tag is fixed for the row's lifetime and is passed back unchanged on Apply.
            SystemTag = systemTag;
        }
    }
}
