using System;

namespace bravatia.cppcli.attributes.e {
	/// <summary>
	/// Adds a set of inline C#-style nested namespaces to C++ wrappers
	/// This attribute can be added multiple times to a single assembly
	/// This attribute does not do anything outside of converting the assembly to C++ wrappers
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	internal class CppInlineNamespaceAttribute : Attribute {
		/// <summary>
		/// Attribute constructor
		/// </summary>
		/// <param name="InlineNamespace">Inline namespace</param>
		public CppInlineNamespaceAttribute(string InlineNamespace) { }
	}
}
