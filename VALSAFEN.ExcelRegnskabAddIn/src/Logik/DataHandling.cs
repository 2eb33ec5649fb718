using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Excel;
using VALSAFEN.ExcelRegnskabAddIn;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
	public class DataHandling
    {

		/// <summary>
		/// Maps each header text to a range name in which ### is replaced by the prefix. Two
		/// headers map to the same BudgetLastYearV2 name.
		/// </summary>
		public static readonly Dictionary<string, string> MapHeaders = new Dictionary<string, string>()
			{
				{ "Konto", "rng###Account" },
				{ "Regnskab -2", "rng###RegnskabLastLastYear" },
				{ "Regnskab -1", "rng###RegnskabLastyear"},
				{ "Regnskab", "rng###Regnskab" },
				{ "Budget", "rng###Budget" },
				{ "Budget +1", "rng###BudgetNextYear" },
				{ "Budget -1", "rng###BudgetLastYear" },
				{ "Budget regnskabsåret version 0", "rng###BudgetRegnV0" },
				{ "Budget regnskabsåret version 1", "rng###BudgetRegnV1" },
				{ "Budget regnskabsåret version 2", "rng###BudgetRegnV2" },
				{ "Budget regnskabsåret version 3", "rng###BudgetRegnV3" },
				{ "Budget sidste år version 2", "rng###BudgetLastYearV2" },
				{ "Budgetversion 2 sidste regnskabsår", "rng###BudgetLastYearV2" },
				{ "Regnskab til bestilte dato sidste regnskabsår", "rng###RegnskabLastYearByDate" },
				{ "Realiseret", "rng###Realiseret" },
				{ "Disponeret", "rng###Disponeret" },
				{ "Selskab", "rng###Selskab" },
				{ "Afdeling", "rng###Afdeling" },
				{ "Årstal", "rng###Årstal" },
				{ "Afdelingsnavn", "rng###Afdelingsnavn" },
				{ "Bogført", "rng###Bogført" },
				{ "Gennemsnitssaldo", "rng###Gennemsnitssaldo" },
				{ "Ultimosaldo", "rng###Ultimosaldo" },
				{ "Månedens realiseret", "rng###RealiseretMonth" },
				{ "Stednavn", "rng###Stednavn" },
				{ "Blok", "rng###blok" },
				{ "Dato", "rng###dato" },
				{ "Tekst", "rng###tekst" },
				{ "Moms", "rng###moms" },
				{ "Kontonavn", "rng###kontonavn" }
			};

		public static void DataSheet(Worksheet worksheet, string worksheetName, char startCellLetter, int startCellNumber, IDatapunkt data, string prefix = "")
		{
			InsertData.SetupSheet(worksheet, worksheetName);

			// Get an IEnumerable collection of all readings from the data
			var dataPoints = data.GetData() as ICollection<object>[]
				?? data.GetData().ToArray();
			// Insert the data with its header row
			InsertData.InsertInSheet(worksheet, startCellLetter + startCellNumber.ToString(), dataPoints, true);
			worksheet.Columns.AutoFit();

			// Create count of dataPoints and count of individual data array
			int rowLength = dataPoints.Count();
			// Row 0 is the header row. An empty result has no row 0, so the data must hold at
			// least the header.
			int columnLength = dataPoints[0].Count();
			string startNumber = (startCellNumber + 1).ToString(); //Adding one to skip the header row
			// The header row is counted in rowLength, so this is the last data row. For example,
			// start row 1 with 11 rows gives data rows 2 to 11.
			string endNumber = (startCellNumber + rowLength - 1).ToString();

			StringBuilder sb = new StringBuilder();

			char currentLetter = startCellLetter;

			// Za special case
			if (data.MapSpecialCase(worksheet: worksheet, worksheetName: worksheetName, startCellLetter: startCellLetter, startNumber: startNumber, endNumber: endNumber))
			{
				Console.WriteLine("Special case map applied");
			}

			// Zee normal case
			else
			{

				for (var i = 0; i < columnLength; i++)
				{

					// Build the cell name and retrieve the cell
					sb.Append(currentLetter);
					sb.Append(startCellNumber);
					Range v = worksheet.Range[sb.ToString()];
					sb.Clear();

					// Only map header values that are known
					if (!string.IsNullOrWhiteSpace(v.Value2) && MapHeaders.ContainsKey(v.Value2))
					{
						// Map the header value to something usable to map against
						string name = MapHeaders[v.Value2];

						// Replace ### with prefix to not collide names between sheets
						name = name.Replace("###", prefix);

						//create a named range to be able to use in VBA as in the KFU-makro

						sb.Append("='");
						// The sheet name is quoted so that names with spaces still form a valid
						// reference.
						sb.Append(worksheetName);
						sb.Append("'!$");
						sb.Append(currentLetter);
						sb.Append('$');
						sb.Append(startNumber);
						sb.Append(":$");
						sb.Append(currentLetter);
						sb.Append('$');
						sb.Append(endNumber);
						Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add(name, sb.ToString(), RefersToR1C1: Type.Missing);
						sb.Clear();
					}

					// move one letter in the alphabet
					currentLetter++;
				}

				// Create a data range with what's passed as prefix
				sb.Append("rng");
				sb.Append(prefix);
				sb.Append("DataRange");
				string nameString = sb.ToString();

				sb.Clear();

				sb.Append("='");
				sb.Append(worksheetName);
				sb.Append("'!");
				// UsedRange covers everything used on the sheet, not only the block inserted
				// above.
				sb.Append(worksheet.UsedRange.Address[ReferenceStyle: XlReferenceStyle.xlA1]);
				string dataString = sb.ToString();

				sb.Clear();

				Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add(nameString, dataString);

			}

		}

		/// <summary>
		/// The name is only added when the sheet in the reference exists. Otherwise it returns
		/// false and nothing changes.
		/// </summary>
		public static bool CheckAddName(string strName, string strRefersToR1C1, Workbook workbook)
		{
			//retrieve Worksheet name from Reference
			string workSheetName = ReturnSheetNameFromReference(strRefersToR1C1);
			if (string.IsNullOrWhiteSpace(workSheetName) || !SheetExists(workSheetName, workbook))
			{
				return false; //do not create name, no worksheetname or sheet does not exist
			}
			workbook.Names.Add(strName, RefersToR1C1: strRefersToR1C1);
			return true;
		}

		private static bool SheetExists(string strSheetName, Workbook workbook)
		{
			// The match is exact and case-sensitive.
			foreach (Worksheet wks in workbook.Worksheets)
			{
				if (wks.Name == strSheetName)
				{
					return true; //sheet exists
				}
			}
			return false; //no luck
		}

		/// <summary>
		/// Expects a leading '='. "='Data ark'!$A$1" gives "Data ark" and "=Data!$A$2:$A$9" gives
		/// "Data".
		/// </summary>
		public static string ReturnSheetNameFromReference(string strReference)
		{
			if (strReference.IndexOf('\'') == -1) //process =SheetName!range
			{
				string strSheetName = strReference.Substring(1); //remove '='
				// The unquoted form must contain "!". Without it the index is -1 and Remove
				// throws.
				int intIndexPointer = strSheetName.IndexOf('!');
				strSheetName = strSheetName.Remove(intIndexPointer); //get rid of what's behind '!'
				return strSheetName;
			}
			//else process ='Sheet Name'!range
			int intStartName = strReference.IndexOf('\'');
			int intEndName = strReference.IndexOf('\'', intStartName + 1);
			// With no closing quote IndexOf returns -1, which is below the start, so an empty name
			// is returned.
			if (intEndName < intStartName)
			{
				return "";
			}
			else
			{
				// Get sheet name and return
				return strReference.Substring(intStartName + 1, intEndName - intStartName - 1);
			}
		}

		/// <summary>
		/// Finds the block in rngSagsblok by the first three characters of each cell. It then adds
		/// a line below rngInsert for every row of that block whose case number matches, and
		/// returns the last added line.
		/// </summary>
		private static Range IndsætLånModul(string strBloktype, Range strSagsnummer, Range rngInsert, string DataSager)
		{
			var sagsliste = Globals.ThisAddIn.Application.Worksheets[DataSager];
			Range rngSagsliste = sagsliste.Range["rngSagsblok"];
			int intLånLinienr = 0;
			string strLånRække;

			foreach (Range strB in rngSagsliste.Cells)
			{
				//Identificer blok
				if (strB.Value.ToString().Length <= 3)
				{
					strLånRække = strB.Value.ToString();
				}
				else
				{
					strLånRække = strB.Value.ToString().Remove(3);
				}
				// Counted before the break, so it is the 1-based cell index of the matched row. If
				// no block matches, it ends on the last cell.
				intLånLinienr = intLånLinienr + 1;
				if (strLånRække == strBloktype)
				{
					break;
				}
				else
				{
					if (int.TryParse(strLånRække, out int a))
					{
						// A block type that is not numeric makes int.Parse throw here.
						if (a > int.Parse(strBloktype))
						{
							break;
						}
					}
				}
			}
		
			//indsæt salgsnummer under rigtig blok
			int k = intLånLinienr; //finalLine
										
			bool blnChange = true;
			Range row = rngSagsliste.Cells[k];
			
			
			while (blnChange)
			{
				//Indsæt efter sidste linje i blok. Men hvis sag og arbejdstype matcher indsæt efter disse
				if (row.Offset[0, 3].Value.ToString() == strSagsnummer.Value.ToString())
				{
					//Vend tilbage
					rngInsert.Offset[1, 0].EntireRow.Insert(XlInsertShiftDirection.xlShiftDown);
					//flyt ét ned
					rngInsert = rngInsert.Offset[1, 0];
					//ryd formatering
					rngInsert.EntireRow.ClearFormats();
					//kopier bogf. dato fra liste
					rngInsert.Offset[0, 2].Value = row.Offset[0, 2];
					//tilføj absolut beløb
					rngInsert.Offset[0, 10].Value = Math.Abs(row.Offset[0, 7].Value);
					//tilføj valuta-formatering
					rngInsert.Offset[0, 10].Style = "Normal - Valuta";
				}
							
				k = k + 1;
				if (k > rngSagsliste.Cells.Count)
				{ break; }
							
				row = rngSagsliste.Cells[k]; //næste række
							
				if (row == null)
				{ break; } //ingen værdi fundet, forlad sub
							
				//Slut når næste række indeholder blok med højere tal
				blnChange = row.Value2.ToString().Remove(3) == strBloktype;
			}

			return rngInsert;
		}

		public static void DistributeNumbersKonti(Range sRange, string sKonto01, string sKonto02)
		{
			if (sRange.Rows.Count < 3) { throw new System.ArgumentException("sRange input was less than 3 rows"); }
		}

		/// <summary>
		/// Same steps as IndsætLånModul, with the list sheet fixed to DataSager.
		/// </summary>
		private static Range IndsætLån(string strBloktype, Range strSagsnummer, Range rngInsert)
		{
			var sagsliste = Globals.ThisAddIn.Application.Worksheets["DataSager"];
			Range rngSagsliste = sagsliste.Range["rngSagsblok"];
			int intLånLinienr = 0;
			string strLånRække;

			foreach (Range strB in rngSagsliste.Cells)
			{
				//Identificer blok
				if (strB.Value.ToString().Length <= 3)
				{
					strLånRække = strB.Value.ToString();
				}
				else
				{
					strLånRække = strB.Value.ToString().Remove(3);
				}
				intLånLinienr = intLånLinienr + 1;
				if (strLånRække == strBloktype)
				{
					break;
				}
				else
				{
					if (int.TryParse(strLånRække, out int a))
					{
						if (a > int.Parse(strBloktype))
						{
							break;
						}
					}
				}
			}

			//indsæt salgsnummer under rigtig blok
			int k = intLånLinienr; //finalLine

			bool blnChange = true;
			Range row = rngSagsliste.Cells[k];


			while (blnChange)
			{
				//Indsæt efter sidste linje i blok. Men hvis sag og arbejdstype matcher indsæt efter disse
				if (row.Offset[0, 3].Value.ToString() == strSagsnummer.Value.ToString())
				{
					//Vend tilbage
					rngInsert.Offset[1, 0].EntireRow.Insert(XlInsertShiftDirection.xlShiftDown);
					//flyt ét ned
					rngInsert = rngInsert.Offset[1, 0];
					//ryd formatering
					rngInsert.EntireRow.ClearFormats();
					//kopier bogf. dato fra liste
					rngInsert.Offset[0, 2].Value = row.Offset[0, 2];
					//tilføj absolut beløb
					rngInsert.Offset[0, 10].Value = Math.Abs(row.Offset[0, 7].Value);
					//tilføj valuta-formatering
					rngInsert.Offset[0, 10].Style = "Normal - Valuta";
				}

				k = k + 1;
				if (k > rngSagsliste.Cells.Count)
				{ break; }

				row = rngSagsliste.Cells[k]; //næste række

				if (row == null)
				{ break; } //ingen værdi fundet, forlad sub

				//Slut når næste række indeholder blok med højere tal
				blnChange = row.Value2.ToString().Remove(3) == strBloktype;
			}

			return rngInsert;
		}
	}
}
