/*
 * Builds SQL text for vouchers (凭证) and their lines (凭证明细), fills the CW凭证 and CW凭证明细 tables of a
 * DataCW凭证 dataset, and writes their changes back. It also calls stored procedures for balance
 * lookups, posting, reversing and month-end closing. Voucher reads go through the table-valued
 * function dbo.FCW凭证, called with the escaped AppInfo.CurrentLoginName, while the two MaxID
 * lookups read the base tables directly. Optional filters are switched on by boolean flags, string
 * values go through fnSql转义, and values containing LIKE are rebuilt by fnLike条件. Procedures get
 * their arguments either as positional text, with null for unset flags, or as named DbParameters
 * whose return code is checked.
 */
using System;
using System.Text;
using System.Data;

using Pub.DataAccessBase;
using BELROREN.Common;
using Pub;

namespace BELROREN.DataAccess
{
    /// <summary>
    /// 会计凭证
    /// </summary>
    public class daCW凭证 : Pub.DataAcess.daBase
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string fnSql转义(string value)
        {
            // Doubles single quotes so a value can be embedded in a '...' literal, so a'b becomes
            // a''b. Null is returned unchanged and concatenates as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将 "LIKE '模式'" 形式的条件重建为转义后的 LIKE 子句
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string fnLike条件(string value)
        {
            // Splits at the first LIKE, matched without regard to case. Text before it survives
            // only if it reads exactly NOT. Trace: "NOT LIKE 'A%'" gives i 4, 前缀 "NOT ", 模式 'A%',
            // and returns NOT LIKE 'A%'. With no LIKE at all, i is -1 and Substring throws, which
            // is why callers test for LIKE first.
            int i = value.ToUpper().IndexOf("LIKE");
            string 前缀 = value.Substring(0, i).Trim().ToUpper() == "NOT" ? "NOT " : "";
            string 模式 = value.Substring(i + 4).Trim();
            // Quotes are stripped only when the pattern is at least two characters long and quoted
            // at both ends. Inner '' pairs are undone before fnSql转义 doubles them again, so
            // 'x''y%' ends up as x''y% rather than x''''y%.
            if (模式.Length >= 2 && 模式.StartsWith("'") && 模式.EndsWith("'"))
            {
                模式 = 模式.Substring(1, 模式.Length - 2).Replace("''", "'");
            }
            return 前缀 + "LIKE '" + fnSql转义(模式) + "'";
        }

        /// <summary>
        /// 查询凭证
        /// </summary>
        /// <param name="dsSource"></param>
        /// <param name="bol是否查询凭证ID"></param>
        /// <param name="v_凭证ID"></param>
        /// <param name="bol是否查询年"></param>
        /// <param name="v_年"></param>
        /// <param name="bol是否查询开始期"></param>
        /// <param name="v_开始期"></param>
        /// <param name="bol是否查询结束期"></param>
        /// <param name="v_结束期"></param>
        /// <param name="bol是否查询开始日期"></param>
        /// <param name="v_日期_开始日期"></param>
        /// <param name="bol是否查询结束日期"></param>
        /// <param name="v_日期_结束日期"></param>
        /// <param name="bol是否查询凭证类别"></param>
        /// <param name="v_凭证类别"></param>
        /// <param name="bol是否查询凭证类别名称"></param>
        /// <param name="v_凭证类别名称"></param>
        /// <param name="bol是否查询附件张数"></param>
        /// <param name="v_附件张数"></param>
        /// <param name="bol是否查询开始凭证编号"></param>
        /// <param name="v_凭证编号_开始编号"></param>
        /// <param name="bol是否查询结束凭证编号"></param>
        /// <param name="v_凭证编号_结束编号"></param>
        /// <param name="bol是否查询主管"></param>
        /// <param name="v_主管"></param>
        /// <param name="bol是否查询制单人"></param>
        /// <param name="v_制单人"></param>
        /// <param name="bol是否查询制单开始时间"></param>
        /// <param name="v_制单时间_开始日期"></param>
        /// <param name="bol是否查询制单结束时间"></param>
        /// <param name="v_制单时间_结束日期"></param>
        /// <param name="bol是否查询出纳人"></param>
        /// <param name="v_出纳人"></param>
        /// <param name="bol是否查询出纳开始时间"></param>
        /// <param name="v_出纳时间_开始日期"></param>
        /// <param name="bol是否查询出纳结束时间"></param>
        /// <param name="v_出纳时间_结束日期"></param>
        /// <param name="bol是否查询审核人"></param>
        /// <param name="v_审核人"></param>
        /// <param name="bol是否查询审核开始时间"></param>
        /// <param name="v_审核时间_开始日期"></param>
        /// <param name="bol是否查询审核结束时间"></param>
        /// <param name="v_审核时间_结束日期"></param>
        /// <param name="bol是否查询记账人"></param>
        /// <param name="v_记账人"></param>
        /// <param name="bol是否查询记账开始时间"></param>
        /// <param name="v_记账时间_开始日期"></param>
        /// <param name="bol是否查询记账结束时间"></param>
        /// <param name="v_记账时间_结束日期"></param>
        /// <param name="bol是否查询状态ID"></param>
        /// <param name="v_状态ID"></param>
        /// <param name="bol是否查询状态编码"></param>
        /// <param name="v_状态编码"></param>
        /// <param name="bol是否查询来源"></param>
        /// <param name="v_来源"></param>
        /// <param name="bol是否查询科目编码"></param>
        /// <param name="v_科目编码"></param>
        /// <param name="bol是否查询项目ID"></param>
        /// <param name="v_项目ID"></param>
        /// <param name="bol是否查询个人ID"></param>
        /// <param name="v_员工ID"></param>
        /// <param name="bol是否查询金额"></param>
        /// <param name="金额"></param>
        public void fn查询CW凭证(DataCW凭证 dsSource, 
            bool bol是否查询凭证ID, int v_凭证ID, 
            bool bol是否查询年, int v_年, 
            bool bol是否查询开始期, int v_开始期, 
		    bool bol是否查询结束期, int v_结束期,
            bool bol是否查询开始日期, DateTime v_日期_开始日期, 
            bool bol是否查询结束日期, DateTime v_日期_结束日期, 
            bool bol是否查询凭证类别, string v_凭证类别, 
            bool bol是否查询凭证类别名称,string v_凭证类别名称, 
            bool bol是否查询附件张数,int v_附件张数,
            bool bol是否查询开始凭证编号, int v_凭证编号_开始编号,
            bool bol是否查询结束凭证编号, int v_凭证编号_结束编号,
            bool bol是否查询主管, string v_主管,
		    bool bol是否查询制单人,string v_制单人,
            bool bol是否查询制单开始时间, DateTime v_制单时间_开始日期, 
            bool bol是否查询制单结束时间,DateTime v_制单时间_结束日期, 
            bool bol是否查询出纳人,string v_出纳人, 
            bool bol是否查询出纳开始时间,DateTime v_出纳时间_开始日期, 
            bool bol是否查询出纳结束时间,DateTime v_出纳时间_结束日期, 
            bool bol是否查询审核人, string v_审核人, 
            bool bol是否查询审核开始时间, DateTime v_审核时间_开始日期,
            bool bol是否查询审核结束时间, DateTime v_审核时间_结束日期, 
            bool bol是否查询记账人, string v_记账人, 
            bool bol是否查询记账开始时间, DateTime v_记账时间_开始日期, 
            bool bol是否查询记账结束时间,DateTime v_记账时间_结束日期,
            
            bool bol是否查询状态ID, int v_状态ID,
            bool bol是否查询状态编码, string v_状态编码,
            bool bol是否查询来源, string v_来源,
		    bool bol是否查询科目编码,string v_科目编码,
            bool bol是否查询项目ID, int v_项目ID,
            bool bol是否查询个人ID, int v_员工ID,
            bool bol是否查询金额, decimal 金额
            )
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Vouchers are read from dbo.FCW凭证 with the current login name as its argument,
                // not from the CW凭证 table itself.
                sb.Append(@"
				              SELECT 
				                CWPZ.*
				              FROM dbo.FCW凭证('" + fnSql转义(AppInfo.CurrentLoginName) + @"')   CWPZ
				              ");
                // The line subquery is joined only when at least one line-level flag is set. All
                // its conditions apply to the same line, and GROUP BY 凭证ID yields each voucher at
                // most once, so a voucher with two matching lines is not returned twice.
                if (bol是否查询科目编码 || bol是否查询项目ID || bol是否查询个人ID || bol是否查询金额)
                {
                    sb.Append(@" inner join (
                                    SELECT CWPZMX.凭证ID
                                    FROM dbo.CW凭证明细  CWPZMX
                                    WHERE 1=1  ");
                    if (bol是否查询科目编码)
                    {
                        // A value containing LIKE in any case becomes a pattern condition;
                        // otherwise it is an exact escaped match. Every string filter below
                        // follows this rule, and each value must be non-null when its flag is set,
                        // since ToUpper is called on it.
                        if (v_科目编码.ToUpper().IndexOf("LIKE") >= 0)
                        {
                            sb.Append(" AND CWPZMX.科目编码 " + fnLike条件(v_科目编码) + " ");
                        }
                        else
                        {
                            sb.Append(" AND CWPZMX.科目编码='" + fnSql转义(v_科目编码) + "'");

                        }
                    }
                    if (bol是否查询项目ID)
                    {
                        sb.Append(" AND CWPZMX.项目ID=" + v_项目ID + "");

                    }
                    if (bol是否查询个人ID)
                    {
                        sb.Append(" AND CWPZMX.员工ID=" + v_员工ID + "");
                    }
                    if (bol是否查询金额)
                    {
                        // The amount matches a line if it equals either the debit (借方) or the
                        // credit (贷方) column.
                        sb.Append(" AND (CWPZMX.借方=" + 金额 + " OR CWPZMX.贷方=" + 金额 + ")");
                    }
                    sb.Append(@"
                                    GROUP BY CWPZMX.凭证ID
                                   ) CWPZMX on CWPZ.凭证ID = CWPZMX.凭证ID ");
                }
                // 1=1 lets each optional voucher filter start with AND; with every flag false, all
                // rows from the function are returned.
                sb.Append(" WHERE 1=1 ");

                if (bol是否查询凭证ID)
                {
                    sb.Append(" AND CWPZ.凭证ID=" + v_凭证ID + "");
                }
                if (bol是否查询年)
                {
                    sb.Append(" AND CWPZ.年=" + v_年 + "");
                }
                // The period bounds 期 are both inclusive integers, so 开始期 3 and 结束期 5 keep periods
                // 3, 4 and 5.
                if (bol是否查询开始期)
                {
                    sb.Append(" AND CWPZ.期>=" + v_开始期 + "");
                }
                if (bol是否查询结束期)
                {
                    sb.Append(" AND CWPZ.期<=" + v_结束期 + "");
                }
                if (bol是否查询开始日期)
                {
                    // The start date is inclusive and formatted yyyy-MM-dd, so it compares from
                    // midnight of that day.
                    sb.Append(" AND CWPZ.日期>='" + v_日期_开始日期.ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询结束日期)
                {
                    // AddDays(1) turns end date D into the bound '< D+1', so rows stamped at any
                    // time on D, such as 23:59, still match. The 制单, 出纳, 审核 and 记账 time ranges
                    // below use the same inclusive-start, next-day-exclusive pattern.
                    sb.Append(" AND CWPZ.日期<'" + v_日期_结束日期.AddDays(1).ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询凭证类别)
                {
                    if (v_凭证类别.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWPZ.凭证类别 " + fnLike条件(v_凭证类别) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWPZ.凭证类别='" + fnSql转义(v_凭证类别) + "'");

                    }
                }
                if (bol是否查询凭证类别名称)
                {
                    if (v_凭证类别名称.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWPZ.凭证类别名称 " + fnLike条件(v_凭证类别名称) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWPZ.凭证类别名称='" + fnSql转义(v_凭证类别名称) + "'");
                    }
                }
                if (bol是否查询附件张数)
                {
                    sb.Append(" AND CWPZ.附件张数=" + v_附件张数 + "");
                }
                // Voucher number bounds are inclusive at both ends; start 10 and end 12 keep 10,
                // 11 and 12.
                if (bol是否查询开始凭证编号)
                {
                    sb.Append(" AND CWPZ.凭证编号>=" + v_凭证编号_开始编号 + "");
                }
                if (bol是否查询结束凭证编号)
                {
                    sb.Append(" AND CWPZ.凭证编号<=" + v_凭证编号_结束编号 + "");
                }
                if (bol是否查询主管)
                {
                    if (v_主管.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWPZ.主管 " + fnLike条件(v_主管) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWPZ.主管='" + fnSql转义(v_主管) + "'");
                    }
                }
                if (bol是否查询制单人)
                {
                    if (v_制单人.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWPZ.制单人 " + fnLike条件(v_制单人) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWPZ.制单人='" + fnSql转义(v_制单人) + "'");
                    }
                }
                if (bol是否查询制单开始时间)
                {
                    sb.Append(" AND CWPZ.制单时间>='" + v_制单时间_开始日期.ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询制单结束时间)
                {
                    sb.Append(" AND CWPZ.制单时间<'" + v_制单时间_结束日期.AddDays(1).ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询出纳人)
                {
                    if (v_出纳人.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWPZ.出纳人 " + fnLike条件(v_出纳人) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWPZ.出纳人='" + fnSql转义(v_出纳人) + "'");
                    }
                }
                if (bol是否查询出纳开始时间)
                {
                    sb.Append(" AND CWPZ.出纳时间>='" + v_出纳时间_开始日期.ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询出纳结束时间)
                {
                    sb.Append(" AND CWPZ.出纳时间<'" + v_出纳时间_结束日期.AddDays(1).ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询审核人)
                {
                    if (v_审核人.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWPZ.审核人 " + fnLike条件(v_审核人) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWPZ.审核人='" + fnSql转义(v_审核人) + "'");
                    }
                }
                if (bol是否查询审核开始时间)
                {
                    sb.Append(" AND CWPZ.审核时间>='" + v_审核时间_开始日期.ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询审核结束时间)
                {
                    sb.Append(" AND CWPZ.审核时间<'" + v_审核时间_结束日期.AddDays(1).ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询记账人)
                {
                    if (v_记账人.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWPZ.记账人 " + fnLike条件(v_记账人) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWPZ.记账人='" + fnSql转义(v_记账人) + "'");
                    }
                }
                if (bol是否查询记账开始时间)
                {
                    sb.Append(" AND CWPZ.记账时间>='" + v_记账时间_开始日期.ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询记账结束时间)
                {
                    sb.Append(" AND CWPZ.记账时间<'" + v_记账时间_结束日期.AddDays(1).ToString("yyyy-MM-dd") + "'");
                }
                if (bol是否查询状态ID)
                {
                    sb.Append(" AND CWPZ.状态ID=" + v_状态ID + " ");
                }
                if (bol是否查询状态编码)
                {
                    // The status code is always an exact escaped match; unlike the other text
                    // filters, it is never turned into a LIKE condition.
                    sb.Append(" AND CWPZ.状态编码='" + fnSql转义(v_状态编码) + "' ");
                }
                if (bol是否查询来源)
                {
                    if (v_来源.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWPZ.来源 " + fnLike条件(v_来源) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWPZ.来源='" + fnSql转义(v_来源) + "'");
                    }
                }
                // Results are ordered by voucher ID and loaded into the CW凭证 table of dsSource.
                sb.Append(" ORDER BY CWPZ.凭证ID ");
                base.DataBase.FillDataSetBySql(dsSource, "CW凭证", sb.ToString());
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 查询凭证
        /// </summary>
        /// <param name="dsSource"></param>
        /// <param name="bol是否查询凭证ID"></param>
        /// <param name="v_凭证ID"></param>
        public void fn查询CW凭证(DataCW凭证 dsSource,
            bool bol是否查询凭证ID, int v_凭证ID
            )
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Reads the same per-login function as the full overload. With the flag false,
                // every voucher that the function returns is loaded.
                sb.Append(@"
				              SELECT 
				                CWPZ.*
				              FROM dbo.FCW凭证('" + fnSql转义(AppInfo.CurrentLoginName) + @"')   CWPZ
				              ");
                sb.Append(" WHERE 1=1 ");

                if (bol是否查询凭证ID)
                {
                    sb.Append(" AND CWPZ.凭证ID=" + v_凭证ID + "");
                }
                sb.Append(" ORDER BY CWPZ.凭证ID ");
                base.DataBase.FillDataSetBySql(dsSource, "CW凭证", sb.ToString());
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 查询凭证表的最大凭证ID
        /// </summary>
        /// <returns></returns>
        public int fn查询CW凭证MaxID()
        {
            int v_retValue = 0;
            StringBuilder sb = new StringBuilder();
            // Reads the CW凭证 base table directly, so the maximum covers all rows, not only those
            // returned by dbo.FCW凭证.
            sb.Append("SELECT MAX(凭证ID) FROM dbo.CW凭证");
            Object obj = base.DataBase.GetScalarBySql(sb.ToString());
            // MAX over no rows gives NULL, which is returned as 0 here; any other value is parsed
            // as an int.
            if (obj == null || obj == DBNull.Value || obj.ToString() == "")
            {
                v_retValue = 0;
            }
            else
            {
                v_retValue = Convert.ToInt32(obj.ToString());
            }

            return v_retValue;
        }

        /// <summary>
        /// 获取最大临时编号
        /// </summary>
        /// <param name="年"></param>
        /// <param name="月"></param>
        /// <returns></returns>
        public int fn获取最大临时编号(int 年, int 月)
        {
            int v_retValue = 0;
            StringBuilder sb = new StringBuilder();
            // The maximum 临时编号 is taken within one year and one period, where the 月 argument is
            // compared with the 期 column; it is 0 when that period has no vouchers.
            sb.Append(@"
                        SELECT MAX(CWPZ.临时编号) 
                        FROM dbo.FCW凭证('" + fnSql转义(AppInfo.CurrentLoginName) + @"')   CWPZ 
                        WHERE CWPZ.年 = " + 年 + @"
                            AND CWPZ.期 = " + 月 + @"");
            Object obj = base.DataBase.GetScalarBySql(sb.ToString());
            if (obj == null || obj == DBNull.Value || obj.ToString() == "")
            {
                v_retValue = 0;
            }
            else
            {
                v_retValue = Convert.ToInt32(obj.ToString());
            }

            return v_retValue;
        }

        /// <summary>
        /// 获取凭证编号
        /// </summary>
        /// <param name="年"></param>
        /// <param name="月"></param>
        /// <param name="凭证类别编码"></param>
        /// <returns></returns>
        public int fn获取最大凭证编号(int 年, int 月, string 凭证类别编码)
        {
            int v_retValue = 0;
            StringBuilder sb = new StringBuilder();
            // Numbering is scoped to year, period and voucher category together, so each category
            // keeps its own sequence; the result is 0 when none exists yet.
            sb.Append(@"
                        SELECT MAX(CWPZ.凭证编号) 
                        FROM dbo.FCW凭证('" + fnSql转义(AppInfo.CurrentLoginName) + @"')   CWPZ 
                        WHERE CWPZ.年 = " + 年 + @"
                            AND CWPZ.期 = " + 月 + @"
                            AND CWPZ.凭证类别 = '" + fnSql转义(凭证类别编码) + @"'");
            Object obj = base.DataBase.GetScalarBySql(sb.ToString());
            if (obj == null || obj == DBNull.Value || obj.ToString() == "")
            {
                v_retValue = 0;
            }
            else
            {
                v_retValue = Convert.ToInt32(obj.ToString());
            }

            return v_retValue;
        }

        /// <summary>
        /// 查询凭证表的最大凭证明细ID
        /// </summary>
        /// <returns></returns>
        public int fn查询CW凭证明细MaxID()
        {
            int v_retValue = 0;
            StringBuilder sb = new StringBuilder();
            // Reads the maximum line ID across the whole CW凭证明细 table; an empty table gives 0.
            sb.Append("SELECT MAX(ID) FROM dbo.CW凭证明细");
            Object obj = base.DataBase.GetScalarBySql(sb.ToString());
            if (obj == null || obj == DBNull.Value || obj.ToString() == "")
            {
                v_retValue = 0;
            }
            else
            {
                v_retValue = Convert.ToInt32(obj.ToString());
            }

            return v_retValue;
        }







        /// <summary>
        /// 查询凭证明细
        /// </summary>
        /// <param name="dsSource"></param>
        /// <param name="bol是否查询凭证ID"></param>
        /// <param name="v_凭证ID"></param>
        public void fn查询CW凭证明细(DataCW凭证 dsSource,  bool bol是否查询凭证ID, int v_凭证ID )
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Each line is joined to its account to bring in that account's flags and limits.
                // Because the join is INNER, lines whose code has no CW会计科目 row are left out. 科目类别
                // is the first character of the code, so 1002 yields 1.
                sb.Append(@"
				              SELECT 
				                  CWPZMX.*
                                , CWKJKM.银行科目
                                , CWKJKM.部门核算
                                , CWKJKM.供应商往来
                                , CWKJKM.客户往来
                                , CWKJKM.个人往来
                                , CWKJKM.项目核算
                                , CWKJKM.账户匹配
                                , CWKJKM.限制余额
                                , CWKJKM.余额下限
                                , CWKJKM.逐笔对应
                                , CWKJKM.金额限制
                                , LEFT(CWPZMX.科目编码,1) AS 科目类别
                                , CWKJKM.余额方向
				              FROM dbo.CW凭证明细 CWPZMX
                                    INNER JOIN DBO.CW会计科目 CWKJKM ON CWPZMX.科目编码 = CWKJKM.科目编码
				              ");
                sb.Append(" WHERE 1=1 ");

                if (bol是否查询凭证ID)
                {
                    sb.Append(" AND CWPZMX.凭证ID = " + v_凭证ID + "");
                }
                // Lines are ordered by voucher and then by 行次, and loaded into the CW凭证明细 table of
                // dsSource.
                sb.Append(" ORDER BY CWPZMX.凭证ID, CWPZMX.行次 ");
                base.DataBase.FillDataSetBySql(dsSource, "CW凭证明细", sb.ToString());
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 查询单项目余额
        /// </summary>
        /// <param name="bol是否查询项目ID"></param>
        /// <param name="v_项目ID"></param>
        /// <param name="bol是否查询凭证ID"></param>
        /// <param name="v_凭证ID"></param>
        /// <returns></returns>
        public DataSet fn查询单项目余额(
            bool bol是否查询项目ID, int v_项目ID,
            bool bol是否查询凭证ID, int v_凭证ID
            )
        {

            StringBuilder sb = new StringBuilder();
            DataSet dsSource = null;
            try
            {
                // Arguments are positional and must follow the procedure's parameter order:
                // project, voucher, login name. An unset flag passes SQL null; for example,
                // project 5 without a voucher builds EXEC PCW查询单项目余额 5,null followed by the
                // quoted, escaped login name.
                sb.Append(" EXEC PCW查询单项目余额 ");
                if (bol是否查询项目ID)
                {
                    sb.Append(v_项目ID.ToString());
                }
                else
                {
                    sb.Append("null");
                }
                if (bol是否查询凭证ID)
                {
                    sb.Append("," + v_凭证ID.ToString());
                }
                else
                {
                    sb.Append(",null");
                }
                sb.Append(",'" + fnSql转义(AppInfo.CurrentLoginName) + "'");
                // The result comes back as a new DataSet whose table is named CW查询单项目余额.
                dsSource = base.DataBase.GetDataSetBySql(sb.ToString(), "CW查询单项目余额");
                return dsSource;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 根据凭证行（一一对应）查询科目余额
        /// </summary>
        /// <param name="bol是否查询科目编码"></param>
        /// <param name="v_科目编码"></param>
        /// <param name="bol是否查询项目ID"></param>
        /// <param name="v_项目ID"></param>
        /// <param name="bol是否查询员工ID"></param>
        /// <param name="v_员工ID"></param>
        /// <param name="bol是否查询凭证ID"></param>
        /// <param name="v_凭证ID"></param>
        /// <returns></returns>
        public DataSet fn查询一一对应余额(
            bool bol是否查询科目编码, string v_科目编码,
            bool bol是否查询项目ID, int v_项目ID,
            bool bol是否查询员工ID, int v_员工ID,
            bool bol是否查询凭证ID, int v_凭证ID
            )
        {

            StringBuilder sb = new StringBuilder();
            DataSet dsSource = null;
            try
            {
                // Positional order is account code, project, employee, voucher and then login
                // name; the code is quoted and escaped, and each unset flag sends null in its
                // slot.
                sb.Append(" EXEC PCW查询一一对应余额 ");
                if (bol是否查询科目编码)
                {
                    sb.Append("'" + fnSql转义(v_科目编码.ToString()) + "'");
                }
                else
                {
                    sb.Append("null");
                }
                if (bol是否查询项目ID)
                {
                    sb.Append("," + v_项目ID.ToString());
                }
                else
                {
                    sb.Append(",null");
                }
                if (bol是否查询员工ID)
                {
                    sb.Append("," + v_员工ID.ToString());
                }
                else
                {
                    sb.Append(",null");
                }
                if (bol是否查询凭证ID)
                {
                    sb.Append("," + v_凭证ID.ToString());
                }
                else
                {
                    sb.Append(",null");
                }
                sb.Append(",'" + fnSql转义(AppInfo.CurrentLoginName) + "'");
                // Results are returned in a DataSet table named CW查询一一对应余额.
                dsSource = base.DataBase.GetDataSetBySql(sb.ToString(), "CW查询一一对应余额");
                return dsSource;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 查询单笔余额
        /// </summary>
        /// <param name="bol是否查询科目编码"></param>
        /// <param name="v_科目编码"></param>
        /// <param name="bol是否查询凭证ID"></param>
        /// <param name="v_凭证ID"></param>
        /// <param name="bol是否查询凭证明细ID"></param>
        /// <param name="v_凭证明细ID"></param>
        /// <returns></returns>
        public DataSet fn查询单笔余额(
            bool bol是否查询科目编码, string v_科目编码,
            bool bol是否查询凭证ID, int v_凭证ID,
            bool bol是否查询凭证明细ID, int v_凭证明细ID
            )
        {

            StringBuilder sb = new StringBuilder();
            DataSet dsSource = null;
            try
            {
                // Positional order is account code, voucher, voucher line and then login name,
                // with null for each unset flag.
                sb.Append(" EXEC PCW查询单笔余额 ");
                if (bol是否查询科目编码)
                {
                    sb.Append("'" + fnSql转义(v_科目编码.ToString()) + "'");
                }
                else
                {
                    sb.Append("null");
                }
                if (bol是否查询凭证ID)
                {
                    sb.Append("," + v_凭证ID.ToString());
                }
                else
                {
                    sb.Append(",null");
                }
                if (bol是否查询凭证明细ID)
                {
                    sb.Append("," + v_凭证明细ID.ToString());
                }
                else
                {
                    sb.Append(",null");
                }
                sb.Append(",'" + fnSql转义(AppInfo.CurrentLoginName) + "'");
                dsSource = base.DataBase.GetDataSetBySql(sb.ToString(), "CW查询单笔余额");
                return dsSource;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }









        /// <summary>
        /// 已知对应科目，判断是不是存在借方和贷方
        /// </summary>
        /// <param name="bol是否查询科目编码"></param>
        /// <param name="v_科目编码"></param>
        /// <param name="bol是否查询项目ID"></param>
        /// <param name="v_项目ID"></param>
        /// <param name="bol是否查询员工ID"></param>
        /// <param name="v_员工ID"></param>
        /// <returns></returns>
        public DataSet fnPCW是否存在借贷(
            bool bol是否查询科目编码, string v_科目编码,
            bool bol是否查询项目ID, int v_项目ID,
            bool bol是否查询员工ID, int v_员工ID
            )
        {

            StringBuilder sb = new StringBuilder();
            DataSet dsSource = null;
            try
            {
                // Positional order is account code, project, employee and then login name, with
                // null for each unset flag; the result table is named CW是否存在借贷.
                sb.Append(" EXEC PCW是否存在借贷 ");
                if (bol是否查询科目编码)
                {
                    sb.Append("'" + fnSql转义(v_科目编码.ToString()) + "'");
                }
                else
                {
                    sb.Append("null");
                }
                if (bol是否查询项目ID)
                {
                    sb.Append("," + v_项目ID.ToString());
                }
                else
                {
                    sb.Append(",null");
                }
                if (bol是否查询员工ID)
                {
                    sb.Append("," + v_员工ID.ToString());
                }
                else
                {
                    sb.Append(",null");
                }
                sb.Append(",'" + fnSql转义(AppInfo.CurrentLoginName) + "'");
                dsSource = base.DataBase.GetDataSetBySql(sb.ToString(), "CW是否存在借贷");
                return dsSource;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 根据项目ID查找限额
        /// </summary>
        /// <param name="v_项目ID"></param>
        /// <returns></returns>
        public decimal fn根据项目ID获取限额(int v_项目ID)
        {
            decimal v_限额 = 0;
            StringBuilder sb = new StringBuilder();
            // MIN(限额) is taken over the rows that dbo.FCW项目 returns for the project; no rows gives
            // NULL, which becomes 0 below. A real limit of 0 and a missing project therefore
            // return the same value.
            sb.Append(@"
                        SELECT Min(限额) FROM dbo.FCW项目('" + fnSql转义(AppInfo.CurrentLoginName) + @"') CWXM 
                        where 项目ID = " + v_项目ID + @"");
            Object obj = base.DataBase.GetScalarBySql(sb.ToString());
            if (obj == null || obj == DBNull.Value || obj.ToString() == "")
            {
                v_限额 = 0;
            }
            else
            {
                v_限额 = ConvertEx.ToDecimal(obj.ToString());
            }

            return v_限额;
        }








        /// <summary>
        /// 更新凭证数据源
        /// </summary>
        /// <param name="source"></param>
        /// <param name="useTransaction"></param>
        public void fn更新CW凭证(DataCW凭证 source, bool useTransaction)
        {
            string sql = "";
            try
            {
                // When useTransaction is false, no transaction is begun, committed or rolled back
                // in this method.
                if (useTransaction) base.DataBase.beginTran();

                sql = " SELECT * FROM CW凭证  CWPZ";
                // The voucher header table is written before the line table. With useTransaction
                // set, a failure in either write rolls back both.
                base.DataBase.UpdateTable(sql.ToString(), source.CW凭证);
                base.DataBase.UpdateTable(" SELECT * FROM CW凭证明细  CWPZMX", source.CW凭证明细);

                if (useTransaction) base.DataBase.commitTran();
            }
            catch (System.Exception ex)
            {
                // Rollback happens only when this method began the transaction; the exception is
                // then passed on.
                if (useTransaction) base.DataBase.rollbackTran();
                throw ex;
            }
            finally
            {
            }
        }



        /// <summary>
        /// 查询待记账凭证
        /// </summary>
        /// <returns></returns>
        public DataSet fn查询待记账凭证(string 操作员)
        {
            StringBuilder sb = new StringBuilder();
            DataSet dsSource = null;
            try
            {
                // Takes the operator name as an argument instead of reading the current login; the
                // result table is named CW待记账凭证.
                sb.Append(" EXEC PCW待记账凭证 '" + fnSql转义(操作员) + "' ");
                dsSource = base.DataBase.GetDataSetBySql(sb.ToString(), "CW待记账凭证");
                return dsSource;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }






        /// <summary>
        /// 获取凭证本(凭证簿)的最大序号
        /// </summary>
        /// <param name="年"></param>
        /// <param name="月"></param>
        /// <returns></returns>
        public int fn获取凭证本最大序号(int 年, int 月)
        {
            int v_retValue = 0;
            StringBuilder sb = new StringBuilder();
            // The highest 序号 is taken within one year and period from dbo.FCW凭证本 for the current
            // login; it is 0 when there is none.
            sb.Append(@"
                        SELECT MAX(序号) 
                        FROM dbo.FCW凭证本('" + fnSql转义(AppInfo.CurrentLoginName) + @"')   CWPZB
                        WHERE CWPZB.年 = " + 年 + @"
                            AND CWPZB.期 = " + 月 + @"");
            Object obj = base.DataBase.GetScalarBySql(sb.ToString());
            if (obj == null || obj == DBNull.Value || obj.ToString() == "")
            {
                v_retValue = 0;
            }
            else
            {
                v_retValue = Convert.ToInt32(obj.ToString());
            }

            return v_retValue;
        }

        /// <summary>
        /// 凭证记账
        /// </summary>
        /// <param name="v_年"></param>
        /// <param name="v_期"></param>
        /// <param name="v_序号"></param>
        /// <param name="v_操作员"></param>
        public void fn凭证记账(int v_年, int v_期, int v_序号, string v_操作员)
        {
            try
            {
                #region 参数
                // Parameters are passed by name to the stored procedure. The ReturnValue entry
                // receives the procedure's return code after the call.
                DbParameters param = new DbParameters();

                //      存储过程返回值
                DbParameter paramReturnValue = new DbParameter("ReturnValue", "INT",
                    4, ParameterDirection.ReturnValue, 0);
                param.Add(paramReturnValue);
                //      年
                DbParameter param年 = new DbParameter("@年", "INT",
                    4, ParameterDirection.Input, v_年);
                param.Add(param年);
                //      期
                DbParameter param期 = new DbParameter("@期", "INT",
                    4, ParameterDirection.Input, v_期);
                param.Add(param期);
                //      序号
                DbParameter param序号 = new DbParameter("@序号", "INT",
                    4, ParameterDirection.Input, v_序号);
                param.Add(param序号);
                //  操作员
                DbParameter param操作员 = new DbParameter("@操作员", "VARCHAR",
                    50, ParameterDirection.Input, v_操作员);
                param.Add(param操作员);
                #endregion

                base.DataBase.RunSQLProcedure("PCW凭证记账", param);

                #region 返回值判断
                // The return code is read only after RunSQLProcedure finishes; any value other
                // than 0 is turned into an exception naming PCW凭证记账.
                if (Convert.ToInt32(paramReturnValue.Value.ToString()) != 0)
                {
                    throw new System.Exception("[PCW凭证记账] 存储过程执行失败！");
                }
                #endregion

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }


        /// <summary>
        /// 撤消记账
        /// </summary>
        /// <param name="v_年"></param>
        /// <param name="v_月"></param>
        /// <param name="v_操作员"></param>
        public void fn撤消凭证记帐(int v_年, int v_月, string v_操作员)
        {
            string sqlText = string.Empty;
            try
            {
                // Arguments are sent as positional text: year, month and escaped operator. No
                // return code is read, so a failure surfaces only if ExecuteSql itself throws.
                sqlText = " EXEC  dbo.PCW反记账 " + v_年.ToString() + "," + v_月.ToString() + ",'" + fnSql转义(v_操作员) +  "' ";
                base.DataBase.ExecuteSql(sqlText);
            }
            catch (System.Exception ex) 
            {
                throw ex;
            }

        }



        /// <summary>
        /// 月末结账
        /// </summary>
        /// <param name="v_年"></param>
        /// <param name="v_期"></param>
        /// <param name="v_操作员"></param>
        public void fn月末结账(int v_年, int v_期, string v_操作员)
        {
            try
            {
                #region 参数
                // Follows the same named-parameter and return-code pattern as posting, without 序号.
                // A non-zero return from PCW月末结账 throws below.
                DbParameters param = new DbParameters();

                //      存储过程返回值
                DbParameter paramReturnValue = new DbParameter("ReturnValue", "INT",
                    4, ParameterDirection.ReturnValue, 0);
                param.Add(paramReturnValue);
                //      年
                DbParameter param年 = new DbParameter("@年", "INT",
                    4, ParameterDirection.Input, v_年);
                param.Add(param年);
                //      期
                DbParameter param期 = new DbParameter("@期", "INT",
                    4, ParameterDirection.Input, v_期);
                param.Add(param期);
                //  操作员
                DbParameter param操作员 = new DbParameter("@操作员", "VARCHAR",
                    50, ParameterDirection.Input, v_操作员);
                param.Add(param操作员);
                #endregion

                base.DataBase.RunSQLProcedure("PCW月末结账", param);

                #region 返回值判断
                if (Convert.ToInt32(paramReturnValue.Value.ToString()) != 0)
                {
                    throw new System.Exception("[PCW月末结账] 存储过程执行失败！");
                }
                #endregion

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
    }
}
