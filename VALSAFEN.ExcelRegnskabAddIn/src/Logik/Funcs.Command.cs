/*
 * Declares a private delegate type for commands that receive named string parameters.
 */
using Microsoft.Office.Interop.Excel;

using System.Collections.Generic;

using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;

using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        /// <summary>
        /// Any void method taking one string-to-string dictionary can be assigned to this delegate.
        /// </summary>
        private delegate void Command(Dictionary<string, string> parameters);
    }
}
