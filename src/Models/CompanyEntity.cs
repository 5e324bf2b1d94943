/*
 * Holds one company's record as plain get/set properties, each backed by its own field with no
 * checks or conversion. Nothing here loads or saves it, so callers fill and read the properties
 * directly. Strings start as null, the two DateTime values as DateTime.MinValue and the two bool
 * flags as false until they are set.
 */
using System;

namespace CalbeRo.Models
{
    public class CompanyEntity
    {
         /// <summary>
         /// GID is a string like the other identifiers, so null is allowed and no format is
         /// enforced.
         /// </summary>
         string _GID;

          public string GID {
              get { return _GID; }
              set { _GID = value; }
          }
         string _NAME;

          public string NAME {
              get { return _NAME; }
              set { _NAME = value; }
          }
         string _CODENAME;

          public string CODENAME {
              get { return _CODENAME; }
              set { _CODENAME = value; }
          }
         string _ADDRESS;

          public string ADDRESS {
              get { return _ADDRESS; }
              set { _ADDRESS = value; }
          }
         string _POSTCODE;

          public string POSTCODE {
              get { return _POSTCODE; }
              set { _POSTCODE = value; }
          }
         string _OFFICEPHONE;

          public string OFFICEPHONE {
              get { return _OFFICEPHONE; }
              set { _OFFICEPHONE = value; }
          }
         string _FAX;

          public string FAX {
              get { return _FAX; }
              set { _FAX = value; }
          }
         string _EMAIL;

          public string EMAIL {
              get { return _EMAIL; }
              set { _EMAIL = value; }
          }
         string _WEBSITEURL;

          public string WEBSITEURL {
              get { return _WEBSITEURL; }
              set { _WEBSITEURL = value; }
          }
         string _LICENSECODE;

          public string LICENSECODE {
              get { return _LICENSECODE; }
              set { _LICENSECODE = value; }
          }
         string _TAXCODE;

          public string TAXCODE {
              get { return _TAXCODE; }
              set { _TAXCODE = value; }
          }
         string _CREATEUSER;

          public string CREATEUSER {
              get { return _CREATEUSER; }
              set { _CREATEUSER = value; }
          }
         /// <summary>
         /// Backs CreateTime, whose casing differs from the other properties. Because DateTime is a
         /// value type, it reads as DateTime.MinValue when never set rather than null.
         /// </summary>
         DateTime _createTime;

          public DateTime CreateTime {
              get { return _createTime; }
              set { _createTime = value; }
          }
         string _MODIFIEDUSER;

          public string MODIFIEDUSER {
              get { return _MODIFIEDUSER; }
              set { _MODIFIEDUSER = value; }
          }
         /// <summary>
         /// Like _createTime, an unset value reads as DateTime.MinValue, so a caller cannot tell an
         /// unset time from that value.
         /// </summary>
         DateTime _MODIFIEDTIME;

          public DateTime MODIFIEDTIME {
              get { return _MODIFIEDTIME; }
              set { _MODIFIEDTIME = value; }
          }
         /// <summary>
         /// Both flags default to false, so an entity that was never filled reads as neither
         /// deleted nor disabled.
         /// </summary>
         bool _ISDELETED;

          public bool ISDELETED {
              get { return _ISDELETED; }
              set { _ISDELETED = value; }
          }
         bool _ISDISABLE;

          public bool ISDISABLE {
              get { return _ISDISABLE; }
              set { _ISDISABLE = value; }
          }
         /// <summary>
         /// Stored as a plain string; nothing here checks that it names another entity's GID.
         /// </summary>
         string _PARENTID;

          public string PARENTID {
              get { return _PARENTID; }
              set { _PARENTID = value; }
          }
         string _FULLNAME;

          public string FULLNAME {
              get { return _FULLNAME; }
              set { _FULLNAME = value; }
          }
         string _ENNAME;

          public string ENNAME {
              get { return _ENNAME; }
              set { _ENNAME = value; }
          }
         string _ENADDRESS;

          public string ENADDRESS {
              get { return _ENADDRESS; }
              set { _ENADDRESS = value; }
          }
         /// <summary>
         /// The getter hands out the same array it stored, so changing its bytes through one
         /// reference changes what every holder of the entity sees.
         /// </summary>
         byte[] _LOGO;

          public byte[] LOGO {
              get { return _LOGO; }
              set { _LOGO = value; }
          }
         string _BillRises;

          public string BillRises {
              get { return _BillRises; }
              set { _BillRises = value; }
          }
         string _ChequePayable;

          public string ChequePayable {
              get { return _ChequePayable; }
              set { _ChequePayable = value; }
          }
         /// <summary>
         /// The five PRTHEADXML properties are independent strings; nothing here ties them together
         /// or checks their content.
         /// </summary>
         string _PRTHEADXML1;

          public string PRTHEADXML1 {
              get { return _PRTHEADXML1; }
              set { _PRTHEADXML1 = value; }
          }
         string _PRTHEADXML2;

          public string PRTHEADXML2 {
              get { return _PRTHEADXML2; }
              set { _PRTHEADXML2 = value; }
          }
         string _PRTHEADXML3;

          public string PRTHEADXML3 {
              get { return _PRTHEADXML3; }
              set { _PRTHEADXML3 = value; }
          }
         string _PRTHEADXML4;

          public string PRTHEADXML4 {
              get { return _PRTHEADXML4; }
              set { _PRTHEADXML4 = value; }
          }
         string _PRTHEADXML5;

          public string PRTHEADXML5 {
              get { return _PRTHEADXML5; }
              set { _PRTHEADXML5 = value; }
          }
         /// <summary>
         /// Like every property here, this may be null and is never checked.
         /// </summary>
         string _BANKSHEAD;

          public string BANKSHEAD {
              get { return _BANKSHEAD; }
              set { _BANKSHEAD = value; }
          }
    }
}
