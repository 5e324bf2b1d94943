/*
 * Turns booking data into a plain-text EDI message. Each record starts with a two-digit tag,
 * separates its fields with ":" and ends with "'" plus CRLF. Each GetNpsesaNN method builds the
 * record or records for one tag from entity properties, op_ctn and op_seae_hs rows, and EDICODE
 * lookups in code tables, all read through a T_ALL_DA it creates itself. Free values pass through
 * getEDIFormat so their separators are escaped with "?", and getEDISUB picks where long free text
 * is cut into fixed-width fields. Overloads that take a TopSeaeBillmanageEntity read some fields
 * from it and the rest from TopSeaeEntity. The class has no fields, so the methods share no state
 * and the caller joins the returned strings.
 */
using System;
using System.Linq;
using System.Text;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    public class EDIExportDA
    {
        /// <summary>
        /// Reports whether int.Parse accepts the text. "42" and "-7" give true, while "1.5", "",
        /// null or a value beyond the Int32 range make int.Parse throw and give false. Every
        /// exception is caught, so the method itself does not throw.
        /// </summary>
        public bool IsNumeric(string s)
        {
            int a;
            bool b = true;
            try
            {
                a = int.Parse(s);
            }
            catch
            {
                a = 0;
                b = false;
            }
            return b;
        }

        /// <summary>
        /// Puts a "?" before each of the four characters that carry meaning in the message. The "?"
        /// pass must run first: if it ran last, it would double the "?" just inserted before ' +
        /// and :. Example: "A:B?" becomes "A:B??" and then "A?:B??".
        /// </summary>
        public string getEDIFormat(string str)
        {
            str = str.Replace("?","??");
            str = str.Replace("'", "?'");
            str = str.Replace("+", "?+");
            str = str.Replace(":", "?:");
 
            return str;
        }

        /// <summary>
        /// Picks where to cut a chunk of length iold. It returns the index of the last space or ; ,
        /// . : / - + ( ). That character is left out of the piece and starts the remainder. When no
        /// break character is found, or the last one is more than 15 characters before iold, it
        /// returns iold and cuts hard. Example with iold 35: a last space at 20 gives 20
        /// (35-20=15), and a last space at 19 gives 35 (35-19=16). The cut never passes trailing
        /// blanks and never leaves a lone "?" escape at the end of the piece.
        /// </summary>
        public Int32 getEDISUB(string str, Int32 iold)
        {
            Int32 lastpos = 0;
            Int32 maxpos=0;
            // The search starts from the last space, and each later check keeps the larger index,
            // so maxpos ends at the rightmost of the ten break characters. LastIndexOf gives -1
            // for a missing character, and -1 never beats a found index.
            lastpos = str.LastIndexOf(" ");
            maxpos = lastpos;

            lastpos = str.LastIndexOf(";");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            lastpos = str.LastIndexOf(",");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            lastpos = str.LastIndexOf(".");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            lastpos = str.LastIndexOf(":");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            lastpos = str.LastIndexOf("/");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            lastpos = str.LastIndexOf("-");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            lastpos = str.LastIndexOf("+");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            lastpos = str.LastIndexOf("(");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            lastpos = str.LastIndexOf(")");
            if (lastpos > maxpos)
            {
                maxpos = lastpos;
            }

            // This is reached only when none of the ten characters occurs, because every found
            // index is 0 or more. Example: "ABCDEFG" gives -1 from each search, so the cut falls
            // back to iold.
            if (maxpos == -1)
            {
                maxpos = iold;
            }

            // A break character more than 15 positions back counts as too far. With iold 70, index
            // 55 is kept (70-55=15) and index 54 is rejected (16), giving a hard cut at 70.
            if (iold - maxpos > 15)
            {
                maxpos = iold;
            }

            // The callers cut the trimmed chunk, so the cut must stay within it.
            if (maxpos > str.TrimEnd().Length)
            {
                maxpos = str.TrimEnd().Length;
            }

            // An odd run of "?" before the cut would end the piece with an escape; cut before it.
            Int32 qq = 0;
            // Counts the "?" characters that end just before maxpos. The qq < maxpos test stops at
            // the start of the string, so the index never drops below 0.
            while (qq < maxpos && str[maxpos - qq - 1] == '?')
            {
                qq++;
            }
            // Example: in "AB?:CD" the cut lands on the ":" at index 3. One "?" precedes it, so
            // the cut moves to 2: the piece is "AB" and the remainder begins with the whole escape
            // "?:". A run of two "?" is an escaped "?", so it is even and leaves the cut alone.
            // When the run reaches back to index 0, the cut is not moved.
            if (qq % 2 == 1 && qq < maxpos)
            {
                maxpos = maxpos - 1;
            }

            // When iold is above 15 and str does not start with a blank, the result is at least 1.
            // When str is iold characters long, the result is at most iold. Each caller's cut
            // therefore removes at least one character.
            return maxpos;
        }

        /// <summary>
        /// Zero-pads short numbers to three characters for the sequence numbers of records 41, 43,
        /// 44 and 47. "7" gives "007" and "12" gives "012", while "123", longer text and "" come
        /// back unchanged. The length test uses the trimmed text, but the zeros are added to snum
        /// as passed.
        /// </summary>
        public string getEDINUM(string snum)
        {
            if (snum.Trim().Length == 1)
            {
                snum = "00" + snum;
            }
            else if (snum.Trim().Length == 2)
            {
                snum = "0" + snum;
            }

            return snum;
        }

        /// <summary>
        /// Keeps the trimmed text from its first "." onward, dot included. "V.123" gives ".123" and
        /// "A.B.C" gives ".B.C". Text without a dot comes back trimmed and otherwise unchanged.
        /// </summary>
        public string CutVoyNo(string str)
        {
            Int32 cc = 0;
            // IndexOf runs on the trimmed text, so cc indexes that same trimmed string in the
            // Substring below.
            cc = str.Trim().IndexOf(".");
            if (cc > -1)
            {
                str = str.Trim().Substring(cc);
            }

            return str.Trim();
        }

        /// <summary>
        /// Empty input falls back to the database server's current time. ii 1 gives yyyyMMdd. ii 2
        /// gives yyMMdd:HHmmss, where "HH" is the 24-hour clock. Any other ii
        /// returns the input trimmed and unformatted. DateTime.Parse throws on text it cannot read.
        /// </summary>
        public string getdate(string str,Int32 ii)
        {
            T_ALL_DA dda = new T_ALL_DA();

            if (str.Trim() == "")
            {
                // The fallback time comes back from GetStrSQL as text and is then parsed like any
                // caller input. A blank input therefore costs a database round trip.
                str = dda.GetStrSQL("sdate", "select getdate() as sdate ").Trim();
            }

            if (ii == 1)
            {
                str = DateTime.Parse(str).ToString("yyyyMMdd").Trim();
            }
            else if (ii == 2)
            {
                // The string is parsed twice, once for each half. Both halves come from the same
                // text, so the date and time describe the same moment. The HHmmss half is six
                // digits even for early hours, such as 090502.
                str = DateTime.Parse(str).ToString("yyMMdd").Trim() + ":" + DateTime.Parse(str).ToString("HHmmss").Trim();
            }

            return str.Trim();
        }

        /// <summary>
        /// Returns true at the first character that gb2312 encodes as two bytes, and false when
        /// every character takes one byte. An empty string gives false, and plain ASCII text gives
        /// false. Each character is encoded on its own, so the scan stops at the first match.
        /// </summary>
        public bool getISCN(string str)
        {
            string tempstr;
            for (Int32 i = 0; i < str.Length; i++)
            {
                tempstr = str.Substring(i, 1);
                byte[] sarr = System.Text.Encoding.GetEncoding("gb2312").GetBytes(tempstr);
                if (sarr.Length == 2) { return true; }
            }
            return false;//没有中文
        }

        /// <summary>
        /// Header line. The timestamp comes from the database server clock, not the web host, in
        /// the yyMMddHHmmss form ("HH" is 24-hour). The fixed "2.0" closes the line.
        /// </summary>
        public string GetNpsesa00(TopSeaeEntity TopSeaeEntity, string rblFILEFUNCTION, string tbSENDERCODE,string tbRECEIVERCODE)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            // Every caller-supplied value goes through getEDIFormat. Without it, a ":" or "'"
            // inside a value would split the field or end the record early.
            tempnps = getEDIFormat(rblFILEFUNCTION.Trim());
            // Tag 00 is followed by two fixed literals and then the file function. Later records
            // test the file function too: "3" makes records 14 and 40 use ORDERNO.
            nps = "00:IFTMBF:BOOKING:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(tbSENDERCODE.Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(tbRECEIVERCODE.Trim());
            nps = nps + tempnps + ":";
            // DateTime.Parse throws if the sdate text is not a date. The yyMMddHHmmss form packs
            // date and time into one 12-digit field with no separator.
            tempnps = dda.GetStrSQL("sdate", "select getdate() as sdate ").Trim();
            tempnps = DateTime.Parse(tempnps).ToString("yyMMddHHmmss").Trim();
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PORTLOADID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PORTDISCHARGEID.ToString().Trim());
            // The last field carries the fixed "2.0". The apostrophe ends the record, and CRLF
            // puts each record on its own line.
            nps = nps + tempnps + ":2.0'\r\n";
            return nps;
        }

        /// <summary>
        /// Record 10 holds VESSELID, VESSEL and VOYNO, one empty field, CARRIER, the lane's EDICODE
        /// and LANE itself.
        /// </summary>
        public string GetNpsesa10(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeEntity.VESSELID.ToString().Trim());
            nps = nps + "10:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.VESSEL.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.VOYNO.ToString().Trim());
            nps = nps + tempnps + ":";
            // The empty field keeps CARRIER and the lane fields at their fixed positions; without
            // it, every later field would shift left by one.
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.CARRIER.ToString().Trim());
            nps = nps + tempnps + ":";
            // LANE has its single quotes doubled to sit inside the SQL string literal. The EDICODE
            // that comes back is only trimmed, not passed through getEDIFormat, so it is written
            // as stored.
            tempnps = dda.GetStrSQL("EDICODE", "select EDICODE from code_lanes where LANE='" + TopSeaeEntity.LANE.ToString().Trim().Replace("'", "''") + "'").Trim();
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.LANE.ToString().Trim());
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Record 12 writes four id and name pairs in this order: PORTLOADID/PORTLOAD,
        /// PORTDISCHARGEID/PORTDISCHARGE, PLACEDELIVERYID/PLACEDELIVERY and
        /// DESTINATIONID/DESTINATION. Seven empty fields follow.
        /// </summary>
        public string GetNpsesa12(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeEntity.PORTLOADID.ToString().Trim());
            nps = nps + "12:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PORTLOAD.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PORTDISCHARGEID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PORTDISCHARGE.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PLACEDELIVERYID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PLACEDELIVERY.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.DESTINATIONID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.DESTINATION.ToString().Trim());
            nps = nps + tempnps + ":";
            // The seven empty fields bring the record to its full field count. Six end in ":" and
            // the last ends in the apostrophe.
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Record 14 holds the issuing party code, an empty field, a qualifier letter with its
        /// reference number, three empty fields, SERVICE and the freight EDICODE. Seven empty
        /// fields, MBLNO and a final empty field follow.
        /// </summary>
        public string GetNpsesa14(TopSeaeEntity TopSeaeEntity, string rblFILEFUNCTION, string tbISSUEPARTYCODE)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(tbISSUEPARTYCODE.Trim());
            nps = nps + "14:" + tempnps.Trim() + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = rblFILEFUNCTION.Trim();
            // Only "3", after trimming, takes the F branch with ORDERNO. Any other file function,
            // including an empty one, writes B with MBLNO.
            if (tempnps.Trim() == "3")//订舱
            {
                nps = nps + "F:";
                tempnps = getEDIFormat(TopSeaeEntity.ORDERNO.ToString().Trim());
                nps = nps + tempnps + ":";
            }
            else
            {
                nps = nps + "B:";
                tempnps = getEDIFormat(TopSeaeEntity.MBLNO.ToString().Trim());
                nps = nps + tempnps + ":";
            }
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.SERVICE.ToString().Trim());
            nps = nps + tempnps + ":";
            // BLFRT is looked up in code_frt the same way record 10 looks up LANE. The code is
            // written trimmed but not escaped, and record 60 repeats this lookup.
            tempnps = dda.GetStrSQL("EDICODE", "select EDICODE from code_frt where FRT='" + TopSeaeEntity.BLFRT.ToString().Trim().Replace("'", "''") + "'").Trim();
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            // MBLNO is written here whichever branch ran above. With file function 3, the record
            // therefore carries both ORDERNO and MBLNO.
            tempnps = getEDIFormat(TopSeaeEntity.MBLNO.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Record 20 has an empty field after the tag, then SHIPPER spread over five fields: two of
        /// up to 70 characters, then three of up to 35. Five empty fields close it. Lengths count
        /// characters after escaping, so each "?" from getEDIFormat uses one place of the limit.
        /// Text that does not fit the five fields is not written.
        /// </summary>
        public string GetNpsesa20(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            nps = nps + "20:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.SHIPPER.ToString().Trim());
            // Each CRLF in the text becomes LF plus a space. No CR/LF pair then stays inside a
            // record, and the space gives getEDISUB a break point right after each line feed.
            tempnps = tempnps.Replace("\r\n", "\n ");
            string piece;
            Int32 cutAt;
            for (Int32 kk = 0; kk < 2; kk++)
            {
                // A remainder shorter than the limit is written whole and cleared, and later
                // iterations then write empty fields. Example: 100 characters with no break
                // character give a 70-character field, a 30-character field and three empty ones.
                if (tempnps.Length < 71)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    // The piece is cut from the trimmed text, so a blank the previous cut left at
                    // the front is dropped first. getEDISUB then chooses the cut within these 70
                    // characters.
                    piece = tempnps.Trim().Substring(0, 70);
                    cutAt = getEDISUB(piece, 70);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    // The remainder starts at the cut, so the chosen break character begins the
                    // next field. A leading blank is removed only if the remainder is cut again; a
                    // short remainder is written as it stands.
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            // The second loop repeats the same cutting with 35-character fields. Whatever is still
            // left after it is dropped.
            for (Int32 kk = 0; kk < 3; kk++)
            {
                if (tempnps.Length < 36)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 35);
                    cutAt = getEDISUB(piece, 35);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            // Five empty fields close the record: four end in ":" and the last ends in the
            // apostrophe.
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Record 21 lays out CONSIGNEE exactly as record 20 lays out SHIPPER: an empty field, then
        /// two 70-character and three 35-character text fields. It closes with nine empty fields
        /// instead of five.
        /// </summary>
        public string GetNpsesa21(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            nps = nps + "21:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.CONSIGNEE.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            string piece;
            Int32 cutAt;
            for (Int32 kk = 0; kk < 2; kk++)
            {
                if (tempnps.Length < 71)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 70);
                    cutAt = getEDISUB(piece, 70);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            for (Int32 kk = 0; kk < 3; kk++)
            {
                if (tempnps.Length < 36)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 35);
                    cutAt = getEDISUB(piece, 35);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            // Nine empty fields close the record: eight end in ":" and the last ends in the
            // apostrophe.
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Record 22 puts a fixed "1" and an empty field after the tag. NOTIFYPARTY follows, cut
        /// into the same five text fields as records 20 and 21, and five empty fields close the
        /// record.
        /// </summary>
        public string GetNpsesa22(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            nps = nps + "22:1:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.NOTIFYPARTY.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            string piece;
            Int32 cutAt;
            for (Int32 kk = 0; kk < 2; kk++)
            {
                if (tempnps.Length < 71)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 70);
                    cutAt = getEDISUB(piece, 70);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            for (Int32 kk = 0; kk < 3; kk++)
            {
                if (tempnps.Length < 36)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 35);
                    cutAt = getEDISUB(piece, 35);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Writes one record 40 for each CTNALL value of the booking. The query groups the op_ctn
        /// rows for BSNO by CTNALL, counts each group into hj, and maps each value to its code_ctn
        /// EDICODE, falling back to CTNALL itself when code_ctn has no match. Rows come in CTNALL
        /// order and are numbered from 1 across all tables of the DataSet. A null DataSet or no
        /// rows gives an empty string.
        /// </summary>
        public string GetNpsesa40(TopSeaeEntity TopSeaeEntity,string rblFILEFUNCTION,string strHBL)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            System.Data.DataSet dall = dda.GetAllSQL("select CTNALL,EDICODE=isnull((select EDICODE from code_ctn where ctn=op_ctn.CTNALL),CTNALL),count(CTNALL) as hj from op_ctn where BSNO='" + TopSeaeEntity.BSNO.ToString().Trim().Replace("'", "''") + "' group by CTNALL order by CTNALL");
            // strHBL "0" selects the F form. Any other value, including an empty one, selects the
            // L form below.
            if (strHBL.Trim() == "0")//海运订舱单
            {
                if (dall != null)
                {
                    Int32 kk = 0;
                    foreach (System.Data.DataTable dt in dall.Tables)
                    {
                        foreach (System.Data.DataRow dr in dt.Rows)
                        {
                            kk++;
                            tempnps = getEDIFormat(dr["EDICODE"].ToString().Trim());
                            // kk is written unpadded ("1", "2"), unlike the getEDINUM numbers of
                            // records 41, 43, 44 and 47.
                            nps = nps + "40:" + kk + ":" + tempnps.Trim() + ":";
                            tempnps = getEDIFormat(dr["hj"].ToString().Trim());
                            nps = nps + tempnps + ":";
                            // F is followed by two empty fields. Example: two rows of a type whose
                            // EDICODE is X1, with ISCONTAINERSOC false, give "40:1:X1:2:F:::N:'".
                            nps = nps + "F:::";
                            tempnps = getEDIFormat(TopSeaeEntity.ISCONTAINERSOC.ToString().Trim());
                            // bool.Parse accepts only "True" or "False" in any letter case, so
                            // ISCONTAINERSOC must render as one of them. Any other text throws
                            // FormatException, and no records are returned.
                            if (bool.Parse(tempnps.Trim()))
                            {
                                nps = nps + "Y:";
                            }
                            else
                            {
                                nps = nps + "N:";
                            }
                            tempnps = "";
                            nps = nps + tempnps + "'\r\n";
                        }
                    }
                }
            }
            else
            {
                if (dall != null)
                {
                    Int32 kk = 0;
                    string BLNO = "";
                    // The reference written from the second row on is chosen once, before the
                    // loop. It is ORDERNO when the file function is "3" and MBLNO otherwise, both
                    // escaped.
                    tempnps = rblFILEFUNCTION.Trim();
                    if (tempnps.Trim() == "3")//订舱
                    {
                        BLNO = getEDIFormat(TopSeaeEntity.ORDERNO.ToString().Trim());
                    }
                    else
                    {
                        BLNO = getEDIFormat(TopSeaeEntity.MBLNO.ToString().Trim());
                    }
                    foreach (System.Data.DataTable dt in dall.Tables)
                    {
                        foreach (System.Data.DataRow dr in dt.Rows)
                        {
                            kk++;
                            tempnps = getEDIFormat(dr["EDICODE"].ToString().Trim());
                            nps = nps + "40:" + kk + ":" + tempnps.Trim() + ":";
                            tempnps = getEDIFormat(dr["hj"].ToString().Trim());
                            nps = nps + tempnps + ":";
                            nps = nps + "L:";
                            // The first row leaves this field empty and every later row carries
                            // BLNO. Example with two types: "40:1:X1:2:L:::N:'" then
                            // "40:2:X2:1:L:BLNO::N:'".
                            if (kk == 1)
                            {
                                tempnps = "";
                                nps = nps + tempnps + ":";
                            }
                            else
                            {
                                nps = nps + BLNO + ":";
                            }
                            tempnps = "";
                            nps = nps + tempnps + ":";
                            tempnps = getEDIFormat(TopSeaeEntity.ISCONTAINERSOC.ToString().Trim());
                            if (bool.Parse(tempnps.Trim()))
                            {
                                nps = nps + "Y:";
                            }
                            else
                            {
                                nps = nps + "N:";
                            }
                            tempnps = "";
                            nps = nps + tempnps + "'\r\n";
                        }
                    }
                }
            }
            return nps;
        }

        /// <summary>
        /// Writes one record 41 for each op_seae_hs row of the booking, numbered 001, 002 and so on
        /// through getEDINUM. KINDPKGS1 and KINDPKGS2 are looked up in code_package. When no code
        /// matches, the subquery yields NULL, and DBNull turns that into an empty string.
        /// </summary>
        public string GetNpsesa41(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            Int32 kk = 0;
            // select * supplies CARGOCODE, KGS and the other columns read below. The DataRow
            // indexer throws if one of those names is absent from the result.
            System.Data.DataSet dall = dda.GetAllSQL("select *,pkEDICODE1=(select EDICODE from code_package where PKGS=op_seae_hs.KINDPKGS1),pkEDICODE2=(select EDICODE from code_package where PKGS=op_seae_hs.KINDPKGS2) from op_seae_hs where bsno='" + TopSeaeEntity.BSNO.ToString().Trim().Replace("'", "''") + "'");
            if (dall != null)
            {
                foreach (System.Data.DataTable dt in dall.Tables)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        kk++;
                        tempnps = getEDINUM(kk.ToString());
                        nps = nps + "41:" + tempnps.Trim() + ":";
                        tempnps = getEDIFormat(dr["CARGOCODE"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["CARGOID"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["PKGS1"].ToString().Trim());
                        // PKGS1 must parse as an Int32, so an empty or NULL column makes
                        // Int32.Parse throw. A zero count is written as an empty field rather than
                        // "0".
                        if (Int32.Parse(tempnps) == 0) { tempnps = ""; }
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["pkEDICODE1"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        // NOPKGS1 is written as read, with no zero test.
                        tempnps = getEDIFormat(dr["NOPKGS1"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["CARGOGROSSWT1"].ToString().Trim());
                        // Weights and measures are compared as decimals, so "0", "0.00" and
                        // "0.000" all count as zero and leave the field empty. A value such as
                        // "12.50" is written as it stands. The second package group below follows
                        // the same rules.
                        if (decimal.Parse(tempnps) == 0) { tempnps = ""; }
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["CARGOMEASUREMENT1"].ToString().Trim());
                        if (decimal.Parse(tempnps) == 0) { tempnps = ""; }
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["PKGS2"].ToString().Trim());
                        if (Int32.Parse(tempnps) == 0) { tempnps = ""; }
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["pkEDICODE2"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["NOPKGS2"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["CARGOGROSSWT2"].ToString().Trim());
                        if (decimal.Parse(tempnps) == 0) { tempnps = ""; }
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["CARGOMEASUREMENT2"].ToString().Trim());
                        if (decimal.Parse(tempnps) == 0) { tempnps = ""; }
                        nps = nps + tempnps + ":";

                        tempnps = getEDIFormat(dr["KGS"].ToString().Trim());
                        // KGS is the only amount kept when zero: any zero form, such as "0.000",
                        // is written as "0". A zero CBM on the next field is left empty instead.
                        if (decimal.Parse(tempnps) == 0) { tempnps = "0"; }
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["CBM"].ToString().Trim());
                        if (decimal.Parse(tempnps) == 0) { tempnps = ""; }
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["CONSIGNMENTNO"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["COUNTRYCODE"].ToString().Trim());
                        nps = nps + tempnps + "'\r\n";
                    }
                }
            }
            return nps;
        }

        /// <summary>
        /// Writes exactly one record 43, numbered 001, from DCLASS, DUNNO and the four TEMP fields.
        /// Empty fields hold these at fixed positions: one between DCLASS and DUNNO, six between
        /// DUNNO and TEMPID, and eight after TEMPMAX, the last of which ends the record.
        /// </summary>
        public string GetNpsesa43(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDINUM("1");
            nps = nps + "43:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.DCLASS.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.DUNNO.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.TEMPID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.TEMPSET.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.TEMPMIN.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.TEMPMAX.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Spreads MARKS over up to five records 44, numbered 001 to 005. Each record has five text
        /// fields of at most 35 characters, so at most 25 pieces are written and anything beyond
        /// them is dropped. Pieces are cut as in record 20, with the same CRLF handling. An empty
        /// MARKS still yields one record with five empty fields.
        /// </summary>
        public string GetNpsesa44(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeEntity.MARKS.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            for (Int32 ii=0;ii<5;ii++)
            {
                nps = nps + "44:" + getEDINUM((ii + 1).ToString()) + ":";
                string piece;
                Int32 cutAt;
                for (Int32 kk = 0; kk < 5; kk++)
                {
                    // Once the text runs out, the remaining iterations of this record write empty
                    // fields.
                    if (tempnps.Length < 36)
                    {
                        nps = nps + tempnps + ":";
                        tempnps = "";
                    }
                    else
                    {
                        piece = tempnps.Trim().Substring(0, 35);
                        cutAt = getEDISUB(piece, 35);
                        piece = piece.Trim().Substring(0, cutAt);
                        nps = nps + piece + ":";
                        tempnps = tempnps.Trim().Substring(cutAt);
                    }
                }
                // Every piece was followed by ":", so this drops the last one and the apostrophe
                // takes its place; the record keeps five text fields. Example: 50 characters
                // without break characters give "44:001:" plus 35 characters, ":", 15 characters
                // and ":::'". Trimming the whole string leaves its end alone, because it ends in
                // ":".
                nps = nps.Trim().Substring(0, nps.Trim().Length - 1);
                nps = nps + "'\r\n";
                // The loop stops after the record in which the text ran out. Text still left after
                // the fifth record is not written.
                if (tempnps == "")
                {
                    break;
                }
            }
            
            return nps;
        }

        /// <summary>
        /// Record 47 splits DESCRIPTION exactly as record 44 splits MARKS: up to five records
        /// numbered 001 to 005, each with five fields of at most 35 characters.
        /// </summary>
        public string GetNpsesa47(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeEntity.DESCRIPTION.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            for (Int32 ii = 0; ii < 5; ii++)
            {
                nps = nps + "47:" + getEDINUM((ii + 1).ToString()) + ":";
                string piece;
                Int32 cutAt;
                for (Int32 kk = 0; kk < 5; kk++)
                {
                    if (tempnps.Length < 36)
                    {
                        nps = nps + tempnps + ":";
                        tempnps = "";
                    }
                    else
                    {
                        piece = tempnps.Trim().Substring(0, 35);
                        cutAt = getEDISUB(piece, 35);
                        piece = piece.Trim().Substring(0, cutAt);
                        nps = nps + piece + ":";
                        tempnps = tempnps.Trim().Substring(cutAt);
                    }
                }
                nps = nps.Trim().Substring(0, nps.Trim().Length - 1);
                nps = nps + "'\r\n";
                if (tempnps == "")
                {
                    break;
                }
            }
            
            return nps;
        }

        /// <summary>
        /// Writes one record 48 for each op_ctn row of the booking, in CTNALL order, while record
        /// 40 writes one per CTNALL value. Each record carries CNTRNO, SEALNO, the code_ctn EDICODE
        /// (or CTNALL when none matches) and a fixed F. PKGS, the code_package EDICODE of KINDPKGS,
        /// KGS, TAREWEIGHT, CBM and an empty last field follow. Amounts are written as read,
        /// without the zero tests of record 41.
        /// </summary>
        public string GetNpsesa48(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            System.Data.DataSet dctn = dda.GetAllSQL("select *,EDICODE=isnull((select EDICODE from code_ctn where ctn=op_ctn.CTNALL),CTNALL),pkEDICODE=(select EDICODE from code_package where pkgs=op_ctn.KINDPKGS) from op_ctn where BSNO='" + TopSeaeEntity.BSNO.ToString().Trim().Replace("'", "''") + "' order by CTNALL");
            if (dctn != null)
            {
                foreach (System.Data.DataTable dt in dctn.Tables)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        tempnps = getEDIFormat(dr["CNTRNO"].ToString().Trim());
                        nps = nps + "48:" + tempnps.Trim() + ":";
                        tempnps = getEDIFormat(dr["SEALNO"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["EDICODE"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        nps = nps + "F:";
                        tempnps = getEDIFormat(dr["PKGS"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["pkEDICODE"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["KGS"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["TAREWEIGHT"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = getEDIFormat(dr["CBM"].ToString().Trim());
                        nps = nps + tempnps + ":";
                        tempnps = "";
                        nps = nps + tempnps + "'\r\n";
                    }
                }
            }

            return nps;
        }

        /// <summary>
        /// Record 60 holds the code_frt EDICODE for BLFRT, written trimmed but not escaped, and
        /// then BLFRT itself, escaped.
        /// </summary>
        public string GetNpsesa60(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = dda.GetStrSQL("EDICODE", "select EDICODE from code_frt where FRT='" + TopSeaeEntity.BLFRT.ToString().Trim().Replace("'", "''") + "'").Trim();
            nps = nps + "60:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.BLFRT.ToString().Trim());
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Record 71 holds ISSUETYPE, ISSUEPLACEID, ISSUEDATE as yyyyMMdd, the NOBILL count,
        /// PREPARDAT and PAYABLEAT.
        /// </summary>
        public string GetNpsesa71(TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeEntity.ISSUETYPE.ToString().Trim());
            nps = nps + "71:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.ISSUEPLACEID.ToString().Trim()).Trim();
            nps = nps + tempnps.Trim() + ":";
            // DateTime.Parse reads the text with the current culture, so ISSUEDATE must render as
            // a date that culture understands. Any other text makes it throw.
            tempnps = TopSeaeEntity.ISSUEDATE.ToString().Trim();
            tempnps = DateTime.Parse(tempnps).ToString("yyyyMMdd").Trim();
            nps = nps + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.NOBILL.ToString().Trim());
            // The English words ZERO to TEN, matched exactly in upper case, become digits: "THREE"
            // gives "3" and "TEN" gives "10". Any other value, such as "3" or "three", is written
            // as it is after escaping.
            if (tempnps.Trim() == "ZERO")
            {
                tempnps = "0";
            }
            else if (tempnps.Trim() == "ONE")
            {
                tempnps = "1";
            }
            else if (tempnps.Trim() == "TWO")
            {
                tempnps = "2";
            }
            else if (tempnps.Trim() == "THREE")
            {
                tempnps = "3";
            }
            else if (tempnps.Trim() == "FOUR")
            {
                tempnps = "4";
            }
            else if (tempnps.Trim() == "FIVE")
            {
                tempnps = "5";
            }
            else if (tempnps.Trim() == "SIX")
            {
                tempnps = "6";
            }
            else if (tempnps.Trim() == "SEVEN")
            {
                tempnps = "7";
            }
            else if (tempnps.Trim() == "EIGHT")
            {
                tempnps = "8";
            }
            else if (tempnps.Trim() == "NINE")
            {
                tempnps = "9";
            }
            else if (tempnps.Trim() == "TEN")
            {
                tempnps = "10";
            }
            nps = nps + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PREPARDAT.ToString().Trim());
            nps = nps + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PAYABLEAT.ToString().Trim());
            nps = nps + tempnps.Trim() + "'\r\n";
            return nps;
        }


        /// <summary>
        /// Builds the same header as the GetNpsesa00 above, including the database clock timestamp,
        /// but PORTLOADID and PORTDISCHARGEID come from TopSeaeBillmanageEntity.
        /// </summary>
        public string GetNpsesa00(TopSeaeBillmanageEntity TopSeaeBillmanageEntity, TopSeaeEntity TopSeaeEntity, string rblFILEFUNCTION, string tbSENDERCODE, string tbRECEIVERCODE)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(rblFILEFUNCTION.Trim());
            nps = "00:IFTMBF:BOOKING:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(tbSENDERCODE.Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(tbRECEIVERCODE.Trim());
            nps = nps + tempnps + ":";
            tempnps = dda.GetStrSQL("sdate", "select getdate() as sdate ").Trim();
            tempnps = DateTime.Parse(tempnps).ToString("yyMMddHHmmss").Trim();
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.PORTLOADID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.PORTDISCHARGEID.ToString().Trim());
            nps = nps + tempnps + ":2.0'\r\n";
            return nps;
        }

        /// <summary>
        /// Same layout as record 10 above. VESSEL and VOYNO come from TopSeaeBillmanageEntity,
        /// while VESSELID, CARRIER and LANE, including the code_lanes lookup, come from
        /// TopSeaeEntity.
        /// </summary>
        public string GetNpsesa10(TopSeaeBillmanageEntity TopSeaeBillmanageEntity, TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeEntity.VESSELID.ToString().Trim());
            nps = nps + "10:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.VESSEL.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.VOYNO.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.CARRIER.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = dda.GetStrSQL("EDICODE", "select EDICODE from code_lanes where LANE='" + TopSeaeEntity.LANE.ToString().Trim().Replace("'", "''") + "'").Trim();
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.LANE.ToString().Trim());
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Same layout as record 12 above, with all eight port and place fields taken from
        /// TopSeaeBillmanageEntity.
        /// </summary>
        public string GetNpsesa12(TopSeaeBillmanageEntity TopSeaeBillmanageEntity, TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.PORTLOADID.ToString().Trim());
            nps = nps + "12:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.PORTLOAD.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.PORTDISCHARGEID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.PORTDISCHARGE.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.PLACEDELIVERYID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.PLACEDELIVERY.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.DESTINATIONID.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.DESTINATION.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Same layout as record 14 above. ORDERNO, SERVICE and the BLFRT freight code come from
        /// TopSeaeEntity, while both MBLNO fields come from TopSeaeBillmanageEntity.
        /// </summary>
        public string GetNpsesa14(TopSeaeBillmanageEntity TopSeaeBillmanageEntity, TopSeaeEntity TopSeaeEntity, string rblFILEFUNCTION, string tbISSUEPARTYCODE)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(tbISSUEPARTYCODE.Trim());
            nps = nps + "14:" + tempnps.Trim() + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = rblFILEFUNCTION.Trim();
            if (tempnps.Trim() == "3")//订舱
            {
                nps = nps + "F:";
                tempnps = getEDIFormat(TopSeaeEntity.ORDERNO.ToString().Trim());
                nps = nps + tempnps + ":";
            }
            else
            {
                nps = nps + "B:";
                tempnps = getEDIFormat(TopSeaeBillmanageEntity.MBLNO.ToString().Trim());
                nps = nps + tempnps + ":";
            }
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeEntity.SERVICE.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = dda.GetStrSQL("EDICODE", "select EDICODE from code_frt where FRT='" + TopSeaeEntity.BLFRT.ToString().Trim().Replace("'", "''") + "'").Trim();
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.MBLNO.ToString().Trim());
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Same layout and cutting as record 20 above, with SHIPPER taken from
        /// TopSeaeBillmanageEntity.
        /// </summary>
        public string GetNpsesa20(TopSeaeBillmanageEntity TopSeaeBillmanageEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            nps = nps + "20:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.SHIPPER.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            string piece;
            Int32 cutAt;
            for (Int32 kk = 0; kk < 2; kk++)
            {
                if (tempnps.Length < 71)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 70);
                    cutAt = getEDISUB(piece, 70);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            for (Int32 kk = 0; kk < 3; kk++)
            {
                if (tempnps.Length < 36)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 35);
                    cutAt = getEDISUB(piece, 35);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Same layout and cutting as record 21 above, with CONSIGNEE taken from
        /// TopSeaeBillmanageEntity.
        /// </summary>
        public string GetNpsesa21(TopSeaeBillmanageEntity TopSeaeBillmanageEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            nps = nps + "21:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.CONSIGNEE.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            string piece;
            Int32 cutAt;
            for (Int32 kk = 0; kk < 2; kk++)
            {
                if (tempnps.Length < 71)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 70);
                    cutAt = getEDISUB(piece, 70);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            for (Int32 kk = 0; kk < 3; kk++)
            {
                if (tempnps.Length < 36)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 35);
                    cutAt = getEDISUB(piece, 35);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Same layout and cutting as record 22 above, with NOTIFYPARTY taken from
        /// TopSeaeBillmanageEntity.
        /// </summary>
        public string GetNpsesa22(TopSeaeBillmanageEntity TopSeaeBillmanageEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            nps = nps + "22:1:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.NOTIFYPARTY.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            string piece;
            Int32 cutAt;
            for (Int32 kk = 0; kk < 2; kk++)
            {
                if (tempnps.Length < 71)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 70);
                    cutAt = getEDISUB(piece, 70);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            for (Int32 kk = 0; kk < 3; kk++)
            {
                if (tempnps.Length < 36)
                {
                    nps = nps + tempnps + ":";
                    tempnps = "";
                }
                else
                {
                    piece = tempnps.Trim().Substring(0, 35);
                    cutAt = getEDISUB(piece, 35);
                    piece = piece.Trim().Substring(0, cutAt);
                    nps = nps + piece + ":";
                    tempnps = tempnps.Trim().Substring(cutAt);
                }
            }
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + ":";
            tempnps = "";
            nps = nps + tempnps + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Same records 40 as above. The op_ctn rows are selected by the BSNO of
        /// TopSeaeBillmanageEntity, and the L form takes MBLNO from it. ORDERNO and ISCONTAINERSOC
        /// come from TopSeaeEntity.
        /// </summary>
        public string GetNpsesa40(TopSeaeBillmanageEntity TopSeaeBillmanageEntity, TopSeaeEntity TopSeaeEntity, string rblFILEFUNCTION, string strHBL)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            System.Data.DataSet dall = dda.GetAllSQL("select CTNALL,EDICODE=isnull((select EDICODE from code_ctn where ctn=op_ctn.CTNALL),CTNALL),count(CTNALL) as hj from op_ctn where BSNO='" + TopSeaeBillmanageEntity.BSNO.ToString().Trim().Replace("'", "''") + "' group by CTNALL order by CTNALL");
            if (strHBL.Trim() == "0")//海运订舱单
            {
                if (dall != null)
                {
                    Int32 kk = 0;
                    foreach (System.Data.DataTable dt in dall.Tables)
                    {
                        foreach (System.Data.DataRow dr in dt.Rows)
                        {
                            kk++;
                            tempnps = getEDIFormat(dr["EDICODE"].ToString().Trim());
                            nps = nps + "40:" + kk + ":" + tempnps.Trim() + ":";
                            tempnps = getEDIFormat(dr["hj"].ToString().Trim());
                            nps = nps + tempnps + ":";
                            nps = nps + "F:::";
                            tempnps = getEDIFormat(TopSeaeEntity.ISCONTAINERSOC.ToString().Trim());
                            if (bool.Parse(tempnps.Trim()))
                            {
                                nps = nps + "Y:";
                            }
                            else
                            {
                                nps = nps + "N:";
                            }
                            tempnps = "";
                            nps = nps + tempnps + "'\r\n";
                        }
                    }
                }
            }
            else
            {
                if (dall != null)
                {
                    Int32 kk = 0;
                    string BLNO = "";
                    tempnps = rblFILEFUNCTION.Trim();
                    if (tempnps.Trim() == "3")//订舱
                    {
                        BLNO = getEDIFormat(TopSeaeEntity.ORDERNO.ToString().Trim());
                    }
                    else
                    {
                        BLNO = getEDIFormat(TopSeaeBillmanageEntity.MBLNO.ToString().Trim());
                    }
                    foreach (System.Data.DataTable dt in dall.Tables)
                    {
                        foreach (System.Data.DataRow dr in dt.Rows)
                        {
                            kk++;
                            tempnps = getEDIFormat(dr["EDICODE"].ToString().Trim());
                            nps = nps + "40:" + kk + ":" + tempnps.Trim() + ":";
                            tempnps = getEDIFormat(dr["hj"].ToString().Trim());
                            nps = nps + tempnps + ":";
                            nps = nps + "L:";
                            if (kk == 1)
                            {
                                tempnps = "";
                                nps = nps + tempnps + ":";
                            }
                            else
                            {
                                nps = nps + BLNO + ":";
                            }
                            tempnps = "";
                            nps = nps + tempnps + ":";
                            tempnps = getEDIFormat(TopSeaeEntity.ISCONTAINERSOC.ToString().Trim());
                            if (bool.Parse(tempnps.Trim()))
                            {
                                nps = nps + "Y:";
                            }
                            else
                            {
                                nps = nps + "N:";
                            }
                            tempnps = "";
                            nps = nps + tempnps + "'\r\n";
                        }
                    }
                }
            }
            return nps;
        }

        /// <summary>
        /// Same splitting as record 44 above, with MARKS taken from TopSeaeBillmanageEntity.
        /// </summary>
        public string GetNpsesa44(TopSeaeBillmanageEntity TopSeaeBillmanageEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.MARKS.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            for (Int32 ii = 0; ii < 5; ii++)
            {
                nps = nps + "44:" + getEDINUM((ii + 1).ToString()) + ":";
                string piece;
                Int32 cutAt;
                for (Int32 kk = 0; kk < 5; kk++)
                {
                    if (tempnps.Length < 36)
                    {
                        nps = nps + tempnps + ":";
                        tempnps = "";
                    }
                    else
                    {
                        piece = tempnps.Trim().Substring(0, 35);
                        cutAt = getEDISUB(piece, 35);
                        piece = piece.Trim().Substring(0, cutAt);
                        nps = nps + piece + ":";
                        tempnps = tempnps.Trim().Substring(cutAt);
                    }
                }
                nps = nps.Trim().Substring(0, nps.Trim().Length - 1);
                nps = nps + "'\r\n";
                if (tempnps == "")
                {
                    break;
                }
            }

            return nps;
        }

        /// <summary>
        /// Same splitting as record 47 above, with DESCRIPTION taken from TopSeaeBillmanageEntity.
        /// </summary>
        public string GetNpsesa47(TopSeaeBillmanageEntity TopSeaeBillmanageEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.DESCRIPTION.ToString().Trim());
            tempnps = tempnps.Replace("\r\n", "\n ");
            for (Int32 ii = 0; ii < 5; ii++)
            {
                nps = nps + "47:" + getEDINUM((ii + 1).ToString()) + ":";
                string piece;
                Int32 cutAt;
                for (Int32 kk = 0; kk < 5; kk++)
                {
                    if (tempnps.Length < 36)
                    {
                        nps = nps + tempnps + ":";
                        tempnps = "";
                    }
                    else
                    {
                        piece = tempnps.Trim().Substring(0, 35);
                        cutAt = getEDISUB(piece, 35);
                        piece = piece.Trim().Substring(0, cutAt);
                        nps = nps + piece + ":";
                        tempnps = tempnps.Trim().Substring(cutAt);
                    }
                }
                nps = nps.Trim().Substring(0, nps.Trim().Length - 1);
                nps = nps + "'\r\n";
                if (tempnps == "")
                {
                    break;
                }
            }

            return nps;
        }

        /// <summary>
        /// Same layout as record 71 above. ISSUEDATE and NOBILL come from TopSeaeBillmanageEntity,
        /// and the other four fields from TopSeaeEntity.
        /// </summary>
        public string GetNpsesa71(TopSeaeBillmanageEntity TopSeaeBillmanageEntity, TopSeaeEntity TopSeaeEntity)
        {
            T_ALL_DA dda = new T_ALL_DA();
            string nps = "";
            string tempnps = "";
            tempnps = getEDIFormat(TopSeaeEntity.ISSUETYPE.ToString().Trim());
            nps = nps + "71:" + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.ISSUEPLACEID.ToString().Trim()).Trim();
            nps = nps + tempnps.Trim() + ":";
            tempnps = TopSeaeBillmanageEntity.ISSUEDATE.ToString().Trim();
            tempnps = DateTime.Parse(tempnps).ToString("yyyyMMdd").Trim();
            nps = nps + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeBillmanageEntity.NOBILL.ToString().Trim());
            if (tempnps.Trim() == "ZERO")
            {
                tempnps = "0";
            }
            else if (tempnps.Trim() == "ONE")
            {
                tempnps = "1";
            }
            else if (tempnps.Trim() == "TWO")
            {
                tempnps = "2";
            }
            else if (tempnps.Trim() == "THREE")
            {
                tempnps = "3";
            }
            else if (tempnps.Trim() == "FOUR")
            {
                tempnps = "4";
            }
            else if (tempnps.Trim() == "FIVE")
            {
                tempnps = "5";
            }
            else if (tempnps.Trim() == "SIX")
            {
                tempnps = "6";
            }
            else if (tempnps.Trim() == "SEVEN")
            {
                tempnps = "7";
            }
            else if (tempnps.Trim() == "EIGHT")
            {
                tempnps = "8";
            }
            else if (tempnps.Trim() == "NINE")
            {
                tempnps = "9";
            }
            else if (tempnps.Trim() == "TEN")
            {
                tempnps = "10";
            }
            nps = nps + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PREPARDAT.ToString().Trim());
            nps = nps + tempnps.Trim() + ":";
            tempnps = getEDIFormat(TopSeaeEntity.PAYABLEAT.ToString().Trim());
            nps = nps + tempnps.Trim() + "'\r\n";
            return nps;
        }

        /// <summary>
        /// Closing record 99 holds rtof as a plain decimal number, without padding or escaping. For
        /// example, 12 gives "99:12'" followed by CRLF.
        /// </summary>
        public string GetNpsesa99(Int32 rtof)
        {
            string nps = "";
            nps = nps + "99:" + rtof + "'\r\n";
            return nps;
        }
    }
}
