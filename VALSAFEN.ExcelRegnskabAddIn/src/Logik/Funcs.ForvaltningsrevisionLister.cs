using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        private static void GetForvaltningsrevisionKonti(Dictionary<string, string> parameters)//Bearbejdede lister
        {
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), "DataForvaltningskonti", 'A', 1, new Datapunkter.ForvRevKonti(parameters["systemnr"], parameters["year"]));
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.get_Item("DataForvaltningskonti")).Move(Globals.ThisAddIn.Application.Worksheets.get_Item(Globals.ThisAddIn.Application.Worksheets.Count));
        }

        private static void DistributeNumbersKonti(Dictionary<string, string> parameters)
        {
            string konto2 = "";
            if (parameters.ContainsKey("konto2")) konto2 = parameters["konto2"];
            Globals.ThisAddIn.Application.Run("common.xla!DistributeNumbersKonti", parameters["range"], parameters["konto1"], konto2);
        }

        private static void GetForvaltningsrevisionTomgangsmåneder(Dictionary<string, string> parameters)//Bearbejdede lister
        {
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), "DataTomgangsmåneder", 'A', 1, new Datapunkter.ForvRevTomg(parameters["systemnr"], parameters["year"]));
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.get_Item("DataTomgangsmåneder")).Move(Globals.ThisAddIn.Application.Worksheets.get_Item(Globals.ThisAddIn.Application.Worksheets.Count));
        }

        private static void DistributeNumbersTomgangsmåneder(Dictionary<string, string> parameters)
        {
            Globals.ThisAddIn.Application.Run("common.xla!DistributeNumbersTomgangsmåneder", parameters["range"]);
        }

        private static void GetForvaltningsrevisionUdlejninger(Dictionary<string, string> parameters)//Bearbejdede lister
        {
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), "DataUdlejninger", 'A', 1, new Datapunkter.ForvRevUdlej(parameters["systemnr"], parameters["year"]));
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.get_Item("DataUdlejninger")).Move(Globals.ThisAddIn.Application.Worksheets.get_Item(Globals.ThisAddIn.Application.Worksheets.Count));
        }

        private static void DistributeNumbersUdlejning(Dictionary<string, string> parameters)
        {
            Globals.ThisAddIn.Application.Run("common.xla!DistributeNumbersUdlejning", parameters["range"]);
        }

        private static void GetForvaltningsrevisionVentelister(Dictionary<string, string> parameters)//Bearbejdede lister
        {
            DataHandling.DataSheet(Globals.ThisAddIn.Application.Worksheets.Add(), "DataVentelister", 'A', 1, new Datapunkter.ForvRevVente(parameters["systemnr"], parameters["year"]));
            ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets.get_Item("DataVentelister")).Move(Globals.ThisAddIn.Application.Worksheets.get_Item(Globals.ThisAddIn.Application.Worksheets.Count));
        }

        private static void DistributeNumbersVentelister(Dictionary<string, string> parameters)
        {
            Globals.ThisAddIn.Application.Run("common.xla!DistributeNumbersVentelister", parameters["range"]);
        }

    }
}
