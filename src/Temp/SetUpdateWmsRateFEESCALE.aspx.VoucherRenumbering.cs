/*
 * Renumbers general-ledger vouchers so that each group of rows sharing VKNO, ACCYEAR and ACCMONTH
 * gets consecutive sequence numbers starting at 1. The order follows the current VOUALLNO. Each
 * new number is written to ch_fee and ch_fee_settlement first, and then to the ledger row itself.
 * A browser alert is shown at the end.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Temp
{
    public partial class SetUpdateWmsRateFEESCALE : System.Web.UI.Page
    {
        protected void Button7_Click(object sender, EventArgs e)
        {
            T_ALL_DA all_pd = new T_ALL_DA();
            // Each distinct VKNO/ACCYEAR/ACCMONTH triple is one numbering group, and every group
            // restarts its sequence at 1.
            string sql = "SELECT VKNO,ACCYEAR,ACCMONTH FROM cw_vouchers_gl group BY VKNO,ACCYEAR,ACCMONTH ORDER BY VKNO,ACCYEAR,ACCMONTH";
            DataSet AllDs = all_pd.GetAllSQL(sql);
            if (AllDs != null)
            {
                if (AllDs.Tables[0].Rows.Count > 0)
                {

                    for (int i = 0; i < AllDs.Tables[0].Rows.Count; i++)
                    {
                        // Ordering by VOUALLNO keeps the relative order of the existing numbers.
                        // Single quotes are doubled so that values containing them stay inside the
                        // SQL literal.
                        sql = "SELECT * FROM cw_vouchers_gl where VKNO='" + AllDs.Tables[0].Rows[i]["VKNO"].ToString().Replace("'", "''") + "' and ACCYEAR='" + AllDs.Tables[0].Rows[i]["ACCYEAR"].ToString().Replace("'", "''") + "' and ACCMONTH='" + AllDs.Tables[0].Rows[i]["ACCMONTH"].ToString().Replace("'", "''") + "' ORDER BY VOUALLNO";
                        DataSet dataDs = all_pd.GetAllSQL(sql);
                        if (dataDs != null)
                        {
                            if (dataDs.Tables[0].Rows.Count > 0)
                            {
                                for (int j = 0; j < dataDs.Tables[0].Rows.Count; j++)
                                {
                                    string old = dataDs.Tables[0].Rows[j]["VOUALLNO"].ToString();
                                    string strNo = (j + 1).ToString();
                                    string strNoNew = (j + 1).ToString();
                                    // Left-pads the sequence to four digits. For j = 6 the
                                    // sequence is "7", the loop runs 3 times and gives "0007".
                                    // From 10000 up, the loop runs zero times and the number keeps
                                    // all its digits.
                                    for (int k = 0; k < 4 - strNo.Length; k++)
                                    {
                                        strNoNew = "0" + strNoNew;
                                    }
                                    // The new number is VKNO, ACCYEAR and ACCMONTH joined as text,
                                    // followed by the padded sequence.
                                    string new_str = dataDs.Tables[0].Rows[j]["VKNO"].ToString() + dataDs.Tables[0].Rows[j]["ACCYEAR"].ToString() + dataDs.Tables[0].Rows[j]["ACCMONTH"].ToString() + strNoNew;
                                    // A row with a blank old number is skipped, but it still uses
                                    // up its sequence position.
                                    if (old.Trim() != "")
                                    {
                                        //更新FEE表
                                        sql = "UPDATE ch_fee SET VOUALLNO='" + new_str.Replace("'", "''") + "' where VOUALLNO='" + old.Replace("'", "''") + "'";
                                        // Each UPDATE matches every row that holds the old number.
                                        // Rows that share one number are therefore all renamed the
                                        // first time that number is met.
                                        bool FL = all_pd.GetExecuteSqlCommand(sql);
                                        //更新FEE_SETTLEMENT表
                                        sql = "UPDATE ch_fee_settlement SET VOUCHERNO='" + new_str.Replace("'", "''") + "' where VOUCHERNO='" + old.Replace("'", "''") + "'";
                                        FL = all_pd.GetExecuteSqlCommand(sql);
                                        //更新GL表
                                        sql = "UPDATE cw_vouchers_gl SET VOUALLNO='" + new_str.Replace("'", "''") + "',VOUNO=" + (j + 1) + " where VOUALLNO='" + old.Replace("'", "''") + "'";
                                        FL = all_pd.GetExecuteSqlCommand(sql);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('操作完成！');</script>");
        }
    }
}
