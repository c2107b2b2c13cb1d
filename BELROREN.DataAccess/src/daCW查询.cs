/*
 * Runs accounting report stored procedures and returns each result as a DataSet. Each public
 * method builds one EXEC statement with positional arguments. An optional filter contributes its
 * value when its bol flag is true and the bare word null otherwise; strings are quoted after
 * fn转义SQL字符串 doubles their single quotes, and boolean options become 1 or 0. The quoted login name
 * is appended as the last argument, and the statement goes to GetDataSetBySql with a result table
 * name. Because nothing is passed by name, the argument order in each method must match its
 * procedure's parameter order.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Pub.DataAcess;
using Pub;
using BELROREN.Common;

namespace BELROREN.DataAccess
{
    public class daCW查询 : daBase
	{
        public daCW查询()
		{
		}

        /// <summary>
        /// Doubles single quotes so a value fits inside a quoted literal, e.g. O'B becomes O''B;
        /// null stays null and concatenates as nothing, producing ''.
        /// </summary>
        private static string fn转义SQL字符串(string v)
        {
            return v == null ? null : v.Replace("'", "''");
        }

        public DataSet fn总账(bool bol是否查询开始科目, string 开始科目,
            bool bol是否查询结束科目, string 结束科目,
            bool bol是否查询开始科目级别, int 开始科目级别,
            bool bol是否查询结束科目级别, int 结束科目级别,
            bool bol是否查询包含未记账,bool 包含未记账
            )
        {


            // PCW总账查询 receives six arguments in order: 开始科目, 结束科目, 开始科目级别, 结束科目级别, the 包含未记账 flag
            // and the login name. Example: 开始科目 1001 set, 结束科目 off, levels 1 and 2 set and 包含未记账
            // true give EXEC PCW总账查询 '1001',null,1,2,1 followed by the quoted login name.
            StringBuilder strSql = new StringBuilder();
            DataSet ret=null;
            try
            {

                // The first argument is written without a leading comma and each later one with
                // one, so removing or reordering arguments means moving that comma too.
                strSql.Append(@" EXEC PCW总账查询 ");
                if (bol是否查询开始科目 == true)
                {
                    // A code is quoted and escaped, so O'1 becomes 'O''1'; when the flag is off,
                    // the unquoted word null is sent, which SQL reads as NULL rather than as text.
                    strSql.Append("'" + fn转义SQL字符串(开始科目) + "'");
                }
                else
                {
                    strSql.Append("null");
                }
                if (bol是否查询结束科目 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(结束科目) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始科目级别 == true)
                {
                    strSql.Append("," + 开始科目级别.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束科目级别 == true)
                {
                    strSql.Append("," + 结束科目级别.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }

                // The outer flag decides whether any value is sent; only when it is set does 包含未记账
                // choose between 1 and 0, and otherwise the procedure receives null.
                if (bol是否查询包含未记账 == true)
                {
                    if (包含未记账 == true)
                    {
                        strSql.Append(",1");
                    }
                    else
                    {
                        strSql.Append(",0");
                    }
                }
                else
                {
                    strSql.Append(",null");
                }


                strSql.Append(",'" + AppInfo.CurrentLoginName + "'");





                // The return sits inside try, so the initial null in ret is never what comes back;
                // a failure is rethrown instead.
                ret = this.DataBase.GetDataSetBySql(strSql.ToString(), "CW总账");
                return ret;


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
        /// 余额表查询
        /// </summary>
        public DataSet fn余额表(bool bol是否查询开始年, int 开始年, bool bol是否查询结束年, int 结束年,
            bool bol是否查询开始月, int 开始月, bool bol是否查询结束月, int 结束月, 
            bool bol是否查询开始科目, string 开始科目, 
            bool bol是否查询结束科目, string 结束科目,
            bool bol是否查询最小余额, decimal 最小余额,
            bool bol是否查询最大余额, decimal 最大余额,
            bool bol是否查询开始科目级别, int 开始科目级别, bool bol是否查询结束科目级别, int 结束科目级别, 
            bool bol是否查询只显示末级, bool 只显示末级, 
            bool bol是否查询包含未记账, bool 包含未记账)
        {
            // PCW余额查询 receives thirteen arguments in order: 开始年, 结束年, 开始月, 结束月, 开始科目, 结束科目, 最小余额,
            // 最大余额, 开始科目级别, 结束科目级别, the 只显示末级 flag, the 包含未记账 flag and the login name.
            StringBuilder strSql = new StringBuilder();
            DataSet ret = null;
            try
            {

                strSql.Append(@" EXEC PCW余额查询 ");
                if (bol是否查询开始年 == true)
                {
                    // 开始年 opens the list, so it is the one argument with no comma; the year and
                    // month bounds are plain ints written unquoted.
                    strSql.Append(开始年.ToString());
                }
                else
                {
                    strSql.Append("null");
                }
                if (bol是否查询结束年 == true)
                {
                    strSql.Append("," + 结束年.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始月 == true)
                {
                    strSql.Append("," + 开始月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束月 == true)
                {
                    strSql.Append("," + 结束月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始科目 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(开始科目) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束科目 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(结束科目) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }

                if (bol是否查询最小余额 == true)
                {
                    // Decimal bounds are appended unquoted via decimal.ToString().
                    strSql.Append("," + 最小余额.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询最大余额 == true)
                {
                    strSql.Append("," + 最大余额.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始科目级别 == true)
                {
                    strSql.Append("," + 开始科目级别.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束科目级别 == true)
                {
                    strSql.Append("," + 结束科目级别.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }

                // 只显示末级 follows the same two-level pattern as 包含未记账: null when its bol flag is
                // off, and 1 or 0 otherwise.
                if (bol是否查询只显示末级 == true)
                {
                    if (只显示末级 == true)
                    {
                        strSql.Append(",1");
                    }
                    else
                    {
                        strSql.Append(",0");
                    }
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询包含未记账 == true)
                {
                    if (包含未记账 == true)
                    {
                        strSql.Append(",1");
                    }
                    else
                    {
                        strSql.Append(",0");
                    }
                }
                else
                {
                    strSql.Append(",null");
                }
                strSql.Append(",'" + AppInfo.CurrentLoginName + "'");
                // The result table is named CW总账, the same name fn总账 uses, so callers read it by
                // that name here too.
                ret = this.DataBase.GetDataSetBySql(strSql.ToString(), "CW总账");
                return ret;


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
        /// 日记账查询
        /// </summary>
        public DataSet fn日记账(bool bol是否查询开始年, int 开始年, bool bol是否查询结束年, int 结束年,
            bool bol是否查询开始月, int 开始月, bool bol是否查询结束月, int 结束月, 
            bool bol是否查询开始科目, string 开始科目, bool bol是否查询结束科目, string 结束科目, bool bol是否查询包含未记账, bool 包含未记账)
        {

            // PCW日记账查询 receives eight arguments: the four year and month bounds, 开始科目, 结束科目, the
            // 包含未记账 flag and the login name; there are no balance, level or leaf options here.
            StringBuilder strSql = new StringBuilder();
            DataSet ret = null;
            try
            {

                strSql.Append(@" EXEC PCW日记账查询 ");
                if (bol是否查询开始年 == true)
                {
                    strSql.Append(开始年.ToString());
                }
                else
                {
                    strSql.Append("null");
                }
                if (bol是否查询结束年 == true)
                {
                    strSql.Append("," + 结束年.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始月 == true)
                {
                    strSql.Append("," + 开始月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束月 == true)
                {
                    strSql.Append("," + 结束月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始科目 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(开始科目) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束科目 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(结束科目) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }

      

                if (bol是否查询包含未记账 == true)
                {
                    if (包含未记账 == true)
                    {
                        strSql.Append(",1");
                    }
                    else
                    {
                        strSql.Append(",0");
                    }
                }
                else
                {
                    strSql.Append(",null");
                }
                strSql.Append(",'" + AppInfo.CurrentLoginName + "'");
                // The DataSet's table is named CW日记账.
                ret = this.DataBase.GetDataSetBySql(strSql.ToString(), "CW日记账");
                return ret;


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
        /// 明细账查询
        /// </summary>
        public DataSet fn明细账(bool bol是否查询开始年, int 开始年, bool bol是否查询结束年, int 结束年,
            bool bol是否查询开始月, int 开始月, bool bol是否查询结束月, int 结束月, 
            bool bol是否查询开始科目, string 开始科目, bool bol是否查询结束科目, string 结束科目, bool bol是否查询包含未记账, bool 包含未记账)
        {

            // Uses the same eight-argument layout and order as fn日记账, but calls PCW明细账查询 and
            // returns the table as CW明细账.
            StringBuilder strSql = new StringBuilder();
            DataSet ret = null;
            try
            {

                strSql.Append(@" EXEC PCW明细账查询 ");
                if (bol是否查询开始年 == true)
                {
                    strSql.Append(开始年.ToString());
                }
                else
                {
                    strSql.Append("null");
                }
                if (bol是否查询结束年 == true)
                {
                    strSql.Append("," + 结束年.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始月 == true)
                {
                    strSql.Append("," + 开始月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束月 == true)
                {
                    strSql.Append("," + 结束月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始科目 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(开始科目) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束科目 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(结束科目) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }



                if (bol是否查询包含未记账 == true)
                {
                    if (包含未记账 == true)
                    {
                        strSql.Append(",1");
                    }
                    else
                    {
                        strSql.Append(",0");
                    }
                }
                else
                {
                    strSql.Append(",null");
                }
                strSql.Append(",'" + AppInfo.CurrentLoginName + "'");
                ret = this.DataBase.GetDataSetBySql(strSql.ToString(), "CW明细账");
                return ret;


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
        /// 凭证汇总查询
        /// </summary>
        public DataSet fn凭证汇总(bool bol是否查询年, int 年, bool bol是否查询月, int 月,
            bool bol是否查询凭证类别, string 凭证类别, bool bol是否查询汇总级别, int 汇总级别,
            bool bol是否查询开始编号, string 开始编号, bool bol是否查询结束编号, string 结束编号, int 序号)
        {

            // PCW凭证汇总 receives 年, 月, 凭证类别, 汇总级别, 开始编号, 结束编号, 序号 and the login name, eight in all;
            // a single year and a single month are sent, not a range.
            StringBuilder strSql = new StringBuilder();
            DataSet ret = null;
            try
            {

                strSql.Append(@" EXEC PCW凭证汇总 ");
                if (bol是否查询年 == true)
                {
                    strSql.Append(年.ToString());
                }
                else
                {
                    strSql.Append("null");
                }
                if (bol是否查询月 == true)
                {
                    strSql.Append("," + 月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询凭证类别 == true)
                {
                    // 凭证类别 and the two 编号 bounds are quoted strings, while 汇总级别 is an unquoted
                    // int.
                    strSql.Append(",'" + fn转义SQL字符串(凭证类别) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询汇总级别 == true)
                {
                    strSql.Append("," + 汇总级别.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始编号 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(开始编号) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束编号 == true)
                {
                    strSql.Append(",'" + fn转义SQL字符串(结束编号) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }

                // 序号 has no bol flag, so a number is always sent here and this position never
                // receives null.
                strSql.Append("," + 序号.ToString());

                strSql.Append(",'" + AppInfo.CurrentLoginName + "'");



                // The result table is named CW凭证汇总.
                ret = this.DataBase.GetDataSetBySql(strSql.ToString(), "CW凭证汇总");
                return ret;


            }
            catch (Exception me)
            {
                throw me;

            }
            finally
            {

            }
        }


        #region 业务处理查询
        /// <summary>
        /// 项目余额表
        /// </summary>
        public DataSet fn项目余额表(bool bol是否查询项目类别ID, int v_项目类别ID, 
            bool bol是否查询员工姓名, string v_员工姓名,
            bool bol是否查询包含未记账, bool v_包含未记账,
            bool bol是否查询开始余额, decimal v_开始余额, bool bol是否查询结束余额, decimal v_结束余额, bool bol是否查询开始限额, decimal v_开始限额, bool bol是否查询结束限额, decimal v_结束限额)
        {
            // PCW项目余额表 receives eight arguments: v_项目类别ID, v_员工姓名, the 包含未记账 flag, the two balance
            // bounds, the two limit bounds and the login name.
            StringBuilder strSql = new StringBuilder();
            DataSet ret = null;
            try
            {

                strSql.Append(@" EXEC PCW项目余额表 ");
                if (bol是否查询项目类别ID == true)
                {
                    // v_项目类别ID is the first argument, so it carries no leading comma.
                    strSql.Append(v_项目类别ID.ToString());
                }
                else
                {
                    strSql.Append("null");
                }
                if (bol是否查询员工姓名 == true)
                {
                    // v_员工姓名 is the only string argument in this call and the only one quoted and
                    // escaped.
                    strSql.Append(",'" + fn转义SQL字符串(v_员工姓名) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询包含未记账 == true)
                {
                    if (v_包含未记账 == true)
                    {
                        strSql.Append(",1");
                    }
                    else
                    {
                        strSql.Append(",0");
                    }
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始余额 == true)
                {
                    // Concatenation turns the decimal into text exactly as ToString() would, so
                    // these four bounds go in unquoted like the decimals in fn余额表.
                    strSql.Append("," +v_开始余额);
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束余额 == true)
                {
                    strSql.Append("," + v_结束余额);
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始限额 == true)
                {
                    strSql.Append("," + v_开始限额);
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束限额 == true)
                {
                    strSql.Append("," + v_结束限额);
                }
                else
                {
                    strSql.Append(",null");
                }
             
                strSql.Append(",'" + AppInfo.CurrentLoginName + "'");
            
                // The result table is named CW项目余额表.
                ret = this.DataBase.GetDataSetBySql(strSql.ToString(), "CW项目余额表");
                return ret;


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
        /// 项目辅助账
        /// </summary>
        public DataSet fn项目辅助账(bool bol是否查询开始年, int 开始年, bool bol是否查询结束年, int 结束年,
            bool bol是否查询开始月, int 开始月, bool bol是否查询结束月, int 结束月, 
            
            bool bol是否查询项目ID, int v_项目ID)
        {

            // The EXEC text puts v_项目ID first, then 开始年, 结束年, 开始月, 结束月 and the login name, six
            // arguments. This differs from the method's parameter order; the procedure sees the
            // order built here.
            StringBuilder strSql = new StringBuilder();
            DataSet ret = null;
            try
            {

                strSql.Append(@" EXEC PCW项目辅助账 ");
                if (bol是否查询项目ID == true)
                {
                    strSql.Append(v_项目ID.ToString());
                }
                else
                {
                    strSql.Append("null");
                }
                if (bol是否查询开始年 == true)
                {
                    strSql.Append("," + 开始年.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束年 == true)
                {
                    strSql.Append("," + 结束年.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询开始月 == true)
                {
                    strSql.Append("," + 开始月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                if (bol是否查询结束月 == true)
                {
                    strSql.Append("," + 结束月.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }
                strSql.Append(",'" + AppInfo.CurrentLoginName + "'");
           
                // The result table is named CW项目辅助账.
                ret = this.DataBase.GetDataSetBySql(strSql.ToString(), "CW项目辅助账");
                return ret;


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
        /// 员工借款余额表
        /// </summary>
        public DataSet fn员工借款余额表(
            bool bol是否查询员工ID, int v_员工ID, bool bol是否查询项目ID, int v_项目ID,
            bool bol是否查询借款超过天数, int v_借款超过天数,
            bool bol是否查询隶属部门编码, string v_隶属部门编码,
            bool bol是否查询开始金额, decimal v_开始金额,
            bool bol是否查询结束金额, decimal v_结束金额)
        {
            // PCW员工借款余额表 receives seven arguments: v_员工ID, v_项目ID, v_借款超过天数, v_隶属部门编码, the two
            // amount bounds and the login name.
            StringBuilder strSql = new StringBuilder();
            DataSet ret = null;
            try
            {

                strSql.Append(@" EXEC PCW员工借款余额表 ");

             
                if (bol是否查询员工ID == true)
                {
                    // Append(int) writes the number's text directly, matching the ToString() form
                    // used elsewhere; as the first argument it has no leading comma.
                    strSql.Append(v_员工ID);
                }
                else
                {
                    strSql.Append("null");
                }

                if (bol是否查询项目ID == true)
                {
                    strSql.Append("," + v_项目ID.ToString());
                }
                else
                {
                    strSql.Append(",null");
                }

                if (bol是否查询借款超过天数== true)
                {
                    strSql.Append("," + v_借款超过天数);
                }
                else
                {
                    strSql.Append(",null");
                }

                if (bol是否查询隶属部门编码== true)
                {
                    // v_隶属部门编码 is the only string here and the only quoted argument; the other
                    // filters are numbers.
                    strSql.Append(",'" + fn转义SQL字符串(v_隶属部门编码) + "'");
                }
                else
                {
                    strSql.Append(",null");
                }

                if (bol是否查询开始金额 == true)
                {
                    strSql.Append("," + v_开始金额);
                }
                else
                {
                    strSql.Append(",null");
                }

                if (bol是否查询结束金额 == true)
                {
                    strSql.Append("," + v_结束金额);
                }
                else
                {
                    strSql.Append(",null");
                }
                


                strSql.Append(",'" + AppInfo.CurrentLoginName + "'");


                // The result table is named CW员工借款余额表.
                ret = this.DataBase.GetDataSetBySql(strSql.ToString(), "CW员工借款余额表");
                return ret;


            }
            catch (Exception me)
            {
                throw me;

            }
            finally
            {

            }
        }
        #endregion
    }
}
