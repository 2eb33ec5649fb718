namespace ChartsCommon.ChartSystem.Helpers
{
    public static partial class ChartData
    {
        /// <summary>
        /// Writes the table into the worksheet from A1 on, row by row, and clears what the chart's
        /// earlier data held beyond it.
        /// </summary>
        public static void WriteArray(object[,] array, dynamic worksheet)
        {
            int rows = array.GetLength(0), columns = array.GetLength(1);
            dynamic used = worksheet.UsedRange;
            used.ClearContents();
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < columns; j++)
                {
                    string text = array[i, j] as string;
                    double number;
                    // Numbers go in as numbers so the chart can plot them.
                    worksheet.Cells[i + 1, j + 1].Value2 = double.TryParse(text, System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out number) ? (object)number : text;
                }
        }
    }
}
