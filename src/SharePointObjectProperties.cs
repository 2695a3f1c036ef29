/*
 * Keeps a table of property rows holding a name, value, type and hideable flag, which callers fill
 * and read through Data. Adding a name that is already present overwrites that row in place, and
 * Dispose releases the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace SharePointInspector
{
    public class SharePointObjectProperties : IDisposable
    {
        private DataTable dt;
        public DataTable Data
        {
            get { return dt; }
        }

        public SharePointObjectProperties()
        {
            dt = new DataTable("Properties");
            dt.Columns.Add("Property");
            // Value is typed object so any value can be stored; Property and Type default to
            // string columns.
            dt.Columns.Add("Value", typeof(object));
            dt.Columns.Add("Type");
            dt.Columns.Add("CanBeHidden", typeof(bool));
        }
        public void AddProperty(string propertyName, object propertyValue, string type, bool canBeHidden)
        {
            // Apostrophes are doubled so names containing quotes still form a valid filter; a null
            // name searches for the empty name.
            DataRow[] rows = dt.Select(string.Format("Property = '{0}'", (propertyName ?? string.Empty).Replace("'", "''")));
            // One match keeps its original CanBeHidden; zero or several matches append a new row.
            if (rows.Length == 1) {
                rows[0]["Value"] = propertyValue;
                rows[0]["Type"] = type;
            }
            else {
                DataRow dr = dt.NewRow();
                dr["Property"] = propertyName;
                dr["Value"] = propertyValue;
                dr["Type"] = type;
                dr["CanBeHidden"] = canBeHidden;
                dt.Rows.Add(dr);
            }
        }
        public void RemoveProperty(string propertyName)
        {
            DataRow[] rows = dt.Select(string.Format("Property = '{0}'", (propertyName ?? string.Empty).Replace("'", "''")));
            // Nothing is removed unless exactly one row matches.
            if (rows.Length == 1) {
                dt.Rows.Remove(rows[0]);
            }
        }
        public void Dispose()
        {
            dt.Dispose();
        }
    }
}
