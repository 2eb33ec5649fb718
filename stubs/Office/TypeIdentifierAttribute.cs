// Stand-in's own marker for 001's interop files: this assembly IS the PowerPoint and Word interop assemblies here, not embedded
// copies of them, so their [TypeIdentifier] binds to this plain attribute of the enclosing namespace (kept as written) and the compiler treats the
// types as the real ones that other projects reference.
using System;

namespace Microsoft.Office.Interop
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate | AttributeTargets.Struct)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute() { }

        public TypeIdentifierAttribute(string scope, string identifier)
        {
            Scope = scope;
            Identifier = identifier;
        }

        public string Scope { get; }
        public string Identifier { get; }
    }
}
