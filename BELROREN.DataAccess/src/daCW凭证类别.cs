/*
 * Reads, looks up and saves CW凭证类别 rows. fn查询CW凭证类别 selects from dbo.FCW凭证类别, which is called with
 * the current login name. It adds one AND clause for each enabled filter. A string filter becomes
 * a pattern match when fn构造LIKE条件 recognises a leading LIKE, and an equality test otherwise;
 * literals are escaped by fn转义SQL字符串. fn根据凭证类别获取凭证类别名称 returns one name or throws. fn更新CW凭证类别
 * writes the table back, optionally inside its own transaction.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Pub.DataAcess ;
using Pub;
using BELROREN.Common;


namespace BELROREN.DataAccess
{
    public class daCW凭证类别 : daBase
    {
        /// <summary>
        /// Doubles each single quote so a value fits inside a '...' literal, e.g. O'B becomes O''B;
        /// null stays null and concatenates as nothing.
        /// </summary>
        private static string fn转义SQL字符串(string v)
        {
            return v == null ? null : v.Replace("'", "''");
        }

        /// <summary>
        /// Returns null unless the trimmed value starts with LIKE, in any case, followed by
        /// whitespace or a quote; on null the caller falls back to equality. Otherwise the pattern
        /// is trimmed, unwrapped from an outer pair of quotes with its doubled quotes undone, and
        /// then re-escaped. So like 'A%' and LIKE A% both give LIKE 'A%'. The value must not be
        /// null, since Trim is called on it.
        /// </summary>
        private static string fn构造LIKE条件(string v)
        {
            string s = v.Trim();
            // Checking index 4 keeps a value such as LIKEWISE on the equality path; the length
            // test guarantees that index exists.
            if (s.Length <= 4 || !s.ToUpper().StartsWith("LIKE") || !(char.IsWhiteSpace(s[4]) || s[4] == '\'')) return null;
            s = s.Substring(4).Trim();
            // Undoing '' first keeps an already escaped quote from being doubled twice: 'O''B%'
            // gives O'B%, and then O''B%.
            if (s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'")) s = s.Substring(1, s.Length - 2).Replace("''", "'");
            return " LIKE '" + fn转义SQL字符串(s) + "' ";
        }

        public void fn查询CW凭证类别(DataCW凭证类别 dsSource, bool bol是否查询类别编码, string v_类别编码, bool bol是否查询类别名称, string v_类别名称, bool bol是否查询查询码, string v_查询码, bool bol是否查询禁用, int v_禁用)
        {
            StringBuilder strSql = new StringBuilder();
            try
            {

                strSql.Append(@"
				              SELECT 
				                CWPZLB.*
				              FROM dbo.FCW凭证类别('" + AppInfo.CurrentLoginName + @"')   CWPZLB
				              ");
                // WHERE 1=1 lets each enabled filter start with AND, whichever of them are on.
                strSql.Append(" WHERE 1=1 ");
                if (bol是否查询类别编码 == true)
                {
                    if (fn构造LIKE条件(v_类别编码) != null)
                    {
                        strSql.Append(" AND CWPZLB.类别编码 " + fn构造LIKE条件(v_类别编码));
                    }
                    else
                    {
                        strSql.Append(" AND CWPZLB.类别编码='" + fn转义SQL字符串(v_类别编码) + "'");
                    }
                }
                if (bol是否查询类别名称 == true)
                {
                    if (fn构造LIKE条件(v_类别名称) != null)
                    {
                        strSql.Append(" AND CWPZLB.类别名称 " + fn构造LIKE条件(v_类别名称));
                    }
                    else
                    {
                        strSql.Append(" AND CWPZLB.类别名称='" + fn转义SQL字符串(v_类别名称) + "'");
                    }
                }
                if (bol是否查询查询码 == true)
                {
                    if (fn构造LIKE条件(v_查询码) != null)
                    {
                        strSql.Append(" AND CWPZLB.查询码 " + fn构造LIKE条件(v_查询码));
                    }
                    else
                    {
                        strSql.Append(" AND CWPZLB.查询码='" + fn转义SQL字符串(v_查询码) + "'");
                    }
                }
                if (bol是否查询禁用 == true)
                {
                    // Only 0 selects 禁用=0; any other value selects 禁用=1.
                    if(v_禁用==0)
                    {
                        strSql.Append(" AND CWPZLB.禁用=0");
                    }
                    else
                    {
                        strSql.Append(" AND CWPZLB.禁用=1");
                    }
                }

                this.DataBase.FillDataSetBySql(dsSource, "CW凭证类别", strSql.ToString());

            }
            catch (Exception me)
            {
                throw me;

            }
            finally
            {
            }
           
        }

        /// <summary>
        /// Reads dbo.CW凭证类别 directly, not through the login function. MAX always returns one row,
        /// which is NULL when no code matches. So a missing code, a NULL name and an empty name all
        /// end in the exception instead of a returned empty string.
        /// </summary>
        public string fn根据凭证类别获取凭证类别名称(string v_凭证类别编码)
        {
            string ret = "";
            StringBuilder strSql=new StringBuilder();
            strSql.Append("SELECT MAX(类别名称) FROM dbo.CW凭证类别 WHERE 类别编码 = '" + fn转义SQL字符串(v_凭证类别编码) + "' ");
            object result = this.DataBase.GetScalarBySql(strSql.ToString());
            if ((result == null) || (result == DBNull.Value) || (result.ToString() == ""))
            {
                throw new Exception("获取到凭证类别名称失败：凭证类别名称为空！");
            }

            else
            {
                ret = result.ToString();
            }
            return ret;
        }

        /// <summary>
        /// Saves source.CW凭证类别 by passing UpdateTable a SELECT of dbo.CW凭证类别 together with the
        /// DataTable. When useTransaction is true, this call begins, commits and on failure rolls
        /// back its own transaction; when false, it makes no transaction calls.
        /// </summary>
        public void fn更新CW凭证类别(DataCW凭证类别 source, bool useTransaction)
        {
            StringBuilder strSql = new StringBuilder();
            try
            {
                if (useTransaction == true)
                {
                    this.DataBase.beginTran();
                }

               


                strSql.Append(@"
				              SELECT 
				                CWPZLB.*
				              FROM dbo.CW凭证类别   CWPZLB
				              ");
                this.DataBase.UpdateTable(strSql.ToString(), source.CW凭证类别);

                if (useTransaction == true)
                {
                    this.DataBase.commitTran();
                }


            }
            catch (Exception me)
            {
                if (useTransaction == true)
                {
                    this.DataBase.rollbackTran();
                }
                throw me;
            }
            finally
            {
                

            }
           
           
        }
    }
}
