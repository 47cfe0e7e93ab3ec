/*
 * Stores application settings and grid column layouts in the Windows registry and reads them back.
 * Most values are written to the current-user copy of a fixed application key. Most are read
 * user-first, with the local-machine copy as a fallback, though some helpers take other paths or
 * reverse that order. A grid layout makes a round trip: a dictionary of clsGridColumn keyed by
 * column Name, built for example by GetListColumnsFromGrid, is written by SaveListColumns as a
 * count plus numbered Column subkeys. LoadListColumns rebuilds the dictionary from those subkeys,
 * and SetListColumnsToGrid applies it to a view. SetRegForLicense separately checks for, and if
 * needed seeds, a value under a different key.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace IN4Converter
{
    #region clsReg
    /// <summary>
    /// Static helpers only; the application key paths come from the constants near the end of the
    /// class, built once into static fields.
    /// </summary>
    class clsReg
    {
        /// <summary>
        /// The function get key. 
        /// </summary>
        /// <param name="_subKey">
        /// The sub key. 
        /// </param>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="defValue">
        /// The def value. 
        /// </param>
        /// <returns>
        /// The System.Object. 
        /// </returns>
        public static object GetKeyForControlArcMap(string _subKey, string name, object defValue)
        {
            // найти в пользовательских настройках
            object retVal = Registry.GetValue(userRoot + "\\" + _subKey, name, defValue);

            // найти в общих настройках
            if (retVal == null)
            {
                // Registry.GetValue returns null when the key is missing and defValue when only
                // the value is missing, so with a non-null defValue the machine hive is read only
                // when the user key does not exist. _subKey is taken relative to the hive root,
                // not to the application key.
                retVal = Registry.GetValue(machineRoot + "\\" + _subKey, name, defValue);
            }

            return retVal;
        }

        /// <summary>
        /// The is user have permissions for save data. 
        /// </summary>
        /// <returns>
        /// The System.Boolean. 
        /// </returns>
        public static bool IsUserHavePermissionsForSaveData()
        {
            // Asks for a writable handle to SOFTWARE in the current-user hive; a null result means
            // the key was not found, and the method reports false.
            RegistryKey r = Registry.CurrentUser.OpenSubKey("SOFTWARE", RegistryKeyPermissionCheck.ReadWriteSubTree);
            
            if (r == null)
            {
                return false;
            }
            // The handle is needed only for the check, so it is closed before returning true.
            r.Close();
            return true;
        }

        #region Сохранение информации в реестре

        /// <summary>
        /// The save. 
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="value">
        /// The value. 
        /// </param>
        public static void Save(string name, object value)
        {
            // SetValue creates the application key under the current user if it does not exist
            // yet, so no setup is needed; this overload always writes to the user hive.
            Registry.SetValue(keyNameUser, name, value);
        }

        /// <summary>
        /// The load. 
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="defValue">
        /// The def value. 
        /// </param>
        /// <returns>
        /// The System.Object. 
        /// </returns>
        public static object Load(string name, object defValue)
        {
            // найти в пользовательских настройках
            object retVal = Registry.GetValue(keyNameUser, name, defValue);

            // найти в общих настройках
            if (retVal == null)
            {
                // Same fallback as above: with a null defValue, a missing value in the user hive
                // also leads here, so the result is null only when neither hive has the value.
                retVal = Registry.GetValue(keyNameMachine, name, defValue);
            }

            return retVal;
        }
        /// <summary>
        /// subKey is appended below the application key; for example Save("Grid1", "ColumnsCount",
        /// 3) writes ColumnsCount under the application key's Grid1 subkey in the current-user
        /// hive.
        /// </summary>
        public static void Save(string subKey, string name, object value)
        {
            Registry.SetValue(keyNameUser + "\\" + subKey, name, value);
        }

        /// <summary>
        /// Unlike the other Save overloads, subKey here must be a full key name starting with a
        /// hive root, since it is passed to SetValue unchanged.
        /// </summary>
        public static void SaveIn(string subKey, string name, object value)
        {
            Registry.SetValue(subKey, name, value);
        }

        /// <summary>
        /// LoadListColumns calls this with a null default, so each missing column value comes back
        /// as null whether the user key or only the value is absent.
        /// </summary>
        public static object Load(string subKey, string name, object defValue)
        {
            // найти в пользовательских настройках
            object retVal = Registry.GetValue(keyNameUser + "\\" + subKey, name, defValue);

            // найти в общих настройках
            if (retVal == null)
            {
                retVal = Registry.GetValue(keyNameMachine + "\\" + subKey, name, defValue);
            }

            return retVal;
        }

        /// <summary>
        /// Writes to the local-machine copy of the application key; nothing here handles a failed
        /// write, so the failure reaches the caller as an exception.
        /// </summary>
        public static void SaveInMachineRoot(string subKey, string name, object value)
        {
            Registry.SetValue(keyNameMachine + "\\" + subKey, name, value);
        }

        /// <summary>
        /// Reverses the usual order: machine first, then user, so a machine-wide value takes
        /// precedence over a per-user one.
        /// </summary>
        public static object LoadInMachineRoot(string subKey, string name, object defValue)
        {
            // найти в общих настройках
            object retVal = Registry.GetValue(keyNameMachine + "\\" + subKey, name, defValue);
            
            // найти в пользовательских настройках
            if (retVal == null)
            {
                retVal = Registry.GetValue(keyNameUser + "\\" + subKey, name, defValue);
            }


            return retVal;
        }

        /// <summary>
        /// Сохранение списка колонок в <see cref="DevExpress.XtraGrid.Views.Grid.GridView"/>
        /// </summary>
        /// <param name="RegPath">
        /// The reg path. 
        /// </param>
        /// <param name="m_GridView">
        /// The m_ grid view. 
        /// </param>
        /// <param name="ListColumns">
        /// The list columns.
        /// </param>
        public static void SaveListColumns(string RegPath, DevExpress.XtraGrid.Views.Base.ColumnView m_GridView, Dictionary<string, clsGridColumn> ListColumns)
        {
            // The count written is the dictionary size, while the loop below numbers subkeys by
            // the column's position in the grid and skips grid columns whose Name is not in the
            // dictionary.
            Save(RegPath, "ColumnsCount", ListColumns.Count);

            for (int i = 0; i < m_GridView.Columns.Count; i++)
            {
                DevExpress.XtraGrid.Columns.GridColumn Curr_Column = m_GridView.Columns[i];
                string Curr_Column_Name = Curr_Column.Name;

                clsGridColumn Temp_Column;
                // The grid supplies the layout values and the dictionary entry supplies
                // IsDictionary, Category, edit item name and ReadOnly.
                bool isFind = ListColumns.TryGetValue(Curr_Column_Name, out Temp_Column);

                if (isFind)
                {
                // Each stored column gets its own subkey; for example the grid's third column (i =
                // 2) goes under RegPath\Column2.
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "Name", Curr_Column_Name);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "FieldName", Curr_Column.FieldName);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "Caption", Curr_Column.Caption);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "VisibleIndex", Curr_Column.VisibleIndex);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "VisibleWidth", Curr_Column.VisibleWidth);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "GroupIndex", Curr_Column.GroupIndex);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "SortIndex", Curr_Column.SortIndex);
                // SortOrder is cast to int so SetValue writes it as a DWORD, which LoadListColumns
                // unboxes straight back into the enum.
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "SortOrder", (int)Curr_Column.SortOrder);

                // A bool is not an Int32, so SetValue stores its text (True or False) as a string;
                // LoadListColumns converts it back with Convert.ToBoolean.
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "isDictionary", Temp_Column.IsDictionary);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "Category", Temp_Column.Category);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "NameRepositoryItemForEdit", Temp_Column.NameRepositoryItemForEdit);
                Save(RegPath + "\\" + "Column" + i.ToString().Trim(), "ReadOnly", Temp_Column.ReadOnly);
                }
            }
        }

        /// <summary>
        /// Загрузка списка колонок из реестра
        /// </summary>
        /// <param name="RegPath">
        /// The reg path. 
        /// </param>
        /// <param name="ListColumns">
        /// The list columns. 
        /// </param>
        public static void LoadListColumns(string RegPath, out Dictionary<string, clsGridColumn> ListColumns)
        {
            // Any exception in this block, such as a cast failing on a value of unexpected type or
            // a repeated Name on Add, sets the out parameter to null instead of leaving a partial
            // dictionary.
            try
            {
                object val;

            int ColumnsCount = 0;
            // Assigned before any read so the out parameter is an empty dictionary when no layout
            // was ever saved.
            ListColumns = new Dictionary<string, clsGridColumn>();

                val = Load(RegPath, "ColumnsCount", null);
            if (val != null)
            {
                    // The cast needs a DWORD value, which is what SaveListColumns writes for the
                    // int count.
                    ColumnsCount = (int)val;
            }

            // Turns false on the first missing value of any column and stays false; it decides
            // both the early exit from the loop and the final reset.
            bool isSuccessful = true;

                for (int i = 0; i < ColumnsCount; i++)
            {
                // Per-column defaults; they are only kept when every value is found, except
                // ReadOnly, whose default of true survives a failed conversion.
                val = null;
                string Name = "";
                int VisibleIndex = -1;
                string Caption = "";
                int VisibleWidth = -1;
                int GroupIndex = -1;
                int SortIndex = -1;
                DevExpress.Data.ColumnSortOrder SortOrder = DevExpress.Data.ColumnSortOrder.None;
                string FieldName = "";

                bool isDictionary = false;
                string Category = "";
                string NameRepositoryItemForEdit = "";
                bool ReadOnly = true;

                // Column subkeys are read consecutively from Column0 up to ColumnsCount - 1; with
                // ColumnsCount = 3 it reads Column0, Column1 and Column2.
                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "Name", null);
                if (val != null)
                {
                    Name = (string)val;
                }
                else
                {
                    isSuccessful = false;
                }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "FieldName", null);
                if (val != null)
                {
                    FieldName = (string)val;
                    }
                    else
                    {
                    isSuccessful = false;
                    }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "Caption", null);
                if (val != null)
                {
                    Caption = (string)val;
                }
                else
                {
                    isSuccessful = false;
                }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "VisibleIndex", null);
                if (val != null)
                {
                    VisibleIndex = (int)val;
                }
                else
                {
                    isSuccessful = false;
                }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "VisibleWidth", null);
                if (val != null)
                {
                    VisibleWidth = (int)val;
                    }
                    else
                    {
                    isSuccessful = false;
                    }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "GroupIndex", null);
                if (val != null)
                {
                    GroupIndex = (int)val;
                }
                else
                {
                    isSuccessful = false;
                }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "SortIndex", null);
                if (val != null)
                {
                    SortIndex = (int)val;
                }
                else
                {
                    isSuccessful = false;
                }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "SortOrder", null);
                if (val != null)
                {
                    // The stored integer is unboxed directly as the sort order enum.
                    SortOrder = (DevExpress.Data.ColumnSortOrder)val;
                    }
                    else
                    {
                    isSuccessful = false;
                    }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "isDictionary", null);
                if (val != null)
                {
                    // Parses the True or False text written by SaveListColumns; any other text
                    // throws, and the outer catch turns the whole result into null.
                    isDictionary = Convert.ToBoolean(val);
                }
                else
                {
                    isSuccessful = false;
                }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "Category", null);
                if (val != null)
                {
                    Category = (string)val;
                }
                else
                {
                    isSuccessful = false;
                }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "NameRepositoryItemForEdit", null);
                if (val != null)
                {
                    NameRepositoryItemForEdit = (string)val;
                }
                else
                {
                    isSuccessful = false;
                }

                val = Load(RegPath + "\\" + "Column" + i.ToString().Trim(), "ReadOnly", null);
                if (val != null)
                {
                    // Unlike isDictionary, a ReadOnly value that cannot be converted is ignored
                    // and the column keeps the default of true.
                    try
                    {
                        ReadOnly = Convert.ToBoolean(val);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    isSuccessful = false;
                }


                // All twelve values of a column are read before this check, but the column is not
                // added if any one of them was missing.
                if (!isSuccessful)
                {
                    break;
                }
                // Keyed by Name, matching SaveListColumns and the removal step of
                // SetListColumnsToGrid; a repeated Name makes Add throw and ends in the catch
                // below.
                ListColumns.Add(Name, new clsGridColumn(Name, FieldName, Caption, VisibleIndex, VisibleWidth, GroupIndex, SortIndex, SortOrder, isDictionary, Category, ReadOnly, NameRepositoryItemForEdit));

            }

            // An incomplete layout is discarded as a whole: with ColumnsCount = 5 and Column3
            // missing, the three columns already added are dropped and the caller gets an empty
            // dictionary, not null.
            if (ColumnsCount == 0 || !isSuccessful)
            {
                if (ListColumns.Count > 0)
                {
                    ListColumns = new Dictionary<string, clsGridColumn>();
                }
            }
            }

            catch (Exception)
            {
                // null marks a layout that could not be read, as opposed to the empty dictionary
                // given when nothing usable was saved.
                ListColumns = null;
            }
        }

        /// <summary>
        /// Получение списка колонок из <see cref="DevExpress.XtraGrid.Views.Grid.GridView"/>
        /// </summary>
        /// <param name="m_GridView">
        /// The m_ grid view. 
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.Dictionary`2[TKey -&gt; System.String,TValue -&gt; IN4Converter.clsGridColumn]. 
        /// </returns>
        public static Dictionary<string, clsGridColumn> GetListColumnsFromGrid(DevExpress.XtraGrid.Views.Base.ColumnView m_GridView)
        {
            // A null view or column collection yields an empty dictionary rather than null.
            Dictionary<string, clsGridColumn> ListColumns = new Dictionary<string, clsGridColumn>();

            if (m_GridView != null && m_GridView.Columns != null)
            {
                for (int i = 0; i < m_GridView.Columns.Count; i++)
                {
                    DevExpress.XtraGrid.Columns.GridColumn Curr_Column = m_GridView.Columns[i];
                    string Curr_Column_Name = Curr_Column.Name;
                    // A grid column carries no IsDictionary, Category or edit item name, so these
                    // get false and empty strings; ReadOnly is taken from the column itself.
                    clsGridColumn TempGridColumn = new clsGridColumn(Curr_Column.Name, Curr_Column.FieldName, Curr_Column.Caption, Curr_Column.VisibleIndex, Curr_Column.VisibleWidth, Curr_Column.GroupIndex, Curr_Column.SortIndex, Curr_Column.SortOrder, false, "", Curr_Column.ReadOnly, "");
                    // Keyed by column Name; two columns with the same Name make Add throw, and
                    // nothing in this method catches it.
                    ListColumns.Add(Curr_Column_Name, TempGridColumn);
                }
            }
            return ListColumns;
        }

        /// <summary>
        /// Применение списка колонок к <see cref="DevExpress.XtraGrid.Views.Grid.GridView"/>
        /// </summary>
        /// <param name="m_GridView">
        /// The m_ grid view. 
        /// </param>
        /// <param name="ListColumns">
        /// The list columns. 
        /// </param>
        public static void SetListColumnsToGrid(DevExpress.XtraGrid.Views.Base.ColumnView m_GridView, Dictionary<string, clsGridColumn> ListColumns)
        {
            // Every exception is swallowed, so a failure part-way leaves the view with only the
            // changes made before it.
            try
            {
                // First pass: view columns are matched by FieldName, not by the dictionary key,
                // and a column is created when the view has none with that field.
                foreach (string keyName in ListColumns.Keys)
                {
                    // Считываем описание колонки
                    DevExpress.XtraGrid.Columns.GridColumn Curr_Column = m_GridView.Columns.ColumnByFieldName(ListColumns[keyName].FieldName);

                    // Если такой колонки еще нет, то создаем ее
                    if (Curr_Column == null)
                    {
                        Curr_Column = new DevExpress.XtraGrid.Columns.GridColumn();
                        Curr_Column.Name = ListColumns[keyName].Name;
                        Curr_Column.FieldName = ListColumns[keyName].FieldName;
                        m_GridView.Columns.Add(Curr_Column);
                    }

                    // Изменяем параметры колонки в соответстви с сохраненными настройками в реестре
                    Curr_Column.Caption = ListColumns[keyName].Caption;
                    Curr_Column.VisibleIndex = ListColumns[keyName].VisibleIndex;
                    // The stored VisibleWidth is applied as the column's Width.
                    Curr_Column.Width = ListColumns[keyName].VisibleWidth;
                    Curr_Column.GroupIndex = ListColumns[keyName].GroupIndex;
                    Curr_Column.SortIndex = ListColumns[keyName].SortIndex;
                    Curr_Column.SortOrder = ListColumns[keyName].SortOrder;
                    Curr_Column.OptionsColumn.ReadOnly = ListColumns[keyName].ReadOnly;

                    // An edit item name is applied only to editable columns with a non-empty name;
                    // otherwise the column's current ColumnEditName stays as it was.
                    if (!ListColumns[keyName].ReadOnly && ListColumns[keyName].NameRepositoryItemForEdit != null && ListColumns[keyName].NameRepositoryItemForEdit.Length > 0)
                    {
                        Curr_Column.ColumnEditName = ListColumns[keyName].NameRepositoryItemForEdit;
                    }

                    bool isDictionary = ListColumns[keyName].IsDictionary;
                }


                // Second pass sets each VisibleIndex again after all stored columns exist and have
                // been configured, so the final order is decided with the full set of columns
                // present.
                foreach (string keyName in ListColumns.Keys)
                {
                    // Считываем описание колонки
                    DevExpress.XtraGrid.Columns.GridColumn Curr_Column = m_GridView.Columns.ColumnByFieldName(ListColumns[keyName].FieldName);

                    // Если такая колонка еще есть, то правим расположение колонки
                    if (Curr_Column != null)
                    {
                        Curr_Column.VisibleIndex = ListColumns[keyName].VisibleIndex;
                    }
                }



                // Удаляем лишние колонки
                for(int j = 0; j < m_GridView.Columns.Count; j++)
                {
                    // Third pass removes view columns whose Name is not a dictionary key,
                    // including columns the view had before that the saved layout does not
                    // mention.
                    DevExpress.XtraGrid.Columns.GridColumn Curr_Column = m_GridView.Columns[j];
                    clsGridColumn TempGridColumn;
                    bool isFind = ListColumns.TryGetValue(Curr_Column.Name, out TempGridColumn);
                    if (!isFind)
                    {
                        m_GridView.Columns.Remove(Curr_Column);
                        // Removal shifts the next column into slot j, so the index is stepped back
                        // to examine that column on the next iteration.
                        j--;
                    }
                }
            }

            catch (Exception)
            {
            }
        }

        #endregion Сохранение информации в реестре


        /// <summary>
        /// The user root. 
        /// </summary>
        private const string userRoot = "HKEY_CURRENT_USER";

        /// <summary>
        /// The machine root. 
        /// </summary>
        private const string machineRoot = "HKEY_LOCAL_MACHINE";

        /// <summary>
        /// The sub key. 
        /// </summary>
        private const string subkey = @"SOFTWARE\RALTAZO\RALTAZO In4 Converter";

        // Ключ, в котором хранятся пользовательские настройки
        static readonly string keyNameUser = userRoot + @"\" + subkey;
        
        // Ключ, в котором хранятся общие настройки
        static readonly string keyNameMachine = machineRoot + @"\" + subkey;


        /// <summary>
        /// The is reg for license. 
        /// </summary>
        /// <returns>
        /// The System.Boolean. 
        /// </returns>
        public static bool SetRegForLicense()
        {
            object val;

            // Looks for the value pr27 under a key separate from the application key, first in the
            // machine hive and then in the user hive.
            string adress_Machine = @"HKEY_LOCAL_MACHINE\SOFTWARE\RALTAZO\LM DLL\data";
            string adress_User = @"HKEY_CURRENT_USER\SOFTWARE\RALTAZO\LM DLL\data";

            // The "-1" default tells a missing value from a present one: if the key exists without
            // pr27, GetValue returns "-1", and if the key is missing it returns null; either way
            // the check fails and the next location is tried.
            val = Microsoft.Win32.Registry.GetValue(adress_Machine, "pr27", "-1");
            if (val != null && val.ToString() != "-1")
            {
                return true;
            }

            val = Microsoft.Win32.Registry.GetValue(adress_User, "pr27", "-1");
            if (val != null && val.ToString() != "-1")
            {
                return true;
            }


            // Пробуем записать пустые значения

            Microsoft.Win32.Registry.SetValue(adress_Machine, "pr27", "");
            // Seeds an empty pr27 in the machine hive and reads it back; SetValue creates the key
            // if needed, and getting an empty string back confirms the value is there.
            val = Microsoft.Win32.Registry.GetValue(adress_Machine, "pr27", "");

            if (val != null && val.ToString() == "")    // Получается писать в совместный сектор
            {
                return true;
            }

            // Falls back to the user hive when the machine hive did not yield the empty value.
            Microsoft.Win32.Registry.SetValue(adress_User, "pr27", "");
            val = Microsoft.Win32.Registry.GetValue(adress_User, "pr27", "");
            if (val != null && val.ToString() == "")    // Получается писать в ключ пользователя
            {
                return true;
            }

            // Reached only when neither hive held a value and neither gave back the empty one
            // after the write.
            return false;
        }
    }

    #endregion clsReg

    #region clsGridColumn
    /// <summary>
    /// Holds one grid column's saved layout plus extra per-column settings and has no behaviour of
    /// its own. The shorter constructors chain down to the twelve-argument one, filling in defaults
    /// in turn: IsDictionary false and Category empty, then ReadOnly true, then an empty edit item
    /// name.
    /// </summary>
    class clsGridColumn
    {

        /// <summary>
        /// Applied as the view column's ColumnEditName by SetListColumnsToGrid, and only when
        /// ReadOnly is false and the name is not empty.
        /// </summary>
        public string NameRepositoryItemForEdit { get; set; }
        public bool ReadOnly { get; set; }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// Position among visible columns; SetListColumnsToGrid applies it twice, once while
        /// configuring and once after all columns exist.
        /// </summary>
        public int VisibleIndex { get; set; }
        /// <summary>
        /// Filled from the view column's VisibleWidth when saved or read from a grid, but applied
        /// back to its Width.
        /// </summary>
        public int VisibleWidth { get; set; }
        public int GroupIndex { get; set; }
        public int SortIndex { get; set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }

        public bool IsDictionary { get; set; }
        public string Category { get; set; }

        /// <summary>
        /// The cls grid column.
        /// </summary>
        /// <param name="_Name">
        /// The _ name. 
        /// </param>
        /// <param name="_FieldName">
        /// The _ field name. 
        /// </param>
        /// <param name="_Caption">
        /// The _ caption. 
        /// </param>
        /// <param name="_VisibleIndex">
        /// The _ visible index. 
        /// </param>
        /// <param name="_VisibleWidth">
        /// The _ visible width. 
        /// </param>
        /// <param name="_GroupIndex">
        /// The _ group index. 
        /// </param>
        /// <param name="_SortIndex">
        /// The _ sort index. 
        /// </param>
        /// <param name="_SortOrder">
        /// The _ sort order. 
        /// </param>
        public clsGridColumn(string _Name, string _FieldName, string _Caption, int _VisibleIndex, int _VisibleWidth, int _GroupIndex, int _SortIndex, DevExpress.Data.ColumnSortOrder _SortOrder)
            : this(_Name, _FieldName, _Caption, _VisibleIndex, _VisibleWidth, _GroupIndex, _SortIndex, _SortOrder, false, "")
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="clsGridColumn"/> class. 
        /// </summary>
        /// <param name="_Name">
        /// The _ name. 
        /// </param>
        /// <param name="_FieldName">
        /// The _ field name. 
        /// </param>
        /// <param name="_Caption">
        /// The _ caption. 
        /// </param>
        /// <param name="_VisibleIndex">
        /// The _ visible index. 
        /// </param>
        /// <param name="_VisibleWidth">
        /// The _ visible width. 
        /// </param>
        /// <param name="_GroupIndex">
        /// The _ group index. 
        /// </param>
        /// <param name="_SortIndex">
        /// The _ sort index. 
        /// </param>
        /// <param name="_SortOrder">
        /// The _ sort order. 
        /// </param>
        /// <param name="_IsDictionary">
        /// The _ is dictionary.
        /// </param>
        public clsGridColumn(string _Name, string _FieldName, string _Caption, int _VisibleIndex, int _VisibleWidth, int _GroupIndex, int _SortIndex, DevExpress.Data.ColumnSortOrder _SortOrder, bool _IsDictionary, string _Category)
            : this(_Name, _FieldName, _Caption, _VisibleIndex, _VisibleWidth, _GroupIndex, _SortIndex, _SortOrder, _IsDictionary, _Category, true)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="clsGridColumn"/> class. 
        /// </summary>
        /// <param name="_Name"></param>
        /// <param name="_FieldName"></param>
        /// <param name="_Caption"></param>
        /// <param name="_VisibleIndex"></param>
        /// <param name="_VisibleWidth"></param>
        /// <param name="_GroupIndex"></param>
        /// <param name="_SortIndex"></param>
        /// <param name="_SortOrder"></param>
        public clsGridColumn(string _Name, string _FieldName, string _Caption, int _VisibleIndex, int _VisibleWidth, int _GroupIndex, int _SortIndex, DevExpress.Data.ColumnSortOrder _SortOrder, bool _IsDictionary, string _Category, bool _ReadOnly)
            : this(_Name, _FieldName, _Caption, _VisibleIndex, _VisibleWidth, _GroupIndex, _SortIndex, _SortOrder, _IsDictionary, _Category, _ReadOnly, "")
        {
        }

        /// <summary>
        /// Every other constructor ends here; all twelve properties are assigned without checks, so
        /// null strings and negative indexes pass through unchanged.
        /// </summary>
        public clsGridColumn(string _Name, string _FieldName, string _Caption, int _VisibleIndex, int _VisibleWidth, int _GroupIndex, int _SortIndex, DevExpress.Data.ColumnSortOrder _SortOrder, bool _IsDictionary, string _Category, bool _ReadOnly, string _NameRepositoryItemForEdit)
        {
            NameRepositoryItemForEdit = _NameRepositoryItemForEdit;
            ReadOnly = _ReadOnly;
            Name = _Name;
            FieldName = _FieldName;
            Caption = _Caption;
            VisibleIndex = _VisibleIndex;
            VisibleWidth = _VisibleWidth;
            GroupIndex = _GroupIndex;
            SortIndex = _SortIndex;
            SortOrder = _SortOrder;

            IsDictionary = _IsDictionary;
            Category = _Category;
        }
    }
    #endregion
}
