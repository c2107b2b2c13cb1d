/*
 * Queries, saves and deletes CW项目 rows. fn查询CW项目 reads through dbo.FCW项目 using the login name,
 * either by 项目ID alone or with a full set of filters. In the full set, a string containing LIKE is
 * rewritten by fn转义LIKE条件 into a pattern match. fn更新CW项目 first gives each Added row a new 项目ID via
 * fn更新CW项目NewID, which counts up from fn查询CW项目MaxID, and then saves through UpdateTable. Both it
 * and fn删除CW项目ByID can run in their own transaction.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Pub.DataAcess ;
using Pub;
using BELROREN.Common;


namespace BELROREN.DataAccess
{
    public class daCW项目 : daBase
    {
        /// <summary>
        /// Doubles single quotes so a value fits inside a '...' literal; null stays null.
        /// </summary>
        private static string fn转义SQL字符串(string v)
        {
            return v == null ? null : v.Replace("'", "''");
        }

        /// <summary>
        /// Splits the value at the first LIKE, in any case. Text before it becomes NOT only if it
        /// is exactly NOT after trimming, and anything else before it is dropped. After it, an N
        /// prefix on a quoted pattern is kept and an outer pair of quotes is removed. Doubled
        /// quotes are then undone and every quote re-doubled, so not like N'A%' gives NOT LIKE
        /// N'A%', and LIKE A% and like 'A%' both give LIKE 'A%'. The value must contain LIKE, or
        /// Substring(0, -1) throws.
        /// </summary>
        private static string fn转义LIKE条件(string v)
        {
            int p = v.ToUpper().IndexOf("LIKE");
            string s前缀 = v.Substring(0, p).Trim().ToUpper() == "NOT" ? "NOT " : "";
            string s模式 = v.Substring(p + 4).Trim();
            string sN = "";
            // The N is kept only when a quote follows it directly, so a pattern such as Nx% stays
            // plain text.
            if (s模式.Length >= 3 && (s模式[0] == 'N' || s模式[0] == 'n') && s模式[1] == '\'')
            {
                sN = "N";
                s模式 = s模式.Substring(1);
            }
            if (s模式.Length >= 2 && s模式.StartsWith("'") && s模式.EndsWith("'"))
            {
                s模式 = s模式.Substring(1, s模式.Length - 2);
            }
            return s前缀 + "LIKE " + sN + "'" + s模式.Replace("''", "'").Replace("'", "''") + "'";
        }

        public void fn查询CW项目(DataCW项目 dsSource,  bool bol是否查询隶属部门, string v_隶属部门, bool bol是否查询项目ID, int v_项目ID, bool bol是否查询项目编码, string v_项目编码, bool bol是否查询项目名称, string v_项目名称, bool bol是否查询查询码, string v_查询码, bool bol是否查询项目类别ID, int v_项目类别ID, bool bol是否查询员工ID, int v_员工ID)
        {
            StringBuilder strSql = new StringBuilder();
            try
            {

                strSql.Append(@"
				              SELECT 
				                CWXM.*
				              FROM dbo.FCW项目('" + AppInfo.CurrentLoginName + @"')   CWXM
				              ");
                strSql.Append(" WHERE 1=1 ");
                if (bol是否查询隶属部门 == true)
                {
                    // Any value containing LIKE anywhere, in any case, takes the pattern path, and
                    // other values are compared for equality after escaping. v_隶属部门 must not be
                    // null when its flag is set, since ToUpper is called on it.
                    if (v_隶属部门.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        strSql.Append(" AND CWXM.隶属部门 " + fn转义LIKE条件(v_隶属部门) + " ");
                    }
                    else
                    {
                        strSql.Append(" AND CWXM.隶属部门='" + fn转义SQL字符串(v_隶属部门) + "'");
                    }
                }
                if (bol是否查询项目ID == true)
                {
                    // Integer filters are appended unquoted.
                    strSql.Append(" AND CWXM.项目ID=" + v_项目ID + "");
                }
                if (bol是否查询项目编码 == true)
                {
                    if (v_项目编码.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        strSql.Append(" AND CWXM.项目编码 " + fn转义LIKE条件(v_项目编码) + " ");
                    }
                    else
                    {
                        strSql.Append(" AND CWXM.项目编码='" + fn转义SQL字符串(v_项目编码) + "'");
                    }
                }
                if (bol是否查询项目名称 == true)
                {
                    if (v_项目名称.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        strSql.Append(" AND CWXM.项目名称 " + fn转义LIKE条件(v_项目名称) + " ");
                    }
                    else
                    {
                        strSql.Append(" AND CWXM.项目名称='" + fn转义SQL字符串(v_项目名称) + "'");
                    }
                }
                if (bol是否查询查询码 == true)
                {
                    if (v_查询码.ToUpper().IndexOf("LIKE") >= 0)
                    {
                        strSql.Append(" AND CWXM.查询码 " + fn转义LIKE条件(v_查询码) + " ");
                    }
                    else
                    {
                        strSql.Append(" AND CWXM.查询码='" + fn转义SQL字符串(v_查询码) + "'");
                    }
                }
                if (bol是否查询项目类别ID == true)
                {
                    strSql.Append(" AND CWXM.项目类别ID = " + v_项目类别ID + "");
                }
                if (bol是否查询员工ID == true)
                {
                    strSql.Append(" AND CWXM.员工ID = " + v_员工ID + "");
                }

                this.DataBase.FillDataSetBySql(dsSource, "CW项目", strSql.ToString());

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
        /// Filters by 项目ID only; with the flag off, every row dbo.FCW项目 returns for the login is
        /// loaded.
        /// </summary>
        public void fn查询CW项目(DataCW项目 dsSource, bool bol是否查询项目ID, int v_项目ID)
        {
            StringBuilder strSql = new StringBuilder();
            try
            {

                strSql.Append(@"
				              SELECT 
				                CWXM.*
				              FROM dbo.FCW项目('" + AppInfo.CurrentLoginName + @"')   CWXM
				              ");
                strSql.Append(" WHERE 1=1 ");
                if (bol是否查询项目ID == true)
                {
                    strSql.Append(" AND CWXM.项目ID = " + v_项目ID + "");
                }

                this.DataBase.FillDataSetBySql(dsSource, "CW项目", strSql.ToString());

            }
            catch (Exception me)
            {
                throw me;

            }
            finally
            {
            }
           
        }
        public void fn更新CW项目(DataCW项目 source,bool useTransaction)
        {
            StringBuilder strSql = new StringBuilder();
            try
            {
                if (useTransaction == true)
                {
                    this.DataBase.beginTran();
                }

                // IDs are assigned before UpdateTable so new rows are saved with their 项目ID
                // already set; when useTransaction is true, the MAX is read inside the transaction
                // just begun.
                fn更新CW项目NewID(source);

                strSql.Append(@"
				              SELECT 
				                CWXM.*
				              FROM CW项目   CWXM
				              ");
                this.DataBase.UpdateTable(strSql.ToString(), source.CW项目);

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

        /// <summary>
        /// 查询CW项目最大ID
        /// </summary>
        public int fn查询CW项目MaxID()
        {
            // MAX over an empty table yields NULL, which maps to 0 here, so the first new ID
            // becomes 1; any other result is converted from its text with Convert.ToInt32.
            int ret = 0;

            StringBuilder strSql=new StringBuilder();
            strSql.Append("SELECT MAX(项目ID) FROM CW项目");
            object result = this.DataBase.GetScalarBySql(strSql.ToString());
            if ((result == null) || (result == DBNull.Value)||(result.ToString()==""))
            {
                ret = 0;
            }
            else
            {
                ret = Convert.ToInt32(result.ToString());

            }

            return ret;
        }
        /// <summary>
        /// 更新CW项目新ID
        /// </summary>
        public void fn更新CW项目NewID(DataCW项目 source)
        {
           // New IDs continue from the current maximum in row order, one per Added row, while
           // modified, unchanged and deleted rows keep theirs. Example: with MAX 41 and rows
           // Added, Modified, Added, the first gets 42 and the third 43.
           int intMaxID= fn查询CW项目MaxID();
           intMaxID++;
           for (int i = 0; i < source.CW项目.Rows.Count; i++)
           {
               if(source.CW项目.Rows[i].RowState==DataRowState.Added)
               {
                   source.CW项目.Rows[i]["项目ID"] = intMaxID;
                   intMaxID++;
               }
           }
        }


        /// <summary>
        /// Deletes the CW项目 rows whose 项目ID equals id with one DELETE statement; when
        /// useTransaction is true, it begins, commits and on failure rolls back its own
        /// transaction.
        /// </summary>
        public void fn删除CW项目ByID(int id, bool useTransaction)
        {
            try
            {
                if (useTransaction == true)
                {
                    this.DataBase.beginTran();
                }

                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE  FROM CW项目 WHERE 项目ID=" + id.ToString());
                this.DataBase.ExecuteSql(strSql.ToString());


                if (useTransaction == true)
                {
                    this.DataBase.commitTran();
                }


            }
            catch (Exception me)
            {
                if (useTransaction == true)
                {
                    // Rolls back only when this call began the transaction, leaving a caller's
                    // transaction for the caller to end.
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
