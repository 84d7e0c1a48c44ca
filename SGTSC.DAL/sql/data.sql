-- The rows a start needs (loaded by scripts/db.sh after schema.sql): one expert account, one project with a
-- building per drawing type, a review round with the expert's review record, the buildings' drawings (their files
-- in SGTSC.DAL/sql/files) and the codes the client's drawing tree reads. Login demo_zj, password Demo#2024,
-- stored as Bigdesk8's SecurityUtility.SHA256 gives it (upper-case hex of SHA-256). Tests use ids of their own
-- (9xxxxx, xmid T...).
set search_path = dbo, public;

-- 审查专家：UserState 1 = 已审核，Sfxgmm 1 = 已修改过密码
insert into g_User (UserID, LoginName, LoginPassword, UserName, UserType, UserState, Sfxgmm)
values (1, 'demo_zj', '5BF6F96EC61C852D54B4536D8E9F0F7782CD8A0418B6B4F5754D1FE34E7920D5', '演示专家', '专家', 1, 1);
insert into jggl_scry (scrID, UserID, xm) values (1, 1, '演示专家');

-- 编码：工程类别 FJ 下的审查专业 401（建筑）及其图纸类别
insert into SGTSC_Code (CodeType, Code, CodeInfo, ParentCode, OrderID) values
    ('审查专业', '401', '建筑', 'FJ', 1),
    ('图纸类别', '40101', '建筑施工图', '401', 1);

-- 项目（当前轮次 1）、单体工程（PDF 图纸）、送审轮次 1
insert into scgl_xmxx (xmid, xmmc, gclb_com, drawingType, Isazt, Isexempt, sclc) values ('00000001', '演示项目', 'FJ', 'PDF', 0, 0, 1);
insert into scgl_xmdtgc (dtgcID, xmid, dtgcmc) values (1, '00000001', '1#楼');
insert into scgl_sclc (recid, xmid, sclc) values (1, '00000001', 1);

-- 任务分派与审查记录：演示专家为建筑专业的项目负责人（scr_sf 0）
insert into scgl_rwfp (rwfpID, xmid, xmsczy_com, xmsczy, scr_ID, scr_sf, sclx) values (1, '00000001', '401', '建筑', 1, '0', '施工图审查');
insert into scgl_scjlb (scjlbID, xmid, sclc, sclx, xmsczy_com, xmsczy, scr_sf) values (1, '00000001', 1, '施工图审查', '401', '建筑', '0');

-- 本轮的两张图纸（Datastate 10 = 已上传）
insert into scgl_Tzxx (TzxxID, sclc, dtgcID, TzFl, Sczy_code, Sczy, Tzlb_code, Tzlb, TzFileName, TzNewFileName, Datastate) values
    (1, 1, 1, '施工图审查', '401', '建筑', '40101', '建筑施工图', 'JS-01建筑设计说明.pdf', 'JS-01_1.pdf', 10),
    (2, 1, 1, '施工图审查', '401', '建筑', '40101', '建筑施工图', 'JS-02首层平面图.pdf', 'JS-02_1.pdf', 10);

-- 每种图纸类型一个单体工程（审查时的 drawingType：2#楼 CAD，3#楼 BIM-CAD，4#楼 BIM 模型），图纸已在 BIMFACE 转换成功；
-- 演示项目为安置房项目（Isazt 1：PDF 图纸在一签通 AnyPDF 中审查、批注），图纸文件在文件服务器虚拟目录
-- SgtscFiles2024 下（SgtscWebService/web.config、nginx.conf），随 SGTSC.DAL/sql/files 由 scripts/server.sh start 放入文件存储
update scgl_xmxx set Isazt = 1, StorTzFileVirtualPath = 'SgtscFiles2024' where xmid = '00000001';
insert into scgl_xmdtgc (dtgcID, xmid, dtgcmc) values (2, '00000001', '2#楼'), (3, '00000001', '3#楼'), (4, '00000001', '4#楼');
insert into scgl_Tzxx (TzxxID, sclc, dtgcID, TzFl, Sczy_code, Sczy, Tzlb_code, Tzlb, TzFileName, TzNewFileName, Datastate, BIMFaceFileId, BIMFaceFileTranslateStatus) values
    (3, 1, 2, '施工图审查', '401', '建筑', '40101', '建筑施工图', 'JS-03二层平面图.dwg', 'JS-03_3.dwg', 10, '3001', 'success'),
    (4, 1, 3, '施工图审查', '401', '建筑', '40101', '建筑施工图', 'JS-04三层平面图.dwg', 'JS-04_4.dwg', 10, '3002', 'success'),
    (5, 1, 4, '施工图审查', '401', '建筑', '40101', '建筑施工图', 'JS-05建筑模型.rvt', 'JS-05_5.rvt', 10, '3003', 'success');
-- AI 审图：模型审查页签的“查看智能审查结果”查询当前项目（00000001），其结果报告随演示图纸在文件存储 AIReview 下

-- 专家意见库（常用功能 → 专家意见库，审查页意见框的“专家意见库”）：专家专业（审查专业_专家），审查专业 401 对应的专家专业，
-- 库中每个意见分类一条意见（意见分类、问题种类、关键字的下拉列表取自库中已有的意见）
insert into SGTSC_Code (CodeType, Code, CodeInfo, OrderID) values
    ('审查专业_专家', '01', '建筑', 1),
    ('审查专业_专家', '02', '结构', 2),
    ('审查专业_专家', '03', '给排水', 3),
    ('审查专业_专家', '04', '暖通', 4),
    ('审查专业_专家', '05', '电气', 5);
insert into d_scgl_relation_xmsczy (xmsczy_com, zjsczy_com) values ('401', '01');
insert into scgl_common_opinions (id, major, scyjfl_com, sfaqyh_com, problem_category, keyword, gfbh, gfmc, wftwh, opinions) values
    (1, '建筑', 'qzxtw', '1', '防火', '疏散距离', 'GB 50016-2014', '建筑设计防火规范', '5.5.17', '房间疏散门至最近安全出口的距离超过规范限值，请复核并调整。'),
    (2, '建筑', 'qzxbz', '0', '无障碍', '坡道', 'GB 50763-2012', '无障碍设计规范', '3.4.4', '轮椅坡道坡度大于1:12，请按规范调整。'),
    (3, '建筑', 'qtwt', '0', '设计深度', '设计说明', '', '', '', '设计说明未注明屋面防水等级，请补充。');

-- 审查页“单体信息”：设计等级（工程类别 FJ）、结构体系、基础形式的编码，演示项目（建筑面积、设计等级、节能目标、绿色建筑等级、
-- 可再生资源利用）与单体工程（结构体系、基础形式、抗震等级、抗震设防烈度）的值
insert into SGTSC_Code (CodeType, Code, CodeInfo, ParentCode, OrderID) values
    ('设计等级', '1', '甲级', 'FJ', 1),
    ('设计等级', '2', '乙级', 'FJ', 2),
    ('结构体系', '1', '框架结构', null, 1),
    ('结构体系', '2', '框架-剪力墙结构', null, 2),
    ('结构体系', '3', '剪力墙结构', null, 3),
    ('基础形式', '1', '独立基础', null, 1),
    ('基础形式', '2', '筏板基础', null, 2),
    ('基础形式', '3', '桩基础', null, 3);
update scgl_xmxx set jzmj = '12580', sjdj_com = '2', jnmb = '65', lsjzdj = '一星级', qtkzsnyly = '太阳能光热应用|' where xmid = '00000001';
update scgl_xmdtgc set jgtx_com = '2', jcxs_com = '2', kzdj = '二级|', kzsfld = '七度' where dtgcID = 1;

-- 专家的待办任务（平台网页的专家首页，SczjBDPL.RetrieveXmscList_Task_*）：演示项目在审（state 0）、任务已分派（rwfp_sjzt），
-- 送审轮次 1 已接收（DataState 100，接收日期 sc_jsrq），演示专家的建筑专业审查记录在复审待汇总中
update scgl_xmxx set state = 0, rwfp_sjzt = 100, rwfp_rq = '2024-05-06 09:00' where xmid = '00000001';
update scgl_sclc set DataState = 100, sc_jsrq = '2024-05-08 09:00' where xmid = '00000001' and sclc = 1;
