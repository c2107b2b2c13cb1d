-- Seed vouchers, so that a new user finds the books filled: five posted vouchers (category 记, numbers 1-5, posting
-- batch 1) in the open period, the current month.

INSERT INTO CW凭证 (凭证ID, 年, 期, 日期, 凭证类别, 凭证编号, 临时编号, 附件张数, 制单人, 制单时间, 审核人, 审核时间,
                    记账人, 记账时间, 状态ID, 状态编码, 来源, 隶属部门)
SELECT n, s.当前年, s.当前期, make_date(s.当前年, s.当前期, 1) + d, '记', n, n, 1, 'admin', now(), 'admin', now(),
       'admin', now(), 4, '4', '填制凭证', '财务处'
FROM 系统参数 s, (VALUES (1, 0), (2, 2), (3, 4), (4, 7), (5, 9)) v(n, d);

INSERT INTO CW凭证明细 (ID, 凭证ID, 行次, 摘要, 科目编码, 科目名称, 对方科目, 借方, 贷方, 项目ID, 项目编码, 项目名称, 员工ID)
VALUES
    (1, 1, 1, '收到财政拨款', '100201', '工商银行', '事业基金', 500000, 0, NULL, NULL, NULL, NULL),
    (2, 1, 2, '收到财政拨款', '3001', '事业基金', '工商银行', 0, 500000, NULL, NULL, NULL, NULL),
    (3, 2, 1, '提取现金', '1001', '库存现金', '工商银行', 20000, 0, NULL, NULL, NULL, NULL),
    (4, 2, 2, '提取现金', '100201', '工商银行', '库存现金', 0, 20000, NULL, NULL, NULL, NULL),
    (5, 3, 1, '收取学费', '100201', '工商银行', '学费收入', 120000, 0, NULL, NULL, NULL, NULL),
    (6, 3, 2, '收取学费', '500101', '学费收入', '工商银行', 0, 120000, NULL, NULL, NULL, NULL),
    (7, 4, 1, '购买实验材料', '510102', '商品和服务支出', '工商银行', 8000, 0, 1, 'KY001', '智能教学平台研究', NULL),
    (8, 4, 2, '购买实验材料', '100201', '工商银行', '商品和服务支出', 0, 8000, NULL, NULL, NULL, NULL),
    (9, 5, 1, '张明借差旅费', '122101', '员工借款', '库存现金', 3000, 0, 5, 'JK001', '张明借款', 1),
    (10, 5, 2, '张明借差旅费', '1001', '库存现金', '员工借款', 0, 3000, NULL, NULL, NULL, NULL);

INSERT INTO CW凭证本 (隶属部门, 年, 期, 序号, 凭证类别, 开始编号, 结束编号)
SELECT '财务处', 当前年, 当前期, 1, '记', 1, 5 FROM 系统参数;
