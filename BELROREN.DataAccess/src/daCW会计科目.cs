/*
 * Reads, writes and checks account (会计科目) rows by building SQL text and passing it to the DataBase
 * object inherited from daBase. Query filters are switched on one at a time by boolean flags.
 * String values are escaped by fnSql转义, or rebuilt by fnLike条件 when they carry a LIKE pattern, and
 * results are loaded into the CW会计科目 table of a DataCW会计科目 dataset. Updates and deletes can run in
 * a transaction of their own, which is begun, committed or rolled back here when useTransaction is
 * true.
 */
using System;
using System.Text;
using BELROREN.Common;
using Pub;

namespace BELROREN.DataAccess
{
    public class daCW会计科目 : Pub.DataAcess.daBase
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string fnSql转义(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal; for
            // example a'b becomes a''b. Null comes back as null, and C# string concatenation turns
            // it into an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 生成LIKE条件，模式串中的单引号被转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string fnLike条件(string value)
        {
            // Splits the value at the first LIKE, found without regard to case. The text before it
            // is kept only if it is exactly NOT; anything else there is dropped. Example: "not
            // like '10%'" gives idx 4, prefix "NOT ", pattern '10%', and the result NOT LIKE
            // '10%'. Callers pass only values that contain LIKE; with none, idx would be -1 and
            // Substring would throw.
            int idx = value.ToUpper().IndexOf("LIKE");
            string prefix = value.Substring(0, idx).Trim().ToUpper() == "NOT" ? "NOT " : "";
            string pattern = value.Substring(idx + 4).Trim();
            // The surrounding quotes are removed and doubled quotes inside are undone first, so
            // the escape below adds them back exactly once. For example 'it''s' becomes it's here
            // and then it''s again in the result. An unquoted pattern is escaped as typed.
            if (pattern.Length >= 2 && pattern.StartsWith("'") && pattern.EndsWith("'"))
            {
                pattern = pattern.Substring(1, pattern.Length - 2).Replace("''", "'");
            }
            return prefix + "LIKE '" + fnSql转义(pattern) + "'";
        }

        public int fn查询最大科目级别()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(@"
                            SELECT Max(CWKJKM.级别)      
                            FROM CW会计科目 CWKJKM 
				              ");

                // Returns the highest 级别 found across all account rows, converted through
                // ConvertEx.ToInt32.
                return ConvertEx.ToInt32(base.DataBase.GetScalarBySql(sb.ToString()));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询会计科目
        /// </summary>
        /// <param name="dsSource"></param>
        /// <param name="bol是否查询科目编码"></param>
        /// <param name="v_科目编码"></param>
        public void fn查询CW会计科目(DataCW会计科目 dsSource,
            bool bol是否查询科目编码, string v_科目编码,
            bool bol是否查询科目名称, string v_科目名称,
            bool bol是否查询查询码,string v_查询码,
             bool bol是否查询科目类别ID, int v_科目类别ID,
             bool bol是否查询科目类别, enm科目类别 v_科目类别,
             bool bol是否查询余额方向, enm余额方向 v_余额方向,
            bool bol是否查询起始科目编码, string v_起始科目编码,
            bool bol是否查询结束科目编码, string v_结束科目编码,
            bool bol是否查询日记帐, bool bol是否查询日记帐_现金科目, bool bol是否查询日记帐_银行科目,
            bool bol是否查询明细帐,
            bool bol是否查询起始级次, int v_起始级次, 
            bool bol是否查询结束级次, int v_结束级次,
            bool bol是否查询禁用, bool v_禁用)
        {
           // 主要是为了解决大于从1003参数到1005，而不会把比1004大的3去掉问题，特设此缺陷。
            if (bol是否查询结束科目编码)
            {
                // Turns the inclusive end code into an exclusive bound that is compared as text.
                // With 1003 to 1005 the end becomes 1006 and the filter is 科目编码<'1006', so 1005
                // and child codes such as 100501 (below '1006' as strings) stay in the result
                // while 1006 drops out. A non-numeric end code makes Convert.ToDecimal throw here,
                // before any query is built.
                v_结束科目编码 = (Convert.ToDecimal(v_结束科目编码) + 1).ToString();
            }
            
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append(@"
				              SELECT 
				                CWKJKM.*
				              FROM CW会计科目   CWKJKM
				              ");
                // 1=1 lets every optional filter below start with AND, whatever flags are set;
                // with all flags false, every account row is returned.
                sb.Append(" WHERE 1=1 ");
                
                if (bol是否查询科目编码)
                {
                    // Any value containing LIKE in any letter case is treated as a pattern
                    // condition and goes through fnLike条件; otherwise it is an exact, escaped
                    // match. The same rule applies to name and 查询码 below, and each value must be
                    // non-null when its flag is set, because ToUpper is called on it.
                    if (v_科目编码.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWKJKM.科目编码 " + fnLike条件(v_科目编码) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWKJKM.科目编码='" + fnSql转义(v_科目编码) + "'");

                    }
                }

                if (bol是否查询科目名称)
                {
                    if (v_科目名称.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWKJKM.科目名称 " + fnLike条件(v_科目名称) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWKJKM.科目名称='" + fnSql转义(v_科目名称) + "'");
                    }
                }

                if (bol是否查询查询码)
                {
                    if (v_查询码.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        sb.Append(" AND CWKJKM.查询码 " + fnLike条件(v_查询码) + " ");
                    }
                    else
                    {
                        sb.Append(" AND CWKJKM.查询码='" + fnSql转义(v_查询码) + "'");

                    }
                }
                if (bol是否查询科目类别ID)
                {
                    sb.Append(" AND CWKJKM.科目类别ID=" + v_科目类别ID.ToString() + " ");
                }
                if (bol是否查询科目类别)
                {
                    // The enum member name, as given by ToString, is compared with the text
                    // column; 余额方向 below works the same way.
                    sb.Append(" AND CWKJKM.科目类别名称='" + v_科目类别.ToString() + "'");
                }
                if (bol是否查询余额方向)
                {
                    sb.Append(" AND CWKJKM.余额方向='" + v_余额方向.ToString() + "'");
                }
                if (bol是否查询起始级次)
                {
                    // Both level bounds are inclusive and are written as quoted literals.
                    sb.Append(" AND CWKJKM.级别>='" + v_起始级次 + "'");
                }
                if (bol是否查询结束级次)
                {
                    sb.Append(" AND CWKJKM.级别<='" + v_结束级次 + "'");
                }
                if (bol是否查询起始科目编码)
                {
                    // The start code is an inclusive text bound, so '1003' also admits 100301 and
                    // anything sorting above it up to the end bound.
                    sb.Append(" AND CWKJKM.科目编码>='" + fnSql转义(v_起始科目编码) + "'");
                }
                if (bol是否查询结束科目编码)
                {
                    sb.Append(" AND CWKJKM.科目编码<'" + v_结束科目编码  + "'");
                }
                if (bol是否查询日记帐)
                {
                    // The cash and bank conditions are joined by AND, so setting both asks for
                    // rows flagged as both; setting neither adds no condition even when the outer
                    // flag is on.
                    if (bol是否查询日记帐_现金科目)
                    {
                        sb.Append(" AND CWKJKM.现金科目=1 ");
                    }
                    if (bol是否查询日记帐_银行科目)
                    {
                        sb.Append(" AND CWKJKM.银行科目=1 ");
                    }
                }
                if (bol是否查询明细帐)
                {
                    // Keeps only rows that are neither cash nor bank accounts.
                    sb.Append(" AND CWKJKM.现金科目 = 0 and CWKJKM.银行科目 = 0 ");
                }
                if (bol是否查询禁用)
                {
                    if (v_禁用)
                    {
                        sb.Append(" AND CWKJKM.禁用=1");
                    }
                    else
                    {
                        sb.Append(" AND CWKJKM.禁用=0");
                    }
                }
                sb.Append(" ORDER BY CWKJKM.科目编码");
                // Rows are ordered by code and loaded into the CW会计科目 table of dsSource.
                base.DataBase.FillDataSetBySql(dsSource, "CW会计科目", sb.ToString());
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
        /// 更新会计科目数据源
        /// </summary>
        /// <param name="source"></param>
        /// <param name="useTransaction"></param>
        public void fn更新CW会计科目(DataCW会计科目 source, bool useTransaction)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
               
                // When useTransaction is false, nothing in this method begins, commits or rolls
                // back a transaction.
                if (useTransaction) base.DataBase.beginTran();
                sb.Append(@"
				              SELECT 
				                CWKJKM.*
				              FROM CW会计科目   CWKJKM
				              ");
                // The SELECT text over CW会计科目 is handed to UpdateTable together with
                // source.CW会计科目, whose pending row changes are written to the database.
                base.DataBase.UpdateTable(sb.ToString(), source.CW会计科目);
                
                if (useTransaction) base.DataBase.commitTran();
            }
            catch (System.Exception ex)
            {
                // Only a transaction this method began is rolled back; the exception then goes on
                // to the caller.
                if (useTransaction) base.DataBase.rollbackTran();
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 删除会计科目
        /// </summary>
        /// <param name="str科目编码"></param>
        /// <param name="useTransaction"></param>
        public void q1_fn删除CW会计科目By编码(string str科目编码, bool useTransaction)
        {
            try
            {
                if (useTransaction) base.DataBase.beginTran();
                StringBuilder sb = new StringBuilder();
                // Removes every row whose code equals the value exactly; codes that merely start
                // with it are left in place.
                sb.Append(@"DELETE " + " FROM CW会计科目 WHERE 科目编码='" + fnSql转义(str科目编码) + "'");
                base.DataBase.ExecuteSql(sb.ToString());

                if (useTransaction) base.DataBase.commitTran();
            }
            catch (System.Exception ex)
            {
                if (useTransaction) base.DataBase.rollbackTran();
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 科目编码是否已被使用
        /// </summary>
        /// <param name="v_科目编码"></param>
        public bool fn科目编码是否已被使用(string v_科目编码)
        {
            bool retValue = false;
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT dbo.FCW科目编码是否已被使用('" + fnSql转义(v_科目编码) + "')");
            Object obj = base.DataBase.GetScalarBySql(sb.ToString());
            // A null, DBNull or empty scalar from dbo.FCW科目编码是否已被使用 counts as not used.
            if (obj == null || obj == DBNull.Value || obj.ToString() == "")
            {
                retValue = false;
            }
            else
            {
                decimal counts = new decimal(0);
         
                counts = ConvertEx.ToDecimal(obj.ToString());
                // The scalar is read as a count. A negative value throws with a message saying the
                // code is not in the table, 0 gives false, and anything above 0, such as 3, gives
                // true.
                if (counts < 0)
                {
                    throw new System.Exception("输入的科目编码在 [会计科目] 表中不存在！");
                }
                if (counts == 0)
                {
                    retValue = false;
                }
                else
                {
                    retValue = true;
                }
            }

            return retValue;
        }
   
    }
}
