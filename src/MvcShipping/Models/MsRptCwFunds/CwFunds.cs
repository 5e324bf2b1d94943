/*
 * Carries one line of a funds report as a plain serializable object; it derives from no model base
 * class, sets no table name and has no ModelDB attributes. Text fields default to string.Empty and
 * amounts to zero, and no property computes anything, so debit, credit and balance figures hold
 * exactly what the caller assigns. The bill date and settle time are strings, kept in whatever
 * format they are given.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsRptCwFunds {
	[JsonObject]
	public class CwFunds {
		private string _GID = string.Empty;
		public string GID {
			get { return _GID; }
			set { _GID = value; }
		}

		private string _BILLDATE = string.Empty;
		public string BILLDATE {
			get { return _BILLDATE; }
			set { _BILLDATE = value; }
		}

		private string _BILLNO = string.Empty;
		public string BILLNO {
			get { return _BILLNO; }
			set { _BILLNO = value; }
		}

		private string _CUSTOMERNAME = string.Empty;
		public string CUSTOMERNAME {
			get { return _CUSTOMERNAME; }
			set { _CUSTOMERNAME = value; }
		}

		private string _FEENAME = string.Empty;
		public string FEENAME {
			get { return _FEENAME; }
			set { _FEENAME = value; }
		}

		private string _CURRENCY = string.Empty;
		public string CURRENCY {
			get { return _CURRENCY; }
			set { _CURRENCY = value; }
		}

		private string _ACCOUNT = string.Empty;
		public string ACCOUNT {
			get { return _ACCOUNT; }
			set { _ACCOUNT = value; }
		}

		private string _ACCOUNTREF = string.Empty;
		public string ACCOUNTREF {
			get { return _ACCOUNTREF; }
			set { _ACCOUNTREF = value; }
		}

		private string _FEETYPE = string.Empty;
		public string FEETYPE {
			get { return _FEETYPE; }
			set { _FEETYPE = value; }
		}

		private string _BILLTYPE = string.Empty;
		public string BILLTYPE {
			get { return _BILLTYPE; }
			set { _BILLTYPE = value; }
		}

		private string _SETTLEUSER = string.Empty;
		public string SETTLEUSER {
			get { return _SETTLEUSER; }
			set { _SETTLEUSER = value; }
		}

		private string _SETTLETIME = string.Empty;
		public string SETTLETIME {
			get { return _SETTLETIME; }
			set { _SETTLETIME = value; }
		}

		private string _REMARK = string.Empty;
		public string REMARK {
			get { return _REMARK; }
			set { _REMARK = value; }
		}

		/// <summary>
		/// DR and CR sit beside AMOUNTDR and AMOUNTCR with no link between the pairs in this class;
		/// setting one pair leaves the other at zero.
		/// </summary>
		private decimal _DR = 0;
		public decimal DR {
			get { return _DR; }
			set { _DR = value; }
		}

		private decimal _CR = 0;
		public decimal CR {
			get { return _CR; }
			set { _CR = value; }
		}

		private decimal _AMOUNTDR = 0;
		public decimal AMOUNTDR {
			get { return _AMOUNTDR; }
			set { _AMOUNTDR = value; }
		}

		private decimal _AMOUNTCR = 0;
		public decimal AMOUNTCR {
			get { return _AMOUNTCR; }
			set { _AMOUNTCR = value; }
		}

		private decimal _BALANCE = 0;
		public decimal BALANCE {
			get { return _BALANCE; }
			set { _BALANCE = value; }
		}

		private decimal _AMOUNTUSDDR = 0;
		public decimal AMOUNTUSDDR {
			get { return _AMOUNTUSDDR; }
			set { _AMOUNTUSDDR = value; }
		}

		private decimal _AMOUNTUSDCR = 0;
		public decimal AMOUNTUSDCR {
			get { return _AMOUNTUSDCR; }
			set { _AMOUNTUSDCR = value; }
		}

		/// <summary>
		/// USD has debit, credit and balance fields, while HKD has only a balance.
		/// </summary>
		private decimal _BALANCEUSD = 0;
		public decimal BALANCEUSD {
			get { return _BALANCEUSD; }
			set { _BALANCEUSD = value; }
		}

		private decimal _BALANCEHKD = 0;
		public decimal BALANCEHKD {
			get { return _BALANCEHKD; }
			set { _BALANCEHKD = value; }
		}

		/// <summary>
		/// Defaults to zero, not one, so an unset rate multiplied into an amount gives zero.
		/// </summary>
		private decimal _EXCHANGERATE = 0;
		public decimal EXCHANGERATE {
			get { return _EXCHANGERATE; }
			set { _EXCHANGERATE = value; }
		}
	}

	/// <summary>
	/// Same shape as the class of this name in the sea-order namespace; the separate namespaces
	/// keep the two from clashing, and BSNO here also starts as null.
	/// </summary>
	public class MsOpZenmerioDetailRefMsOpZenmerio {
		private string _BSNO;
		public string BSNO {
			get { return _BSNO; }
			set { _BSNO = value; }
		}
	}
}
