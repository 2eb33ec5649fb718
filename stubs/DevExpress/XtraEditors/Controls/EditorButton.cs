// Stand-in for DevExpress's EditorButton: a button drawn in an editor (the combo box's own arrow here).
namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; private set; }
    }
}
