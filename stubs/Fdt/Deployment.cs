// Stand-in for the FDT 2 .NET contracts (namespace Fdt.Deployment): the attributes by which the
// frame finds a DTM's user-interface functions.
using System;

namespace Fdt.Deployment
{
    public enum UiControlType
    {
        PresentationFoundation,
        Wpf = PresentationFoundation
    }

    /// <summary>
    /// Marks a class as the user-interface function with the given function id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtmUserInterfaceFunctionAttribute : Attribute
    {
        public DtmUserInterfaceFunctionAttribute(int functionId)
        {
            FunctionId = functionId;
        }

        public int FunctionId { get; }
    }

    /// <summary>
    /// The kind of control that a user-interface function shows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtmUserInterfaceFunctionControlAttribute : Attribute
    {
        public DtmUserInterfaceFunctionControlAttribute(UiControlType controlType)
        {
        }
    }
}
