/*
 * Records one status step for a business number BSNO, with whether and when it was completed, who
 * completed it, and an order number. Each property reads and writes its private field directly
 * with no conversion.
 */
using System;
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    public class OpStatusListEntity 
    {
        private string _ST_ID;
        private string _BSNO;
        private string _STATUS;
        /// <summary>
        /// ISCOMP is a string rather than a bool, so completion is whatever text the caller stores,
        /// and comparisons must use that same text.
        /// </summary>
        private string _ISCOMP;
        /// <summary>
        /// _COMPTIME has no initialiser and reads as DateTime.MinValue until a completion time is
        /// assigned.
        /// </summary>
        private DateTime _COMPTIME;
        private string _COMPOP;
        private string _REMARK;
        private string _INPUTBY;    
        private string _ORDNO;
        /// <summary>
        /// STATUS_OPSEAE is a second status string kept beside STATUS, and the class does not
        /// derive one from the other.
        /// </summary>
        private string _STATUS_OPSEAE;
	            
        public OpStatusListEntity() 
        {
        }	
	
        public string ST_ID
        {
	    set{ _ST_ID=value;}
	    get{return _ST_ID;}
        }
        public string BSNO
        {
	    set{ _BSNO=value;}
	    get{return _BSNO;}
        }
        public string STATUS
        {
	    set{ _STATUS=value;}
	    get{return _STATUS;}
        }
        public string ISCOMP
        {
	    set{ _ISCOMP=value;}
	    get{return _ISCOMP;}
        }
        public DateTime COMPTIME
        {
	    set{ _COMPTIME=value;}
	    get{return _COMPTIME;}
        }
        public string COMPOP
        {
	    set{ _COMPOP=value;}
	    get{return _COMPOP;}
        }
        public string INPUTBY
        {
            set { _INPUTBY = value; }
            get { return _INPUTBY; }
        }
        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        } 
        public string ORDNO
        {
            set { _ORDNO = value; }
            get { return _ORDNO; }
        } 
        public string STATUS_OPSEAE
        {
	    set{ _STATUS_OPSEAE=value;}
	    get{return _STATUS_OPSEAE;}
        } 

    }
}
