using System;
using System.Collections.Generic;

// Part of the chart stand-in (see Chart): Excel's ChartData, the workbook that holds a chart's
// data. Its first sheet holds the series names in row 1 from B on, the categories in column A
// from row 2 on, and the values between.
namespace Microsoft.Office.Interop.Excel
{
    public class ChartData
    {
        private readonly Chart _chart;
        private dynamic _workbook;

        public ChartData(Chart chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// Opens the data; a new chart's data is Office's sample table.
        /// </summary>
        public void Activate()
        {
            if (_workbook != null) return;
            _workbook = ChartTemplatePackage.NewWorkbook();
            dynamic sheet = _workbook.Worksheets[1];
            var sample = new object[,]
            {
                { null, "Series 1", "Series 2", "Series 3" },
                { "Category 1", 4.3, 2.4, 2.0 },
                { "Category 2", 2.5, 4.4, 2.0 },
                { "Category 3", 3.5, 1.8, 3.0 },
                { "Category 4", 4.5, 2.8, 5.0 }
            };
            for (int r = 0; r < sample.GetLength(0); r++)
                for (int c = 0; c < sample.GetLength(1); c++)
                    if (sample[r, c] != null) sheet.Cells[r + 1, c + 1].Value2 = sample[r, c];
        }

        public dynamic Workbook
        {
            get
            {
                Activate();
                return _workbook;
            }
        }

        /// <summary>
        /// Each series' name, categories and values, from the table that starts at A1.
        /// </summary>
        internal List<Tuple<string, object[], object[]>> Read()
        {
            dynamic sheet = Workbook.Worksheets[1];
            int rows = 0, columns = 0;
            while (sheet.Cells[rows + 2, 1].Value2 != null) rows++;
            while (sheet.Cells[1, columns + 2].Value2 != null) columns++;
            var categories = new object[rows];
            for (int r = 0; r < rows; r++) categories[r] = sheet.Cells[r + 2, 1].Value2;
            var series = new List<Tuple<string, object[], object[]>>();
            for (int c = 0; c < columns; c++)
            {
                var values = new object[rows];
                for (int r = 0; r < rows; r++) values[r] = sheet.Cells[r + 2, c + 2].Value2;
                series.Add(Tuple.Create(Convert.ToString(sheet.Cells[1, c + 2].Value2), categories, values));
            }
            return series;
        }
    }
}
