/*
 * Holds the summary totals of a funds report, balances per currency plus overall figures, as a
 * plain JSON-serializable object. All seven decimals start at zero, and BALANCETTL is not derived
 * from the per-currency balances here; it holds whatever the caller sets.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsRptCwFunds {
	[JsonObject]
	public class CwFundsSum {
		private decimal _BALANCERMB = 0;
		public decimal BALANCERMB {
			get { return _BALANCERMB; }
			set { _BALANCERMB = value; }
		}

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

		private decimal _BALANCETTL = 0;
		public decimal BALANCETTL {
			get { return _BALANCETTL; }
			set { _BALANCETTL = value; }
		}
		
		private decimal _NODRTTL = 0;
		public decimal NODRTTL {
			get { return _NODRTTL; }
			set { _NODRTTL = value; }
		}

		private decimal _NOCRTTL = 0;
		public decimal NOCRTTL {
			get { return _NOCRTTL; }
			set { _NOCRTTL = value; }
		}

		private decimal _TTL = 0;
		public decimal TTL {
			get { return _TTL; }
			set { _TTL = value; }
		}
	}
}
