// Ixlelin.Entity: the tables that UID02126A reads and writes, one entity a table.
using System;
using Dot.StreamObject;
namespace Ixlelin.Entity
{
    /// <summary>
    /// each property maps through AttributeMapping to the UOMENTM column that its attribute names.
    /// The strings start at "", the decimal and Int32 at 0 and the dates at DateTime.MinValue, so a
    /// fresh entity reads no null until a caller sets one.
    /// </summary>
    public class UOMENTMEntity : EntityObject
    {
        /// <summary>
        /// the PK_DATA example in Util splits out ITEM_NO and UOM_CODE, the same names as this
        /// column and the UOM_CODE column below.
        /// </summary>
        private string _ITEM_NO = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ITEM_NO")]
        public string ITEM_NO
        {
            get { return _ITEM_NO; }
            set { _ITEM_NO = value; }
        }
        private string _UOM_CODE = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "UOM_CODE")]
        public string UOM_CODE
        {
            get { return _UOM_CODE; }
            set { _UOM_CODE = value; }
        }
        private string _UOM_ENG = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "UOM_ENG")]
        public string UOM_ENG
        {
            get { return _UOM_ENG; }
            set { _UOM_ENG = value; }
        }
        /// <summary>
        /// an unset UOM_XCHG and a stored 0 look the same to Util.IsNullOrEmpty(decimal), which
        /// treats 0 as empty.
        /// </summary>
        private decimal _UOM_XCHG = 0;
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "UOM_XCHG")]
        public decimal UOM_XCHG
        {
            get { return _UOM_XCHG; }
            set { _UOM_XCHG = value; }
        }
        /// <summary>
        /// DateTime.MinValue stands for no date here, and XConvert.ToDateTimeString writes it as ""
        /// instead of a formatted time.
        /// </summary>
        private DateTime _ZADD_DATE = DateTime.MinValue;
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }
        private string _ZADD_USER = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }
        /// <summary>
        /// ZCHG_DATE follows the same MinValue rule as ZADD_DATE.
        /// </summary>
        private DateTime _ZCHG_DATE = DateTime.MinValue;
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }
        private string _ZCHG_USER = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }
        /// <summary>
        /// the six security code columns and ZSECURITY_RIGHT repeat the same pattern. A new column
        /// needs its own field, property and attribute, each with the matching ColumnName.
        /// </summary>
        private string _ZSECURITY_CODE1 = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }
        private string _ZSECURITY_CODE2 = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }
        private string _ZSECURITY_CODE3 = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }
        private string _ZSECURITY_CODE4 = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }
        private string _ZSECURITY_CODE5 = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }
        private string _ZSECURITY_CODE6 = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }
        /// <summary>
        /// ZSECURITY_RIGHT is the only Int32 here and starts at 0, so an unset value is
        /// indistinguishable from a stored 0.
        /// </summary>
        private Int32 _ZSECURITY_RIGHT = 0;
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ZSECURITY_RIGHT")]
        public Int32 ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }
    }

    /// <summary>
    /// maps four PARTBLM columns with the same "" defaults, and UOM_CODE carries the same column
    /// name as in UOMENTM and UOMTBLM.
    /// </summary>
    public class PARTBLMEntity : EntityObject
    {
        private string _ITEM_NO = "";
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_NO")]
        public string ITEM_NO
        {
            get { return _ITEM_NO; }
            set { _ITEM_NO = value; }
        }
        private string _ITEM_NAME01 = "";
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_NAME01")]
        public string ITEM_NAME01
        {
            get { return _ITEM_NAME01; }
            set { _ITEM_NAME01 = value; }
        }
        private string _ITEM_NAME02 = "";
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_NAME02")]
        public string ITEM_NAME02
        {
            get { return _ITEM_NAME02; }
            set { _ITEM_NAME02 = value; }
        }
        private string _UOM_CODE = "";
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "UOM_CODE")]
        public string UOM_CODE
        {
            get { return _UOM_CODE; }
            set { _UOM_CODE = value; }
        }
    }

    /// <summary>
    /// maps a single column of UOMTBLM, UOM_CODE, with a "" default.
    /// </summary>
    public class UOMTBLMEntity : EntityObject
    {
        private string _UOM_CODE = "";
        [AttributeMapping(TableName = "UOMTBLM", ColumnName = "UOM_CODE")]
        public string UOM_CODE
        {
            get { return _UOM_CODE; }
            set { _UOM_CODE = value; }
        }
    }
}
