/*
 * Reads the lines of one 凭证 template from CW凭证模板明细, ordered by 序号. The query joins CW会计科目 for the
 * account's flags and limits, and CW项目 for the 项目 code and name. fn模板明细 returns every line of the
 * template, and da科研划拨.fn科研划拨 also filters by 类别. Both go through fn查询模板明细, which builds the SQL
 * and its parameters.
 */
using System;
using System.Data;
using Pub.DataAccessBase;
using BELROREN.Common;

namespace BELROREN.DataAccess.PingZheng
{
    /// <summary>
    /// 凭证模板明细
    /// </summary>
    public class da模板明细 : Pub.DataAcess.daBase
    {
        /// <summary>
        /// 查询一个模板的明细（按序号排列），带科目的核算属性和项目的编码、名称
        /// </summary>
        /// <param name="v_模板ID"></param>
        /// <returns></returns>
        public DataCW凭证模板明细 fn模板明细(int v_模板ID)
        {
            return fn查询模板明细(v_模板ID, false, null);
        }

        /// <summary>
        /// When bol是否查询类别 is false, v_类别 is ignored and no 类别 condition is added.
        /// </summary>
        protected DataCW凭证模板明细 fn查询模板明细(int v_模板ID, bool bol是否查询类别, string v_类别)
        {
            DataCW凭证模板明细 dsSource = new DataCW凭证模板明细();
            // The INNER JOIN drops template lines whose 科目编码 has no CW会计科目 row. The LEFT JOIN
            // keeps lines without a 项目 and leaves 项目编码 and 项目名称 null. 科目类别 is the first character
            // of 科目编码.
            string sql = @"
                          SELECT 
                              CWMBMX.*
                            , CWXM.项目编码
                            , CWXM.项目名称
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
                            , LEFT(CWMBMX.科目编码,1) AS 科目类别
                            , CWKJKM.余额方向
                          FROM dbo.CW凭证模板明细 CWMBMX
                                INNER JOIN dbo.CW会计科目 CWKJKM ON CWMBMX.科目编码 = CWKJKM.科目编码
                                LEFT JOIN dbo.CW项目 CWXM ON CWMBMX.项目ID = CWXM.项目ID
                          WHERE CWMBMX.模板ID = @mb ";
            DbParameters param = new DbParameters();
            param.Add(new DbParameter("@mb", "INT", 4, ParameterDirection.Input, v_模板ID));
            if (bol是否查询类别)
            {
                sql += " AND CWMBMX.类别 = @lb ";
                param.Add(new DbParameter("@lb", "VARCHAR", 50, ParameterDirection.Input, v_类别));
            }
            // ORDER BY is appended last, after the optional 类别 condition, so the WHERE clause
            // stays complete.
            sql += " ORDER BY CWMBMX.序号 ";
            base.DataBase.FillDataSetBySql(dsSource, "CW凭证模板明细", sql, param.ToArray());
            return dsSource;
        }
    }

    /// <summary>
    /// 科研划拨（以及发放工资）：模板中一个类别的明细
    /// </summary>
    public class da科研划拨 : da模板明细
    {
        public DataCW凭证模板明细 fn科研划拨(int v_模板ID, string v_类别)
        {
            return fn查询模板明细(v_模板ID, true, v_类别);
        }
    }
}
