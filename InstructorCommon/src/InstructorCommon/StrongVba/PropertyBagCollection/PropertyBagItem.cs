/*
 * Gives typed access to a late-bound object by forwarding Key and Value reads and writes to the
 * wrapped object's members of the same names, which are bound only at run time.
 */
namespace InstructorCommon.StrongVba.PropertyBagCollection
{
    public class PropertyBagItem
    {
        private readonly dynamic _arg;
        public PropertyBagItem(dynamic arg)
        {
            _arg = arg;
        }

        public string Key
        {
            get { return _arg.Key; }
            set { _arg.Key = value; }
        }

        public string Value
        {
            get { return _arg.Value; }
            set { _arg.Value = value; }
        }
    }
}
