// Dot.StreamObject: entities mapped onto SQLite tables (Mono.Data.Sqlite) by their [AttributeMapping].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Ixlelin.Framework;
namespace Dot.StreamObject
{
    public class EntityObject
    {
        /// <summary>
        /// Set by every retrieve and save. SaveChanges reads it to choose between UPDATE and
        /// INSERT.
        /// </summary>
        public bool Verified = false;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        /// <summary>
        /// Marks a property with its table and column. It also serves as a plain object for query
        /// columns, where Name is the key of the row value.
        /// </summary>
        public string TableName = "";
        public string ColumnName = "";
        public string Name = "";
    }

    public class CriteriaRetrieve
    {
        /// <summary>
        /// A Top of 0 means no LIMIT; RetrieveEntity overwrites it with 1.
        /// </summary>
        public int Top = 0;
        internal Type EntityType;
        internal Condition Root = new Condition();
        internal string ORDER_BY = "";
        public CriteriaRetrieve(Type objType)
        {
            EntityType = objType;
        }
        public Condition NewCondition()
        {
            // Returns the root itself, not a new child, so tests added on it are ANDed. Calling
            // NewCondition on that result makes OR groups.
            return Root;
        }
        public void OrderBy(string cColumn, bool bAsc)
        {
            // A column failing IsName leaves the previous ORDER_BY in place. Only one column is
            // kept, each valid call replacing the last.
            if (StreamContext.IsName(cColumn))
                ORDER_BY = cColumn + (bAsc ? " ASC" : " DESC");
        }
    }

    public class Condition
    {
        private List<string> _Tests = new List<string>();
        private List<object> _Values = new List<object>();
        private List<Condition> _Children = new List<Condition>();
        private void Add(string cColumn, string cOperator, object oValue)
        {
            // Columns that fail IsName are skipped, so their test disappears instead of raising an
            // error. Tests and values stay paired by index.
            if (!StreamContext.IsName(cColumn))
                return;
            _Tests.Add(cColumn + cOperator);
            _Values.Add(oValue);
        }
        public void Equals(string cColumn, string cValue) { Add(cColumn, " = ", cValue); }
        public void GreaterThan(string cColumn, string cValue) { Add(cColumn, " > ", cValue); }
        public void LessThan(string cColumn, string cValue) { Add(cColumn, " < ", cValue); }
        /// <summary>
        /// Null text becomes an empty pattern and each * becomes %, so "AB*" matches values
        /// starting with AB.
        /// </summary>
        public void Expression(string cColumn, string cText) { Add(cColumn, " LIKE ", (cText ?? "").Replace('*', '%')); }
        public Condition NewCondition()
        {
            Condition oCondition = new Condition();
            _Children.Add(oCondition);
            return oCondition;
        }
        // own tests ANDed; the children ORed with one another, that group ANDed with the rest
        internal string ToSql(List<object> oValues)
        {
            List<string> oParts = new List<string>();
            for (int i = 0; i < _Tests.Count; i++)
            {
                oValues.Add(_Values[i]);
                // Parameter numbers come from the shared list's length, so the root's and all
                // children's values number 0, 1, 2… in the order written, matching the @p names
                // that Command binds.
                oParts.Add(_Tests[i] + "@p" + (oValues.Count - 1));
            }
            List<string> oOrs = new List<string>();
            foreach (Condition oChild in _Children)
            {
                string cSql = oChild.ToSql(oValues);
                // Children with no tests are dropped. For example, root test A and children (B)
                // and (C) give A = @p0 AND ((B = @p1) OR (C = @p2)); a condition with nothing
                // gives "", which callers treat as no WHERE.
                if (cSql != "")
                    oOrs.Add("(" + cSql + ")");
            }
            if (oOrs.Count > 0)
                oParts.Add("(" + string.Join(" OR ", oOrs) + ")");
            return string.Join(" AND ", oParts);
        }
    }

    public class StreamContext
    {
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;

        public StreamContext(string DbName)
        {
            string cPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DbName);
            // DbName is a file under the application base directory. FailIfMissing makes opening
            // fail instead of creating an empty database, and the connection stays open until
            // Close.
            _Connection = new SqliteConnection("Data Source=" + cPath + ";FailIfMissing=True;Default Timeout=30");
            _Connection.Open();
        }

        internal static bool IsName(string cName)
        {
            // Accepts one identifier, or one TABLE.COLUMN pair, of word characters not starting
            // with a digit. Null, empty, spaces, quotes and brackets fail.
            return cName != null && Regex.IsMatch(cName, @"^[A-Za-z_]\w*(\.[A-Za-z_]\w*)?$");
        }

        public bool Writeable
        {
            get { return _Transaction != null; }
            // Setting true begins a transaction only once. Setting false does nothing, so only
            // Commit or RollBack end it.
            set { if (value && _Transaction == null) _Transaction = _Connection.BeginTransaction(); }
        }
        public void Commit()
        {
            // Clears _Transaction even when none was open, so later commands run outside any
            // transaction.
            if (_Transaction != null) _Transaction.Commit();
            _Transaction = null;
        }
        public void RollBack()
        {
            if (_Transaction != null) _Transaction.Rollback();
            _Transaction = null;
        }
        public void Close()
        {
            // Rolls back any uncommitted work before the connection closes.
            RollBack();
            _Connection.Close();
        }

        internal SqliteCommand Command(string cSql, IList<object> oValues)
        {
            SqliteCommand oCommand = _Connection.CreateCommand();
            oCommand.CommandText = cSql;
            oCommand.Transaction = _Transaction;
            // Binds values as @p0, @p1… by position, and a null list binds none. Every command
            // joins the open transaction, if there is one.
            for (int i = 0; oValues != null && i < oValues.Count; i++)
                oCommand.Parameters.AddWithValue("@p" + i, oValues[i]);
            return oCommand;
        }
        // the rows of a query, each a VContexts of its columns
        internal List<VContexts> Select(string cSql, params object[] oValues)
        {
            List<VContexts> oRows = new List<VContexts>();
            using (SqliteDataReader oReader = Command(cSql, oValues).ExecuteReader())
            {
                while (oReader.Read())
                {
                    VContexts oRow = new VContexts();
                    // Each value becomes a string in the invariant culture, so 1.5 stays "1.5" and
                    // NULL becomes "". The key is the column name the reader reports.
                    for (int i = 0; i < oReader.FieldCount; i++)
                        oRow[oReader.GetName(i)] = Convert.ToString(oReader.GetValue(i), CultureInfo.InvariantCulture);
                    oRows.Add(oRow);
                }
            }
            return oRows;
        }
        // one query through a connection of its own
        internal static List<VContexts> Read(string DbName, string cSql, params object[] oValues)
        {
            StreamContext oTrans = new StreamContext(DbName);
            try { return oTrans.Select(cSql, oValues); }
            finally { oTrans.Close(); }
        }
        internal HashSet<string> KeyColumns(string cTable)
        {
            HashSet<string> oKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Every column with pk > 0 counts, so all parts of a composite key are returned. An
            // unknown table gives an empty set.
            foreach (VContexts oRow in Select("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0", cTable))
                oKeys.Add(oRow["name"]);
            return oKeys;
        }

        // the mapped properties of an entity type: those of the table its first mapping names
        private static List<KeyValuePair<PropertyInfo, AttributeMapping>> Mappings(Type objType, out string cTable)
        {
            List<KeyValuePair<PropertyInfo, AttributeMapping>> oMappings = new List<KeyValuePair<PropertyInfo, AttributeMapping>>();
            cTable = "";
            // Property order is whatever GetProperties returns, and that order fixes the SELECT
            // column order that RetrieveEntitys reads back by index.
            foreach (PropertyInfo oProperty in objType.GetProperties())
            {
                AttributeMapping oMapping = (AttributeMapping)Attribute.GetCustomAttribute(oProperty, typeof(AttributeMapping));
                if (oMapping == null) continue;
                if (cTable == "") cTable = oMapping.TableName;
                // Mappings to any other table are left out, so an entity covers one table only.
                if (oMapping.TableName == cTable)
                    oMappings.Add(new KeyValuePair<PropertyInfo, AttributeMapping>(oProperty, oMapping));
            }
            return oMappings;
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve objCriteria)
        {
            string cTable;
            List<KeyValuePair<PropertyInfo, AttributeMapping>> oMappings = Mappings(objCriteria.EntityType, out cTable);
            List<string> oColumns = oMappings.ConvertAll(m => m.Value.ColumnName);
            List<object> oValues = new List<object>();
            string cSql = "SELECT " + string.Join(", ", oColumns) + " FROM " + cTable;
            string cWhere = objCriteria.Root.ToSql(oValues);
            if (cWhere != "") cSql += " WHERE " + cWhere;
            if (objCriteria.ORDER_BY != "") cSql += " ORDER BY " + objCriteria.ORDER_BY;
            if (objCriteria.Top > 0) cSql += " LIMIT " + objCriteria.Top;
            List<EntityObject> oEntitys = new List<EntityObject>();
            using (SqliteDataReader oReader = Command(cSql, oValues).ExecuteReader())
            {
                while (oReader.Read())
                {
                    // One EntityType instance per row; Activator.CreateInstance needs a public
                    // parameterless constructor.
                    EntityObject oEntity = (EntityObject)Activator.CreateInstance(objCriteria.EntityType);
                    for (int i = 0; i < oMappings.Count; i++)
                    {
                        object oValue = oReader.GetValue(i);
                        // NULL columns leave the property at its default. Other values are
                        // converted to the property type in the invariant culture.
                        if (oValue != DBNull.Value)
                            oMappings[i].Key.SetValue(oEntity, Convert.ChangeType(oValue, oMappings[i].Key.PropertyType, CultureInfo.InvariantCulture), null);
                    }
                    oEntity.Verified = true;
                    oEntitys.Add(oEntity);
                }
            }
            return oEntitys;
        }
        public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject
        {
            // T must match the criteria's EntityType, or the cast throws.
            return RetrieveEntitys(objCriteria).ConvertAll(e => (T)e);
        }
        public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
        {
            // Overwrites the caller's Top with 1.
            objCriteria.Top = 1;
            List<EntityObject> oEntitys = RetrieveEntitys(objCriteria);
            return oEntitys.Count > 0 ? oEntitys[0] : null;
        }
        // fills the entity from the row of its primary key
        public void RetrieveEntity(EntityObject objEntity)
        {
            string cTable;
            List<KeyValuePair<PropertyInfo, AttributeMapping>> oMappings = Mappings(objEntity.GetType(), out cTable);
            CriteriaRetrieve oCriteria = new CriteriaRetrieve(objEntity.GetType());
            // Keys are taken from the entity's own property values.
            KeyCondition(objEntity, oMappings, cTable, oCriteria.Root);
            EntityObject oFound = RetrieveEntity(oCriteria);
            // When no row matches, the entity is left untouched and Verified keeps its old value.
            if (oFound == null) return;
            // Copies every mapped property, keys included.
            foreach (KeyValuePair<PropertyInfo, AttributeMapping> oMapping in oMappings)
                oMapping.Key.SetValue(objEntity, oMapping.Key.GetValue(oFound, null), null);
            objEntity.Verified = true;
        }
        private HashSet<string> KeyCondition(EntityObject objEntity, List<KeyValuePair<PropertyInfo, AttributeMapping>> oMappings, string cTable, Condition oCondition)
        {
            // Throws when no mapped column belongs to the primary key. Otherwise it adds one
            // equality per key column, with the value as an invariant string, and returns the key
            // set so SaveChanges can leave keys out of SET.
            HashSet<string> oKeys = KeyColumns(cTable);
            if (!oMappings.Exists(m => oKeys.Contains(m.Value.ColumnName)))
                throw new InvalidOperationException(cTable + " has no primary key that its entity maps");
            foreach (KeyValuePair<PropertyInfo, AttributeMapping> oMapping in oMappings)
                if (oKeys.Contains(oMapping.Value.ColumnName))
                    oCondition.Equals(oMapping.Value.ColumnName, Convert.ToString(oMapping.Key.GetValue(objEntity, null), CultureInfo.InvariantCulture));
            return oKeys;
        }
        // updates the row of its key when Verified, else inserts it
        public void SaveChanges(EntityObject objEntity)
        {
            string cTable;
            List<KeyValuePair<PropertyInfo, AttributeMapping>> oMappings = Mappings(objEntity.GetType(), out cTable);
            List<object> oValues = new List<object>();
            List<string> oColumns = new List<string>();
            string cSql;
            if (objEntity.Verified)
            {
                Condition oCondition = new Condition();
                HashSet<string> oKeys = KeyCondition(objEntity, oMappings, cTable, oCondition);
                foreach (KeyValuePair<PropertyInfo, AttributeMapping> oMapping in oMappings)
                {
                    // Key columns are excluded from SET. Their values get numbers after the SET
                    // values because ToSql appends to the same list, for example NAME = @p0, QTY =
                    // @p1 WHERE ID = @p2.
                    if (oKeys.Contains(oMapping.Value.ColumnName)) continue;
                    oValues.Add(oMapping.Key.GetValue(objEntity, null));
                    oColumns.Add(oMapping.Value.ColumnName + " = @p" + (oValues.Count - 1));
                }
                cSql = "UPDATE " + cTable + " SET " + string.Join(", ", oColumns) + " WHERE " + oCondition.ToSql(oValues);
            }
            else
            {
                // Every mapped column, key included, is inserted with its current value.
                List<string> oParameters = new List<string>();
                foreach (KeyValuePair<PropertyInfo, AttributeMapping> oMapping in oMappings)
                {
                    oValues.Add(oMapping.Key.GetValue(objEntity, null));
                    oColumns.Add(oMapping.Value.ColumnName);
                    oParameters.Add("@p" + (oValues.Count - 1));
                }
                cSql = "INSERT INTO " + cTable + " (" + string.Join(", ", oColumns) + ") VALUES (" + string.Join(", ", oParameters) + ")";
            }
            // Verified is set after the statement, so a second SaveChanges updates instead of
            // inserting again.
            Command(cSql, oValues).ExecuteNonQuery();
            objEntity.Verified = true;
        }
        public void DeleteEntity(EntityObject objEntity)
        {
            string cTable;
            List<KeyValuePair<PropertyInfo, AttributeMapping>> oMappings = Mappings(objEntity.GetType(), out cTable);
            Condition oCondition = new Condition();
            // Deletes by primary key only and leaves Verified unchanged.
            KeyCondition(objEntity, oMappings, cTable, oCondition);
            List<object> oValues = new List<object>();
            Command("DELETE FROM " + cTable + " WHERE " + oCondition.ToSql(oValues), oValues).ExecuteNonQuery();
        }
    }
}
namespace Dot.StreamObject.Reports
{
    /// <summary>
    /// Reads a query's rows one at a time on the shared connection. Open positions on the first
    /// row, MoveNext advances, and EOF turns true when rows run out or Top rows have been seen.
    /// </summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private SqliteDataReader _Reader;
        private int _Count = 0;
        public string CommandText = "";
        public int Top = 0;
        public bool EOF = true;
        public QueryRows(StreamContext objTrans)
        {
            _Trans = objTrans;
        }
        public void Open()
        {
            // CommandText runs without parameters, so every value must already be part of the
            // text.
            _Reader = _Trans.Command(CommandText, null).ExecuteReader();
            MoveNext();
        }
        public void MoveNext()
        {
            // Top is checked before reading. With Top 2, the MoveNext after the second row sets
            // EOF without reading; a Top of 0 reads to the end.
            EOF = (Top > 0 && _Count >= Top) || !_Reader.Read();
            if (!EOF) _Count++;
        }
        public string this[int iColumn]
        {
            // Values are read by column position as invariant strings; NULL gives "".
            get { return Convert.ToString(_Reader.GetValue(iColumn), CultureInfo.InvariantCulture); }
        }
        public void Close()
        {
            // Must follow Open, since _Reader is set only there.
            _Reader.Close();
        }
    }
}
namespace Dot.StreamObject.Forms { }
namespace Dot.StreamObject.LiveBlock { }
namespace Dot.StreamObject.WebForms { }
