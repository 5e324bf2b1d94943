/*
 * Holds one FTP communication setting as a plain JSON-serializable object. It groups a row key and
 * CORPID, the EDINAME, server, folder and login values, and the sender and receiver codes and
 * contact fields. It has no base class and no database mapping attributes, so callers fill and
 * read it directly. Every backing field starts as an empty string, so a fresh instance serializes
 * all sixteen properties as empty strings rather than null.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.FtpSet
{
    /// <summary>
    /// JsonObject with no arguments uses opt-out member serialization, so Newtonsoft.Json writes
    /// and reads every public property below.
    /// </summary>
    [JsonObject]
    /// <summary>
    /// FTP通讯设置
    /// </summary>
    public class FtpSet
    { 
        /// <summary>
        /// GID
        /// </summary>	
        public  string GID
        {
            // Each accessor only copies its private field, with no checks, so a caller can still
            // assign null or any string.
            get { return _GID; }
            set { _GID = value; }
        }
        
        /// <summary>
        /// CORPID
        /// </summary>	
        public  string CORPID 
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        
        /// <summary>
        /// EDINAME
        /// </summary>	
        public  string EDINAME 
        {
            get { return _EDINAME; }
            set { _EDINAME = value; }
        }
        
        /// <summary>
        /// SERVERIP
        /// </summary>	
        public  string SERVERIP 
        {
            // Stored as free text; no format check is made on the server value or on the folder
            // below.
            get { return _SERVERIP; }
            set { _SERVERIP = value; }
        }
        
        /// <summary>
        /// FOLDERNAME
        /// </summary>	
        public  string FOLDERNAME 
        {
            get { return _FOLDERNAME; }
            set { _FOLDERNAME = value; }
        }
        
        /// <summary>
        /// USERNAME
        /// </summary>	
        public  string USERNAME 
        {
            get { return _USERNAME; }
            set { _USERNAME = value; }
        }
        
        /// <summary>
        /// PASSWORD
        /// </summary>	
        public  string PASSWORD 
        {
            get { return _PASSWORD; }
            set { _PASSWORD = value; }
        }
        
        /// <summary>
        /// SENDCODE
        /// </summary>	
        public  string SENDCODE 
        {
            // SENDCODE and RECEIVECODE are independent strings, and nothing here ties them to each
            // other or to EDINAME.
            get { return _SENDCODE; }
            set { _SENDCODE = value; }
        }
        
        /// <summary>
        /// RECEIVECODE
        /// </summary>	
        public  string RECEIVECODE 
        {
            get { return _RECEIVECODE; }
            set { _RECEIVECODE = value; }
        }
        
        /// <summary>
        /// SENDNAME
        /// </summary>	
        public  string SENDNAME 
        {
            // The SEND-prefixed properties sit together and the RECEIVE-prefixed ones follow. Each
            // is a separate string with its own empty default, so setting one leaves the others
            // unchanged.
            get { return _SENDNAME; }
            set { _SENDNAME = value; }
        }
        
        /// <summary>
        /// SENDATTN
        /// </summary>	
        public  string SENDATTN 
        {
            get { return _SENDATTN; }
            set { _SENDATTN = value; }
        }
        
        /// <summary>
        /// SENDTEL
        /// </summary>	
        public  string SENDTEL 
        {
            get { return _SENDTEL; }
            set { _SENDTEL = value; }
        }
        
        /// <summary>
        /// SENDEMAIL
        /// </summary>	
        public  string SENDEMAIL 
        {
            get { return _SENDEMAIL; }
            set { _SENDEMAIL = value; }
        }
        
        /// <summary>
        /// RECEIVEOP
        /// </summary>	
        public  string RECEIVEOP 
        {
            get { return _RECEIVEOP; }
            set { _RECEIVEOP = value; }
        }
        
        /// <summary>
        /// RECEIVESALE
        /// </summary>	
        public  string RECEIVESALE 
        {
            get { return _RECEIVESALE; }
            set { _RECEIVESALE = value; }
        }
        
        /// <summary>
        /// RECEIVEDEPT
        /// </summary>	
        public  string RECEIVEDEPT 
        {
            get { return _RECEIVEDEPT; }
            set { _RECEIVEDEPT = value; }
        }
        
        /// <summary>
        /// The fields are declared after the properties, but their string.Empty initializers still
        /// run at construction, before any JSON values are assigned. Members absent from incoming
        /// JSON therefore stay empty.
        /// </summary>
        private string _GID = string.Empty;
        private string _CORPID = string.Empty;
        private string _EDINAME = string.Empty;
        private string _SERVERIP = string.Empty;
        private string _FOLDERNAME = string.Empty;
        private string _USERNAME = string.Empty;
        private string _PASSWORD = string.Empty;
        private string _SENDCODE = string.Empty;
        private string _RECEIVECODE = string.Empty;
        private string _SENDNAME = string.Empty;
        private string _SENDATTN = string.Empty;
        private string _SENDTEL = string.Empty;
        private string _SENDEMAIL = string.Empty;
        private string _RECEIVEOP = string.Empty;
        private string _RECEIVESALE = string.Empty;
        private string _RECEIVEDEPT = string.Empty;
    }
}
