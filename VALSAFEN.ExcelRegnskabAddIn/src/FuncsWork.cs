namespace VALSAFEN.ExcelRegnskabAddIn
{
    /// <summary>
    /// Target of Funcs' "using static"; the command work itself is all in Funcs.
    /// </summary>
    public static class FuncsWork
    {
    }
}
