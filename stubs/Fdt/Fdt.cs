// Stand-in for the FDT 2 .NET contracts (namespace Fdt): the common data types, delegates and
// exceptions that the DTM uses, with only the members that it calls.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Fdt
{
    /// <summary>
    /// A list of FDT data items.
    /// </summary>
    public class FdtList<T> : List<T>
    {
        public FdtList()
        {
        }

        public FdtList(params T[] items) : base(items)
        {
        }
    }

    /// <summary>
    /// Base of the FDT data types.
    /// </summary>
    [DataContract]
    public abstract class FdtDatatype<T> where T : FdtDatatype<T>
    {
    }

    /// <summary>
    /// Refers to a data item by its identifier.
    /// </summary>
    public class IdReference
    {
    }

    /// <summary>
    /// Identifies an application of the DTM.
    /// </summary>
    public struct ApplicationId
    {
    }

    /// <summary>
    /// A semantic description of a function.
    /// </summary>
    public class SemanticInfo
    {
        public SemanticInfo(string applicationDomain, string semanticId)
        {
        }
    }

    /// <summary>
    /// The bus category of a protocol.
    /// </summary>
    public class BusCategory
    {
        public enum CategoryType
        {
            HartBusCategory
        }

        public BusCategory(Guid protocolId, CategoryType category)
        {
            ProtocolId = protocolId;
        }

        public Guid ProtocolId { get; }
    }

    /// <summary>
    /// The progress of an operation in percent.
    /// </summary>
    public class ProgressInfo
    {
        public ProgressInfo(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }
    }

    public delegate void ProgressCallback(ProgressInfo progressInfo, object asyncState);

    public delegate void ProgressCallback<T>(ProgressInfo progressInfo, T intermediateResult, object asyncState);

    public class FdtOperationFailedException : Exception
    {
        public FdtOperationFailedException(string message) : base(message)
        {
        }
    }

    public class FdtInvalidReferenceException : Exception
    {
        public FdtInvalidReferenceException()
        {
        }

        public FdtInvalidReferenceException(string message) : base(message)
        {
        }
    }

    public class FdtInvalidValueException : Exception
    {
        public FdtInvalidValueException(string message) : base(message)
        {
        }
    }
}
