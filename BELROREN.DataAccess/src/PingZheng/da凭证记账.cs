/*
 * Posts 凭证 for one period. fn凭证记账 first saves the edited CW凭证本 table, then calls the base class's
 * fn凭证记账 for the given 年, 期, 序号 and 操作员. When useTransaction is true, both steps run inside one
 * database transaction.
 */
using System;
using System.Data;
using BELROREN.Common;

namespace BELROREN.DataAccess.PingZheng
{
    /// <summary>
    /// 凭证记账
    /// </summary>
    public class da凭证记账 : daCW凭证
    {
        /// <summary>
        /// 凭证记账：在一个事务里写入凭证本的记账范围，再按凭证本记账
        /// </summary>
        /// <param name="ds凭证本">本次记账的凭证本（每个凭证类别一行）</param>
        /// <param name="v_年"></param>
        /// <param name="v_期"></param>
        /// <param name="v_序号">凭证本序号</param>
        /// <param name="useTransaction"></param>
        /// <param name="v_操作员"></param>
        public void fn凭证记账(Data凭证本 ds凭证本, int v_年, int v_期, int v_序号, bool useTransaction, string v_操作员)
        {
            try
            {
                if (useTransaction) base.DataBase.beginTran();

                // The CW凭证本 rows are saved before the base posting call and inside the same
                // transaction, so a failure in either step rolls back both.
                base.DataBase.UpdateTable(" SELECT * FROM CW凭证本  CWPZB", ds凭证本.CW凭证本);
                base.fn凭证记账(v_年, v_期, v_序号, v_操作员);

                if (useTransaction) base.DataBase.commitTran();
            }
            catch (System.Exception ex)
            {
                // The rollback happens only when this method opened the transaction. Otherwise the
                // exception goes up, and the caller's transaction handling decides.
                if (useTransaction) base.DataBase.rollbackTran();
                throw ex;
            }
        }
    }
}
