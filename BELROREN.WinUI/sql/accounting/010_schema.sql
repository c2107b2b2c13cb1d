-- The accounting database of 010 (on PostgreSQL, standing in for SQL Server): tables and the table functions
-- that 004 reads. Names are unquoted, so they fold to lower case exactly as the unquoted names in 004's SQL do.
-- Flags are boolean (the bit = integer operators of the stand-in let "禁用=0" run as written).

CREATE TABLE 系统参数 (
    当前年 int NOT NULL,
    当前期 int NOT NULL,
    结账年 int NOT NULL,
    结账期 int NOT NULL,
    填制凭证默认类别 varchar(50) NOT NULL,
    企业名称 varchar(100) NOT NULL
);

CREATE TABLE 用户 (
    登录名 varchar(50) PRIMARY KEY,
    姓名 varchar(50) NOT NULL,
    隶属部门 varchar(50) NOT NULL
);

CREATE TABLE 员工 (
    员工ID int PRIMARY KEY,
    编码 varchar(50) NOT NULL,
    姓名 varchar(50) NOT NULL,
    隶属部门 varchar(50) NOT NULL
);

CREATE TABLE 学生 (
    学生ID int PRIMARY KEY,
    学号 varchar(50) NOT NULL,
    姓名 varchar(50) NOT NULL,
    班级名称 varchar(100) NOT NULL
);

CREATE TABLE 系统口径 (
    ID int PRIMARY KEY,
    类别 varchar(50) NOT NULL,
    编码 varchar(50) NOT NULL,
    名称 varchar(50) NOT NULL
);

CREATE TABLE 期间 (
    年 int NOT NULL,
    期 int NOT NULL,
    开始日期 date NOT NULL,
    结束日期 date NOT NULL,
    PRIMARY KEY (年, 期)
);

CREATE TABLE CW凭证类别 (
    类别编码 varchar(50) PRIMARY KEY,
    类别名称 varchar(50) NOT NULL,
    输入码 varchar(255) NOT NULL,
    查询码 varchar(255),
    限制类别ID int NOT NULL,
    限制科目 varchar(50),
    禁用 boolean NOT NULL DEFAULT false,
    隶属部门 varchar(50) NOT NULL,
    序号 int
);

CREATE TABLE CW会计科目 (
    科目编码 varchar(50) PRIMARY KEY,
    科目名称 varchar(100) NOT NULL,
    查询码 varchar(255),
    科目类别ID int NOT NULL,
    科目类别名称 varchar(50) NOT NULL,
    余额方向 varchar(10) NOT NULL,
    级别 int NOT NULL,
    末级 boolean NOT NULL DEFAULT true,
    现金科目 boolean NOT NULL DEFAULT false,
    银行科目 boolean NOT NULL DEFAULT false,
    禁用 boolean NOT NULL DEFAULT false,
    部门核算 boolean NOT NULL DEFAULT false,
    供应商往来 boolean NOT NULL DEFAULT false,
    客户往来 boolean NOT NULL DEFAULT false,
    个人往来 boolean NOT NULL DEFAULT false,
    项目核算 boolean NOT NULL DEFAULT false,
    账户匹配 boolean NOT NULL DEFAULT false,
    限制余额 boolean NOT NULL DEFAULT false,
    余额下限 numeric(18, 2) NOT NULL DEFAULT 0,
    逐笔对应 boolean NOT NULL DEFAULT false,
    金额限制 boolean NOT NULL DEFAULT false
);

CREATE TABLE CW项目 (
    项目ID int PRIMARY KEY,
    项目编码 varchar(50) NOT NULL,
    项目名称 varchar(100) NOT NULL,
    查询码 varchar(255),
    隶属部门 varchar(50) NOT NULL,
    项目类别ID int,
    员工ID int,
    限额 numeric(18, 2) NOT NULL DEFAULT 0
);

CREATE TABLE CW凭证 (
    凭证ID int PRIMARY KEY,
    年 int NOT NULL,
    期 int NOT NULL,
    日期 date NOT NULL,
    凭证类别 varchar(50) NOT NULL REFERENCES CW凭证类别,
    凭证编号 int,
    临时编号 int,
    附件张数 int,
    主管 varchar(50),
    制单人 varchar(50),
    制单时间 timestamp,
    出纳人 varchar(50),
    出纳时间 timestamp,
    审核人 varchar(50),
    审核时间 timestamp,
    记账人 varchar(50),
    记账时间 timestamp,
    状态ID int NOT NULL,
    状态编码 varchar(10) NOT NULL,
    来源 varchar(50),
    隶属部门 varchar(50) NOT NULL
);

CREATE TABLE CW凭证明细 (
    ID int PRIMARY KEY,
    凭证ID int NOT NULL REFERENCES CW凭证 ON DELETE CASCADE,
    行次 int NOT NULL,
    摘要 varchar(200),
    科目编码 varchar(50) NOT NULL REFERENCES CW会计科目,
    科目名称 varchar(100),
    对方科目 varchar(100),
    借方 numeric(18, 2) NOT NULL DEFAULT 0,
    贷方 numeric(18, 2) NOT NULL DEFAULT 0,
    项目ID int,
    项目编码 varchar(50),
    项目名称 varchar(100),
    员工ID int
);

CREATE TABLE CW凭证本 (
    隶属部门 varchar(50) NOT NULL,
    年 int NOT NULL,
    期 int NOT NULL,
    序号 int NOT NULL,
    凭证类别 varchar(50) NOT NULL,
    开始编号 int NOT NULL,
    结束编号 int NOT NULL,
    PRIMARY KEY (年, 期, 序号, 凭证类别)
);

CREATE TABLE CW凭证模板 (
    模板ID int PRIMARY KEY,
    模板名称 varchar(100) NOT NULL
);

CREATE TABLE CW凭证模板明细 (
    ID int PRIMARY KEY,
    模板ID int NOT NULL REFERENCES CW凭证模板,
    类别 varchar(50) NOT NULL,
    序号 int NOT NULL,
    摘要 varchar(200),
    科目编码 varchar(50) NOT NULL REFERENCES CW会计科目,
    科目名称 varchar(100),
    对方科目 varchar(100),
    比例 numeric(18, 6),
    借贷 varchar(10) NOT NULL,
    项目ID int,
    备注 varchar(200)
);

-- Per period and account: opening balance, debit and credit of the posted vouchers, closing balance
-- (written by the month-end close).
CREATE TABLE CW发生额余额 (
    年 int NOT NULL,
    期 int NOT NULL,
    科目编码 varchar(50) NOT NULL,
    期初余额 numeric(18, 2) NOT NULL DEFAULT 0,
    借方发生额 numeric(18, 2) NOT NULL DEFAULT 0,
    贷方发生额 numeric(18, 2) NOT NULL DEFAULT 0,
    期末余额 numeric(18, 2) NOT NULL DEFAULT 0,
    PRIMARY KEY (年, 期, 科目编码)
);

-- The department of a login: the table functions show the rows of that department.
CREATE FUNCTION FCW部门(p_login varchar) RETURNS varchar LANGUAGE sql STABLE AS
$$ SELECT 隶属部门 FROM 用户 WHERE 登录名 = p_login $$;

CREATE FUNCTION FCW凭证类别(p_login varchar)
RETURNS TABLE (类别编码 varchar, 类别名称 varchar, 输入码 varchar, 查询码 varchar, 限制类别ID int, 限制类别名称 varchar,
               限制科目 varchar, 禁用 boolean, 隶属部门 varchar, 序号 int)
LANGUAGE sql STABLE AS
$$ SELECT l.类别编码, l.类别名称, l.输入码, l.查询码, l.限制类别ID, k.名称, l.限制科目, l.禁用, l.隶属部门, l.序号
   FROM CW凭证类别 l LEFT JOIN 系统口径 k ON k.ID = l.限制类别ID
   WHERE l.隶属部门 = FCW部门(p_login)
   ORDER BY l.序号, l.类别编码 $$;

CREATE FUNCTION FCW项目(p_login varchar)
RETURNS SETOF CW项目 LANGUAGE sql STABLE AS
$$ SELECT * FROM CW项目 WHERE 隶属部门 = FCW部门(p_login) ORDER BY 项目编码 $$;

CREATE FUNCTION FCW凭证(p_login varchar)
RETURNS TABLE (凭证ID int, 年 int, 期 int, 日期 date, 凭证类别 varchar, 凭证类别名称 varchar, 凭证编号 int, 临时编号 int,
               附件张数 int, 主管 varchar, 制单人 varchar, 制单时间 timestamp, 出纳人 varchar, 出纳时间 timestamp,
               审核人 varchar, 审核时间 timestamp, 记账人 varchar, 记账时间 timestamp, 状态ID int, 状态编码 varchar,
               来源 varchar, 隶属部门 varchar)
LANGUAGE sql STABLE AS
$$ SELECT p.凭证ID, p.年, p.期, p.日期, p.凭证类别, l.类别名称, p.凭证编号, p.临时编号, p.附件张数, p.主管, p.制单人, p.制单时间,
          p.出纳人, p.出纳时间, p.审核人, p.审核时间, p.记账人, p.记账时间, p.状态ID, p.状态编码, p.来源, p.隶属部门
   FROM CW凭证 p JOIN CW凭证类别 l ON l.类别编码 = p.凭证类别
   WHERE p.隶属部门 = FCW部门(p_login) $$;

CREATE FUNCTION FCW凭证本(p_login varchar)
RETURNS SETOF CW凭证本 LANGUAGE sql STABLE AS
$$ SELECT * FROM CW凭证本 WHERE 隶属部门 = FCW部门(p_login) $$;

-- -1 for an unknown account code, else the number of voucher lines and template lines that use it.
CREATE FUNCTION FCW科目编码是否已被使用(p_code varchar) RETURNS int LANGUAGE sql STABLE AS
$$ SELECT CASE WHEN NOT EXISTS (SELECT 1 FROM CW会计科目 WHERE 科目编码 = p_code) THEN -1
               ELSE (SELECT count(*) FROM CW凭证明细 WHERE 科目编码 = p_code)::int
                  + (SELECT count(*) FROM CW凭证模板明细 WHERE 科目编码 = p_code)::int END $$;
