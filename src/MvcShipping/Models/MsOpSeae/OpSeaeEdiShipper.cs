/*
 * Carries one shipper's name, three address lines, city, postcode, country code, province, contact
 * and phone as a plain object that Newtonsoft.Json can serialize. It has no base class or database
 * mapping. The properties only read and write their fields, with no trimming, length limit or
 * formatting applied here.
 */
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpSeae
{
    /// <summary>
    /// EDI转换CSV 发货人
    /// </summary>
    [JsonObject]
    public class OpSeaeEdiShipper
    {   
        
        /// <summary>
        /// SHIPPERNAME
        /// </summary>	
        public  string SHIPPERNAME 
        {
            get { return _shippername; }
            set { _shippername = value; }
        }
        
        /// <summary>
        /// ADDR1
        /// </summary>	
        public  string ADDR1 
        {
            // The address is split across ADDR1 to ADDR3. Each line is independent, and an unused
            // line stays an empty string.
            get { return _addr1; }
            set { _addr1 = value; }
        }
        
        /// <summary>
        /// ADDR2
        /// </summary>	
        public  string ADDR2 
        {
            get { return _addr2; }
            set { _addr2 = value; }
        }
        
        /// <summary>
        /// ADDR3
        /// </summary>	
        public  string ADDR3 
        {
            get { return _addr3; }
            set { _addr3 = value; }
        }
        
        /// <summary>
        /// CITY
        /// </summary>	
        public  string CITY 
        {
            get { return _city; }
            set { _city = value; }
        }
        
        /// <summary>
        /// POSTCODE
        /// </summary>	
        public  string POSTCODE 
        {
            get { return _postcode; }
            set { _postcode = value; }
        }
        
        /// <summary>
        /// COUNTRYCODE
        /// </summary>	
        public  string COUNTRYCODE 
        {
            get { return _countrycode; }
            set { _countrycode = value; }
        }
        
        /// <summary>
        /// PROVINCE
        /// </summary>	
        public  string PROVINCE 
        {
            get { return _province; }
            set { _province = value; }
        }
        
        /// <summary>
        /// ATTN
        /// </summary>	
        public  string ATTN 
        {
            get { return _attn; }
            set { _attn = value; }
        }
        
        /// <summary>
        /// TEL
        /// </summary>	
        public  string TEL 
        {
            get { return _tel; }
            set { _tel = value; }
        }
        

        /// <summary>
        /// These fields start as empty strings, so serializing a new shipper writes empty values
        /// rather than nulls for them.
        /// </summary>
        private string _shippername = "";
        private string _addr1 = "";
        private string _addr2 = "";
        private string _addr3 = "";
        private string _city = "";
        private string _postcode = "";
        private string _countrycode = "";
        /// <summary>
        /// _province is the only field without an initializer, so PROVINCE is null on a new object
        /// while every other property is empty. String methods called on it throw
        /// NullReferenceException until it is set.
        /// </summary>
        private string _province;
        private string _attn = "";
        private string _tel = "";
    }
}
