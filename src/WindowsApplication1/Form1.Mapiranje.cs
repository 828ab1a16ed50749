/*
 * Loads a structure-mapping XML into a DataSet of four tables and narrows them to one file format.
 * It then answers lookups between a field number, its data, label, input and output cell
 * positions, and its type, size and validation settings. loadStructureMapping must run first.
 * loadMapping fills mapHashT and the three sorted int matrices that the position-based lookups
 * read, while the other lookups query the map, mapH1, mapH2 and mapH4 tables by value.
 * postaviIzgled uses map and mapH4 to build a two-row header of group and title labels, split
 * between a fixed panel and a scrolling panel, plus a two-row footer. The last methods build small
 * tables of exemption codes and service kinds per contribution type from tableF2joinQ and one
 * contract's detail items.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using CAPICOM;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace WindowsApplication1
{
	public partial class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// The schema is defined before reading, so ReadXml loads values into these declared
        /// columns. Column order matters because loadMapping reads map columns by index.
        /// </summary>
        private void loadStructureMapping()
        {
            DataTable table = new DataTable("map");
            table = createColumn(table, "file_code");
            table = createColumnInt(table, "group");
            table = createColumn(table, "group_title");
            table = createColumnInt(table, "label_block_cell");
            table = createColumnInt(table, "width");
            table = createColumnInt(table, "data_block_cell");
            table = createColumnInt(table, "input_file_cell");
            table = createColumnInt(table, "output_file_cell");
            table = createColumn(table, "title");
            table = createColumn(table, "fieldno");
            table = createColumnInt(table, "mandatory");
            table = createColumn(table, "name_validation_function");
            table = createColumnInt(table, "error_warning_codes");
            table = createColumn(table, "data_type");
            table = createColumnInt(table, "data_size");
            table = createColumnInt(table, "zeropad");
            table = createColumnInt(table, "positivevalue");
            table = createColumn(table, "date");
            table = createColumn(table, "helpfile");
            // structureMapping is recreated here, so tables from any earlier load are discarded.
            structureMapping = new DataSet("structureMapping");
            structureMapping.Tables.Add(table);

            // H1 and H2 share one schema. H4 instead ties each data cell to a header label through
            // coresponding_label.
            table = new DataTable("H1");
            table = createColumn(table, "file_code");
            table = createColumnInt(table, "data_block_cell");
            table = createColumnInt(table, "label_cell");
            table = createColumnInt(table, "input_file_cell");
            table = createColumnInt(table, "output_file_cell");
            table = createColumn(table, "fieldno");
            table = createColumnInt(table, "mandatory");
            table = createColumnInt(table, "error_warning_codes");
            table = createColumn(table, "data_type");
            table = createColumnInt(table, "data_size");
            table = createColumnInt(table, "zeropad");
            table = createColumnInt(table, "positivevalue");
            structureMapping.Tables.Add(table);

            table = new DataTable("H2");
            table = createColumn(table, "file_code");
            table = createColumnInt(table, "data_block_cell");
            table = createColumnInt(table, "label_cell");
            table = createColumnInt(table, "input_file_cell");
            table = createColumnInt(table, "output_file_cell");
            table = createColumn(table, "fieldno");
            table = createColumnInt(table, "mandatory");
            table = createColumnInt(table, "error_warning_codes");
            table = createColumn(table, "data_type");
            table = createColumnInt(table, "data_size");
            table = createColumnInt(table, "zeropad");
            table = createColumnInt(table, "positivevalue");
            structureMapping.Tables.Add(table);

            table = new DataTable("H4");
            table = createColumn(table, "file_code");
            table = createColumnInt(table, "data_block_cell");
            table = createColumnInt(table, "input_file_cell");
            table = createColumnInt(table, "output_file_cell");
            table = createColumn(table, "fieldno");
            table = createColumn(table, "date");
            table = createColumnInt(table, "coresponding_label");
            structureMapping.Tables.Add(table);

            // Rows for all four tables come from this one file beside the executable. ReadXml
            // throws if the file is missing.
            structureMapping.ReadXml(Application.StartupPath + "\\structureMapping.xml");
            // Sorting the view does not reorder the table itself. The rows are therefore copied
            // out in view order into a new table, which replaces the old one under the same name
            // "map", since Clone keeps the table name.
            structureMapping.Tables["map"].DefaultView.Sort = "[file_code] ASC, [label_block_cell] ASC";
            DataTable tt=ToTable(structureMapping.Tables["map"].DefaultView);
            structureMapping.Tables.Remove("map");
            structureMapping.Tables.Add(tt);
        }

        /// <summary>
        /// Copies the rows of a view, in the view's sort and filter order, into a new table with
        /// the same schema, value by value and column by column.
        /// </summary>
        public DataTable ToTable(DataView dv)
        {
            int count = dv.Count;
            // An empty view gives null rather than an empty table.
            if (count == 0) return null;
            DataTable dt = dv.Table.Clone();
            int colCount = dt.Columns.Count;
            for (int i = 0; i < count; i++)
            {
                DataRow dr = dt.NewRow();
                for (int j = 0; j < colCount; j++)
                    dr[j] = dv[i][j];
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Selects the map rows of one file format and returns them as a separate table. It fills
        /// mapHashT and the three sorted matrices from the same rows, so every lookup that reads
        /// these must come after this call for the same format.
        /// </summary>
        private DataTable loadMapping(string fileFormat)
        {
            mapHashT = new Hashtable();
            DataRow[] row = structureMapping.Tables["map"].Select("[file_code]='" + fileFormat + "'");

            int rowsNumber = row.Length;
            int[,] mapMatrix = new int[rowsNumber, 9];
            // These are the map column indexes copied into the matrix. They give matrix columns 0
            // label_block_cell, 1 data_block_cell, 2 input_file_cell, 3 output_file_cell, 4
            // mandatory, 5 error_warning_codes, 6 data_size, 7 zeropad and 8 positivevalue.
            // mapData2DataSize, mapData2Zeropad, mapData2Mandatory and mapData2ErrorCode rely on
            // this order.
            int[] columnNames = new int[] { 3, 5, 6, 7, 10, 12, 14, 15, 16 };
            DataTable newMap = structureMapping.Tables["map"].Clone();
            int columnsNumber = newMap.Columns.Count;
            for (int i = 0; i < rowsNumber; i++)
            {
                DataRow r = newMap.NewRow();
                for (int j = 0; j < columnsNumber; j++)
                    r[j] = row[i][j];
                for (int j = 0; j < 9; j++)
                    mapMatrix[i, j] = Convert.ToInt16(row[i][columnNames[j]]);
                // Hashtable.Add throws if two rows of the format share a fieldno, so field numbers
                // must be unique within a file format.
                mapHashT.Add(r["fieldno"], r["data_block_cell"]);
                newMap.Rows.Add(r);
            }
            // These are three copies of the same rows, ordered by data cell, by label cell and by
            // input cell; later lookups index them by row position.
            mapDataSort = sortMapMatrix(mapMatrix, 1);
            mapLabelSort = sortMapMatrix(mapMatrix, 0);
            mapInputSort = sortMapMatrix(mapMatrix, 2);
            return newMap;
        }

        /// <summary>
        /// Returns a copy sorted ascending on column kolona and leaves the input untouched. Whole
        /// nine-value rows are swapped, so each row's values stay together.
        /// </summary>
        private int[,] sortMapMatrix(int[,] mapMatrix, int kolona)
        {
            // Length counts every element, so dividing by the fixed width of nine gives the row
            // count.
            int[,] mapMatrixSorting = new int[mapMatrix.Length / 9, 9];
            for (int i = 0; i < mapMatrix.Length / 9; i++)
            {
                for (int j = 0; j < 9; j++)
                    mapMatrixSorting[i, j] = mapMatrix[i, j];
            }
            // Exchange sort: any later row with a smaller key swaps into position i, so after pass
            // i the smallest remaining key sits there. Keys 3, 1, 2 become 1, 3, 2 and then 1, 2,
            // 3. Rows with equal keys may change their relative order.
            for (int i = 0; i < mapMatrixSorting.Length / 9; i++)
            {
                for (int j = i + 1; j < mapMatrixSorting.Length / 9; j++)
                    if (mapMatrixSorting[i, kolona] > mapMatrixSorting[j, kolona])
                    {
                        for (int k = 0; k < 9; k++)
                        {
                            int pom = mapMatrixSorting[i, k];
                            mapMatrixSorting[i, k] = mapMatrixSorting[j, k];
                            mapMatrixSorting[j, k] = pom;
                        }
                    }
            }
            return mapMatrixSorting;
        }

        /// <summary>
        /// Returns the H1 rows of one file format, ordered by data_block_cell, as a detached copy
        /// with the H1 schema. An unknown format gives an empty table.
        /// </summary>
        private DataTable loadH1Mapping(string fileFormat)
        {
            DataRow[] row = structureMapping.Tables["H1"].Select("[file_code]='" + fileFormat + "'", "[data_block_cell] ASC");
            DataTable h1Mapping = structureMapping.Tables["H1"].Clone();
            int numberOfColumns = h1Mapping.Columns.Count;
            foreach (DataRow r in row)
            {
                DataRow newRow = h1Mapping.NewRow();
                for (int i = 0; i < numberOfColumns; i++)
                    newRow[i] = r[i];
                h1Mapping.Rows.Add(newRow);
            }
            return h1Mapping;
        }

        /// <summary>
        /// The H1 and H2 lookups below search the mapH1 or mapH2 table by value and take the first
        /// matching row. When nothing matches, row[0] throws IndexOutOfRangeException, and an empty
        /// cell makes the int cast throw.
        /// </summary>
        private int mapH1data2label(int dataIndex)
        {
            DataRow[] row = mapH1.Select("[data_block_cell]='" + dataIndex + "'");
            return (int)row[0]["label_cell"];
        }

        private int mapH1label2data(int labelIndex)
        {
            DataRow[] row = mapH1.Select("[label_cell]='" + labelIndex + "'");
            return (int)row[0]["data_block_cell"];
        }

        /// <summary>
        /// Unlike the other H1 lookups, this one queries the full H1 table rather than mapH1, so it
        /// filters by file format itself and does not depend on mapH1.
        /// </summary>
        private int mapH1Input2Data(int dataIndex, string fileFormat)
        {
            DataRow[] row = structureMapping.Tables["H1"].Select("[file_code]='" + fileFormat + "' AND [input_file_cell]='" + dataIndex + "'");
            return (int)row[0]["data_block_cell"];
        }

        private string mapH1data2datatype(int dataIndex)
        {
            DataRow[] row = mapH1.Select("[data_block_cell]='" + dataIndex + "'");
            return row[0]["data_type"].ToString();
        }

        private string mapH1data2field(int dataIndex)
        {
            DataRow[] row = mapH1.Select("[data_block_cell]='" + dataIndex + "'");
            return row[0]["fieldno"].ToString();
        }

        private int mapH1data2datasize(int dataIndex)
        {
            DataRow[] row = mapH1.Select("[data_block_cell]='" + dataIndex + "'");
            return (int)row[0]["data_size"];
        }

        private int mapH1data2error(int dataIndex)
        {
            DataRow[] row = mapH1.Select("[data_block_cell]='" + dataIndex + "'");
            return (int)row[0]["error_warning_codes"];
        }

        /// <summary>
        /// The value is read as text and parsed, so only a stored 1 counts as mandatory. An empty
        /// cell becomes an empty string, and parsing that throws FormatException.
        /// </summary>
        private bool mapH1data2mandatory(int dataIndex)
        {
            DataRow[] row = mapH1.Select("[data_block_cell]='" + dataIndex + "'");
            return 1 == Convert.ToInt16(row[0]["mandatory"].ToString());
        }
        
        /// <summary>
        /// Uses the same selection and copy as loadH1Mapping, applied to the H2 table.
        /// </summary>
        private DataTable loadH2Mapping(string fileFormat)
        {
            DataRow[] row = structureMapping.Tables["H2"].Select("[file_code]='" + fileFormat + "'", "[data_block_cell] ASC");
            DataTable h2Mapping = structureMapping.Tables["H2"].Clone();
            int numberOfColumns = h2Mapping.Columns.Count;
            foreach (DataRow r in row)
            {
                DataRow newRow = h2Mapping.NewRow();
                for (int i = 0; i < numberOfColumns; i++)
                    newRow[i] = r[i];
                h2Mapping.Rows.Add(newRow);
            }
            return h2Mapping;
        }

        private int mapH2data2label(int dataIndex)
        {
            DataRow[] row = mapH2.Select("[data_block_cell]='" + dataIndex + "'");
            return (int)row[0]["label_cell"];
        }

        private int mapH2label2data(int labelIndex)
        {
            DataRow[] row = mapH2.Select("[label_cell]='" + labelIndex + "'");
            return (int)row[0]["data_block_cell"];
        }

        /// <summary>
        /// Like mapH1Input2Data, this reads the full H2 table filtered by file format instead of
        /// mapH2.
        /// </summary>
        private int mapH2Input2Data(int dataIndex, string fileFormat)
        {
            DataRow[] row = structureMapping.Tables["H2"].Select("[file_code]='" + fileFormat + "' AND [input_file_cell]='" + dataIndex + "'");
            return (int)row[0]["data_block_cell"];
        }

        private string mapH2data2datatype(int dataIndex)
        {
            DataRow[] row = mapH2.Select("[data_block_cell]='" + dataIndex + "'");
            return row[0]["data_type"].ToString();
        }

        private string mapH2data2field(int dataIndex)
        {
            DataRow[] row = mapH2.Select("[data_block_cell]='" + dataIndex + "'");
            return row[0]["fieldno"].ToString();
        }

        private int mapH2data2datasize(int dataIndex)
        {
            DataRow[] row = mapH2.Select("[data_block_cell]='" + dataIndex + "'");
            return (int)row[0]["data_size"];
        }

        private int mapH2data2error(int dataIndex)
        {
            DataRow[] row = mapH2.Select("[data_block_cell]='" + dataIndex + "'");
            return (int)row[0]["error_warning_codes"];
        }

        /// <summary>
        /// Uses the same selection and copy as loadH1Mapping, applied to the H4 table.
        /// </summary>
        private DataTable loadH4Mapping(string fileFormat)
        {
            DataRow[] row = structureMapping.Tables["H4"].Select("[file_code]='" + fileFormat + "'", "[data_block_cell] ASC");
            DataTable h4Mapping = structureMapping.Tables["H4"].Clone();
            int numberOfColumns = h4Mapping.Columns.Count;
            foreach (DataRow r in row)
            {
                DataRow newRow = h4Mapping.NewRow();
                for (int i = 0; i < numberOfColumns; i++)
                    newRow[i] = r[i];
                h4Mapping.Rows.Add(newRow);
            }
            return h4Mapping;
        }

        /// <summary>
        /// Reads the full map table, not the format-specific copy, so both the format and the input
        /// cell must match. The first match wins when several do.
        /// </summary>
        private int mapInput2Data(int inputIndex, string fileFormat)
        {
            DataRow[] row = structureMapping.Tables["map"].Select("[file_code]='" + fileFormat + "' AND [input_file_cell]='" + inputIndex + "'");
            return (int)row[0]["data_block_cell"];
        }

        private int mapData2Output(string fileFormat, int dataIndex)
        {
            DataRow[] row = structureMapping.Tables["map"].Select("[file_code]='" + fileFormat + "' AND [data_block_cell]='" + dataIndex + "'");
            return (int)row[0]["output_file_cell"];
        }

        /// <summary>
        /// Reads by position: row gridIndex + 1 of the label-sorted matrix, column 1, which is
        /// data_block_cell. For gridIndex 0 it returns the data cell of the row with the
        /// second-lowest label cell, whatever that label value is.
        /// </summary>
        private int mapGrid2Data(int gridIndex)
        {
            return mapLabelSort[gridIndex + 1, 1];
        }

        /// <summary>
        /// Reads by position: row dataIndex + 1 of the data-sorted matrix gives a label_block_cell,
        /// and 1 is added to it. The row reached holds data cell dataIndex only if the sorted data
        /// cells run from -1 without gaps. With values -1, 0, 1 and dataIndex 0, it reads the
        /// second row, whose data cell is 0.
        /// </summary>
        public int mapData2Grid(int dataIndex)
        {
            return mapDataSort[dataIndex +1,0]+1;
        }

        /// <summary>
        /// Searches the map table by value, unlike the matrix-based lookups below.
        /// </summary>
        private string mapData2Field(int dataIndex)
        {
            DataRow[] row = map.Select("[data_block_cell]='" + dataIndex + "'");
            return row[0]["fieldno"].ToString();
        }

        private string mapData2DataType(int dataIndex)
        {
            DataRow[] row = map.Select("[data_block_cell]='" + dataIndex + "'");
            return row[0]["data_type"].ToString();
        }

        /// <summary>
        /// This and the next three methods read matrix column 6 (data_size), 7 (zeropad), 4
        /// (mandatory) and 5 (error_warning_codes). Each takes the row at position dataIndex + 1,
        /// the same position rule as mapData2Grid.
        /// </summary>
        private int mapData2DataSize(int dataIndex)
        {
            return mapDataSort[dataIndex + 1, 6];
        }

        private int mapData2Zeropad(int dataIndex)
        {
            return mapDataSort[dataIndex + 1, 7];
        }
        
        /// <summary>
        /// Only a stored 1 counts as mandatory; any other number, such as 2, gives false.
        /// </summary>
        private bool mapData2Mandatory(int dataIndex)
        {
            return  1==mapDataSort[dataIndex + 1, 4];
        }

        private int mapData2ErrorCode(int dataIndex)
        {
            return mapDataSort[dataIndex + 1, 5];
        }

        private int mapField2ErrorCode(string field)
        {
            DataRow[] row = map.Select("[fieldno]='" + field + "'");
            return (int)row[0]["error_warning_codes"];
        }

        private DateTime mapField2VDate(string field)
        {
            DataRow[] row = map.Select("[fieldno]='" + field + "'");
            // Parses the date column with the form's culture field. An empty cell becomes an empty
            // string, and Convert.ToDateTime throws FormatException on it.
            return Convert.ToDateTime(row[0]["date"].ToString(),culture);
        }

        /// <summary>
        /// Adds 1 to the label cell, the same offset mapData2Grid applies.
        /// </summary>
        public int mapField2Grid(string field)
        {
            DataRow[] row = map.Select("[fieldno]='" + field + "'");
            return (int)row[0]["label_block_cell"] +1;
        }
        
        public int mapField2Data(string field)
        {
            // An unknown field gives null from the Hashtable, and unboxing null to int throws
            // NullReferenceException.
            return (int)mapHashT[field];
        }

        /// <summary>
        /// Returns label_cell of the first mapH1 row with this field number; mapField2TxtBoxH2 does
        /// the same on mapH2.
        /// </summary>
        public int mapField2TxtBoxH1(string field)
        {
            DataRow[] row = mapH1.Select("[fieldno]='" + field + "'");
            return (int)row[0]["label_cell"];
        }

        public int mapField2TxtBoxH2(string field)
        {
            DataRow[] row = mapH2.Select("[fieldno]='" + field + "'");
            return (int)row[0]["label_cell"];
        }

        private int mapH4Field2Data(string field)
        {
            DataRow[] row = mapH4.Select("[fieldno]='" + field + "'");
            return (int)row[0]["data_block_cell"];
        }
      
        /// <summary>
        /// Builds a header with one group label and one title label per map row. The first
        /// brojFiksniPolinja of each row go in panel5 and the rest in panel2. It then sizes panel5,
        /// panel2 and the scroll bar around them and fills panel3 with a footer built from mapH4.
        /// </summary>
        private void postaviIzgled()
        {
            int screenWidth = Screen.PrimaryScreen.Bounds.Size.Width;
            int poc1X = 35;
            int poc1y = 5;
            int page1height = 125;

            // Only these exact screen widths set the left offset from the grid's row header width;
            // any other width keeps 35. The 800 test stands apart from the chain below, and since
            // that chain has no branch for 800, its value is kept.
            if (screenWidth == 800)
                poc1X = detailDG.RowHeaderWidth + 9;
            if (screenWidth == 960)
                poc1X = detailDG.RowHeaderWidth + 2;
            else if (screenWidth == 1024)
                poc1X = detailDG.RowHeaderWidth;
            else if (screenWidth == 1152)
                poc1X = detailDG.RowHeaderWidth - 4;            
            else if (screenWidth == 1280)
                poc1X = detailDG.RowHeaderWidth - 7;
            else if (screenWidth == 1360)
                poc1X = detailDG.RowHeaderWidth - 9;
            else if (screenWidth == 1400)
                poc1X = detailDG.RowHeaderWidth - 10;
            else if (screenWidth == 1440)
                poc1X = detailDG.RowHeaderWidth - 11;
            else if (screenWidth == 1520)
                poc1X = detailDG.RowHeaderWidth - 13;
            else if (screenWidth == 1600)
                poc1X = detailDG.RowHeaderWidth - 14;
            else if (screenWidth == 1680)
                poc1X = detailDG.RowHeaderWidth - 15;
            else if (screenWidth == 1776)
                poc1X = detailDG.RowHeaderWidth - 16;
            else if (screenWidth == 1792)
                poc1X = detailDG.RowHeaderWidth - 16;
            else if (screenWidth == 1800)
                poc1X = detailDG.RowHeaderWidth - 16;
            else if (screenWidth == 1856)
                poc1X = detailDG.RowHeaderWidth - 17;
            else if (screenWidth == 1920)
                poc1X = detailDG.RowHeaderWidth - 18;
            else if (screenWidth == 2048)
                poc1X = detailDG.RowHeaderWidth - 19;
            else if (screenWidth == 2560)
                poc1X = detailDG.RowHeaderWidth - 21;           
            
            //panel5
            this.panel5.Location = new System.Drawing.Point(poc1X, poc1y);
            this.panel5.Name = "hederDel3panel5";
            this.panel5.Size = new System.Drawing.Size(100, page1height);
            this.panel5.Show();
            //panel2
            this.panel2.Location = new System.Drawing.Point(this.panel5.Location.X + this.panel5.Width, poc1y);
            this.panel2.Name = "hederDel3panel2";
            this.panel2.Size = new System.Drawing.Size(1945, page1height);
            this.panel2.Show();

            int newPanel1Width = 0;
            int xy = 0;
            int[] location = new int[] { 1, poc1y }; // lokacija na element za dodavanje
            int heighta;
            // One header row is half the 125-pixel page height minus 5, that is 62 - 5 = 57
            // pixels.
            heighta = panel5.Size.Height / 2 - 5;
            int rowsNumber = map.Rows.Count;
            int lastGroup = -1;
            bool prefix = true;

            // The first pass builds the group labels. location[0] advances by each row's width, so
            // each label starts where the previous one ended.
            Label[] labelArray = new Label[rowsNumber];
            for (int i = 0; i < rowsNumber; i++)
            {
                labelArray[i] = new Label();
                labelArray[i].Location = new Point(location[0], location[1]);
                int width = (int)map.Rows[i]["width"];
                location[0] += width;
                //OVDE SE PRESMETUVA DALI Е PRVATА KОLOНА ЗА PANEL5 и POSLE ТО РЕСЕТИРАЊЕ на lokacija
                if (i == brojFiksniPolinja - 1)
                    location[0] = 0;                                
                int group = (int)map.Rows[i]["group"];
                //ОД ТУКА ПРЕСМЕТУВАЊЕ на ширина на полињата под група
                // The group-title label gets the summed width of all the following rows that have
                // the same group number, so one caption spans the whole run. Only the first label
                // in a run gets text, and the others stay blank.
                int j = i + 1;
                // A run ends at the first row with another group or at the table's end. Only
                // consecutive rows count, so a group number reused later starts a new run. Each
                // later label in a run also gets the width from its own position to the run's end.
                if (j < rowsNumber)
                    while (group == (int)map.Rows[j]["group"])
                    {
                        width += (int)map.Rows[j++]["width"];
                        if (j == rowsNumber)
                        {
                            break;
                        }
                    }
                // One extra pixel makes each label overlap its right neighbour by one pixel.
                labelArray[i].Size = new Size(width + 1, heighta);
                if (lastGroup != group)
                {
                    labelArray[i].Text = map.Rows[i]["group_title"].ToString();
                    lastGroup = group;
                }
                labelArray[i].BorderStyle = BorderStyle.FixedSingle;
                labelArray[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                labelArray[i].Name = "labelDel3-grupa-" + i;
                labelArray[i].TextAlign = ContentAlignment.MiddleCenter;
                labelArray[i].ForeColor = SystemColors.ControlText;
                // A row without a group title gets a hidden group label. Its title label in the
                // second pass is made double height instead.
                if (map.Rows[i]["group_title"].ToString().Length == 0)
                    labelArray[i].Visible = false;
                else
                    labelArray[i].Visible = true;                
            }
            // hDel3 slot 0 keeps the group labels and slot 1 the title labels, so later code can
            // reach either row by column index.
            hDel3[0] = labelArray;
            // The second row starts one header height lower, back at the left edge.
            location[0] = 1;
            location[1] += heighta;

            labelArray = new Label[rowsNumber];
            for (int i = 0; i < rowsNumber; i++)
            {
                 labelArray[i] = new Label();
                int widthA = (int)map.Rows[i]["width"];
                xy = xy + widthA;
                bool p0 = map.Rows[i]["group_title"].ToString().Length == 0;
                int pom1 = heighta;
                int pom2 = location[1];
                // A title with no group above it spans both rows. It moves up by one row and
                // doubles in height: y 62 becomes 5 and height 57 becomes 114.
                if (p0) { pom2 -= heighta; pom1 *= 2; }

                // Background colour alternates per group. The first column is Control, the first
                // group change gives White, the next gives Control, and so on. Columns of the same
                // group share a colour, which is also copied to the group label above.
                if (i == 0)
                    labelArray[i].BackColor = SystemColors.Control;
                else
                    if (map.Rows[i]["group"].Equals(map.Rows[i - 1]["group"]))
                        labelArray[i].BackColor = labelArray[i - 1].BackColor;
                    else
                    {
                        if (prefix)
                            labelArray[i].BackColor = System.Drawing.Color.White;
                        else
                            labelArray[i].BackColor = SystemColors.Control;
                        prefix = !prefix;
                    }
                ((Label[])hDel3[0])[i].BackColor=labelArray[i].BackColor;
                // Placed one pixel higher and drawn one pixel larger, so its borders overlap those
                // of its neighbours.
                labelArray[i].Location = new System.Drawing.Point(location[0], pom2-1);
                labelArray[i].Size = new System.Drawing.Size(widthA + 1, pom1+1);
                labelArray[i].Text = map.Rows[i]["title"].ToString();
                labelArray[i].BorderStyle = BorderStyle.FixedSingle;
                labelArray[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                labelArray[i].ForeColor = Color.Black;
                labelArray[i].Name = "labelDel3-" + i;
                labelArray[i].TextAlign = ContentAlignment.MiddleCenter;
                // A label_block_cell of zero or less hides the title label, but its width is still
                // added to the running position.
                if ((int)map.Rows[i]["label_block_cell"] <= 0)
                    labelArray[i].Visible = false;
                else
                    labelArray[i].Visible = true;                                
                labelArray[i].BringToFront();
                location[0] += widthA;
                // location[0] is reset after the last fixed column, so panel2 labels start at x 0
                // within panel2.
                if (i == brojFiksniPolinja - 1)
                    location[0] = 0;
            }
            hDel3[1] = labelArray;
            // The first brojFiksniPolinja labels of both rows go to panel5 and the rest go to
            // panel2.
            for (int j = 0; j < 2; j++)
                for (int i = 0; i < brojFiksniPolinja; i++)
                    panel5.Controls.Add(((Label[])hDel3[j])[i]);

            for (int j = 0; j < 2; j++)
                for (int i = brojFiksniPolinja; i < rowsNumber; i++)
                    panel2.Controls.Add(((Label[])hDel3[j])[i]);

            // panel5 is shrunk to end one pixel past the last fixed title label. panel2 is moved
            // to start two pixels left of panel5's right edge, so the two headers join.
            newPanel1Width = ((Label[])hDel3[1])[brojFiksniPolinja - 1].Location.X + ((Label[])hDel3[1])[brojFiksniPolinja - 1].Size.Width + 1;
            this.panel5.Size = new System.Drawing.Size(newPanel1Width, page1height);
            this.panel2.Location = new System.Drawing.Point(this.panel5.Location.X + this.panel5.Size.Width-2, poc1y);

            int ypom = hScrollBar1.Location.Y;
            int xpom = hScrollBar1.Location.X;
            // The scroll bar's left edge moves to panel5's right edge minus one. Its width shrinks
            // by the distance moved, less one, so its right edge shifts by one pixel: moving from
            // x 100 to 160 cuts 59 from the width.
            hScrollBar1.Location = new Point(this.panel5.Location.X + this.panel5.Size.Width - 1, ypom);
            int sirpom1 = hScrollBar1.Size.Width - (hScrollBar1.Location.X - xpom) + 1;
            hScrollBar1.Size = new Size(sirpom1, hScrollBar1.Size.Height);
            panel5.ResumeLayout(false);
            search.BringToFront();
            sortBtn.BringToFront();
            this.validateO.BringToFront();

            int y1 = 0;
            int height = 20;
            int poc3Y = 340;

            panel3.Location = new System.Drawing.Point(pozicijaPanel2X, poc3Y);
            // The panel3 width xy is the sum of every column width from the second pass, and the
            // panel holds two 20-pixel rows.
            panel3.Size = new System.Drawing.Size(xy, height * 2 + 1);

            lbl41.Width = this.panel5.Location.X + this.panel5.Width - lbl41.Location.X;
            dataLbl.Width = this.panel5.Location.X + this.panel5.Width - lbl41.Location.X;

            del4ime = new Label[mapH4.Rows.Count];
            del4 = new Label[mapH4.Rows.Count];

            for (int i = 0; i < mapH4.Rows.Count; i++)
            {
                // Looks up the row whose data_block_cell equals the loop index, so mapH4 must hold
                // every value from 0 to its row count minus one. A missing value makes rr[0]
                // throw.
                DataRow[] rr = mapH4.Select("[data_block_cell]=" + i);
                DataRow r = rr[0];
                // coresponding_label plus one picks the title label whose x position and width the
                // footer cell copies. That x is the label's position inside panel5 or panel2,
                // reused unchanged inside panel3.
                int width = ((Label[])hDel3[1])[Convert.ToInt16(r["coresponding_label"]) + 1].Size.Width;
                int xx = ((Label[])hDel3[1])[Convert.ToInt16(r["coresponding_label"]) + 1].Location.X;
                del4[i] = new Label();
                del4[i].BorderStyle = BorderStyle.FixedSingle;
                del4[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                del4[i].TextAlign = ContentAlignment.MiddleCenter;
                // Each footer column is two stacked cells: an empty value label at y 0 and, below
                // it, a label showing the field number.
                del4[i].Location = new Point(xx, y1);
                del4[i].Size = new Size(width, height);
                del4[i].Text = "";
                del4ime[i] = new Label();
                del4ime[i].BorderStyle = BorderStyle.FixedSingle;
                del4ime[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                del4ime[i].TextAlign = ContentAlignment.MiddleCenter;
                del4ime[i].Location = new Point(xx, y1 + del4[i].Height);
                del4ime[i].Size = new Size(width, height);
                del4ime[i].Text = r["fieldno"].ToString();
                panel3.Controls.Add(del4ime[i]);
                panel3.Controls.Add(del4[i]);
            }
            maskaLbl.BringToFront();
            sortBtn.BringToFront();
            search.BringToFront();
            this.validateO.BringToFront();
        }
      
        /// <summary>
        /// Creates the empty exemption-code table. polniEXCO fills its seven columns by position
        /// from N-table rows, so their order must match the first seven columns of that table.
        /// </summary>
        private DataTable kreirajTabelaEXCO()
        {
            DataTable tabela = new DataTable();
            tabela = createColumn(tabela, "Description");
            tabela = createColumn(tabela, "Code317b");
            tabela = createColumn(tabela, "ContrType");
            tabela = createColumn(tabela, "PCEX");
            tabela = createColumn(tabela, "DCEX");
            tabela = createColumn(tabela, "BC");
            tabela = createColumn(tabela, "Monetary");
            return tabela;
        }

        /// <summary>
        /// Column 0 is Order, 1 is ContrType and 2 is VidStaz. basicContrVidStaz and
        /// polniContrVidStaz write them by index.
        /// </summary>
        private DataTable kreirajTabelaContrVidStaz()
        {
            DataTable tabela = new DataTable();
            tabela = createColumn(tabela, "Order");
            tabela = createColumn(tabela, "ContrType");
            tabela = createColumn(tabela, "VidStaz");
            return tabela;
        }

        /// <summary>
        /// For one contract, adds to EXCO the N-table rows that apply to each exemption code
        /// entered on that contract.
        /// </summary>
        private void polniEXCO(ref DataTable EXCO, int embgcontract)
        {
            DataRow newDRow;
            // Only tableF2joinQ rows with an ExemptionCodes entry take part, and that entry is
            // parsed as an index.
            DataRow[] Q = tableF2joinQ.Select("[ExemptionCodes]<>''");
            if (Q.Length > 0)
            {
                for (int j = 0; j < Q.Length; j++)
                {
                    // The parsed index picks the DetailItem in the contract's array whose text is
                    // the exemption code. A non-numeric index makes Convert.ToInt16 throw, and an
                    // empty code is skipped.
                    string codeEX = ((DetailItem[])detaillist[embgcontract])[Convert.ToInt16(Q[j]["ExemptionCodes"].ToString())].getContentString();
                    if (codeEX.Length > 0)
                    {
                        // Matches the first column of the tableF2joinQ row against
                        // contribution_type, and the entered code against code_3.17b.
                        DataRow[] rowFolder = strukturaN.Tables["N"].Select("[contribution_type]='" + Q[j][0].ToString() + "' AND [code_3.17b]='" + codeEX +"'");                            
                        foreach (DataRow r in rowFolder)
                            if (r["code_of_monetary_base"].ToString().Length == 0 || r["code_of_monetary_base"].ToString().Equals(monCode))
                            {
                                // An N row applies when it has no monetary base code or when that
                                // code equals monCode. A contribution type and code pair already
                                // in EXCO is not added again, so the first applicable N row wins.
                                DataRow[] row = EXCO.Select("[ContrType]='" + r["contribution_type"] + "' AND [Code317b]='" + codeEX + "'");
                                if (row.Length == 0)
                                {
                                    newDRow = EXCO.NewRow();
                                    for (int k = 0; k < EXCO.Columns.Count; k++)
                                        newDRow[k] = r[k];
                                    EXCO.Rows.Add(newDRow);
                                }
                            }                        
                    }
                }
            }
        }

        /// <summary>
        /// Adds one row for each tableF2joinQ row without a VidStaz index, with service kind "0"
        /// and that row's Order. Unlike polniContrVidStaz, it does not check for duplicates.
        /// </summary>
        private void basicContrVidStaz(ref DataTable contrVidStaz)
        {
            DataRow newDRow;
            foreach (DataRow rq in tableF2joinQ.Rows)
                if (rq["VidStaz"].ToString().Length == 0)
                {
                    newDRow = contrVidStaz.NewRow();
                    newDRow[1] = rq["ContributionType"];
                    newDRow[2] = "0";
                    newDRow[0] = rq["Order"];
                    contrVidStaz.Rows.Add(newDRow);
                }
        }

        private void polniContrVidStaz(ref DataTable contrVidStaz, int embgContract)
        {
            DataRow newDRow;
            DataRow[] Q = tableF2joinQ.Select("[VidStaz]<>''");
            foreach (DataRow rq in Q)
            {
                // VidStaz holds an index into the contract's DetailItem array, not the code
                // itself; a non-numeric entry makes Convert.ToInt16 throw.
                string vidStaz = ((DetailItem[])detaillist[embgContract])[Convert.ToInt16(rq["VidStaz"].ToString())].getContentString();
                DataRow[] row0 = strukturaI.Tables["I"].Select("[ServiceCode]='" + vidStaz + "'");
                if (row0.Length == 0)
                {
                    DataRow[] row = contrVidStaz.Select("[ContrType]='" + rq["ContributionType"].ToString() + "'AND [VidStaz]='" + vidStaz + "'");
                    if (row.Length == 0)
                    {
                        newDRow = contrVidStaz.NewRow();
                        newDRow[1] = rq["ContributionType"];
                        newDRow[2] = vidStaz;
                        newDRow[0] = rq["Order"];
                        contrVidStaz.Rows.Add(newDRow);
                    }
                }
            }
        }
    }
}
