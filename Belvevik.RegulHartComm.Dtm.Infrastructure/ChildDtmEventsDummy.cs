using System;
using Fdt;
using Fdt.Dtm;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure
{
	/// <summary>
	/// Represents a dummy for <see cref="IChildDtmEvents"/>.
	/// </summary>
	public class ChildDtmEventsDummy : IChildDtmEvents
	{
		#region  Implementation of IChildDtmEvents

		/// <summary>
		///     Informs the Parent Dtm to that the address info of a Child Dtm has changed.
		/// </summary>
		/// <remarks>Do not pass references to the objects managed by the core framework.
		/// Do not call a function that will block the current thread.
		/// Do not try to activate the UI of the Parent DTM</remarks>
		/// <param name="childDtmSystemTag">
		///     The SystemTag (a unique identifier) of the child DTM who's data has changed.
		///     <remarks>Must be unique to child DTMs only. Therefore, GlobalDtmInfo.SystemTag is inappropriate.</remarks>
		/// </param>
		/// <param name="protocolId"></param>
		public void AddressInfoChanged(Guid childDtmSystemTag, Guid protocolId)
		{
			// Every child notification is accepted and dropped, so a child DTM can report changes
			// without this parent holding any state or blocking the caller.
			return;
		}
		
		/// <remarks>Do not pass references to the objects managed by the core framework.
		/// Do not call a function that will block the current thread.
		/// Do not try to activate the UI of the Parent DTM</remarks>
		/// <param name="childDtmSystemTag">
		///     The SystemTag (a unique identifier) of the child DTM who's data has changed.
		///     <remarks>Must be unique to child DTMs only. Therefore, GlobalDtmInfo.SystemTag is inappropriate.</remarks>
		/// </param>
		/// <param name="protocolId"></param>
		/// <param name="changedNetworkDataItems">Includes the ueids for all changed network data</param>
		public void NetworkDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedNetworkDataItems)
		{
			// The list of changed network data is neither read nor kept; a null or empty list is
			// accepted the same way.
			return;
		}

		/// <remarks>Do not pass references to the objects managed by the core framework.
		/// Do not call a function that will block the current thread.
		/// Do not try to activate the UI of the Parent DTM</remarks>
		/// <param name="childDtmSystemTag">
		///     The SystemTag (a unique identifier) of the child DTM who's data has changed.
		///     <remarks>Must be unique to child DTMs only. Therefore, GlobalDtmInfo.SystemTag is inappropriate.</remarks>
		/// </param>
		/// <param name="protocolId"></param>
		/// <param name="changedIOSignalInfos">Includes the ueids for all changed io signal data</param>
		public void ProcessDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedIOSignalInfos)
		{
			// Changed IO signal references are ignored, so no process data info is rebuilt here.
			return;
		}

		/// <remarks>Do not pass references to the objects managed by the core framework.
		/// Do not call a function that will block the current thread.
		/// Do not try to activate the UI of the Parent DTM</remarks>
		/// <param name="childDtmSystemTag">
		///     The SystemTag (a unique identifier) of the child DTM who's data has changed.
		///     <remarks>Must be unique to child DTMs only. Therefore, GlobalDtmInfo.SystemTag is inappropriate.</remarks>
		/// </param>
		/// <param name="changedAccessbileData"></param>
		public void InstanceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData)
		{
			// Instance data info changes from a child are dropped; nothing is forwarded to this
			// DTM's own DataInfoChanged subscribers.
			return;
		}

		/// <remarks>Do not pass references to the objects managed by the core framework.
		/// Do not call a function that will block the current thread.
		/// Do not try to activate the UI of the Parent DTM</remarks>
		/// <param name="childDtmSystemTag">
		///     The SystemTag (a unique identifier) of the child DTM who's data has changed.
		///     <remarks>Must be unique to child DTMs only. Therefore, GlobalDtmInfo.SystemTag is inappropriate.</remarks>
		/// </param>
		/// <param name="changedAccessbileData"></param>
		public void InstanceDataValueChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData)
		{
			// Value changes are dropped as well, so callers relying on a cascade of value events
			// will see none from here.
			return;
		}
		
		/// <remarks>Do not pass references to the objects managed by the core framework.
		/// Do not call a function that will block the current thread.
		/// Do not try to activate the UI of the Parent DTM</remarks>
		/// <param name="childDtmSystemTag">
		///     The SystemTag (a unique identifier) of the child DTM who's data has changed.
		///     <remarks>Must be unique to child DTMs only. Therefore, GlobalDtmInfo.SystemTag is inappropriate.</remarks>
		/// </param>
		/// <param name="changedAccessbileData"></param>
		public void DeviceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData)
		{
			// Device data info changes are dropped; the child system tag is not looked up or
			// validated.
			return;
		}

		/// <remarks>Do not pass references to the objects managed by the core framework.
		/// Do not call a function that will block the current thread.
		/// Do not try to activate the UI of the Parent DTM</remarks>
		/// <param name="childDtmSystemTag">
		///     The SystemTag (a unique identifier) of the child DTM who's data has changed.
		///     <remarks>Must be unique to child DTMs only. Therefore, GlobalDtmInfo.SystemTag is inappropriate.</remarks>
		/// </param>
		public void GeneralChildDataChanged(Guid childDtmSystemTag)
		{
		}
		#endregion
	}
}
