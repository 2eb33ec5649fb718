namespace BRINENOR.EngineComponents.ObjectShopper.Enumerations
{
    /// <summary>What the selected items do to the active document: get inserted, or replace the selection.</summary>
    public enum ObjectAction
    {
        Insert,
        Replace
    }
}
