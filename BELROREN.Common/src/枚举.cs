/*
 * Integer-backed enumerations for balance direction, voucher source, voucher status, voucher form
 * mode and account category, plus a selector between two of these.
 */
namespace BELROREN.Common
{
    /// <summary>
    /// 余额方向
    /// </summary>
    public enum enm余额方向
    {
        None = 0,
        借 =1,
        贷 =2
    }

    /// <summary>
    /// 凭证来源
    /// </summary>
    public enum enm凭证来源
    {
        None = 0,
        /// <summary>
        /// 通过凭证窗体填制的凭证
        /// </summary>
        填制凭证 = 1
    }

    /// <summary>
    /// 凭证状态
    /// </summary>
    public enum enm凭证状态
    {
        None = 0,
        维护 = 1,
        送审 = 2,
        审核 = 3,
        记帐 = 4
    }

    /// <summary>
    /// 凭证窗体状态
    /// </summary>
    public enum enm凭证窗体状态
    {
        /// <summary>
        /// No member equals 0, so a default value of this type matches no named mode.
        /// </summary>
        添加 = 1,
        修改 = 2,
        删除 = 3,
        查看 = 4,
        审批 = 5,
        /// <summary>
        /// Aliases share their target's value, so 新增 and 添加 compare equal.
        /// </summary>
        新增 = 添加,
        见凭证 = 查看,
        查看凭证 = 查看,
        审核 = 审批,
    }

    /// <summary>
    /// 科目类别
    /// </summary>
    public enum enm科目类别
    {
        None = 0,
        资产 = 1,
        负债 = 2,
        权益 = 3,
        成本 = 4,
        损益 = 5,
    }

    public enum enm口径类别
    {
        凭证状态 = 1,
        科目类别 = 2
    }

}
