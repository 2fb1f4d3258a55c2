/*
 * Holds one record as string fields, with five of them tied by AttributeMapping to columns of the
 * PPOHDTM table, and status, activity, security and audit values carried beside them. A new
 * instance starts with empty strings, a DATA_STATUS_CODE of "Unproven", a USECURITY_RIGHT of 50, a
 * new Wxf and an empty Exceptions list. The UI controller passes this entity to the model and back
 * to the view. It reads DATA_STATUS_CODE and Exceptions to decide whether a result is shown or
 * committed.
 */
namespace Ixlelin.UserPanel 
{
using System.Collections.Generic;
	using Dot.StreamObject;



	/// <summary>
	/// Summary description for UID02809AEEntity.
	/// </summary>
	public class UID02809AE : EntityObject
	{
	
		#region 'Member(s)'

			private string _PPO_NO = "";
			private string _ODTP_STATUS = "";
			private string _ODTP_CODE = "";
			private string _COMP_CODE = "";
			private string _PPO_ODTP_RMKS = "";
			private string _DATA_ATVT_CODE = "";
			/// <summary>
			/// Starts as "Unproven". The controller copies a retrieved entity into the view only
			/// when this reads "Verified", so an entity the model never marks stays out of the
			/// view.
			/// </summary>
			private string _DATA_STATUS_CODE =  "Unproven";
			/// <summary>
			/// Public field, empty at creation. The controller treats Count == 0 after a model call
			/// as success, and only then commits and shows the entity.
			/// </summary>
			public List<LogisticException> Exceptions = new List<LogisticException>();
			private string _ATVT_CODE = "";
			private string _P_DATA = "";
			/// <summary>
			/// Made with the entity, so the getter returns an object unless a caller sets null.
			/// </summary>
			private Wxf _Wxf = new Wxf();
			private string _USECURITY_CODE1 = "";
			private string _USECURITY_CODE2 = "";
			private string _USECURITY_CODE3 = "";
			private string _USECURITY_CODE4 = "";
			private string _USECURITY_CODE5 = "";
			private string _USECURITY_CODE6 = "";
			private int _USECURITY_RIGHT = 50;
			private string _UZADD_DATE = "";
			private string _UZADD_USER = "";
			private string _UZCHG_DATE = "";
			private string _UZCHG_USER = "";

		#endregion

		#region 'Constructor(s)'
		public UID02809AE()
		{
		}
		#endregion

		#region 'Property Interface(s)'


		/// <summary>
		/// Only the five PPOHDTM properties carry AttributeMapping. The status, security and audit
		/// properties below have no column mapping here.
		/// </summary>
		[AttributeMapping(TableName = "PPOHDTM" , ColumnName = "PPO_NO" )]
		public string PPO_NO
		{
			get
			{
				return _PPO_NO;
			}
			set
			{
				_PPO_NO = value;
			}
		}

		[AttributeMapping(TableName = "PPOHDTM", ColumnName = "ODTP_STATUS")]
		public string ODTP_STATUS
		{
			get
			{
				return _ODTP_STATUS;
			}
			set
			{
				_ODTP_STATUS = value;
			}
		}

		[AttributeMapping(TableName = "PPOHDTM", ColumnName = "ODTP_CODE")]
		public string ODTP_CODE
		{
			get
			{
				return _ODTP_CODE;
			}
			set
			{
				_ODTP_CODE = value;
			}
		}

		[AttributeMapping(TableName = "PPOHDTM", ColumnName = "COMP_CODE")]
		public string COMP_CODE
		{
			get
			{
				return _COMP_CODE;
			}
			set
			{
				_COMP_CODE = value;
			}
		}

		[AttributeMapping(TableName = "PPOHDTM", ColumnName = "PPO_ODTP_RMKS")]
		public string PPO_ODTP_RMKS
		{
			get
			{
				return _PPO_ODTP_RMKS;
			}
			set
			{
				_PPO_ODTP_RMKS = value;
			}
		}

		public string DATA_STATUS_CODE
		{
			set
			{
				_DATA_STATUS_CODE = value;
			}
			get
			{
				return _DATA_STATUS_CODE;
			}
		}

		public string DATA_ATVT_CODE
		{
			set
			{
				_DATA_ATVT_CODE = value;
			}
			get
			{
				return _DATA_ATVT_CODE;
			}
		}

		public string ATVT_CODE
		{
			get
			{
				return _ATVT_CODE;
			}
			set
			{
				_ATVT_CODE = value;
			}
		}

		public string P_DATA
		{
			set			
			{
				_P_DATA = value;				
			}
			get			
			{
				return _P_DATA;				
			}
		}

		public Wxf Wxf
		{
			set			
			{
				_Wxf = value;				
			}
			get			
			{
				return _Wxf;				
			}
		}

		/// <summary>
		/// Read-only and built on each read from PPO_NO. It makes the text "PPO_NO=" plus the value
		/// and Base64-encodes it. For example, PPO_NO "A1" yields the encoding of "PPO_NO=A1". This
		/// key=value shape is what the PICKUP branch of the controller reads back under the key
		/// "PPO_NO".
		/// </summary>
		public string PK_DATA
		{
			get			
			{
				return Ixlelin.Framework.Util.ZZGeneral.Base64Encoder("PPO_NO=" + PPO_NO);
			}
		}

		/// <summary>
		/// The six security codes and USECURITY_RIGHT are plain stored values with no mapping or
		/// checks.
		/// </summary>
		public string USECURITY_CODE1
		{
			set			
			{
				_USECURITY_CODE1 = value;				
			}
			get			
			{
				return _USECURITY_CODE1;				
			}
		}

		public string USECURITY_CODE2
		{
			set			
			{
				_USECURITY_CODE2 = value;				
			}
			get			
			{
				return _USECURITY_CODE2;				
			}
		}

		public string USECURITY_CODE3
		{
			set			
			{
				_USECURITY_CODE3 = value;				
			}
			get			
			{
				return _USECURITY_CODE3;				
			}
		}

		public string USECURITY_CODE4
		{
			set			
			{
				_USECURITY_CODE4 = value;				
			}
			get			
			{
				return _USECURITY_CODE4;				
			}
		}

		public string USECURITY_CODE5
		{
			set			
			{
				_USECURITY_CODE5 = value;				
			}
			get			
			{
				return _USECURITY_CODE5;				
			}
		}

		public string USECURITY_CODE6
		{
			set			
			{
				_USECURITY_CODE6 = value;				
			}
			get			
			{
				return _USECURITY_CODE6;				
			}
		}

		public int USECURITY_RIGHT
		{
			set			
			{
				_USECURITY_RIGHT = value;				
			}
			get			
			{
				return _USECURITY_RIGHT;				
			}
		}

		/// <summary>
		/// Audit dates are kept as strings, so no parsing or format check happens here.
		/// </summary>
		public string UZADD_DATE
		{
			set			
			{
				_UZADD_DATE = value;				
			}
			get			
			{
				return _UZADD_DATE;				
			}
		}

		public string UZADD_USER
		{
			set			
			{
				_UZADD_USER = value;				
			}
			get			
			{
				return _UZADD_USER;				
			}
		}

		public string UZCHG_DATE
		{
			set			
			{
				_UZCHG_DATE = value;				
			}
			get			
			{
				return _UZCHG_DATE;				
			}
		}

		public string UZCHG_USER
		{
			set			
			{
				_UZCHG_USER = value;				
			}
			get			
			{
				return _UZCHG_USER;				
			}
		}

		#endregion
	}
}
