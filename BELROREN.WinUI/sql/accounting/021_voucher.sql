-- Posting (a SQL Server procedure, here a PL/pgSQL function): the vouchers whose numbers fall in the CW凭证本
-- ranges of one batch (年, 期, 序号) are posted (状态ID 4, 记帐) with the operator as 记账人.

-- Posts the batch: each range must hold approved vouchers only (状态ID 3, 审核) of the open period.
-- Returns 0; a refusal raises its reason (the caller rolls back the batch it wrote).
CREATE FUNCTION PCW凭证记账(p_年 int, p_期 int, p_序号 int, p_操作员 varchar) RETURNS int LANGUAGE plpgsql AS $$
DECLARE
    s 系统参数%ROWTYPE;
    r CW凭证本%ROWTYPE;
    v_凭证 CW凭证%ROWTYPE;
    n int;
BEGIN
    SELECT * INTO s FROM 系统参数 FOR UPDATE;
    IF NOT EXISTS (SELECT 1 FROM 用户 WHERE 登录名 = p_操作员) THEN
        RAISE EXCEPTION '操作员 [%] 不存在！', p_操作员;
    END IF;
    IF (p_年, p_期) <> (s.当前年, s.当前期) THEN
        RAISE EXCEPTION '只能在当前会计期间（%年%期）记账！', s.当前年, s.当前期;
    END IF;
    IF NOT EXISTS (SELECT 1 FROM CW凭证本 WHERE 年 = p_年 AND 期 = p_期 AND 序号 = p_序号) THEN
        RAISE EXCEPTION '凭证本 %年%期第%批不存在！', p_年, p_期, p_序号;
    END IF;
    FOR r IN SELECT * FROM CW凭证本 WHERE 年 = p_年 AND 期 = p_期 AND 序号 = p_序号 ORDER BY 凭证类别 LOOP
        IF r.开始编号 > r.结束编号 THEN
            RAISE EXCEPTION '凭证类别 [%] 的记账开始编号 % 大于结束编号 %！', r.凭证类别, r.开始编号, r.结束编号;
        END IF;
        SELECT * INTO v_凭证 FROM CW凭证
        WHERE 年 = r.年 AND 期 = r.期 AND 凭证类别 = r.凭证类别 AND 凭证编号 BETWEEN r.开始编号 AND r.结束编号 AND 状态ID <> 3
        ORDER BY 凭证编号 LIMIT 1;
        IF FOUND THEN
            RAISE EXCEPTION '凭证 %-% %，不能记账！', r.凭证类别, v_凭证.凭证编号,
                CASE WHEN v_凭证.状态ID = 4 THEN '已经记账' ELSE '还没有审核' END;
        END IF;
        UPDATE CW凭证 SET 状态ID = 4, 状态编码 = '4', 记账人 = p_操作员, 记账时间 = date_trunc('second', localtimestamp)
        WHERE 年 = r.年 AND 期 = r.期 AND 凭证类别 = r.凭证类别 AND 凭证编号 BETWEEN r.开始编号 AND r.结束编号;
        GET DIAGNOSTICS n = ROW_COUNT;
        IF n = 0 THEN
            RAISE EXCEPTION '凭证类别 [%] 编号 % 到 % 没有凭证！', r.凭证类别, r.开始编号, r.结束编号;
        END IF;
    END LOOP;
    RETURN 0;
END $$;
