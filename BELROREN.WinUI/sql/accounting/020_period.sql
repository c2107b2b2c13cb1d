-- Month-end close and reverse posting (SQL Server procedures, here PL/pgSQL functions): they move the
-- period state in 系统参数 (当前年/期 = the open period, 结账年/期 = the last closed one).

-- Closes the open period: every voucher of it must be posted (状态ID 4, 记帐); the balances of each account
-- (opening = closing of the period before) go into CW发生额余额; the next period of 期间 becomes the open one.
-- Returns 0; a refusal raises its reason.
CREATE FUNCTION PCW月末结账(p_年 int, p_期 int, p_操作员 varchar) RETURNS int LANGUAGE plpgsql AS $$
DECLARE
    s 系统参数%ROWTYPE;
    上年 int; 上期 int; 下年 int; 下期 int;
BEGIN
    SELECT * INTO s FROM 系统参数 FOR UPDATE;
    IF NOT EXISTS (SELECT 1 FROM 用户 WHERE 登录名 = p_操作员) THEN
        RAISE EXCEPTION '操作员 [%] 不存在！', p_操作员;
    END IF;
    IF (p_年, p_期) <> (s.当前年, s.当前期) THEN
        RAISE EXCEPTION '只能结当前会计期间（%年%期）！', s.当前年, s.当前期;
    END IF;
    IF EXISTS (SELECT 1 FROM CW凭证 WHERE 年 = p_年 AND 期 = p_期 AND 状态ID <> 4) THEN
        RAISE EXCEPTION '%年%期还有未记账的凭证，不能结账！', p_年, p_期;
    END IF;
    SELECT 年, 期 INTO 下年, 下期 FROM 期间 WHERE (年, 期) > (p_年, p_期) ORDER BY 年, 期 LIMIT 1;
    IF 下年 IS NULL THEN
        RAISE EXCEPTION '%年%期之后没有会计期间，请先添加会计期间！', p_年, p_期;
    END IF;
    SELECT 年, 期 INTO 上年, 上期 FROM 期间 WHERE (年, 期) < (p_年, p_期) ORDER BY 年 DESC, 期 DESC LIMIT 1;

    DELETE FROM CW发生额余额 WHERE 年 = p_年 AND 期 = p_期;
    INSERT INTO CW发生额余额 (年, 期, 科目编码, 期初余额, 借方发生额, 贷方发生额, 期末余额)
    SELECT p_年, p_期, k.科目编码, b.期初, b.借方, b.贷方,
           b.期初 + CASE WHEN k.余额方向 = '贷' THEN b.贷方 - b.借方 ELSE b.借方 - b.贷方 END
    FROM CW会计科目 k
    CROSS JOIN LATERAL (
        SELECT COALESCE((SELECT 期末余额 FROM CW发生额余额 y
                         WHERE y.年 = 上年 AND y.期 = 上期 AND y.科目编码 = k.科目编码), 0) AS 期初,
               COALESCE(sum(m.借方), 0) AS 借方, COALESCE(sum(m.贷方), 0) AS 贷方
        FROM CW凭证明细 m JOIN CW凭证 p ON p.凭证ID = m.凭证ID
        WHERE p.年 = p_年 AND p.期 = p_期 AND m.科目编码 = k.科目编码) b;

    UPDATE 系统参数 SET 结账年 = p_年, 结账期 = p_期, 当前年 = 下年, 当前期 = 下期;
    RETURN 0;
END $$;

-- Reverses posting from the given year-month on: those vouchers go back to 审核 (状态ID 3), their CW凭证本
-- ranges and the balances carried from then on are removed, and that year-month becomes the open period
-- again (the period before it the last closed one).
CREATE FUNCTION PCW反记账(p_年 int, p_月 int, p_操作员 varchar) RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    s 系统参数%ROWTYPE;
    上年 int; 上期 int;
BEGIN
    SELECT * INTO s FROM 系统参数 FOR UPDATE;
    IF NOT EXISTS (SELECT 1 FROM 用户 WHERE 登录名 = p_操作员) THEN
        RAISE EXCEPTION '操作员 [%] 不存在！', p_操作员;
    END IF;
    IF NOT EXISTS (SELECT 1 FROM 期间 WHERE 年 = p_年 AND 期 = p_月) THEN
        RAISE EXCEPTION '%年%月不是会计期间！', p_年, p_月;
    END IF;
    IF (p_年, p_月) > (s.当前年, s.当前期) THEN
        RAISE EXCEPTION '%年%月在当前会计期间（%年%期）之后！', p_年, p_月, s.当前年, s.当前期;
    END IF;

    UPDATE CW凭证 SET 状态ID = 3, 状态编码 = '3', 记账人 = NULL, 记账时间 = NULL
    WHERE 状态ID = 4 AND (年, 期) >= (p_年, p_月);
    DELETE FROM CW凭证本 WHERE (年, 期) >= (p_年, p_月);
    DELETE FROM CW发生额余额 WHERE (年, 期) >= (p_年, p_月);

    SELECT 年, 期 INTO 上年, 上期 FROM 期间 WHERE (年, 期) < (p_年, p_月) ORDER BY 年 DESC, 期 DESC LIMIT 1;
    UPDATE 系统参数 SET 当前年 = p_年, 当前期 = p_月, 结账年 = COALESCE(上年, p_年), 结账期 = COALESCE(上期, 0);
END $$;
