-- The books of 010 (SQL Server procedures, here PL/pgSQL and SQL functions): the ledger queries of daCW查询 and the
-- balance queries of daCW凭证, with the parameters in the order 004 passes them (NULL = that criterion is not used,
-- flags are int 1/0, the operator's login last) and result columns quoted in the case the program reads.
-- Amounts come from the vouchers (CW凭证, CW凭证明细; posted = 状态ID 4, 记帐), the account tree (an account takes in
-- its sub-accounts, whose codes start with its code) and the balances the month-end close carried into CW发生额余额.
-- An account's balance is counted in its direction (余额方向, enm余额方向: 借 = debit minus credit, 贷 = credit minus
-- debit); in the ledgers the running balance shows as 方向 (借/贷/平) and its size.

-- True when the account code lies in [开始, 结束]: the end takes in its own sub-accounts; a bound given as NULL or ''
-- is no bound.
CREATE FUNCTION FCW科目在范围(p_科目编码 varchar, p_开始 varchar, p_结束 varchar) RETURNS boolean LANGUAGE sql IMMUTABLE AS
$$ SELECT (COALESCE(p_开始, '') = '' OR p_科目编码 >= p_开始)
      AND (COALESCE(p_结束, '') = '' OR p_科目编码 <= p_结束 OR p_科目编码 LIKE p_结束 || '%') $$;

-- The balance of an account (sub-accounts included) in its direction before the period (p_年, p_期): the closing
-- balances of the last period before it that CW发生额余额 holds, plus the vouchers after that period. With
-- p_包含未记账 = 1 the vouchers not yet posted count too; voucher p_排除凭证ID and line p_排除明细ID are left out.
CREATE FUNCTION FCW科目期初余额(p_科目编码 varchar, p_年 int, p_期 int, p_包含未记账 int, p_排除凭证ID int,
    p_排除明细ID int) RETURNS numeric LANGUAGE sql STABLE AS $$
WITH k AS (SELECT 余额方向 FROM CW会计科目 WHERE 科目编码 = p_科目编码),
     l AS (SELECT COALESCE(max(年 * 100 + 期), 0) AS 期号 FROM CW发生额余额 WHERE 年 * 100 + 期 < p_年 * 100 + p_期)
SELECT COALESCE((SELECT sum(CASE WHEN a.余额方向 = k.余额方向 THEN y.期末余额 ELSE -y.期末余额 END)
                 FROM CW发生额余额 y JOIN CW会计科目 a ON a.科目编码 = y.科目编码, k, l
                 WHERE y.年 * 100 + y.期 = l.期号 AND y.科目编码 LIKE p_科目编码 || '%'), 0)
     + COALESCE((SELECT sum(CASE WHEN k.余额方向 = '贷' THEN m.贷方 - m.借方 ELSE m.借方 - m.贷方 END)
                 FROM CW凭证明细 m JOIN CW凭证 p ON p.凭证ID = m.凭证ID, k, l
                 WHERE m.科目编码 LIKE p_科目编码 || '%' AND (p.状态ID = 4 OR p_包含未记账 = 1)
                   AND p.年 * 100 + p.期 > l.期号 AND p.年 * 100 + p.期 < p_年 * 100 + p_期
                   AND p.凭证ID IS DISTINCT FROM p_排除凭证ID AND m.ID IS DISTINCT FROM p_排除明细ID), 0) $$;

-- 方向 of a balance counted in the direction 余额方向: 平 for none, the other direction when it is negative.
CREATE FUNCTION FCW方向(p_余额 numeric, p_余额方向 varchar) RETURNS varchar LANGUAGE sql IMMUTABLE AS
$$ SELECT CASE WHEN p_余额 = 0 THEN '平' WHEN p_余额 > 0 THEN p_余额方向
               WHEN p_余额方向 = '贷' THEN '借' ELSE '贷' END $$;

-- Balance sheet: per period of 期间 in the range and per account, opening balance, debit, credit and closing balance
-- (rows that are all zero left out); accounts by code range, level range, leaf accounts only (只显示末级 = 1); the
-- closing balance between 最小余额 and 最大余额. 现金科目/银行科目 choose the journal or the ledger for a drill-down.
CREATE FUNCTION PCW余额查询(p_开始年 int, p_结束年 int, p_开始月 int, p_结束月 int, p_开始科目 varchar, p_结束科目 varchar,
    p_最小余额 numeric, p_最大余额 numeric, p_开始级别 int, p_结束级别 int, p_只显示末级 int, p_包含未记账 int,
    p_操作员 varchar)
RETURNS TABLE ("年" int, "期" int, "科目编码" varchar, "科目名称" varchar, "余额方向" varchar, "期初余额" numeric,
               "借方发生额" numeric, "贷方发生额" numeric, "期末余额" numeric, "现金科目" boolean, "银行科目" boolean)
LANGUAGE sql STABLE AS $$
SELECT * FROM (
    SELECT q.年, q.期, k.科目编码, k.科目名称, k.余额方向, b.期初, f.借方, f.贷方,
           b.期初 + CASE WHEN k.余额方向 = '贷' THEN f.贷方 - f.借方 ELSE f.借方 - f.贷方 END AS 期末,
           k.现金科目, k.银行科目
    FROM 期间 q CROSS JOIN CW会计科目 k
    CROSS JOIN LATERAL (SELECT FCW科目期初余额(k.科目编码, q.年, q.期, p_包含未记账, NULL, NULL) AS 期初) b
    CROSS JOIN LATERAL (
        SELECT COALESCE(sum(m.借方), 0) AS 借方, COALESCE(sum(m.贷方), 0) AS 贷方
        FROM CW凭证明细 m JOIN CW凭证 p ON p.凭证ID = m.凭证ID
        WHERE p.年 = q.年 AND p.期 = q.期 AND m.科目编码 LIKE k.科目编码 || '%'
          AND (p.状态ID = 4 OR p_包含未记账 = 1)) f
    WHERE q.年 * 100 + q.期 BETWEEN COALESCE(p_开始年, 0) * 100 + COALESCE(p_开始月, 0)
                                AND COALESCE(p_结束年, 9999) * 100 + COALESCE(p_结束月, 99)
      AND FCW科目在范围(k.科目编码, p_开始科目, p_结束科目)
      AND k.级别 BETWEEN COALESCE(p_开始级别, 0) AND COALESCE(p_结束级别, 99)
      AND (p_只显示末级 IS DISTINCT FROM 1 OR k.末级)) r
WHERE (期初 <> 0 OR 借方 <> 0 OR 贷方 <> 0)
  AND 期末 BETWEEN COALESCE(p_最小余额, 期末) AND COALESCE(p_最大余额, 期末)
ORDER BY 年, 期, 科目编码 $$;

-- General ledger: the balance sheet of the current year up to the open period, with the year's debit and credit
-- so far.
CREATE FUNCTION PCW总账查询(p_开始科目 varchar, p_结束科目 varchar, p_开始级别 int, p_结束级别 int, p_包含未记账 int,
    p_操作员 varchar)
RETURNS TABLE ("年" int, "期" int, "科目编码" varchar, "科目名称" varchar, "余额方向" varchar, "期初余额" numeric,
               "借方发生额" numeric, "贷方发生额" numeric, "期末余额" numeric, "本年借方" numeric, "本年贷方" numeric)
LANGUAGE sql STABLE AS $$
SELECT r.年, r.期, r.科目编码, r.科目名称, r.余额方向, r.期初余额, r.借方发生额, r.贷方发生额, r.期末余额,
       sum(r.借方发生额) OVER w, sum(r.贷方发生额) OVER w
FROM 系统参数 s CROSS JOIN LATERAL PCW余额查询(s.当前年, s.当前年, 1, s.当前期, p_开始科目, p_结束科目, NULL, NULL,
    p_开始级别, p_结束级别, NULL, p_包含未记账, p_操作员) r
WINDOW w AS (PARTITION BY r.科目编码 ORDER BY r.期)
ORDER BY r.期, r.科目编码 $$;

-- The lines of the leaf accounts in the code range (only cash and bank accounts for the journal) over the period
-- range, each account opened by its 期初余额 row and each month closed by 本月合计 and 本年累计 rows (those rows
-- have no 凭证ID), with the running balance; accounts with neither an opening balance nor lines are left out.
CREATE FUNCTION FCW账簿(p_开始年 int, p_结束年 int, p_开始月 int, p_结束月 int, p_开始科目 varchar, p_结束科目 varchar,
    p_包含未记账 int, p_日记账 boolean)
RETURNS TABLE (科目编码 varchar, 科目名称 varchar, 年 int, 月 int, 日期 date, 凭证ID int, 凭证号 varchar, 摘要 varchar,
               对方科目 varchar, 借方 numeric, 贷方 numeric, 方向 varchar, 余额 numeric)
LANGUAGE sql STABLE AS $$
WITH r AS (SELECT COALESCE(p_开始年, 0) * 100 + COALESCE(p_开始月, 0) AS 起,
                  COALESCE(p_结束年, 9999) * 100 + COALESCE(p_结束月, 99) AS 止),
k AS (SELECT k.科目编码, k.科目名称, k.余额方向, FCW科目期初余额(k.科目编码, r.起 / 100, r.起 % 100, p_包含未记账, NULL, NULL) AS 期初
      FROM CW会计科目 k, r
      WHERE k.末级 AND FCW科目在范围(k.科目编码, p_开始科目, p_结束科目) AND (NOT p_日记账 OR k.现金科目 OR k.银行科目)),
l AS (SELECT m.科目编码, p.年, p.期, p.日期, p.凭证ID, p.凭证类别 || '-' || p.凭证编号 AS 凭证号, m.摘要, m.对方科目,
             m.借方, m.贷方, p.凭证类别, p.凭证编号, m.行次
      FROM k JOIN CW凭证明细 m ON m.科目编码 = k.科目编码 JOIN CW凭证 p ON p.凭证ID = m.凭证ID, r
      WHERE p.年 * 100 + p.期 BETWEEN r.起 AND r.止 AND (p.状态ID = 4 OR p_包含未记账 = 1)),
-- kind: 0 期初余额, 1 line, 2 本月合计, 3 本年累计; 净 moves the balance.
a AS (SELECT k.科目编码, 0 AS 种, p_开始年 AS 年, p_开始月 AS 期, NULL::date AS 日期, NULL::int AS 凭证ID,
             NULL::varchar AS 凭证号, '期初余额'::varchar AS 摘要, NULL::varchar AS 对方科目, NULL::numeric AS 借方,
             NULL::numeric AS 贷方, k.期初 AS 净, NULL::varchar AS 凭证类别, NULL::int AS 凭证编号, NULL::int AS 行次
      FROM k WHERE k.期初 <> 0 OR EXISTS (SELECT 1 FROM l WHERE l.科目编码 = k.科目编码)
      UNION ALL
      SELECT l.科目编码, 1, l.年, l.期, l.日期, l.凭证ID, l.凭证号, l.摘要, l.对方科目, l.借方, l.贷方,
             CASE WHEN k.余额方向 = '贷' THEN l.贷方 - l.借方 ELSE l.借方 - l.贷方 END, l.凭证类别, l.凭证编号, l.行次
      FROM l JOIN k ON k.科目编码 = l.科目编码
      UNION ALL
      SELECT l.科目编码, 2, l.年, l.期, NULL, NULL, NULL, '本月合计', NULL, sum(l.借方), sum(l.贷方), 0, NULL, NULL, NULL
      FROM l GROUP BY l.科目编码, l.年, l.期
      UNION ALL
      SELECT l.科目编码, 3, l.年, l.期, NULL, NULL, NULL, '本年累计', NULL, y.借方, y.贷方, 0, NULL, NULL, NULL
      FROM (SELECT DISTINCT 科目编码, 年, 期 FROM l) l
      CROSS JOIN LATERAL (
          SELECT sum(m.借方) AS 借方, sum(m.贷方) AS 贷方
          FROM CW凭证明细 m JOIN CW凭证 p ON p.凭证ID = m.凭证ID
          WHERE m.科目编码 = l.科目编码 AND p.年 = l.年 AND p.期 <= l.期 AND (p.状态ID = 4 OR p_包含未记账 = 1)) y),
b AS (SELECT a.*, sum(a.净) OVER (PARTITION BY a.科目编码 ORDER BY a.种 > 0, a.年, a.期, a.种, a.日期, a.凭证类别,
                                  a.凭证编号, a.凭证ID, a.行次 ROWS UNBOUNDED PRECEDING) AS 结余
      FROM a)
SELECT b.科目编码, k.科目名称, b.年, b.期, b.日期, b.凭证ID, b.凭证号, b.摘要, b.对方科目, b.借方, b.贷方,
       FCW方向(b.结余, k.余额方向), abs(b.结余)
FROM b JOIN k ON k.科目编码 = b.科目编码
ORDER BY b.科目编码, b.种 > 0, b.年, b.期, b.种, b.日期, b.凭证类别, b.凭证编号, b.凭证ID, b.行次 $$;

-- Cash and bank journal (现金科目, 银行科目).
CREATE FUNCTION PCW日记账查询(p_开始年 int, p_结束年 int, p_开始月 int, p_结束月 int, p_开始科目 varchar,
    p_结束科目 varchar, p_包含未记账 int, p_操作员 varchar)
RETURNS TABLE ("科目编码" varchar, "科目名称" varchar, "年" int, "月" int, "日期" date, "凭证ID" int, "凭证号" varchar,
               "摘要" varchar, "对方科目" varchar, "借方" numeric, "贷方" numeric, "方向" varchar, "余额" numeric)
LANGUAGE sql STABLE AS
$$ SELECT * FROM FCW账簿(p_开始年, p_结束年, p_开始月, p_结束月, p_开始科目, p_结束科目, p_包含未记账, true) $$;

-- Detail ledger of every leaf account.
CREATE FUNCTION PCW明细账查询(p_开始年 int, p_结束年 int, p_开始月 int, p_结束月 int, p_开始科目 varchar,
    p_结束科目 varchar, p_包含未记账 int, p_操作员 varchar)
RETURNS TABLE ("科目编码" varchar, "科目名称" varchar, "年" int, "月" int, "日期" date, "凭证ID" int, "凭证号" varchar,
               "摘要" varchar, "对方科目" varchar, "借方" numeric, "贷方" numeric, "方向" varchar, "余额" numeric)
LANGUAGE sql STABLE AS
$$ SELECT * FROM FCW账簿(p_开始年, p_结束年, p_开始月, p_结束月, p_开始科目, p_结束科目, p_包含未记账, false) $$;

-- Subject summary of the vouchers of a year and month: debit and credit per account, each line counted at its
-- account's ancestor of level 汇总级别 (NULL or 0: at its own account); by category, number range (凭证编号) and
-- posting batch 序号 (the CW凭证本 ranges of that batch; 0 = any voucher).
CREATE FUNCTION PCW凭证汇总(p_年 int, p_月 int, p_凭证类别 varchar, p_汇总级别 int, p_开始编号 int, p_结束编号 int,
    p_序号 int, p_操作员 varchar)
RETURNS TABLE ("科目编码" varchar, "科目名称" varchar, "借方金额" numeric, "贷方金额" numeric) LANGUAGE sql STABLE AS $$
SELECT s.科目编码, s.科目名称, sum(m.借方), sum(m.贷方)
FROM CW凭证明细 m JOIN CW凭证 p ON p.凭证ID = m.凭证ID JOIN CW会计科目 a ON a.科目编码 = m.科目编码
JOIN CW会计科目 s ON m.科目编码 LIKE s.科目编码 || '%' AND s.级别 = LEAST(a.级别, COALESCE(NULLIF(p_汇总级别, 0), a.级别))
WHERE (p_年 IS NULL OR p.年 = p_年) AND (p_月 IS NULL OR p.期 = p_月)
  AND (p_凭证类别 IS NULL OR p.凭证类别 = p_凭证类别)
  AND (p_开始编号 IS NULL OR p.凭证编号 >= p_开始编号) AND (p_结束编号 IS NULL OR p.凭证编号 <= p_结束编号)
  AND (COALESCE(p_序号, 0) = 0 OR EXISTS (
      SELECT 1 FROM CW凭证本 b WHERE b.年 = p.年 AND b.期 = p.期 AND b.序号 = p_序号 AND b.凭证类别 = p.凭证类别
        AND p.凭证编号 BETWEEN b.开始编号 AND b.结束编号))
GROUP BY s.科目编码, s.科目名称
ORDER BY s.科目编码 $$;

-- Project balances of the operator's projects (FCW项目): debit and credit of all their voucher lines and the balance
-- (方向 and size); by project category (项目类别ID), the employee's name, balance and limit (限额) ranges.
CREATE FUNCTION PCW项目余额表(p_项目类别ID int, p_员工姓名 varchar, p_包含未记账 int, p_开始余额 numeric,
    p_结束余额 numeric, p_开始限额 numeric, p_结束限额 numeric, p_操作员 varchar)
RETURNS TABLE ("项目ID" int, "项目编码" varchar, "项目名称" varchar, "项目类别" varchar, "员工姓名" varchar,
               "限额" numeric, "借方" numeric, "贷方" numeric, "方向" varchar, "余额" numeric)
LANGUAGE sql STABLE AS $$
SELECT * FROM (
    SELECT x.项目ID, x.项目编码, x.项目名称, c.名称, e.姓名, x.限额, f.借方, f.贷方, FCW方向(f.借方 - f.贷方, '借'),
           abs(f.借方 - f.贷方) AS 余额
    FROM FCW项目(p_操作员) x
    LEFT JOIN 系统口径 c ON c.类别 = '项目类别' AND c.编码 = x.项目类别ID::varchar
    LEFT JOIN 员工 e ON e.员工ID = x.员工ID
    CROSS JOIN LATERAL (
        SELECT COALESCE(sum(m.借方), 0) AS 借方, COALESCE(sum(m.贷方), 0) AS 贷方
        FROM CW凭证明细 m JOIN CW凭证 p ON p.凭证ID = m.凭证ID
        WHERE m.项目ID = x.项目ID AND (p.状态ID = 4 OR p_包含未记账 = 1)) f
    WHERE (p_项目类别ID IS NULL OR x.项目类别ID = p_项目类别ID) AND (p_员工姓名 IS NULL OR e.姓名 = p_员工姓名)
      AND x.限额 BETWEEN COALESCE(p_开始限额, x.限额) AND COALESCE(p_结束限额, x.限额)) r
WHERE 余额 BETWEEN COALESCE(p_开始余额, 余额) AND COALESCE(p_结束余额, 余额)
ORDER BY 项目编码 $$;

-- Project sub-ledger: the posted lines of a project (NULL: of each of the operator's projects) over the period range,
-- opened by the balance before it and closed per month by 本月合计, with the running balance (方向 and size).
CREATE FUNCTION PCW项目辅助账(p_项目ID int, p_开始年 int, p_结束年 int, p_开始月 int, p_结束月 int, p_操作员 varchar)
RETURNS TABLE ("项目ID" int, "项目编码" varchar, "项目名称" varchar, "年" int, "月" int, "日期" date, "凭证ID" int,
               "凭证号" varchar, "摘要" varchar, "科目编码" varchar, "科目名称" varchar, "借方" numeric, "贷方" numeric,
               "方向" varchar, "余额" numeric)
LANGUAGE sql STABLE AS $$
WITH r AS (SELECT COALESCE(p_开始年, 0) * 100 + COALESCE(p_开始月, 0) AS 起,
                  COALESCE(p_结束年, 9999) * 100 + COALESCE(p_结束月, 99) AS 止),
x AS (SELECT x.项目ID, x.项目编码, x.项目名称 FROM FCW项目(p_操作员) x WHERE p_项目ID IS NULL OR x.项目ID = p_项目ID),
m AS (SELECT m.项目ID, p.年, p.期, p.日期, p.凭证ID, p.凭证类别 || '-' || p.凭证编号 AS 凭证号, m.摘要, m.科目编码,
             k.科目名称, m.借方, m.贷方, p.凭证类别, p.凭证编号, m.行次, p.年 * 100 + p.期 < r.起 AS 之前
      FROM x JOIN CW凭证明细 m ON m.项目ID = x.项目ID JOIN CW凭证 p ON p.凭证ID = m.凭证ID
      JOIN CW会计科目 k ON k.科目编码 = m.科目编码, r
      WHERE p.状态ID = 4 AND p.年 * 100 + p.期 <= r.止),
a AS (SELECT x.项目ID, 0 AS 种, p_开始年 AS 年, p_开始月 AS 期, NULL::date AS 日期, NULL::int AS 凭证ID,
             NULL::varchar AS 凭证号, '期初余额'::varchar AS 摘要, NULL::varchar AS 科目编码, NULL::varchar AS 科目名称,
             NULL::numeric AS 借方, NULL::numeric AS 贷方, COALESCE(sum(m.借方 - m.贷方) FILTER (WHERE m.之前), 0) AS 净,
             NULL::varchar AS 凭证类别, NULL::int AS 凭证编号, NULL::int AS 行次
      FROM x JOIN m ON m.项目ID = x.项目ID GROUP BY x.项目ID
      UNION ALL
      SELECT m.项目ID, 1, m.年, m.期, m.日期, m.凭证ID, m.凭证号, m.摘要, m.科目编码, m.科目名称, m.借方, m.贷方,
             m.借方 - m.贷方, m.凭证类别, m.凭证编号, m.行次
      FROM m WHERE NOT m.之前
      UNION ALL
      SELECT m.项目ID, 2, m.年, m.期, NULL, NULL, NULL, '本月合计', NULL, NULL, sum(m.借方), sum(m.贷方), 0, NULL, NULL, NULL
      FROM m WHERE NOT m.之前 GROUP BY m.项目ID, m.年, m.期),
b AS (SELECT a.*, sum(a.净) OVER (PARTITION BY a.项目ID ORDER BY a.种 > 0, a.年, a.期, a.种, a.日期, a.凭证类别,
                                  a.凭证编号, a.凭证ID, a.行次 ROWS UNBOUNDED PRECEDING) AS 结余
      FROM a)
SELECT b.项目ID, x.项目编码, x.项目名称, b.年, b.期, b.日期, b.凭证ID, b.凭证号, b.摘要, b.科目编码, b.科目名称,
       b.借方, b.贷方, FCW方向(b.结余, '借'), abs(b.结余)
FROM b JOIN x ON x.项目ID = b.项目ID
ORDER BY x.项目编码, b.种 > 0, b.年, b.期, b.种, b.日期, b.凭证类别, b.凭证编号, b.凭证ID, b.行次 $$;

-- Employee loans: per employee and project, the posted lines of the personal accounts (个人往来): lent (debit), repaid
-- (credit), the balance, the first loan's date and its age in days; only open balances; by employee, project, age
-- over 借款超过天数, the employee's department (隶属部门) and a balance range.
CREATE FUNCTION PCW员工借款余额表(p_员工ID int, p_项目ID int, p_借款超过天数 int, p_隶属部门编码 varchar,
    p_开始金额 numeric, p_结束金额 numeric, p_操作员 varchar)
RETURNS TABLE ("员工ID" int, "员工编码" varchar, "员工姓名" varchar, "隶属部门" varchar, "项目ID" int,
               "项目名称" varchar, "借款金额" numeric, "还款金额" numeric, "余额" numeric, "借款日期" date,
               "借款天数" int)
LANGUAGE sql STABLE AS $$
SELECT * FROM (
    SELECT e.员工ID, e.编码, e.姓名, e.隶属部门, m.项目ID, x.项目名称, sum(m.借方), sum(m.贷方),
           sum(m.借方) - sum(m.贷方) AS 余额, min(p.日期) FILTER (WHERE m.借方 > 0) AS 借款日期,
           current_date - min(p.日期) FILTER (WHERE m.借方 > 0) AS 天数
    FROM CW凭证明细 m JOIN CW凭证 p ON p.凭证ID = m.凭证ID JOIN CW会计科目 k ON k.科目编码 = m.科目编码
    JOIN 员工 e ON e.员工ID = m.员工ID LEFT JOIN CW项目 x ON x.项目ID = m.项目ID
    WHERE k.个人往来 AND p.状态ID = 4 AND (p_员工ID IS NULL OR m.员工ID = p_员工ID)
      AND (p_项目ID IS NULL OR m.项目ID = p_项目ID) AND (p_隶属部门编码 IS NULL OR e.隶属部门 = p_隶属部门编码)
    GROUP BY e.员工ID, e.编码, e.姓名, e.隶属部门, m.项目ID, x.项目名称) r
WHERE 余额 <> 0 AND 余额 BETWEEN COALESCE(p_开始金额, 余额) AND COALESCE(p_结束金额, 余额)
  AND (p_借款超过天数 IS NULL OR 天数 > p_借款超过天数)
ORDER BY 员工ID, 项目ID $$;

-- The checks of voucher entry count every voucher (posted or not) but the one being edited (凭证ID).

-- A project's debit, credit and balance (debit minus credit) beside its limit (限额).
CREATE FUNCTION PCW查询单项目余额(p_项目ID int, p_凭证ID int, p_操作员 varchar)
RETURNS TABLE ("项目ID" int, "项目编码" varchar, "项目名称" varchar, "限额" numeric, "借方" numeric, "贷方" numeric,
               "余额" numeric)
LANGUAGE sql STABLE AS $$
SELECT x.项目ID, x.项目编码, x.项目名称, x.限额, f.借方, f.贷方, f.借方 - f.贷方
FROM FCW项目(p_操作员) x
CROSS JOIN LATERAL (
    SELECT COALESCE(sum(m.借方), 0) AS 借方, COALESCE(sum(m.贷方), 0) AS 贷方
    FROM CW凭证明细 m WHERE m.项目ID = x.项目ID AND m.凭证ID IS DISTINCT FROM p_凭证ID) f
WHERE p_项目ID IS NULL OR x.项目ID = p_项目ID $$;

-- The balance of an account (sub-accounts included) on the lines of one project and one employee (NULL: any), in
-- the account's direction.
CREATE FUNCTION PCW查询一一对应余额(p_科目编码 varchar, p_项目ID int, p_员工ID int, p_凭证ID int, p_操作员 varchar)
RETURNS TABLE ("科目编码" varchar, "余额方向" varchar, "借方" numeric, "贷方" numeric, "余额" numeric)
LANGUAGE sql STABLE AS $$
SELECT k.科目编码, k.余额方向, f.借方, f.贷方, CASE WHEN k.余额方向 = '贷' THEN f.贷方 - f.借方 ELSE f.借方 - f.贷方 END
FROM CW会计科目 k
CROSS JOIN LATERAL (
    SELECT COALESCE(sum(m.借方), 0) AS 借方, COALESCE(sum(m.贷方), 0) AS 贷方
    FROM CW凭证明细 m
    WHERE m.科目编码 LIKE k.科目编码 || '%' AND (p_项目ID IS NULL OR m.项目ID = p_项目ID)
      AND (p_员工ID IS NULL OR m.员工ID = p_员工ID) AND m.凭证ID IS DISTINCT FROM p_凭证ID) f
WHERE k.科目编码 = p_科目编码 $$;

-- The balance of one account (sub-accounts and carried balances included) in its direction, without the voucher
-- being edited and the line 凭证明细ID.
CREATE FUNCTION PCW查询单笔余额(p_科目编码 varchar, p_凭证ID int, p_凭证明细ID int, p_操作员 varchar)
RETURNS TABLE ("科目编码" varchar, "科目名称" varchar, "余额方向" varchar, "余额" numeric) LANGUAGE sql STABLE AS $$
SELECT k.科目编码, k.科目名称, k.余额方向, FCW科目期初余额(k.科目编码, 9999, 99, 1, p_凭证ID, p_凭证明细ID)
FROM CW会计科目 k WHERE k.科目编码 = p_科目编码 $$;

-- How many debit and credit lines (and their sums) an account (sub-accounts included) has for a project and an
-- employee (NULL: any).
CREATE FUNCTION PCW是否存在借贷(p_科目编码 varchar, p_项目ID int, p_员工ID int, p_操作员 varchar)
RETURNS TABLE ("借方笔数" int, "贷方笔数" int, "借方" numeric, "贷方" numeric) LANGUAGE sql STABLE AS $$
SELECT (count(*) FILTER (WHERE m.借方 <> 0))::int, (count(*) FILTER (WHERE m.贷方 <> 0))::int,
       COALESCE(sum(m.借方), 0), COALESCE(sum(m.贷方), 0)
FROM CW凭证明细 m
WHERE m.科目编码 LIKE p_科目编码 || '%' AND (p_项目ID IS NULL OR m.项目ID = p_项目ID)
  AND (p_员工ID IS NULL OR m.员工ID = p_员工ID) $$;

-- Posting: per voucher category of the operator's department, the number range (凭证编号) of the audited vouchers
-- (状态ID 3) of the open period waiting to be posted, and the batch number (序号) the posting gets; the range to
-- post (记账开始编号, 记账结束编号) is left for the user to fill. Disabled categories only when they have some.
CREATE FUNCTION PCW待记账凭证(p_操作员 varchar)
RETURNS TABLE ("隶属部门" varchar, "年" int, "期" int, "序号" int, "凭证类别" varchar, "待记账开始编号" int,
               "待记账结束编号" int, "记账开始编号" int, "记账结束编号" int)
LANGUAGE sql STABLE AS $$
SELECT l.隶属部门, s.当前年, s.当前期,
       COALESCE((SELECT max(b.序号) FROM FCW凭证本(p_操作员) b WHERE b.年 = s.当前年 AND b.期 = s.当前期), 0) + 1,
       l.类别编码, min(p.凭证编号), max(p.凭证编号), NULL::int, NULL::int
FROM 系统参数 s CROSS JOIN FCW凭证类别(p_操作员) l
LEFT JOIN FCW凭证(p_操作员) p ON p.凭证类别 = l.类别编码 AND p.年 = s.当前年 AND p.期 = s.当前期 AND p.状态ID = 3
GROUP BY l.隶属部门, s.当前年, s.当前期, l.类别编码, l.禁用, l.序号
HAVING NOT l.禁用 OR count(p.凭证ID) > 0
ORDER BY l.序号, l.类别编码 $$;
