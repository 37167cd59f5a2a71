/*
 * Describes database columns mapped to fields over ODBC and keeps them in an ordered list indexed
 * by field name. Each OdbcFieldInfo pairs a column name with a field name, an OdbcType, a SQL type
 * string and a version number. OdbcFieldInfoList gives each added field its position as Index and
 * tracks the highest version seen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.Odbc;

namespace BrireTo
{
    class OdbcFieldInfo
    {
        public int Version;

        public string ColumnName;
        public string FieldName;
        public OdbcType Type;
        public int Index;

        public string Suffix;
        public string TypeString;

        public bool isSkipped = false;
        public bool isExternal = false;

        public OdbcFieldInfo(string ColumnName, OdbcType Type, int Version, string FieldName = null)
        {
            this.ColumnName = ColumnName;
            // Without an explicit field name, trailing underscores are trimmed, e.g. column
            // "Side_" gives field "Side".
            this.FieldName = FieldName ?? ColumnName.TrimEnd('_');
            this.Type = Type;
            this.Version = Version;

            // VarChar maps to a fixed "varchar(255)", and other types use the enum name, e.g.
            // OdbcType.Int gives "Int".
            if (Type == OdbcType.VarChar)
            {
                TypeString = "varchar(255)";
            }
            else
            {
                TypeString = Type.ToString();
            }
        }
    }

    class OdbcFieldInfoList : IEnumerable<OdbcFieldInfo>
    {
        int version;

        List<OdbcFieldInfo> fields;

        Dictionary<string, OdbcFieldInfo> fieldsByName;

        public OdbcFieldInfoList()
        {
            this.fields = new List<OdbcFieldInfo>();

            this.fieldsByName = new Dictionary<string, OdbcFieldInfo>();
        }

        public void Add(OdbcFieldInfo odbcFieldInfo)
        {
            // Index is the count before adding, so the first field gets 0.
            odbcFieldInfo.Index = this.fields.Count;

            this.fields.Add(odbcFieldInfo);

            // A duplicate field name makes Dictionary.Add throw, after the field was already
            // appended to the list.
            this.fieldsByName.Add(odbcFieldInfo.FieldName, odbcFieldInfo);


            // version starts at 0, so an empty list, or one holding only versions of 0 or below,
            // reports 0.
            if (this.version < odbcFieldInfo.Version)
            {
                this.version = odbcFieldInfo.Version;
            }
        }

        public int Count
        {
            get { return this.fields.Count; }
        }

        public int Version
        {
            get { return this.version; }
        }

        public OdbcFieldInfo this[string name]
        {
            // An unknown field name throws KeyNotFoundException.
            get { return this.fieldsByName[name]; }
        }

        public IEnumerator<OdbcFieldInfo> GetEnumerator()
        {
            return this.fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.fields.GetEnumerator();
        }
    }
}
