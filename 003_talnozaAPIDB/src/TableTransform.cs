using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace talnoza.API.DB
{
    /// <summary>
    /// Pivots DataTables. Every cell of a result is written as a string.
    /// </summary>
    public class TableTransform
    {

        /// <summary>
        /// Transforma una tabla en otra en la que los valores de columnX son las columnas del dataTable resultante
        /// y las demás columnas (salvo las ignoradas) son sus filas
        /// </summary>
        /// <param name="table"></param>
        /// <param name="columnX"></param>
        /// <param name="columnsToIgnore"></param>
        /// <returns></returns>
        static public DataTable GetInversedDataTable(DataTable table, string columnX, params string[] columnsToIgnore)
        {
            // An empty columnX means the first column. Each source row becomes a result column
            // named by its columnX value, and each remaining column becomes a result row. For
            // example, rows (Month=Jan, Sales=10, Cost=4) and (Month=Feb, Sales=12, Cost=5) give
            // columns Month,Jan,Feb and rows Sales 10,12 and Cost 4,5.
            DataTable returnTable = new DataTable();

            //Set columnX if we need to
            if (columnX == "")
                columnX = table.Columns[0].ColumnName;

            //Add first column with new data
            returnTable.Columns.Add(columnX);
            List<string> newColumnsNames = new List<string>();
            List<string> columnsToIgnoreList = new List<string>();

            //Add columns to ignore if exist
            if (columnsToIgnore.Length > 0)
                columnsToIgnoreList.AddRange(columnsToIgnore);

            //Add to the ignore list the new column from data
            if (!columnsToIgnoreList.Contains(columnX))
                columnsToIgnoreList.Add(columnX);

            //Obtain the new column names with data values
            foreach (DataRow inRow in table.Rows)
            {
                string newcolName = inRow[columnX].ToString();
                // columnX values must be unique, because each one names exactly one result column.
                if (!newColumnsNames.Contains(newcolName))
                {
                    newColumnsNames.Add(newcolName);
                    returnTable.Columns.Add(newcolName);
                }
                else
                    throw new Exception("The inversion used must have unique values for column " + columnX);
            }

           
            //Add rows
            foreach (DataColumn column in table.Columns)
            {
                // A source column whose name equals one of the columnX values is skipped along
                // with the ignored ones.
                if (!newColumnsNames.Contains(column.ColumnName) && !columnsToIgnoreList.Contains(column.ColumnName))
                {
                    DataRow newRow = returnTable.NewRow();
                    newRow[0] = column.ColumnName;
                    returnTable.Rows.Add(newRow);
                }
            }

            //Fill new data
            for (int r = 0; r < returnTable.Rows.Count; r++)
            {
                for (int c = 1; c < returnTable.Columns.Count; c++)
                {
                    // Result column c was added for source row c-1, because columns were added in
                    // row order. Column 0 holds the source column name to read.
                    returnTable.Rows[r][c] = table.Rows[c - 1][returnTable.Rows[r][0].ToString()].ToString();
                }
            }

            return returnTable;
        }


        /// <summary>
        /// Transforma una tabla en otra en la que los valores de columnX son las columnas del dataTable resultante,
        /// los valores de columnY son sus filas y los valores de columnZ son los datos
        /// </summary>
        /// <param name="table"></param>
        /// <param name="columnX"></param>
        /// <param name="columnY"></param>
        /// <param name="columnZ"></param>
        /// <param name="nullValue"></param>
        /// <param name="sumValues"></param>
        /// <returns></returns>
        static public DataTable GetInversedDataTable(DataTable table, string columnX, string columnY, string columnZ, string nullValue, bool sumValues)
        {

            // Distinct columnX values become columns and distinct columnY values become rows, both
            // in first-seen order. Each cell takes the columnZ value for that X and Y pair.
            DataTable returnTable = new DataTable();

            //Set columnX if we need to
            if (columnX == "")
                columnX = table.Columns[0].ColumnName;


            //Add first column with the row values
            returnTable.Columns.Add(columnY);

            List<string> newColumnsNames = new List<string>();
            //Obtain the new column names with data values
            foreach (DataRow inRow in table.Rows)
            {
                string newcolName = inRow[columnX].ToString();
                if (!newColumnsNames.Contains(newcolName))
                {
                    newColumnsNames.Add(newcolName);
                    returnTable.Columns.Add(newcolName);
                }
            }

            //Fill new data
            if (columnY != "" && columnZ != "")
            {
                List<string> valuesInY = new List<string>();
                //Collect all values from columnY to be added as rows
                foreach (DataRow rlist in table.Rows)
                {
                    if (!valuesInY.Contains(rlist[columnY].ToString()))
                        valuesInY.Add(rlist[columnY].ToString());
                }

                //Pivot the pivot value itself
                foreach (string valueInY in valuesInY)
                {
                    DataRow newRow = returnTable.NewRow();

                    newRow[0] = valueInY;
                    // Quotes in the Y value are doubled so the Select filter matches it literally.
                    foreach (DataRow dt in table.Select(columnY + "='" + valueInY.Replace("'", "''") + "'"))
                    {
                        //Get the column name from the columnX value
                        string valueColName = dt[columnX].ToString();


                        // Find the column to insert data value
                        foreach (DataColumn column in returnTable.Columns)
                        {
                            if (column.ColumnName == valueColName)
                            {
                                if (sumValues)
                                {
                                    try
                                    {
                                        // When several rows share an X and Y pair, their values
                                        // are summed. For example, (North,Jan,5) and (North,Jan,3)
                                        // give North/Jan = 8. Without sumValues the last row wins.
                                        newRow[valueColName] = Convert.ToDecimal(newRow[valueColName]) + Convert.ToDecimal(dt[columnZ]);
                                    }
                                    catch
                                    {
                                        // The first value lands here, because an empty cell cannot
                                        // be converted to decimal. A later value that is null or
                                        // not numeric leaves the sum as it is.
                                        if (newRow[valueColName] == DBNull.Value)
                                            newRow[valueColName] = dt[columnZ];
                                    }
                                }
                                else
                                    newRow[valueColName] = dt[columnZ];
                            }
                        }
                    }
                    returnTable.Rows.Add(newRow);
                }
            }
            else
            {
                throw new Exception("The columns to perform inversion are not provided");
            }

            // DBNull prints as "", so cells with no data, including an empty row label, get
            // nullValue. An empty nullValue leaves them empty.
            if (nullValue != "")
            {
                foreach (System.Data.DataRow row in returnTable.Rows)
                {
                    foreach (DataColumn column in returnTable.Columns)
                    {
                        if (row[column.ColumnName].ToString() == "")
                            row[column.ColumnName] = nullValue;
                    }
                }
            }

            return returnTable;
        }
    }
}
