using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ThreadSafeAccess
{
    public static class ThreadSafeExtensions
    {
        /// <summary>
        /// Binds the grid to the data source on the grid's own thread, also when called from a
        /// background worker. The grid is unbound first, so an array whose rows were replaced in
        /// place is shown anew. The columns are generated again; their header texts (set from the
        /// label file) are kept, and the columns of settable properties are editable (Mono makes
        /// the generated columns of an array read-only).
        /// </summary>
        public static void ChangeDataSetThreadSave(this DataGridView param_DataGridView, object param_DataSource)
        {
            if (param_DataGridView.InvokeRequired)
            {
                param_DataGridView.Invoke(new Action<DataGridView, object>(ChangeDataSetThreadSave), param_DataGridView, param_DataSource);
                return;
            }
            string[] astr_HeaderTexts = new string[param_DataGridView.Columns.Count];
            for (int i32_Column = 0; i32_Column < astr_HeaderTexts.Length; i32_Column++)
            {
                astr_HeaderTexts[i32_Column] = param_DataGridView.Columns[i32_Column].HeaderText;
            }

            param_DataGridView.DataSource = null;
            param_DataGridView.DataSource = param_DataSource;

            for (int i32_Column = 0; i32_Column < astr_HeaderTexts.Length && i32_Column < param_DataGridView.Columns.Count; i32_Column++)
            {
                param_DataGridView.Columns[i32_Column].HeaderText = astr_HeaderTexts[i32_Column];
            }

            PropertyDescriptorCollection l_Properties = ListBindingHelper.GetListItemProperties(param_DataSource);
            foreach (DataGridViewColumn l_Column in param_DataGridView.Columns)
            {
                PropertyDescriptor l_Property = l_Properties.Find(l_Column.DataPropertyName, false);
                if (l_Property != null && !l_Property.IsReadOnly)
                {
                    l_Column.ReadOnly = false;
                }
            }
        }
    }
}
