/*
 * Maintains unit-of-measure rows in the UOMENTM table, each keyed by item number, UOM code and a
 * second code held in UOM_ENG. Every public method takes and returns a UID02126AE screen entity,
 * and problems come back as LogisticException entries in its Exceptions list rather than as thrown
 * exceptions. Initialize must run first, because it hands the inherited Trans, ZZLiveBlock and
 * ZZLOGON_ID to the default, conversion, permission and setting helpers. Verify checks and
 * normalises input against the PARTBLM and UOMTBLM tables and feeds AddNew and Update. Retrieves
 * and Search read and page records, and Delete removes one.
 */
#pragma warning disable 1591
using System; using System.Collections.Generic; using System.Text; using System.Threading; using System.Data;
using Dot.StreamObject;
using Dot.StreamObject.Forms;
using Dot.StreamObject.LiveBlock;
using Dot.StreamObject.Reports;
using Dot.StreamObject.WebForms;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel {
	/// <summary>
	/// [ UID02126A : Master Setup UomEntM ]
	/// 
	/// version = 1.0.0
	/// 
	/// naming rule =
	/// 		ClassName is UID02126AM ... 
	/// 		InstantName is oUID02126AM ... 
	/// 		MethodName is lowerCase(Initialize) ...
	/// 		VariantName is _UpperCase(Verify) ...
	/// 
	/// </summary>
	public class UID02126AM : BLogic {
		#region UID02126A : Master Setup UomEntM 
		/// <summary>
		/// Tag passed to ZZTrace.Debug so this class's trace lines can be told apart.
		/// </summary>
		private const string ZFILE_NAME = "UID02126AM";
        private const string IXLELIN_EDITION = "MIN";
        //
		private CriteriaRetrieve objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
		private Condition objCondition;
		ZZDefault objDefault = new ZZDefault();
		/// <summary>
		/// Row-level permission helper shared by all methods; its TABLE_NAME is switched between
		/// UOMENTM, PARTBLM and UOMTBLM, so it must be set right before each AccessCondition,
		/// UpdateCondition or DataAccessRight call that depends on it.
		/// </summary>
		ZZDataPermission _DataPermission = new ZZDataPermission();
		/// <summary>
		/// Screen-level permission helper, asked for the ACCESS, ADDNEW, UPDATE and DELETE rights
		/// at the start of the matching methods.
		/// </summary>
		ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		ZZSetting _Setting = new ZZSetting ();
		XConvert _Convert = new XConvert();
		/// <summary>
		/// [ Constructor ] User can't edit.
		/// </summary>
		public UID02126AM () {
			// Tags the default helper with this screen's code before Initialize wires up its
			// transaction, so later getDefault calls look up values for this screen.
			objDefault.UID_CODE = "UID02126A";
		}
		/// <summary>
		/// [ Initialize ] User can edit
		/// </summary>
		public void Initialize () {
			// The inherited transaction, live block and logon id are copied into each helper;
			// calling any other method before this leaves the helpers without them.
			this.objDefault.ZZLiveBlock = ZZLiveBlock;
			this.objDefault.Trans = Trans;
			this.objDefault.ZZLOGON_ID = ZZLOGON_ID;

			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;

			this._DataPermission.ZZLiveBlock = ZZLiveBlock;
			this._DataPermission.Trans = Trans;
			this._DataPermission.TABLE_NAME = "UOMENTM";
			this._DataPermission.ZZLOGON_ID = ZZLOGON_ID;
			// Loads the caller's data access rights for UOMENTM once here; AddNew reloads them
			// after Verify has moved TABLE_NAME to other tables.
			this._DataPermission.DataAccessRight ();

			this._DocsPermission.ZZLiveBlock = ZZLiveBlock;
			this._DocsPermission.Trans = Trans;

			this._Setting.ZZLOGON_ID = ZZLOGON_ID;
			this._Setting.Trans = Trans;
		}
		/// <summary>
		/// [ Verify ]
		/// </summary>
		public UID02126AE Verify(UID02126AE _Entity) {
			// Trim is called directly, so ITEM_NO, UOM_CODE and UOM_ENG must be non-null on entry
			// or a NullReferenceException is thrown.
			_Entity.ITEM_NO = _Entity.ITEM_NO.Trim ();
			_Entity.UOM_CODE = _Entity.UOM_CODE.Trim ();
			_Entity.UOM_ENG = _Entity.UOM_ENG.Trim ();

			// Missing-field checks do not stop the method; every problem found is added, so one
			// call can report ITEM_NO, UOM_ENG and UOM_XCHG together.
			if (Util.IsNullOrEmpty(_Entity.ITEM_NO)) 
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataMiss", ""));
			if (Util.IsNullOrEmpty(_Entity.UOM_ENG))
				_Entity.Exceptions.Add(new LogisticException("UOM_ENG", "DataMiss", ""));
			if (Util.IsNullOrEmpty(_Entity.UOM_XCHG))
				_Entity.Exceptions.Add(new LogisticException("UOM_XCHG", "DataMiss", ""));

			// Looks up the item in PARTBLM under the caller's data permissions; no row or an
			// unverified row both give DataNotFd. On a hit the stored ITEM_NO replaces the typed
			// one, and only for ADDNEW the part's UOM_CODE overwrites the entity's, so an update
			// keeps the UOM_CODE it was given.
			if (!Util.IsNullOrEmpty (_Entity.ITEM_NO)) {
				PARTBLMEntity _PARTBLM;
				objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
				this._DataPermission.TABLE_NAME = "PARTBLM";
				this._DataPermission.AccessCondition (objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				if (objEntityContainer.Count == 0) {
					_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
				} else {
					_PARTBLM = (PARTBLMEntity)objEntityContainer[0];
					if (_PARTBLM.Verified) {
						if (_Entity.ATVT_CODE == "ADDNEW") 
							_Entity.UOM_CODE = _PARTBLM.UOM_CODE;
						_Entity.ITEM_NO = _PARTBLM.ITEM_NO;
					} else 
						_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
				}
			} 
			// Runs the same PARTBLM lookup again using the ITEM_NO left by the block above, with
			// the same outcomes.
			if (!Util.IsNullOrEmpty (_Entity.ITEM_NO)) {
				PARTBLMEntity _PARTBLM;
				objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
				this._DataPermission.TABLE_NAME = "PARTBLM";
				this._DataPermission.AccessCondition (objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				if (objEntityContainer.Count == 0) {
					_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
				} else {
					_PARTBLM = (PARTBLMEntity)objEntityContainer[0];
					if (_PARTBLM.Verified) {
						if (_Entity.ATVT_CODE == "ADDNEW") 
							_Entity.UOM_CODE = _PARTBLM.UOM_CODE;
						_Entity.ITEM_NO = _PARTBLM.ITEM_NO;
					} else 
						_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
				}
			}
			// UOM_ENG is matched against UOM_CODE in UOMTBLM and, when found and verified,
			// replaced by the stored code; for example a trimmed entry of "PCS" becomes whatever
			// UOM_CODE the matching UOMTBLM row holds.
			if (!Util.IsNullOrEmpty (_Entity.UOM_ENG)) {
				UOMTBLMEntity _UOMTBLM;
				objRetrieveEntity = new CriteriaRetrieve(typeof(UOMTBLMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("UOM_CODE", _Entity.UOM_ENG);
				this._DataPermission.TABLE_NAME = "UOMTBLM";
				this._DataPermission.AccessCondition (objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				if (objEntityContainer.Count == 0) {
					_Entity.Exceptions.Add(new LogisticException("UOM_ENG", "DataNotFd", _Entity.UOM_ENG));
				} else {
					_UOMTBLM = (UOMTBLMEntity)objEntityContainer[0];
					if (_UOMTBLM.Verified)
						_Entity.UOM_ENG = _UOMTBLM.UOM_CODE;
					else 
						_Entity.Exceptions.Add(new LogisticException("UOM_ENG", "DataNotFd", _Entity.UOM_ENG));
				}
			}

			// Returns the same instance it was given, now changed in place, with any errors in
			// Exceptions.
			return _Entity;
		}
		/// <summary>
		/// [ Verify ] list
		/// </summary>
		public List<UID02126AE> Verify(List<UID02126AE> _Entitys) {
			// The new list holds the same entity objects as the input, in the same order, each
			// verified in place; an empty input gives an empty list.
			List<UID02126AE> oUID02126AEs = new List<UID02126AE>();
			foreach (var oEntity in _Entitys) {
				oUID02126AEs.Add (Verify (oEntity));
			}
			return oUID02126AEs;
		}
		/// <summary>
		/// [ Default ]
		/// </summary>
		public UID02126AE Default(UID02126AE _Entity) {
			// Each field keeps the value getDefault returns for it, given the current value,
			// before the part lookup below overrides some of them.
			_Entity.ITEM_NO = objDefault.getDefault("ITEM_NO", _Entity.ITEM_NO);
			_Entity.ITEM_NAME01 = objDefault.getDefault("ITEM_NAME01", _Entity.ITEM_NAME01);
			_Entity.UOM_CODE = objDefault.getDefault("UOM_CODE", _Entity.UOM_CODE);
			_Entity.ITEM_NAME02 = objDefault.getDefault("ITEM_NAME02", _Entity.ITEM_NAME02);
			_Entity.UOM_ENG = objDefault.getDefault("UOM_ENG", _Entity.UOM_ENG);
			_Entity.UOM_XCHG = objDefault.getDefault("UOM_XCHG", _Entity.UOM_XCHG);

            ZZTrace.Debug (ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);
            // When the item exists and is verified, names come from PARTBLM and both UOM_CODE and
            // UOM_ENG are set to the part's UOM_CODE; a missing or unverified part leaves the
            // defaults untouched and adds no error.
            if (!Util.IsNullOrEmpty(_Entity.ITEM_NO)) {
                PARTBLMEntity _PARTBLM;
				objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
				this._DataPermission.TABLE_NAME = "PARTBLM";
				this._DataPermission.AccessCondition (objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                ZZTrace.Debug (ZFILE_NAME, "PARTBLM" + objEntityContainer.Count);
                if (objEntityContainer.Count > 0) {
                    _PARTBLM = (PARTBLMEntity)objEntityContainer[0];
                    if (_PARTBLM.Verified) {
						_Entity.ITEM_NO = _PARTBLM.ITEM_NO;
						_Entity.ITEM_NAME01 = _PARTBLM.ITEM_NAME01;
						_Entity.ITEM_NAME02 = _PARTBLM.ITEM_NAME02;
						_Entity.UOM_CODE = _PARTBLM.UOM_CODE;
						_Entity.UOM_ENG = _PARTBLM.UOM_CODE;
					} else {}
				} else {}
			}
				
			return _Entity;
		}
		/// <summary>
		/// [ Default ]
		/// </summary>
		public List<UID02126AE> Default(List<UID02126AE> _Entitys) {
			// Builds a new list of the same entity objects, each filled in place by the
			// single-entity Default.
			List<UID02126AE> oEntitys = new List<UID02126AE>();
			foreach (UID02126AE _Entity in _Entitys) {
				oEntitys.Add (Default (_Entity));
			}
			return oEntitys;
		}
		/// <summary>
		/// [ Search ] without wildcard
		/// </summary>
		public UID02126AE Search(XEventArgs objEventArgs, UID02126AE _Entity) {
			// Without the ACCESS right the method returns at once with NotAccessRight and no Wxf
			// set.
			if (_DocsPermission.AccessRight ("UID02126A", ZZLOGON_ID, "ACCESS")) {
			} else {
				_Entity.Exceptions.Add (new LogisticException ("UID02126A", "NotAccessRight", ""));
				return _Entity;
			}
			ZZSQLStatement oZZSQLStatement = new ZZSQLStatement ();
			oZZSQLStatement.Trans = Trans;
			oZZSQLStatement.UID_CODE = "UID02126A";
			oZZSQLStatement.ZZLiveBlock = ZZLiveBlock;
			// Asks the statement for one row more than the requested Top.
			oZZSQLStatement.Restrict = objEventArgs.Top + 1;
			oZZSQLStatement.Process ("QID02126A");
			ZZQLite Results = oZZSQLStatement.oZZQLite;
			// Three filter pairs from the event data, where T1..T3 and V1..V3 are passed as the
			// second and third arguments of AddXWhereClause.
			Results.AddXWhereClause ("", objEventArgs.Data ["T1"], objEventArgs.Data ["V1"]);
			Results.AddXWhereClause ("", objEventArgs.Data ["T2"], objEventArgs.Data ["V2"]);
			Results.AddXWhereClause ("", objEventArgs.Data ["T3"], objEventArgs.Data ["V3"]);
			Results.Make ();
			QueryRows _QueryRows = new QueryRows (Trans);
			_QueryRows.CommandText = Results.SQLStatement;
			_QueryRows.Top = 10;
			_QueryRows.Open ();
			Wxf oWxf = new Wxf ();
			oWxf.XDeclareStart ();
			// Declares one Wxf column per attribute mapping; the row loop below reads result
			// columns by position in this same order, so the mapping order must match the SELECT
			// column order.
			foreach (AttributeMapping oAttributeMapping in Results.AttributeMappings) {
				oWxf.XDeclare (oAttributeMapping);
			}
			oWxf.XDeclareFinal ();
			string oPK_DATA;
			ZZCOLUMN _ZZCOLUMN = new ZZCOLUMN();
			_ZZCOLUMN.Trans = Trans;
			for (; !_QueryRows.EOF; _QueryRows.MoveNext()) {
				oPK_DATA = "";
				oWxf.AddNew ();
				int oColumn = 0;
				foreach (AttributeMapping oAttributeMapping in Results.AttributeMappings) {
					var oValue = _QueryRows [oColumn];
					oWxf [oAttributeMapping.Name] = oValue;
					// getDefault loads column metadata for this table and column so PK_COLUMN_BIT
					// can show whether it is part of the key.
					_ZZCOLUMN.getDefault (oAttributeMapping.TableName, oAttributeMapping.ColumnName);
					if (_ZZCOLUMN.PK_COLUMN_BIT) {
						if (oPK_DATA != "")
							oPK_DATA += "|";
						// PK_DATA joins one Base64 piece per key column with "|"; with key columns
						// ITEM_NO = A1 and UOM_CODE = PC it becomes Base64("ITEM_NO=A1") + "|" +
						// Base64("UOM_CODE=PC"), and a row with no key columns gets an empty
						// string.
						oPK_DATA += ZZGeneral.Base64Encoder (oAttributeMapping.ColumnName + "=" + oValue);
					}
					oColumn += 1;
				}
				oWxf.PK_DATA = oPK_DATA;
				oWxf.Update ();
			}
			_QueryRows.Close ();
			_Entity.Wxf = oWxf;
			return _Entity;
		}
		/// <summary>
		/// [ Retrieves ]
		/// </summary>
		public UID02126AE Retrieves(XEventArgs objEventArgs, UID02126AE _Entity) {
			// Without the ACCESS right the method returns with NotAccessRight before any query.
			if (_DocsPermission.AccessRight ("UID02126A", ZZLOGON_ID, "ACCESS")) {
			} else {
				_Entity.Exceptions.Add (new LogisticException ("UID02126A", "NotAccessRight", ""));
				return _Entity;
			}
            
			objRetrieveEntity = new CriteriaRetrieve(typeof(UOMENTMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
			objCondition = objRetrieveEntity.NewCondition();
			// The ZZOrderByAsc setting decides whether "forward" means ascending ITEM_NO; every
			// branch below is written relative to this flag.
			bool _OrderBy = _Setting.getBoolean ("ZZOrderByAsc", "YES");
			switch (objEventArgs.UDEF_CODE) {
			case "FIRST":
				objRetrieveEntity.OrderBy("ITEM_NO", _OrderBy);
				break;
			case "LAST":
				// LAST sorts the opposite way so the first row returned is the last record in
				// normal order.
				objRetrieveEntity.OrderBy("ITEM_NO", !_OrderBy);
				break;
			case "NEXT":
				// NEXT starts from P_DATA when it is set and from the current ITEM_NO otherwise.
				// With ascending order and ITEM_NO "B", the condition is ITEM_NO > "B" sorted
				// ascending, so the first row is the next key.
				if (_Entity.P_DATA == "") {
					if (_OrderBy) 
						objCondition.GreaterThan("ITEM_NO", _Entity.ITEM_NO);
					else
						objCondition.LessThan("ITEM_NO", _Entity.ITEM_NO);
				} else {
					if (_OrderBy)
						objCondition.GreaterThan("ITEM_NO", _Entity.P_DATA);
					else
						objCondition.LessThan("ITEM_NO", _Entity.P_DATA);
				}
				objRetrieveEntity.OrderBy("ITEM_NO", _OrderBy);
				break;
			case "PREV":
				// PREV reverses both comparison and sort: with ascending order and ITEM_NO "B" it
				// asks for ITEM_NO < "B" sorted descending, so the first row is the nearest
				// earlier key.
				if (_OrderBy) 
					objCondition.LessThan("ITEM_NO", _Entity.ITEM_NO);
				else 
					objCondition.GreaterThan("ITEM_NO", _Entity.ITEM_NO);
				objRetrieveEntity.OrderBy("ITEM_NO", !_OrderBy);
				break;
			case "CANCEL":
				objRetrieveEntity.OrderBy("ITEM_NO", _OrderBy);
				break;
			case "LOOKUP":
				ZZTrace.Debug (ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data ["LOOKUP_COLUMN_NAME"]);
				ZZTrace.Debug (ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data ["LOOKUP_DATA"]);
				string oLOOKUP_COLUMN_NAME = objEventArgs.Data ["LOOKUP_COLUMN_NAME"];
				string oLOOKUP_DATA = objEventArgs.Data ["LOOKUP_DATA"];
				// A ";" is appended before splitting, so "ITEM_NO;UOM_CODE" yields "ITEM_NO",
				// "UOM_CODE" and a final empty name, and a single name yields that name plus an
				// empty one.
				oLOOKUP_COLUMN_NAME += ";";
				string [] oColumn_Names = oLOOKUP_COLUMN_NAME.Split (';');
				for (int i = 0; i < oColumn_Names.Length; i ++) {
					string oColumn_Name = oColumn_Names [i];
					// When the event data holds more than one entry, each column's expression goes
					// into its own nested condition; otherwise the expressions are added straight
					// onto the root condition.
					if (objEventArgs.Data.Count > 1) {
						Condition oCondition = objCondition.NewCondition ();
						oCondition.Expression (oColumn_Name, oLOOKUP_DATA);
					} else objCondition.Expression (oColumn_Name, oLOOKUP_DATA);
				}
				objRetrieveEntity.OrderBy("ITEM_NO", _OrderBy);
				break;
			case "ACTIVETAB":
				// ACTIVETAB and the default case filter only on key fields that are not empty
				// strings; with all three empty they read from the first record in order.
				if (_Entity.ITEM_NO != "") 
					objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
				if (_Entity.UOM_CODE != "") 
					objCondition.Equals("UOM_CODE", _Entity.UOM_CODE);
				if (_Entity.UOM_ENG != "") 
					objCondition.Equals("UOM_ENG", _Entity.UOM_ENG);
				objRetrieveEntity.OrderBy("ITEM_NO", _OrderBy);
				break;
			default: 
				if (_Entity.ITEM_NO != "") 
					objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
				if (_Entity.UOM_CODE != "") 
					objCondition.Equals("UOM_CODE", _Entity.UOM_CODE);
				if (_Entity.UOM_ENG != "") 
					objCondition.Equals("UOM_ENG", _Entity.UOM_ENG);
				objRetrieveEntity.OrderBy("ITEM_NO", _OrderBy);
				break;
			}
			// Row-level permission filtering is added last, after every branch has built its
			// conditions.
			this._DataPermission.AccessCondition (objCondition);
			List<UOMENTMEntity> _UOMENTMs = Trans.RetrieveEntitys<UOMENTMEntity>(objRetrieveEntity);
				ZZTrace.Debug (ZFILE_NAME, "...123456...[" + _UOMENTMs.Count);
			// An empty result is told apart by navigation mode: NEXT gives DataEOF, PREV DataBOF,
			// FIRST or LAST DataBlank, while LOOKUP and ACTIVETAB return the entity unchanged with
			// no error.
			if (_UOMENTMs.Count == 0 && objEventArgs.UDEF_CODE == "NEXT") { 
				_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataEOF", "DataEOF"));
				return _Entity;
			} else if (_UOMENTMs.Count == 0 && objEventArgs.UDEF_CODE == "PREV") { 
				_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataBOF", "DataBOF"));
				return _Entity;
			} else if (_UOMENTMs.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST")) { 
				_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataBlank", "DataBlank"));
				return _Entity;
			} else if (_UOMENTMs.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP") {
			} else if (_UOMENTMs.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB") {
			} else if (_UOMENTMs.Count == 0) {
				// For any other mode with no rows only CANCEL marks the entity Verified; the rest
				// return it as it came.
				if (objEventArgs.UDEF_CODE == "CANCEL")
					_Entity.DATA_STATUS_CODE = "Verified";
			} else {
				// Only the first row is used, which is the nearest one in the chosen direction for
				// the paging modes.
				UOMENTMEntity _UOMENTM = _UOMENTMs [0];
				ZZTrace.IXLELIN_DEBUG_LOG = true;
				_Entity.ITEM_NO = _UOMENTM.ITEM_NO;
				_Entity.UOM_CODE = _UOMENTM.UOM_CODE;
				_Entity.UOM_ENG = _UOMENTM.UOM_ENG;
				_Entity.UOM_XCHG = _UOMENTM.UOM_XCHG;
				_Entity.UZADD_DATE = _Convert.ToDateTimeString (_UOMENTM.ZADD_DATE);
				_Entity.UZADD_USER = _UOMENTM.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString (_UOMENTM.ZCHG_DATE);
				_Entity.UZCHG_USER = _UOMENTM.ZCHG_USER;
				_Entity.USECURITY_CODE1 = _UOMENTM.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = _UOMENTM.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = _UOMENTM.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = _UOMENTM.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = _UOMENTM.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = _UOMENTM.ZSECURITY_CODE6;

                ZZTrace.Debug (ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);
                // Part names and the part's UOM_CODE are copied from PARTBLM for display; UOM_ENG
                // keeps the stored value, and a missing part adds no error.
                if (!Util.IsNullOrEmpty(_Entity.ITEM_NO)) {
                    PARTBLMEntity _PARTBLM;
					objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
					objRetrieveEntity.Top = 1;
					objCondition = objRetrieveEntity.NewCondition();
					objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
					this._DataPermission.TABLE_NAME = "PARTBLM";
					this._DataPermission.AccessCondition (objCondition);
					objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                    ZZTrace.Debug (ZFILE_NAME, "PARTBLM" + objEntityContainer.Count);
                    if (objEntityContainer.Count > 0) {
                        _PARTBLM = (PARTBLMEntity)objEntityContainer[0];
                        if (_PARTBLM.Verified) {
							_Entity.ITEM_NO = _PARTBLM.ITEM_NO;
							_Entity.ITEM_NAME01 = _PARTBLM.ITEM_NAME01;
							_Entity.ITEM_NAME02 = _PARTBLM.ITEM_NAME02;
							_Entity.UOM_CODE = _PARTBLM.UOM_CODE;
						} else {}
					} else {}
				}
				
				_Entity.DATA_STATUS_CODE = "Verified";
			}
			return _Entity;
		}
		/// <summary>
		/// [ AddNew ]
		/// </summary>
		public UID02126AE AddNew(UID02126AE _Entity) {
			// Without the ADDNEW right the method returns with NotAddnewRight.
			if (_DocsPermission.AccessRight ("UID02126A", ZZLOGON_ID, "ADDNEW")) {
			} else {
				_Entity.Exceptions.Add (new LogisticException ("UID02126A", "NotAddnewRight", ""));
				return _Entity;
			}
			// ATVT_CODE must be set before Verify, since that is what lets Verify replace UOM_CODE
			// with the part's own code.
			_Entity.ATVT_CODE = "ADDNEW";
			_Entity = Verify (_Entity);
			if (_Entity.Exceptions.Count > 0) 
				return _Entity;
			UOMENTMEntity _UOMENTM = new UOMENTMEntity ();
			_UOMENTM.ITEM_NO = _Entity.ITEM_NO;
			_UOMENTM.UOM_CODE = _Entity.UOM_CODE;
			_UOMENTM.UOM_ENG = _Entity.UOM_ENG;
			// Fills the new object from a row with the same key if there is one; a verified result
			// means the key is already taken and gives DataExist.
			Trans.RetrieveEntity (_UOMENTM);
			if (_UOMENTM.Verified) {
				_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataExist", _Entity.ITEM_NO));
				return _Entity;
			}
			_UOMENTM.ZADD_DATE = System.DateTime.Now;
			_UOMENTM.ZADD_USER = ZZLOGON_ID;
			// TABLE_NAME is set back to UOMENTM because Verify left it on a lookup table; the
			// security codes and right stored on the new row come from this reload.
			this._DataPermission.TABLE_NAME = "UOMENTM";
			this._DataPermission.DataAccessRight();
			_UOMENTM.ZSECURITY_CODE1 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			_UOMENTM.ZSECURITY_CODE2 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			_UOMENTM.ZSECURITY_CODE3 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			_UOMENTM.ZSECURITY_CODE4 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			_UOMENTM.ZSECURITY_CODE5 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			_UOMENTM.ZSECURITY_CODE6 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			_UOMENTM.ZSECURITY_RIGHT = this._DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

			// Audit and security values are copied back to the screen entity before saving.
			_Entity.UZADD_DATE = _Convert.ToDateTimeString (_UOMENTM.ZADD_DATE);
			_Entity.UZADD_USER = _UOMENTM.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString (_UOMENTM.ZCHG_DATE);
			_Entity.UZCHG_USER = _UOMENTM.ZCHG_USER;
			_Entity.USECURITY_CODE1 = _UOMENTM.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = _UOMENTM.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = _UOMENTM.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = _UOMENTM.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = _UOMENTM.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = _UOMENTM.ZSECURITY_CODE6;
			_UOMENTM.ITEM_NO = _Entity.ITEM_NO;
			_UOMENTM.UOM_CODE = _Entity.UOM_CODE;
			_UOMENTM.UOM_ENG = _Entity.UOM_ENG;
			_UOMENTM.UOM_XCHG = _Entity.UOM_XCHG;
			// The new row is written here; the part lookup that follows only refreshes display
			// fields and cannot undo the save.
			Trans.SaveChanges (_UOMENTM);

            ZZTrace.Debug (ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);
            if (!Util.IsNullOrEmpty(_Entity.ITEM_NO)) {
                PARTBLMEntity _PARTBLM;
				objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
				this._DataPermission.TABLE_NAME = "PARTBLM";
				this._DataPermission.AccessCondition (objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                ZZTrace.Debug (ZFILE_NAME, "PARTBLM" + objEntityContainer.Count);
                if (objEntityContainer.Count > 0) {
                    _PARTBLM = (PARTBLMEntity)objEntityContainer[0];
                    if (_PARTBLM.Verified) {
						_Entity.ITEM_NO = _PARTBLM.ITEM_NO;
						_Entity.ITEM_NAME01 = _PARTBLM.ITEM_NAME01;
						_Entity.ITEM_NAME02 = _PARTBLM.ITEM_NAME02;
						_Entity.UOM_CODE = _PARTBLM.UOM_CODE;
					} else {}
				} else {}
			} 
					
			_Entity.DATA_STATUS_CODE = "Verified";
			return _Entity;
		}
		/// <summary>
		/// [ Update ]
		/// </summary>
		public UID02126AE Update(UID02126AE _Entity) {
			// Without the UPDATE right the method returns with NotUpdateRight.
			if (_DocsPermission.AccessRight ("UID02126A", ZZLOGON_ID, "UPDATE")) {
			} else {
				_Entity.Exceptions.Add (new LogisticException ("UID02126A", "NotUpdateRight", ""));
				return _Entity;
			}
			_Entity.ATVT_CODE = "UPDATE";
			// Unlike Verify, UOM_CODE is required here too, and these checks compare with the
			// empty string directly.
			if (_Entity.ITEM_NO == "") 
				_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataMiss", ""));
			if (_Entity.UOM_CODE == "") 
				_Entity.Exceptions.Add (new LogisticException ("UOM_CODE", "DataMiss", ""));
			if (_Entity.UOM_ENG == "") 
				_Entity.Exceptions.Add (new LogisticException ("UOM_ENG", "DataMiss", ""));
			// Errors from the checks above and from Verify are collected together, and any of them
			// stops the update before any read.
			_Entity = Verify (_Entity);
			if (_Entity.Exceptions.Count > 0) 
				return _Entity;
			// The row is located by all three key values with update permissions applied, so only
			// UOM_XCHG and the change stamp actually alter; a row the caller may not update comes
			// back null or unverified and gives DataNotFd.
			objRetrieveEntity = new CriteriaRetrieve(typeof(UOMENTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
			objCondition.Equals("UOM_CODE", _Entity.UOM_CODE);
			objCondition.Equals("UOM_ENG", _Entity.UOM_ENG);
			this._DataPermission.TABLE_NAME = "UOMENTM";
			this._DataPermission.UpdateCondition (objCondition);
			EntityObject oEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
			if (oEntityObject != null) {
				UOMENTMEntity _UOMENTM = (UOMENTMEntity) oEntityObject;
				if (_UOMENTM.Verified) {
					_UOMENTM.ZCHG_DATE = System.DateTime.Now;
					_UOMENTM.ZCHG_USER = ZZLOGON_ID;
					_UOMENTM.ITEM_NO = _Entity.ITEM_NO;
					_UOMENTM.UOM_CODE = _Entity.UOM_CODE;
					_UOMENTM.UOM_ENG = _Entity.UOM_ENG;
					_UOMENTM.UOM_XCHG = _Entity.UOM_XCHG;
					Trans.SaveChanges (_UOMENTM);

                    // After saving, names and the part's UOM_CODE are refreshed from PARTBLM for
                    // display only.
                    ZZTrace.Debug (ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);
                    if (!Util.IsNullOrEmpty(_Entity.ITEM_NO)) {
                        PARTBLMEntity _PARTBLM;
						objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
						objRetrieveEntity.Top = 1;
						objCondition = objRetrieveEntity.NewCondition();
						objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
						this._DataPermission.TABLE_NAME = "PARTBLM";
						this._DataPermission.AccessCondition (objCondition);
						objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                        ZZTrace.Debug (ZFILE_NAME, "PARTBLM" + objEntityContainer.Count);
                        if (objEntityContainer.Count > 0) {
                            _PARTBLM = (PARTBLMEntity)objEntityContainer[0];
                            if (_PARTBLM.Verified) {
								_Entity.ITEM_NO = _PARTBLM.ITEM_NO;
								_Entity.ITEM_NAME01 = _PARTBLM.ITEM_NAME01;
								_Entity.ITEM_NAME02 = _PARTBLM.ITEM_NAME02;
								_Entity.UOM_CODE = _PARTBLM.UOM_CODE;
							} else {}
						} else {}
					}
					
					_Entity.UZADD_DATE = _Convert.ToDateTimeString (_UOMENTM.ZADD_DATE);
					_Entity.UZADD_USER = _UOMENTM.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString (_UOMENTM.ZCHG_DATE);
					_Entity.UZCHG_USER = _UOMENTM.ZCHG_USER;
					_Entity.USECURITY_CODE1 = _UOMENTM.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = _UOMENTM.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = _UOMENTM.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = _UOMENTM.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = _UOMENTM.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = _UOMENTM.ZSECURITY_CODE6;
					_Entity.DATA_STATUS_CODE = "Verified";
				} else 
					_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataNotFd", ""));
			} else 
				_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataNotFd", ""));
			return _Entity;
		}
		/// <summary>
        /// [ Delete ]
        /// </summary>
		public UID02126AE Delete(UID02126AE _Entity) {
			// Without the DELETE right the method returns with NotDeleteRight.
			if (_DocsPermission.AccessRight ("UID02126A", ZZLOGON_ID, "DELETE")) {
			} else {
				_Entity.Exceptions.Add (new LogisticException ("UID02126A", "NotDeleteRight", ""));
				return _Entity;
			}
			_Entity.ATVT_CODE = "DELETE";
			// The key checks form an else-if chain, so only the first missing key is reported,
			// whereas Update reports every missing one.
			if (_Entity.ITEM_NO == "") 
				_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataMiss", ""));
			else if (_Entity.UOM_CODE == "") 
				_Entity.Exceptions.Add (new LogisticException ("UOM_CODE", "DataMiss", ""));
			else if (_Entity.UOM_ENG == "") 
				_Entity.Exceptions.Add (new LogisticException ("UOM_ENG", "DataMiss", ""));
			
			else {
				objRetrieveEntity = new CriteriaRetrieve(typeof(UOMENTMEntity));
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
				objCondition.Equals("UOM_CODE", _Entity.UOM_CODE);
				objCondition.Equals("UOM_ENG", _Entity.UOM_ENG);
				// Delete permissions are added to the key condition; a row outside them is treated
				// like a missing one and gives DataNotFd.
				_DataPermission.DeleteCondition (objCondition);
     			EntityObject oEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
				if (oEntityObject != null) {
					if (oEntityObject.Verified) {
						Trans.DeleteEntity(oEntityObject);
					} else {
						_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataNotFd", ""));
						return _Entity;
					}
				} else 
					_Entity.Exceptions.Add (new LogisticException ("ITEM_NO", "DataNotFd", ""));
			}
			return _Entity;
		}
		/// <summary>
		/// [ UserDefine ]
		/// </summary>
		public UID02126AE UserDefine(XEventArgs cMethod, UID02126AE _Entity) {
			// Hook for screen-specific actions; here it returns the entity without change.
			return _Entity;
		}
		#endregion
	}
}
