/*
 * Collects the parts of a SELECT statement (the selected columns, the tables, the joins between
 * them, a tree of where conditions and the sort order) and turns them into SQL text through a
 * writer object. AddSelect and AddTable fill the lists, and with bAutoJoin set each new table is
 * joined to the tables already listed, using foreign keys from the metadata. Reading sStatement
 * makes the writer walk the lists afresh, writing SELECT, then FROM with joins nested in
 * parentheses, then WHERE from the tree, then ORDER BY. The where tree holds conditions, AND/OR
 * connectors and bracketed groups, and its node methods add, move and remove a condition together
 * with a neighbouring connector. The where and order types implement ISerializable with a version
 * entry and show any error in a message box.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace EasiReports
{
    /// <summary>
    /// CSql is a class that stores sql information.
    /// Two public methods exist to add commonly used sql items: AddSelect(...) and AddOrder(...).
    /// Use the public properties and methods to access the sql information nessesary to build your sql string.
    /// </summary>	
    internal class CSql
    {
        /// <summary>
        /// Sort direction of an order item; the writer appends " ASC" or " DESC" for it.
        /// </summary>
        internal enum eOrderType
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// Kind of join written for a join item; when the join is reached from its foreign table,
        /// the writer swaps Left and Right so the same side's rows are kept.
        /// </summary>
        public enum eJoinType
        {
            Inner, Left, Right, Outer
        };

        /// <summary>
        /// When true, each table newly added through AddTable is joined to the tables already
        /// listed, using the foreign keys the metadata reports; changing it affects only tables
        /// added afterwards.
        /// </summary>
        public bool bAutoJoin = true;		// not seriailised by design
        /// <summary>
        /// Read only by CreateWriter, during construction, to pick the writer.
        /// </summary>
        private string m_sConnection = null;
        /// <summary>
        /// Source of foreign key information for automatic joins; AddJoin calls GetForeignKeys on
        /// it, so it must be non-null whenever bAutoJoin is true and a table is added.
        /// </summary>
        private CMetadata m_metadata = null;
        /// <summary>
        /// Created once in the constructor and kept; it reads this instance's lists each time a
        /// statement is asked for.
        /// </summary>
        private CWriterBase m_writer = null;

        /// <summary>
        /// The writer is made last, after the connection string it inspects has been stored.
        /// </summary>
        public CSql(string sConnection, CMetadata metadata)
        {
            m_sConnection = sConnection;
            m_metadata = metadata;
            m_writer = CreateWriter();
        }

        /// <summary>
        /// Built anew on every read from the current select, from, join, where and order contents,
        /// so edits made after an earlier read show up in the next one.
        /// </summary>
        public string sStatement
        {
            get
            {
                return m_writer.sStatement;
            }
        }

        #region writers
        /// <summary>
        /// Splits the connection string on ';' and looks for a part naming a provider. Every path,
        /// including a null connection string and a string with no match, returns a CWriterAccess
        /// tied to this instance.
        /// </summary>
        public CWriterBase CreateWriter()
        {
            if (m_sConnection != null)
            {
                string[] sConnectionParts = m_sConnection.Split(new char[1] { ';' });

                foreach (string sCurrentConnectionPart in sConnectionParts)
                {
                    if (sCurrentConnectionPart.IndexOf("Provider") >= 0)
                    {
                        if (sCurrentConnectionPart.IndexOf("Jet.OLEDB") >= 0)
                            return new CWriterAccess(this);
                        if (sCurrentConnectionPart.IndexOf("SQLOLEDB") >= 0)
                            return new CWriterAccess(this);
                    }
                }
            }

            return new CWriterAccess(this);
        }

        /// <summary>
        /// Base of the statement writers; a writer keeps a reference to its CSql and reads that
        /// object's public lists when sStatement is evaluated.
        /// </summary>
        internal abstract class CWriterBase
        {
            public CSql sql;

            public CWriterBase(CSql s)
            {
                sql = s;
            }

            public abstract string sStatement { get; }
        }

        /// <summary>
        /// Writer that brackets names containing spaces and nests chained joins in parentheses; it
        /// is the type CreateWriter returns.
        /// </summary>
        internal class CWriterAccess : CWriterBase
        {
            public CWriterAccess(CSql s)
                : base(s)
            {
            }

            /// <summary>
            /// Appends the clauses in SQL order. SELECT must come first because AddSelect assigns
            /// the string rather than appending to it, and any clause whose list is empty adds
            /// nothing, so with no select items the text starts with " FROM ".
            /// </summary>
            public override string sStatement
            {
                get
                {
                    string s = "";
                    AddSelect(ref s);
                    AddFrom(ref s);
                    AddWhere(ref s);
                    AddOrder(ref s);

                    // Everything from the first ';' in the built text onward is cut off, so at
                    // most one statement is returned.
                    int index = s.IndexOf(';');
                    if (index >= 0)
                    {
                        s = s.Substring(0, index);
                    }

                    return s;
                }
            }

            /// <summary>
            /// Wraps a name in square brackets only when it contains a space: "Order Details"
            /// becomes "[Order Details]" while "Orders" stays as is. No other character brings in
            /// the brackets.
            /// </summary>
            private void AddWithBraces(ref string s, string sText)
            {
                bool b = (sText.IndexOf(' ') >= 0);
                if (b == true) s += "[";
                s += sText;
                if (b == true) s += "]";
            }

            /// <summary>
            /// Writes table and field joined by a dot, each bracketed on its own, so table "Order
            /// Details" and field "Qty" give "[Order Details].Qty".
            /// </summary>
            private void AddTableField(ref string s, string sTable, string sField)
            {
                AddWithBraces(ref s, sTable);
                s += ".";
                AddWithBraces(ref s, sField);
            }

            /// <summary>
            /// Lists the selected columns separated by ", " in the order they were added; an alias
            /// is written through Helper.brackets after " AS ", and a null alias writes no AS part.
            /// </summary>
            private void AddSelect(ref string s)
            {
                if (sql.m_alSelect.Count == 0) return;

                s = "SELECT ";
                bool bFirst = true;
                foreach (CSql.CSelectItem iItem in sql.m_alSelect)
                {
                    if (bFirst == false) s += ", ";
                    bFirst = false;
                    AddTableField(ref s, iItem.m_sTable, iItem.m_sField);

                    if (iItem.m_sAlias != null)
                    {
                        s += " AS " + Helper.brackets(iItem.m_sAlias);
                    }
                }
            }

            /// <summary>
            /// One flag per FROM table, set once the table has been written, either directly or as
            /// the far side of a join, so the outer loop in AddFrom does not write it again.
            /// </summary>
            bool[] m_bFrom;
            /// <summary>
            /// One flag per join item, set before the join is written; AddJoins skips flagged
            /// joins, which also keeps the recursion through SetTableDone from following a join
            /// twice.
            /// </summary>
            bool[] m_bJoin;

            /// <summary>
            /// Writes the table list; each table not already pulled in by a join becomes a
            /// comma-separated entry carrying its chain of joins. Example: tables A, B, C with
            /// inner joins A to B and B to C give " FROM (A INNER JOIN B ON A.x=B.y) INNER JOIN C
            /// ON B.k=C.k", and B and C are not listed again.
            /// </summary>
            private void AddFrom(ref string s)
            {
                if (sql.m_alFrom.Count == 0) return;

                s += " FROM ";

                // Both flag arrays are rebuilt on each call, since the lists may have changed
                // since the last statement was built.
                m_bFrom = new bool[sql.m_alFrom.Count];
                for (int i = 0; i < m_bFrom.Length; i++) m_bFrom[i] = false;

                m_bJoin = new bool[sql.m_alJoin.Count];
                for (int i = 0; i < m_bJoin.Length; i++) m_bJoin[i] = false;

                bool bFirst = true;

                int iPos = 0;
                // Each entry is built in t first because AddJoins may wrap everything written so
                // far for this entry in parentheses, and that wrapping must not enclose the
                // earlier entries already in s.
                string t = "";
                foreach (CSql.CFromItem iItem in sql.m_alFrom)
                {
                    if (m_bFrom[iPos] == false)
                    {
                        m_bFrom[iPos] = true;

                        if (bFirst == false) s += ",";
                        bFirst = false;
                        AddWithBraces(ref t, iItem.m_sTable);

                        // bFirst is true so the first join from this table is not wrapped; each
                        // later join wraps the text before it.
                        AddJoins(ref t, iPos, true);

                        s += t;
                        t = "";
                    }
                    iPos++;
                }
            }

            /// <summary>
            /// Adds every unused join that touches the given table, from whichever side the table
            /// stands on, and through SetTableDone continues from the table at the other end. When
            /// bFirst is false, t already holds a join, so the next one wraps t in parentheses,
            /// giving the nested form (A JOIN B ON ...) JOIN C ON ....
            /// </summary>
            private void AddJoins(ref string t, int iFromItem, bool bFirst)
            {
                CSql.CFromItem fi = (CSql.CFromItem)sql.m_alFrom[iFromItem];

                int iJoinItem = 0;
                foreach (CSql.CJoinItem ji in sql.m_alJoin)
                {
                    // A join whose primary and foreign table have the same name, ignoring case, is
                    // never written; such a join can arise when AddJoin checks a newly added table
                    // against itself.
                    if (m_bJoin[iJoinItem] == false && string.Compare(ji.m_sPrimaryTable, ji.m_sForeignTable, true) != 0)
                    {
                        // Table names are compared ignoring case here, so "orders" matches
                        // "Orders".
                        bool bPrimary = string.Compare(ji.m_sPrimaryTable, fi.m_sTable, true) == 0;
                        bool bForeign = string.Compare(ji.m_sForeignTable, fi.m_sTable, true) == 0;
                        if (bPrimary || bForeign)
                        {
                            m_bJoin[iJoinItem] = true;

                            if (bFirst == false) t = "(" + t + ")";
                            bFirst = false;

                            if (bPrimary) AddJoinPrimary(ref t, iJoinItem);
                            else if (bForeign) AddJoinForeign(ref t, iJoinItem);
                        }
                    }
                    iJoinItem++;
                }
            }

            /// <summary>
            /// Writes the join as seen from its primary table: the join keyword, the foreign table
            /// and the ON condition. With two field pairs the condition is "ON (P.a=F.a) AND
            /// (P.b=F.b)"; with one pair it has no parentheses.
            /// </summary>
            private void AddJoinPrimary(ref string t, int iJoinItem)
            {
                CSql.CJoinItem ji = (CSql.CJoinItem)sql.m_alJoin[iJoinItem];

                switch (ji.m_JoinType)
                {
                    case CSql.eJoinType.Inner:
                        t += " INNER JOIN ";
                        break;
                    case CSql.eJoinType.Left:
                        t += " LEFT JOIN ";
                        break;
                    case CSql.eJoinType.Right:
                        t += " RIGHT JOIN ";
                        break;
                    case CSql.eJoinType.Outer:
                        t += " OUTER JOIN ";
                        break;
                }

                AddWithBraces(ref t, ji.m_sForeignTable);
                t += " ON ";
                if (ji.m_alFields.Count > 1) t += "(";

                bool bFirst = true;
                foreach (CSql.CJoinItemItem jii in ji.m_alFields)
                {
                    if (bFirst == false) t += ") AND (";
                    bFirst = false;

                    AddTableField(ref t, ji.m_sPrimaryTable, jii.m_sPrimaryField);
                    // The join's function text sits between the two columns with no added spaces,
                    // so "=" gives "P.a=F.a".
                    t += ji.m_sFunction;
                    AddTableField(ref t, ji.m_sForeignTable, jii.m_sForeignField);
                }

                if (ji.m_alFields.Count > 1) t += ")";

                // Marks the newly joined table as written and carries on with the joins that start
                // from it.
                SetTableDone(ref t, ji.m_sForeignTable);
            }

            /// <summary>
            /// Writes the join as seen from its foreign table. Left and Right are swapped so the
            /// meaning holds: a Left join from primary P to foreign F, reached from F, becomes "F
            /// RIGHT JOIN P ON F.b=P.a", which keeps every row of P as "P LEFT JOIN F" would.
            /// </summary>
            private void AddJoinForeign(ref string t, int iJoinItem)
            {
                CSql.CJoinItem ji = (CSql.CJoinItem)sql.m_alJoin[iJoinItem];

                switch (ji.m_JoinType)
                {
                    case CSql.eJoinType.Inner:
                        t += " INNER JOIN ";
                        break;
                    case CSql.eJoinType.Left:
                        t += " RIGHT JOIN ";
                        break;
                    case CSql.eJoinType.Right:
                        t += " LEFT JOIN ";
                        break;
                    case CSql.eJoinType.Outer:
                        t += " OUTER JOIN ";
                        break;
                }

                AddWithBraces(ref t, ji.m_sPrimaryTable);
                t += " ON ";
                if (ji.m_alFields.Count > 1) t += "(";

                bool bFirst = true;
                foreach (CSql.CJoinItemItem jii in ji.m_alFields)
                {
                    if (bFirst == false) t += ") AND (";
                    bFirst = false;

                    // Columns are listed foreign side first here, mirroring AddJoinPrimary.
                    AddTableField(ref t, ji.m_sForeignTable, jii.m_sForeignField);
                    t += ji.m_sFunction;
                    AddTableField(ref t, ji.m_sPrimaryTable, jii.m_sPrimaryField);
                }

                if (ji.m_alFields.Count > 1) t += ")";

                SetTableDone(ref t, ji.m_sPrimaryTable);
            }

            /// <summary>
            /// Every FROM entry whose name matches Table is flagged and gets its own joins added to
            /// t; the match uses the == operator, so it is exact and case-sensitive.
            /// </summary>
            private void SetTableDone(ref string t, string Table)
            {
                int iPos = 0;
                foreach (CSql.CFromItem iItem in sql.m_alFrom)
                {
                    if (iItem.m_sTable == Table)
                    {
                        m_bFrom[iPos] = true;
                        AddJoins(ref t, iPos, false);
                    }
                    iPos++;
                }
            }

            /// <summary>
            /// Writes each top-level node of the where tree in order; the connectors between
            /// conditions come from the and/or nodes in the tree itself, not from this loop.
            /// </summary>
            private void AddWhere(ref string s)
            {
                // With no tree set by AddWhereTree, or an empty one, there is no WHERE clause.
                if (sql.m_whereTree == null || sql.m_whereTree.Count == 0) return;

                s += " WHERE ";

                for (CTreeNode i = sql.m_whereTree.root.child; i != null; i = i.next)
                {
                    RecursiveAddWhereNode(ref s, i);
                }
            }

            /// <summary>
            /// Renders one node and then its children, depth first. A clause node wraps its
            /// children in " ( " and " ) ", an and/or node writes " AND " or " OR ", and an item
            /// writes its own text. Example: top-level nodes [a = 1, AND, clause[b = 2, OR, c = 3]]
            /// give "a = 1 AND  ( b = 2 OR c = 3 ) ".
            /// </summary>
            private void RecursiveAddWhereNode(ref string s, CTreeNode n)
            {
                CSql.CWhereTreeNode ctn = n as CSql.CWhereTreeNode;
                // A node that is not a CWhereTreeNode, or whose data is none of the three where
                // types checked below, is skipped together with all its children.
                if (ctn == null) return;

                if (ctn.data is CSql.CWhereClause)
                {
                    s += " ( ";
                }
                else if (ctn.data is CSql.CWhereAndOr)
                {
                    s += " " + ctn.data + " ";
                }
                else if (ctn.data is CSql.CWhereItem)
                {
                    // ToString on an item calls UpdateValue, which also rewrites the item's stored
                    // text in field and data modes.
                    s += ctn.data.ToString();
                }
                else
                {
                    return;
                }

                for (CTreeNode i = ctn.child; i != null; i = i.next)
                {
                    RecursiveAddWhereNode(ref s, i);
                }

                if (ctn.data is CSql.CWhereClause)
                {
                    s += " ) ";
                }
            }

            /// <summary>
            /// Each order item is written as Table.Field with this writer's own bracket rule, not
            /// through COrderItem.sText, followed by " ASC" or " DESC"; items are separated by a
            /// comma with no space.
            /// </summary>
            private void AddOrder(ref string s)
            {
                if (sql.m_alOrder.Count == 0) return;

                s += " ORDER BY ";

                bool bFirst = true;
                foreach (CSql.COrderItem iItem in sql.m_alOrder)
                {
                    if (bFirst == false) s += ",";
                    bFirst = false;

                    AddTableField(ref s, iItem.sTable, iItem.sField);

                    if (iItem.eOrderType == CSql.eOrderType.Ascending) s += " ASC";
                    if (iItem.eOrderType == CSql.eOrderType.Descending) s += " DESC";
                }
            }
        }

        internal class CWriterSqlServer : CWriterBase
        {
            public CWriterSqlServer(CSql s) : base(s) { }

            public override string sStatement { get { return ""; } }
        }
        #endregion

        #region select
        // select Table, Field AS Alias,
        internal class CSelectItem    // not serialised by design
        {
            /// <summary>
            /// alias may be null, in which case the SELECT list gets no AS part for this column.
            /// </summary>
            public CSelectItem(string table, string field, string alias)
            {
                m_sTable = table;
                m_sField = field;
                m_sAlias = alias;
            }

            public string m_sTable;
            public string m_sField;
            public string m_sAlias;
        }

        /// <summary>
        /// Select items in output order; AddSelect keeps out duplicates, but items added to this
        /// list directly are not checked.
        /// </summary>
        public ArrayList m_alSelect = new ArrayList();
        #endregion

        #region from
        // from Table1,Table2
        internal class CFromItem    // not serialised by design
        {
            public CFromItem(string sTable)
            {
                m_sTable = sTable;
            }

            public string m_sTable;
        }

        /// <summary>
        /// Tables in FROM order; the writer sizes its flag array from this list on each build.
        /// </summary>
        public ArrayList m_alFrom = new ArrayList();
        #endregion

        #region join
        // join Table1.Field1 = Table2.Field2

        internal class CJoinItem
        {
            /// <summary>
            /// f is the comparison text written between each pair of join columns, for example "=".
            /// </summary>
            public CJoinItem(CSql.eJoinType jt, string pt, string f, string ft)
            {
                m_JoinType = jt;
                m_sPrimaryTable = pt;
                m_sFunction = f;
                m_sForeignTable = ft;
            }

            public CSql.eJoinType m_JoinType;
            public string m_sPrimaryTable;
            public string m_sFunction;
            public string m_sForeignTable;
            /// <summary>
            /// Column pairs of the join, as CJoinItemItem; with more than one pair, each comparison
            /// is bracketed and the pairs are joined with AND.
            /// </summary>
            public ArrayList m_alFields = new ArrayList();
        }

        internal class CJoinItemItem
        {
            public CJoinItemItem(string pf, string ff)
            {
                m_sPrimaryField = pf;
                m_sForeignField = ff;
            }

            public string m_sPrimaryField;
            public string m_sForeignField;
        }

        /// <summary>
        /// Joins gathered by AddJoin; the writer walks them from each FROM table and writes each
        /// one at most once per statement.
        /// </summary>
        public ArrayList m_alJoin = new ArrayList();
        #endregion

        #region where

        #region enums
        /// <summary>
        /// How a CWhereItemItem renders: field gives a bracketed Table.Field, data formats a stored
        /// value as a literal, and text returns the stored text unchanged.
        /// </summary>
        internal enum EWhereItemItemMode
        {
            field, data, text
        }

        /// <summary>
        /// auto builds an item from its two sides and its comparison; text keeps the item's stored
        /// text as written.
        /// </summary>
        internal enum EWhereItemMode
        {
            auto, text
        }

        internal enum EAndOr
        {
            and, or
        }

        /// <summary>
        /// Comparison between the two sides of an auto where item; none puts a single space between
        /// them.
        /// </summary>
        internal enum EFunction
        {
            none, equals, notequals, greaterthan, greaterthanorequals, lessthan, lessthanorequals, like
        }
        #endregion

        #region CWhereItemItem
        /// <summary>
        /// One side of a comparison in a where item: a column, a literal value or fixed text,
        /// chosen by its mode.
        /// </summary>
        [Serializable]
        internal class CWhereItemItem : System.Runtime.Serialization.ISerializable
        {
            public CWhereItemItem() { }

            public CWhereItemItem(CSql.CWhereItemItem o)
            {
                Copy(o);
            }

            /// <summary>
            /// All five fields are copied by assignment, so the copy and o refer to the same object
            /// in m_oData.
            /// </summary>
            public void Copy(CSql.CWhereItemItem o)
            {
                m_eWhereItemItemMode = o.m_eWhereItemItemMode;
                m_sTable = o.m_sTable;
                m_sField = o.m_sField;
                m_oData = o.m_oData;
                m_sText = o.m_sText;
            }

            #region serialization
            // serialization
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                // Writes a version number and each field by name; the keys must match those read
                // by the deserializing constructor. A SerializationException is shown in a message
                // box rather than thrown.
                try
                {
                    info.AddValue("WhereItemItemVersion", 1);

                    info.AddValue("eWhereItemItemMode", m_eWhereItemItemMode);
                    info.AddValue("sTable", m_sTable);
                    info.AddValue("sField", m_sField);
                    info.AddValue("oData", m_oData);
                    info.AddValue("sText", m_sText);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            // deserialization
            protected CWhereItemItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                // Reads the version but does not compare it. Any failure, such as a missing key,
                // is shown in a message box and stops the remaining reads, which leaves those
                // fields at their initial values.
                try
                {
                    info.GetInt32("WhereItemItemVersion");

                    m_eWhereItemItemMode = (EWhereItemItemMode)info.GetValue("eWhereItemItemMode", typeof(EWhereItemItemMode));
                    m_sTable = info.GetString("sTable");
                    m_sField = info.GetString("sField");
                    m_oData = info.GetValue("oData", typeof(object));
                    m_sText = info.GetString("sText");
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            #endregion

            override public string ToString()
            {
                return UpdateValue();
            }

            /// <summary>
            /// Rebuilds m_sText from the current mode and returns it, so the stored text holds the
            /// last rendering. In text mode nothing is rebuilt, and whatever was put in sText is
            /// returned.
            /// </summary>
            public string UpdateValue()
            {
                switch (m_eWhereItemItemMode)
                {
                    case EWhereItemItemMode.field:
                        m_sText = Helper.brackets(m_sTable) + '.';
                        m_sText += Helper.brackets(m_sField);
                        break;
                    case EWhereItemItemMode.data:
                        // The literal form is chosen from the value's runtime type name; m_oData
                        // must be non-null in this mode, since its type is read.
                        switch (m_oData.GetType().FullName)
                        {
                            // Booleans become the words true and false, unquoted.
                            case "System.Boolean":
                                m_sText = (bool)m_oData == true ? "true" : "false";
                                break;
                            case "System.Byte":
                            case "System.Decimal":
                            case "System.Double":
                            case "System.GUID":
                            case "System.Int16":
                            case "System.Int32":
                            case "System.Int64":
                            case "System.SByte":
                            case "System.Single":
                            case "System.UInt16":
                            case "System.UInt32":
                            case "System.UInt64":
                                // Numbers use the default ToString of their type.
                                m_sText = m_oData.ToString();
                                break;
                            case "System.Char":
                                m_sText = "'" + m_oData.ToString().Replace("'", "''") + "'";
                                break;
                            case "System.DateTime":
                            case "System.TimeSpan":
                            case "System.String":
                                // Date, time span and string values, like characters above, are
                                // put in single quotes, with each quote inside doubled: O'Brien
                                // becomes 'O''Brien'.
                                m_sText = "'" + m_oData.ToString().Replace("'", "''") + "'";
                                break;
                            case "System.DBNull":
                                // A DBNull value is written as the keyword NULL, without quotes.
                                m_sText = "NULL";
                                break;
                            default:
                                // Any other type is written through its own ToString, unquoted.
                                m_sText = m_oData.ToString();
                                break;
                        }
                        break;
                    case EWhereItemItemMode.text:
                        break;
                }
                return m_sText;
            }

            public EWhereItemItemMode eWhereItemItemMode
            {
                get
                {
                    return m_eWhereItemItemMode;
                }

                set
                {
                    m_eWhereItemItemMode = value;
                }
            }

            public string sTable
            {
                get
                {
                    return m_sTable;
                }

                set
                {
                    m_sTable = value;
                }
            }

            public string sField
            {
                get
                {
                    return m_sField;
                }

                set
                {
                    m_sField = value;
                }
            }

            public object oData
            {
                get
                {
                    return m_oData;
                }

                set
                {
                    m_oData = value;
                }
            }

            public string sText
            {
                get
                {
                    return m_sText;
                }

                set
                {
                    m_sText = value;
                }
            }

            /// <summary>
            /// The defaults give a field-mode side with empty table and field names.
            /// </summary>
            private EWhereItemItemMode m_eWhereItemItemMode = EWhereItemItemMode.field;
            private string m_sTable = "";
            private string m_sField = "";
            /// <summary>
            /// Starts as an empty string, so switching to data mode without setting oData renders
            /// ''.
            /// </summary>
            private object m_oData = "";
            private string m_sText = "";
        }
        #endregion

        #region CWhereItem
        /// <summary>
        /// One condition of the where tree: in auto mode a left side, a comparison and a right
        /// side; in text mode a fixed piece of SQL held in sText.
        /// </summary>
        [Serializable]
        internal class CWhereItem : System.Runtime.Serialization.ISerializable
        {
            public CWhereItem() { }

            /// <summary>
            /// The string given here is used as the condition exactly as written, with no quoting.
            /// </summary>
            public CWhereItem(string s)
            {
                m_eWhereItemMode = EWhereItemMode.text;
                m_sText = s;
            }

            public CWhereItem(CSql.CWhereItem o)
            {
                Copy(o);
            }

            /// <summary>
            /// Makes fresh copies of both sides, so editing lhs or rhs of the copy leaves o
            /// unchanged, though the data object inside each side is still shared.
            /// </summary>
            public void Copy(CSql.CWhereItem o)
            {
                m_eWhereItemMode = o.eWhereItemMode;
                m_lhs = new CWhereItemItem(o.lhs);
                m_eFunction = o.eFunction;
                m_rhs = new CWhereItemItem(o.rhs);
                m_sText = o.sText;
            }

            #region serialization
            // serialization
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                // Stores the two sides as nested objects, so CWhereItemItem serialization runs for
                // each of them.
                try
                {
                    info.AddValue("WhereItemVersion", 1);

                    info.AddValue("eWhereItemMode", m_eWhereItemMode);
                    info.AddValue("lhs", m_lhs);
                    info.AddValue("eFunction", m_eFunction);
                    info.AddValue("rhs", m_rhs);
                    info.AddValue("sText", m_sText);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            // deserialization
            protected CWhereItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                // As in CWhereItemItem, the version is read but not checked, and a failure leaves
                // the later fields at their defaults.
                try
                {
                    info.GetInt32("WhereItemVersion");

                    m_eWhereItemMode = (EWhereItemMode)info.GetValue("eWhereItemMode", typeof(EWhereItemMode));
                    m_lhs = (CWhereItemItem)info.GetValue("lhs", typeof(CWhereItemItem));
                    m_eFunction = (EFunction)info.GetValue("eFunction", typeof(EFunction));
                    m_rhs = (CWhereItemItem)info.GetValue("rhs", typeof(CWhereItemItem));
                    m_sText = info.GetString("sText");
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            #endregion

            override public string ToString()
            {
                return UpdateValue();
            }

            /// <summary>
            /// In auto mode, renders lhs, the operator and rhs in turn and stores the result in
            /// m_sText. Example: a left side rendering as Q, greaterthan and a right side holding
            /// the integer 5 give "Q &gt; 5". Text mode returns the stored text unchanged.
            /// </summary>
            public string UpdateValue()
            {
                switch (m_eWhereItemMode)
                {
                    case EWhereItemMode.auto:
                        m_sText = lhs.UpdateValue();
                        switch (m_eFunction)
                        {
                            case EFunction.equals:
                                m_sText += " = ";
                                break;
                            case EFunction.notequals:
                                m_sText += " <> ";
                                break;
                            case EFunction.greaterthan:
                                m_sText += " > ";
                                break;
                            case EFunction.greaterthanorequals:
                                m_sText += " >= ";
                                break;
                            case EFunction.lessthan:
                                m_sText += " < ";
                                break;
                            case EFunction.lessthanorequals:
                                m_sText += " <= ";
                                break;
                            case EFunction.like:
                                m_sText += " LIKE ";
                                break;
                            case EFunction.none:
                                m_sText += " ";
                                break;
                        }
                        m_sText += rhs.UpdateValue();
                        break;
                    case EWhereItemMode.text:
                        break;
                }

                return m_sText;
            }

            private EWhereItemMode m_eWhereItemMode = EWhereItemMode.auto;

            public EWhereItemMode eWhereItemMode
            {
                get
                {
                    return m_eWhereItemMode;
                }

                set
                {
                    m_eWhereItemMode = value;
                }
            }

            /// <summary>
            /// Created with the item and exposed read-only, so callers edit the existing side
            /// rather than replacing it.
            /// </summary>
            private CWhereItemItem m_lhs = new CWhereItemItem();
            public CWhereItemItem lhs { get { return m_lhs; } }
            /// <summary>
            /// New items compare with equals unless set otherwise.
            /// </summary>
            private EFunction m_eFunction = EFunction.equals;

            public EFunction eFunction
            {
                get
                {
                    return m_eFunction;
                }

                set
                {
                    m_eFunction = value;
                }
            }

            private CWhereItemItem m_rhs = new CWhereItemItem();
            public CWhereItemItem rhs { get { return m_rhs; } }
            private string m_sText = "";

            public string sText
            {
                get
                {
                    return m_sText;
                }

                set
                {
                    m_sText = value;
                }
            }
        }
        #endregion

        #region where clause
        /// <summary>
        /// Marks a bracketed group in the where tree; it holds no data, and its conditions are the
        /// child nodes of the tree node that carries it.
        /// </summary>
        [Serializable]
        internal class CWhereClause : System.Runtime.Serialization.ISerializable
        {
            public CWhereClause() { }

            #region serialization
            // serialization
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                try
                {
                    info.AddValue("WhereClauseVersion", 1);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            // deserialization
            protected CWhereClause(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                try
                {
                    info.GetInt32("WhereClauseVersion");
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            #endregion

            /// <summary>
            /// Serves only as a display label; the writer does not call it and writes the brackets
            /// itself.
            /// </summary>
            override public string ToString()
            {
                return "(...)";
            }
        }
        #endregion

        #region where and/or
        /// <summary>
        /// Connector placed between two sibling conditions in the where tree.
        /// </summary>
        [Serializable]
        internal class CWhereAndOr : System.Runtime.Serialization.ISerializable
        {
            public CWhereAndOr() { }

            public CWhereAndOr(CSql.CWhereAndOr o)
            {
                eAndOr = o.eAndOr;
            }

            #region serialization
            // serialization
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                try
                {
                    info.AddValue("WhereAndOrVersion", 1);

                    info.AddValue("eAndOr", eAndOr);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            // deserialization
            protected CWhereAndOr(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                try
                {
                    info.GetInt32("WhereAndOrVersion");

                    eAndOr = (EAndOr)info.GetValue("eAndOr", typeof(EAndOr));
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            #endregion

            /// <summary>
            /// Any value other than and or or falls back to AND.
            /// </summary>
            override public string ToString()
            {
                if (eAndOr == EAndOr.and) return "AND";
                if (eAndOr == EAndOr.or) return "OR";
                return "AND";
            }

            /// <summary>
            /// New connectors are AND.
            /// </summary>
            public EAndOr eAndOr = EAndOr.and;
        }
        #endregion

        #region where tree

        #region CWhereTreeNode
        /// <summary>
        /// Where tree node whose data is a CWhereItem, CWhereAndOr or CWhereClause. Siblings follow
        /// the pattern condition, connector, condition, and the methods below add, move and remove
        /// a condition together with one neighbouring and/or node.
        /// </summary>
        [Serializable]
        internal class CWhereTreeNode : CRealTreeNode, System.Runtime.Serialization.ISerializable
        {
            public CWhereTreeNode(object o)
                : base(o)
            {
            }

            public CWhereTreeNode(CTreeNode n)
                : base(n)
            {
                // The copy gets a new object for its data, so edits to the copy do not reach the
                // source's where item, and the source keeps its own.
                if (n.data is CWhereClause)
                    data = new CWhereClause();
                else if (n.data is CWhereAndOr)
                    data = new CWhereAndOr(n.data as CWhereAndOr);
                else if (n.data is CWhereItem)
                    data = new CWhereItem(n.data as CWhereItem);
            }

            #region serialization
            // serialization
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                // The base node writes its own entries before this node's version.
                base.GetObjectData(info, context);

                try
                {
                    info.AddValue("WhereTreeNodeVersion", 1);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            // deserialization
            protected CWhereTreeNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
                try
                {
                    info.GetInt32("WhereTreeNodeVersion");
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            #endregion

            public override void InsertPrevious(CTreeNode node)
            {
                base.InsertPrevious(node);
            }

            /// <summary>
            /// Adds a new and/or node, then the new item after it, giving this, and/or, item.
            /// Called on an and/or node, it starts from the node before it instead, so the pair
            /// lands between that condition and this connector; that earlier node must then exist.
            /// The created nodes are returned through the out parameters.
            /// </summary>
            public void InsertNext(CWhereItem whereItem, out CWhereTreeNode newWhereAndOrNode, out CWhereTreeNode newWhereItemNode)
            {
                CWhereTreeNode whereTreeNode = this;

                // is this a and/or node? then insert after the previous where node
                if (whereTreeNode.data is CWhereAndOr) whereTreeNode = previous as CWhereTreeNode;

                newWhereAndOrNode = new CWhereTreeNode(new CWhereAndOr());
                whereTreeNode.InsertNext(newWhereAndOrNode);

                newWhereItemNode = new CWhereTreeNode(whereItem);
                newWhereAndOrNode.InsertNext(newWhereItemNode);
            }

            /// <summary>
            /// Adds whereItem as a child of the root node, which need not be a CWhereTreeNode; a
            /// connector is created only when the root already had children, and otherwise
            /// newWhereAndOrNode comes back null.
            /// </summary>
            static public void InsertRootChild(CTreeNode rootTreeNode, CWhereItem whereItem, out CWhereTreeNode newWhereAndOrNode, out CWhereTreeNode newWhereItemNode)
            {
                newWhereAndOrNode = null;
                newWhereItemNode = null;

                // Read before inserting, since the root has a child afterwards in every case.
                bool childExisted = rootTreeNode.hasChild;

                newWhereItemNode = new CWhereTreeNode(whereItem);
                rootTreeNode.InsertChild(newWhereItemNode);

                if (childExisted)
                {
                    newWhereAndOrNode = new CWhereTreeNode(new CWhereAndOr());
                    newWhereItemNode.InsertNext(newWhereAndOrNode);
                }
            }

            /// <summary>
            /// Instance form of InsertRootChild for a node already in the tree, such as a clause;
            /// newWhereAndOrNode is null when this node had no children.
            /// </summary>
            public void InsertChild(CWhereItem whereItem, out CWhereTreeNode newWhereAndOrNode, out CWhereTreeNode newWhereItemNode)
            {
                newWhereAndOrNode = null;
                newWhereItemNode = null;

                bool childExisted = hasChild;

                newWhereItemNode = new CWhereTreeNode(whereItem);
                InsertChild(newWhereItemNode);

                if (childExisted)
                {
                    newWhereAndOrNode = new CWhereTreeNode(new CWhereAndOr());
                    // The and/or node goes in after the new child, between it and the children
                    // that were there before.
                    newWhereItemNode.InsertNext(newWhereAndOrNode);
                }
            }

            // call on the "where item" as we may wish to delete the "and/or" and if source is where clause
            public void RecursiveDelete()
            {
                // The parent is taken before Delete, since the tests below need it after this node
                // has left the tree.
                CTreeNode rootW = parent;

                // A node without a parent is left in place.
                if (rootW == null)
                    return;

                CTreeNode andOrW = null;

                // The connector removed along with this node is the one before it, or the one
                // after it when this node is first, so the remaining siblings still alternate.
                // Example: removing b from [a, AND, b] removes b and the AND; removing a removes a
                // and the AND after it.
                if (hasPrevious)
                    andOrW = previous;
                else if (hasNext)
                    andOrW = next;

                Delete();
                if (andOrW != null) andOrW.Delete();

                // If the removal emptied a clause, the clause itself is removed the same way, with
                // its own neighbouring connector, and this repeats upward until a parent still has
                // children or is the root.
                if (!rootW.hasChild && !rootW.isRoot)
                {
                    CWhereTreeNode wtn = rootW as CWhereTreeNode;
                    if (wtn == null) return;
                    wtn.RecursiveDelete();
                }
            }

            // call on the "where item" as we may wish to delete the "and/or" and if source is where clause
            public void MoveToParent(out CWhereTreeNode newWhereAndOrWhereTreeNode, out CWhereTreeNode newWhereItemWhereTreeNode)
            {
                // Moves this condition out of its clause so that it follows the clause one level
                // up. The copy is placed first, and the original is then deleted with
                // RecursiveDelete, which also removes a clause left empty.
                newWhereItemWhereTreeNode = Copy() as CWhereTreeNode;
                newWhereAndOrWhereTreeNode = null;

                // The connector for the new place is a copy of the and/or before this node; if
                // this node is the clause's only child and the clause has a connector before it,
                // that connector is copied instead; otherwise a new AND is made.
                if (isFirst)
                {
                    if (isLast && !parent.isFirst)
                    {
                        newWhereAndOrWhereTreeNode = parent.previous.Copy() as CWhereTreeNode;
                    }
                    else
                    {
                        newWhereAndOrWhereTreeNode = new CWhereTreeNode(new CWhereAndOr());
                    }
                }
                else
                {
                    newWhereAndOrWhereTreeNode = previous.Copy() as CWhereTreeNode;
                }

                // Both go directly after the parent, so the second call puts the connector ahead
                // of the item, giving clause, and/or, item.
                parent.InsertNext(newWhereItemWhereTreeNode);
                parent.InsertNext(newWhereAndOrWhereTreeNode);

                // Removing the original also removes its neighbouring connector, and the clause
                // too if it is now empty.
                RecursiveDelete();
            }

            public void MoveToPrevious(out CWhereTreeNode newWhereAndOrWhereTreeNode, out CWhereTreeNode newWhereTreeNode)
            {
                // Moves this condition one place earlier. A copy is inserted at the new place and
                // the original is removed with RecursiveDelete.
                newWhereTreeNode = Copy() as CWhereTreeNode;
                newWhereAndOrWhereTreeNode = null;

                if (isFirst)
                {
                    // First child of a clause that is itself first at its level: the condition
                    // leaves the clause and goes before it, linked by a copy of the connector that
                    // followed it, or by a new AND if it was the only child.
                    if (parent.isFirst)
                    {
                        if (isLast)
                        {
                            newWhereAndOrWhereTreeNode = new CWhereTreeNode(new CWhereAndOr());
                        }
                        else
                        {
                            newWhereAndOrWhereTreeNode = next.Copy() as CWhereTreeNode;
                        }
                        // Each goes immediately before the parent, so after both calls the order
                        // is item, and/or, clause.
                        parent.InsertPrevious(newWhereTreeNode);
                        parent.InsertPrevious(newWhereAndOrWhereTreeNode);
                    }
                    else
                    {
                        // First child of a clause that has a connector before it: the item goes
                        // just before that connector and is joined to what precedes it by a copy
                        // of the same connector, giving prior, and/or copy, item, and/or, clause.
                        newWhereAndOrWhereTreeNode = parent.previous.Copy() as CWhereTreeNode;
                        parent.previous.InsertPrevious(newWhereAndOrWhereTreeNode);
                        parent.previous.InsertPrevious(newWhereTreeNode);
                    }
                }
                else
                {
                    // Not first: previous is the connector, and the node before it is the
                    // condition to step over; that connector is copied for the new place.
                    newWhereAndOrWhereTreeNode = previous.Copy() as CWhereTreeNode;
                    // If that condition is a clause, the item moves into it, added as children
                    // with the connector first and then the item; otherwise it goes in front of
                    // that condition, giving item, and/or, condition.
                    if (previous.previous.data is CWhereClause)
                    {
                        previous.previous.AddChild(newWhereAndOrWhereTreeNode);
                        previous.previous.AddChild(newWhereTreeNode);
                    }
                    else
                    {
                        previous.previous.InsertPrevious(newWhereTreeNode);
                        previous.previous.InsertPrevious(newWhereAndOrWhereTreeNode);
                    }
                }

                RecursiveDelete();
            }

            public void MoveToNext(out CWhereTreeNode newWhereAndOrWhereTreeNode, out CWhereTreeNode newWhereTreeNode)
            {
                // Moves this condition one place later, by the same copy, insert and
                // RecursiveDelete steps as MoveToPrevious.
                newWhereTreeNode = Copy() as CWhereTreeNode;
                newWhereAndOrWhereTreeNode = null;

                // Not last: next is a connector and next.next the condition to step over; for a
                // plain condition the item goes after it, giving condition, and/or, item.
                if (!isLast)
                {
                    newWhereAndOrWhereTreeNode = next.Copy() as CWhereTreeNode;
                    if (!(next.next.data is CWhereClause))
                    {
                        next.next.InsertNext(newWhereTreeNode);
                        next.next.InsertNext(newWhereAndOrWhereTreeNode);
                    }
                    else
                    {
                        // Into a clause, the connector is inserted first and the item second, so
                        // that the item ends up ahead of its connector at the start of the clause.
                        next.next.InsertChild(newWhereAndOrWhereTreeNode);
                        next.next.InsertChild(newWhereTreeNode);
                    }
                }
                else
                {
                    // Last in its clause: the item leaves the clause and follows it one level up,
                    // with its connector chosen as in MoveToParent.
                    if (!isFirst)
                    {
                        newWhereAndOrWhereTreeNode = previous.Copy() as CWhereTreeNode;
                    }
                    else if (isLast && !parent.isFirst)
                    {
                        newWhereAndOrWhereTreeNode = parent.previous.Copy() as CWhereTreeNode;
                    }
                    else
                    {
                        newWhereAndOrWhereTreeNode = new CWhereTreeNode(new CWhereAndOr());
                    }
                    // Both go right after the parent, so the order becomes clause, and/or, item.
                    parent.InsertNext(newWhereTreeNode);
                    parent.InsertNext(newWhereAndOrWhereTreeNode);
                }

                RecursiveDelete();
            }
        }
        #endregion

        #region CWhereTree
        /// <summary>
        /// Where tree whose two overrides return CWhereTreeNode objects for new and copied nodes.
        /// </summary>
        [Serializable]
        internal class CWhereTree : Tree, System.Runtime.Serialization.ISerializable
        {
            override public CRealTreeNode CreateRealNode(object o)
            {
                return new CWhereTreeNode(o);
            }

            /// <summary>
            /// Copying goes through the CWhereTreeNode copy constructor, which gives each copied
            /// node its own data object.
            /// </summary>
            override public CRealTreeNode CopyRealNode(CTreeNode n)
            {
                return new CWhereTreeNode(n);
            }

            public CWhereTree()
            {
            }

            public CWhereTree(CWhereTree o)
                : base(o)
            {
            }

            #region serialization
            // serialization
            public new void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                // This method hides the base one with new; because the class lists ISerializable
                // itself, calls through that interface reach this method, which calls the base
                // first and then adds its own version.
                base.GetObjectData(info, context);

                try
                {
                    info.AddValue("WhereTreeVersion", 1);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            // deserialization
            protected CWhereTree(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
                try
                {
                    // The version is read but not checked.
                    info.GetInt32("WhereTreeVersion");
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// This stays null until AddWhereTree is called, and the writer then writes no WHERE.
        /// </summary>
        public CWhereTree m_whereTree = null;
        #endregion
        #endregion

        #region order
        /// <summary>
        /// Sort key for ORDER BY: a table, a field and a direction. It is serializable, while the
        /// select, from and join items are not.
        /// </summary>
        [Serializable]
        internal class COrderItem : System.Runtime.Serialization.ISerializable
        {
            private string m_sTable = null;
            private string m_sField = null;
            private eOrderType m_eOrderType = eOrderType.Ascending;

            public COrderItem()
            {
            }

            public COrderItem(COrderItem o)
            {
                m_sTable = o.m_sTable;
                m_sField = o.m_sField;
                m_eOrderType = o.m_eOrderType;
            }

            public COrderItem(string sTable, string sField, eOrderType eOrderType)
            {
                m_sTable = sTable;
                m_sField = sField;
                m_eOrderType = eOrderType;
            }

            // serialization
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                try
                {
                    info.AddValue("OrderItemVersion", 1);

                    info.AddValue("sTable", m_sTable);
                    info.AddValue("sField", m_sField);
                    info.AddValue("eOrderType", m_eOrderType);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            // deserialization
            protected COrderItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                try
                {
                    info.GetInt32("OrderItemVersion");

                    m_sTable = info.GetString("sTable");
                    m_sField = info.GetString("sField");
                    m_eOrderType = (CSql.eOrderType)info.GetValue("eOrderType", typeof(eOrderType));
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            /// <summary>
            /// Display form of the item, built with Helper.brackets; the writer does not use it and
            /// builds its ORDER BY text itself.
            /// </summary>
            public string sText
            {
                get
                {
                    string sText = Helper.brackets(m_sTable) + "." + Helper.brackets(m_sField);
                    if (m_eOrderType == eOrderType.Ascending) sText += " ASC";
                    if (m_eOrderType == eOrderType.Descending) sText += " DESC";

                    return sText;
                }
            }

            public string sTable
            {
                get
                {
                    return m_sTable;
                }

                set
                {
                    m_sTable = value;
                }
            }

            public string sField
            {
                get
                {
                    return m_sField;
                }

                set
                {
                    m_sField = value;
                }
            }

            public eOrderType eOrderType
            {
                get
                {
                    return m_eOrderType;
                }

                set
                {
                    m_eOrderType = value;
                }
            }
        }

        /// <summary>
        /// Order items in ORDER BY order; AddOrder appends without checking for duplicates.
        /// </summary>
        public ArrayList m_alOrder = new ArrayList();
        #endregion

        #region methods
        /// <summary>
        /// Adds a column to the SELECT list and its table to FROM. A column already present with
        /// the same table and field, ignoring case, and the same alias, compared exactly, is
        /// ignored, and AddTable is then not called either. Example: after ("Orders", "Id", null),
        /// a call with ("orders", "ID", null) changes nothing.
        /// </summary>
        public void AddSelect(string sTable, string sField, string sAlias)
        {
            // ToLower is called on both names, so sTable, sField and the stored names must be
            // non-null.
            foreach (CSelectItem iItem in m_alSelect)
            {
                if (iItem.m_sTable.ToLower() == sTable.ToLower() && iItem.m_sField.ToLower() == sField.ToLower() && iItem.m_sAlias == sAlias)
                    return;
            }

            m_alSelect.Add(new CSelectItem(sTable, sField, sAlias));

            AddTable(sTable);
        }

        /// <summary>
        /// Adds a table to FROM unless one with the same name, ignoring case, is already there;
        /// with bAutoJoin set, the new table is then joined to the listed tables.
        /// </summary>
        public void AddTable(string sTable)
        {
            foreach (CFromItem iItem in m_alFrom)
            {
                if (iItem.m_sTable.ToLower() == sTable.ToLower())
                    return;
            }

            m_alFrom.Add(new CFromItem(sTable));

            // The table is already in m_alFrom when AddJoin runs, so it is also checked against
            // itself; the writer skips any join that comes from that check.
            if (bAutoJoin) AddJoin(sTable);
        }

        /// <summary>
        /// Checks the new table against each listed table in both directions and adds a join for
        /// each direction the metadata reports keys for, so a pair linked both ways gets two joins.
        /// </summary>
        private void AddJoin(string sTable)
        {
            foreach (CFromItem iItem in m_alFrom)
            {
                if (m_metadata.GetForeignKeys(sTable, iItem.m_sTable) != null)
                    AddJoin(sTable, iItem.m_sTable);
                if (m_metadata.GetForeignKeys(iItem.m_sTable, sTable) != null)
                    AddJoin(iItem.m_sTable, sTable);
            }
        }

        /// <summary>
        /// Adds one inner join with "=" from sPrimaryTable to sForeignTable, with one column pair
        /// per foreign key entry from the metadata; nothing is added when the metadata returns
        /// null.
        /// </summary>
        private void AddJoin(string sPrimaryTable, string sForeignTable)
        {
            ArrayList alFields = m_metadata.GetForeignKeys(sPrimaryTable, sForeignTable);
            if (alFields == null) return;

            CJoinItem ji = new CJoinItem(eJoinType.Inner, sPrimaryTable, "=", sForeignTable);
            foreach (CMetadata.ForeignKeyInfo iItem in alFields)
            {
                // Each pair puts the primary key column on the primary side and the foreign key
                // column on the foreign side.
                ji.m_alFields.Add(new CJoinItemItem(iItem.PKColumnName, iItem.FKColumnName));
            }
            m_alJoin.Add(ji);
        }

        /// <summary>
        /// Appends the item as given; the list holds the reference, so later edits to item change
        /// the statement.
        /// </summary>
        public void AddOrder(CSql.COrderItem item)
        {
            m_alOrder.Add(item);
        }

        /// <summary>
        /// Keeps a reference to the tree rather than a copy, so later edits to it show up in the
        /// next sStatement; passing null removes the WHERE clause.
        /// </summary>
        public void AddWhereTree(CWhereTree whereTree)
        {
            m_whereTree = whereTree;
        }
        #endregion
    }
}
