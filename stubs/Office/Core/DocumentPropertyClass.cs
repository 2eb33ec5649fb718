// Stand-in for one custom document property.
namespace Microsoft.Office.Core
{
    public class DocumentPropertyClass : DocumentProperty
    {
        private readonly DocumentPropertiesClass _owner;

        internal DocumentPropertyClass(DocumentPropertiesClass owner) { _owner = owner; }

        public string Name { get; set; }
        public object Value { get; set; }
        public MsoDocProperties Type { get; set; }

        public void Delete() => _owner.List.Remove(this);
    }
}
