using System;
using System.Linq;
using Fdt.Dtm.Functions;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure
{
	/// <summary>
	/// Represents a Dtm function.
	/// </summary>
	public class DtmFunction
	{
		/// <summary>
		/// Initializes a new instance of the DtmFunction class.
		/// </summary>
		/// <param name="id">Function identifier, unique within the DTM.</param>
		/// <param name="name">The function name.</param>
		/// <param name="description">The function description.</param>
		public DtmFunction(int id, string name, string description)
		{
			// Id should be unique within the DTM because every created function reuses it as its
			// identifier.
			Id = id;
			Name = name;
			Description = description;
		}

		/// <summary>
		/// Gets the function identifier.
		/// </summary>
		/// <value>Function identifier, unique within the DTM.</value>
		public int Id { get; private set; }

		/// <summary>
		/// Gets the function name.
		/// </summary>
		/// <value>The function name.</value>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the function description.
		/// </summary>
		/// <value>The function description.</value>
		public string Description { get; private set; }

		/// <summary>
		/// Creates a new function for User Interface purpose.
		/// </summary>
		/// <param name="enabled">Indicates if the function is enabled.</param>
		/// <param name="visible">Indicates if the function is visible (default is <c>true</c>).</param>
		/// <returns>A new instance of <see cref="UiFunction"/>.</returns>
		public UiFunction CreateNewUiFunction(bool enabled = true, bool visible = true)
		{
			// The constructor's last argument means hidden, so visible is inverted; visible = true
			// gives hidden = false.
			return new UiFunction(Id, Name, enabled, !visible) { Descriptor = Description };
		}

		/// <summary>
		/// Creates a new function for User Interface purpose.
		/// </summary>
		/// <param name="applicationId">If the DTM implements IApplicationCapabilities, parameter must be set to the value returned by IApplicationCapabilities.ApplicationId.</param>
		/// <param name="enabled">Indicates if the function is enabled.</param>
		/// <param name="visible">Indicates if the function is visible (default is <c>true</c>).</param>
		/// <returns>A new instance of <see cref="UiFunction"/>.</returns>
		public UiFunction CreateNewUiFunction(Fdt.ApplicationId applicationId, bool enabled = true, bool visible = true)
		{
			// The application id is attached only in this overload; the other UI overloads leave
			// it at its default.
			return new UiFunction(Id, Name, enabled, !visible) { ApplicationId = applicationId, Descriptor = Description };
		}

		/// <summary>
		/// Creates a new function for User Interface purpose.
		/// </summary>
		/// <param name="parameters">The input parameters.</param>
		/// <param name="enabled">Indicates if the function is enabled.</param>
		/// <param name="visible">Indicates if the function is visible (default is <c>true</c>).</param>
		/// <returns>A new instance of <see cref="UiFunction"/>.</returns>
		public UiFunction CreateNewUiFunction(System.Collections.Generic.IEnumerable<ExecutableFunctionArgumentDescription> parameters, bool enabled = true, bool visible = true)
		{
			// A null parameters argument leaves Parameters null rather than an empty list.
			return new UiFunction(Id, Name, enabled, !visible) { Parameters = ToFunctionArgumentDescriptionList(parameters), Descriptor = Description };
		}

		/// <summary>
		/// Creates a new function for Command line purpose.
		/// </summary>
		/// <param name="inputParameters">The input parameters.</param>
		/// <param name="resultParameters">The result parameters.</param>
		/// <param name="applicationId">If the DTM implements IApplicationCapabilities, parameter must be set to the value returned by IApplicationCapabilities.ApplicationId.</param>
		/// <param name="enabled">Indicates if the function is enabled.</param>
		/// <param name="visible">Indicates if the function is visible (default is <c>true</c>).</param>
		/// <returns>A new instance of <see cref="CommandFunction"/>.</returns>
		public CommandFunction CreateNewCommandFunction(System.Collections.Generic.IEnumerable<ExecutableFunctionArgumentDescription> inputParameters = null, System.Collections.Generic.IEnumerable<ExecutableFunctionArgumentDescription> resultParameters = null, Fdt.ApplicationId? applicationId = null, bool enabled = true, bool visible = true)
		{
			// A null applicationId is kept as null, so the function is not bound to any
			// application.
			CommandFunction commandFunction = new CommandFunction(Id, Name, enabled, !visible) { ApplicationId = applicationId, Descriptor = Description };

			// Each null argument list becomes null, not an empty list; callers must tell "none
			// given" apart from "empty".
			commandFunction.InputArguments = ToFunctionArgumentDescriptionList(inputParameters);
			commandFunction.OutputArguments = ToFunctionArgumentDescriptionList(resultParameters);

			return commandFunction;
		}

		/// <summary>
		/// Creates a new function for Static info purpose.
		/// </summary>
		/// <param name="inputParameters">The input parameters.</param>
		/// <param name="resultParameters">The result parameters.</param>
		/// <param name="protocols">The protocols.</param>
		/// <param name="applicationId">If the DTM implements IApplicationCapabilities, parameter must be set to the value returned by IApplicationCapabilities.ApplicationId.</param>
		/// <returns>A new instance of <see cref="StaticFunctionDescription"/>.</returns>
		public StaticFunctionDescription CreateNewStaticFunction(System.Collections.Generic.IEnumerable<StaticFunctionArgumentDescription> inputParameters, System.Collections.Generic.IEnumerable<StaticFunctionArgumentDescription> resultParameters, System.Collections.Generic.IEnumerable<Fdt.BusCategory> protocols, Fdt.ApplicationId? applicationId = null)
		{
			// Unlike the other factories, the static description rejects null lists instead of
			// carrying them on as null.
			if (inputParameters == null) throw new ArgumentNullException("inputParameters");
			if (resultParameters == null) throw new ArgumentNullException("resultParameters");
			if (protocols == null) throw new ArgumentNullException("protocols");

			// Every static function gets this same fixed semantic info; nothing here varies it per
			// function.
			Fdt.SemanticInfo semanticInfo = new Fdt.SemanticInfo("AppDomain", "SemanticId");

			return new StaticFunctionDescription()
			{
				ApplicationId = applicationId,
				Descriptor = Description,
				FunctionId = Id,
				Label = Name,
				ProtocolIds = ToBusCategoryList(protocols),
				InputParameters = ToFunctionArgumentDescriptionList(inputParameters),
				ReturnParameters = ToFunctionArgumentDescriptionList(resultParameters),
				SemanticInfos = new Fdt.FdtList<Fdt.SemanticInfo>(semanticInfo)
			};
		}

		/// <summary>
		/// Cast assumes every element is already a FunctionArgumentDescription; an element of an
		/// unrelated type throws while the list is being filled.
		/// </summary>
		private static Fdt.FdtList<FunctionArgumentDescription> ToFunctionArgumentDescriptionList(System.Collections.Generic.IEnumerable<ExecutableFunctionArgumentDescription> source)
		{
			if (source == null)
			{
				return null;
			}

			var list = new Fdt.FdtList<FunctionArgumentDescription>();

			// Items are added in source order and duplicates are kept.
			list.AddRange(source.Cast<FunctionArgumentDescription>());

			return list;
		}

		/// <summary>
		/// Overload for static argument descriptions; it behaves like the executable version, null
		/// in giving null out.
		/// </summary>
		private static Fdt.FdtList<FunctionArgumentDescription> ToFunctionArgumentDescriptionList(System.Collections.Generic.IEnumerable<StaticFunctionArgumentDescription> source)
		{
			if (source == null)
			{
				return null;
			}

			var list = new Fdt.FdtList<FunctionArgumentDescription>();

			list.AddRange(source.Cast<FunctionArgumentDescription>());

			return list;
		}

		/// <summary>
		/// Copies into an FdtList, keeping order and duplicates; it never runs with null here,
		/// since the caller already rejects null protocols.
		/// </summary>
		private static Fdt.FdtList<Fdt.BusCategory> ToBusCategoryList(System.Collections.Generic.IEnumerable<Fdt.BusCategory> source)
		{
			if (source == null)
			{
				return null;
			}

			var list = new Fdt.FdtList<Fdt.BusCategory>();

			list.AddRange(source);

			return list;
		}
	}
}
