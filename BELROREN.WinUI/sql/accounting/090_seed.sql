-- Seed rows: the login of the program's config (admin), the periods of the current year with the current
-- month open, system categories, an account tree, voucher categories, projects, employees and students.

INSERT INTO 期间 (年, 期, 开始日期, 结束日期)
SELECT y, m, make_date(y, m, 1), (make_date(y, m, 1) + interval '1 month - 1 day')::date
FROM (SELECT extract(year FROM current_date)::int AS y) t, generate_series(1, 12) AS m;

INSERT INTO 系统参数 (当前年, 当前期, 结账年, 结账期, 填制凭证默认类别, 企业名称)
SELECT extract(year FROM current_date)::int, extract(month FROM current_date)::int,
       extract(year FROM current_date)::int, extract(month FROM current_date)::int - 1, '记', '北仑示范学院';

INSERT INTO 用户 (登录名, 姓名, 隶属部门) VALUES
    ('admin', '系统管理员', '财务处'),
    ('cwy', '财务员', '财务处');

INSERT INTO 员工 (员工ID, 编码, 姓名, 隶属部门) VALUES
    (1, '0001', '张明', '财务处'),
    (2, '0002', '李华', '计算机学院'),
    (3, '0003', '王芳', '外语学院');

INSERT INTO 学生 (学生ID, 学号, 姓名, 班级名称) VALUES
    (1, '20240101', '陈晨', '计算机2024级1班'),
    (2, '20240102', '刘洋', '计算机2024级1班'),
    (3, '20240201', '赵磊', '英语2024级2班');

INSERT INTO 系统口径 (ID, 类别, 编码, 名称) VALUES
    (1, '限制类别', '1', '无限制'),
    (2, '限制类别', '2', '借方必有'),
    (3, '限制类别', '3', '贷方必有'),
    (4, '限制类别', '4', '凭证必有'),
    (5, '限制类别', '5', '凭证必无'),
    (11, '项目类别', '1', '科研项目'),
    (12, '项目类别', '2', '学院账户'),
    (13, '项目类别', '3', '个人借款');

INSERT INTO CW会计科目 (科目编码, 科目名称, 查询码, 科目类别ID, 科目类别名称, 余额方向, 级别, 末级, 现金科目, 银行科目,
                        个人往来, 项目核算) VALUES
    ('1001', '库存现金', '1001,库存现金,KCXJ', 1, '资产', '借', 1, true, true, false, false, false),
    ('1002', '银行存款', '1002,银行存款,YHCK', 1, '资产', '借', 1, false, false, true, false, false),
    ('100201', '工商银行', '100201,工商银行,GSYH', 1, '资产', '借', 2, true, false, true, false, false),
    ('100202', '建设银行', '100202,建设银行,JSYH', 1, '资产', '借', 2, true, false, true, false, false),
    ('1221', '其他应收款', '1221,其他应收款,QTYSK', 1, '资产', '借', 1, false, false, false, false, false),
    ('122101', '员工借款', '122101,员工借款,YGJK', 1, '资产', '借', 2, true, false, false, true, false),
    ('2211', '应付职工薪酬', '2211,应付职工薪酬,YFZGXC', 2, '负债', '贷', 1, false, false, false, false, false),
    ('221101', '工资', '221101,工资,GZ', 2, '负债', '贷', 2, true, false, false, false, false),
    ('221102', '福利费', '221102,福利费,FLF', 2, '负债', '贷', 2, true, false, false, false, false),
    ('221103', '工会经费', '221103,工会经费,GHJF', 2, '负债', '贷', 2, true, false, false, false, false),
    ('2241', '其他应付款', '2241,其他应付款,QTYFK', 2, '负债', '贷', 1, true, false, false, false, false),
    ('3001', '事业基金', '3001,事业基金,SYJJ', 3, '权益', '贷', 1, true, false, false, false, false),
    ('4001', '科研成本', '4001,科研成本,KYCB', 4, '成本', '借', 1, true, false, false, false, true),
    ('5001', '事业收入', '5001,事业收入,SYSR', 5, '损益', '贷', 1, false, false, false, false, false),
    ('500101', '学费收入', '500101,学费收入,XFSR', 5, '损益', '贷', 2, true, false, false, false, false),
    ('500102', '住宿费收入', '500102,住宿费收入,ZSFSR', 5, '损益', '贷', 2, true, false, false, false, false),
    ('5101', '事业支出', '5101,事业支出,SYZC', 5, '损益', '借', 1, false, false, false, false, false),
    ('510101', '工资福利支出', '510101,工资福利支出,GZFLZC', 5, '损益', '借', 2, true, false, false, false, true),
    ('510102', '商品和服务支出', '510102,商品和服务支出,SPHFWZC', 5, '损益', '借', 2, true, false, false, false, true);

INSERT INTO CW凭证类别 (类别编码, 类别名称, 输入码, 查询码, 限制类别ID, 限制科目, 禁用, 隶属部门, 序号) VALUES
    ('记', '记账凭证', 'JZPZ', '记,记账凭证,JZPZ', 1, NULL, false, '财务处', 1),
    ('收', '收款凭证', 'SKPZ', '收,收款凭证,SKPZ', 2, '1001', false, '财务处', 2),
    ('付', '付款凭证', 'FKPZ', '付,付款凭证,FKPZ', 3, '1001', false, '财务处', 3),
    ('转', '转账凭证', 'ZZPZ', '转,转账凭证,ZZPZ', 5, '1001', true, '财务处', 4);

INSERT INTO CW项目 (项目ID, 项目编码, 项目名称, 查询码, 隶属部门, 项目类别ID, 员工ID, 限额) VALUES
    (1, 'KY001', '智能教学平台研究', 'KY001,智能教学平台研究,ZNJXPTYJ', '财务处', 1, 2, 200000),
    (2, 'KY002', '外语语料库建设', 'KY002,外语语料库建设,WYYLKJS', '财务处', 1, 3, 80000),
    (3, 'XY001', '计算机学院', 'XY001,计算机学院,JSJXY', '财务处', 2, NULL, 0),
    (4, 'XY002', '外语学院', 'XY002,外语学院,WYXY', '财务处', 2, NULL, 0),
    (5, 'JK001', '张明借款', 'JK001,张明借款,ZMJK', '财务处', 3, 1, 5000);
