namespace SGTSC
{
    /// <summary>
    /// 系统名（只用作日志文字）
    /// </summary>
    public enum SystemName
    {
        BeianManage,
        HT,
        Hospice,
        JSGCZLAQJGSPXT,
        PrjIjreview,
        ProjectApproval,
        SCGL,
        YS,
        ZJ,
        勘察设计单位端,
        医院管理,
        外网,
        审查图,
        建设单位端,
        招投标系统,
        施工图审查系统,
        省厅系统,
        联审联办上传系统,
        闭环系统,
        项目建设管理系统,
        项目管理系统
    }

    /// <summary>
    /// 模块名（只用作日志文字）
    /// </summary>
    public enum ModuleName
    {
        BeforeReview,
        CcyjsffDel,
        FSJS,
        FsyjspCs,
        FsyjspSh,
        FsyjspView,
        HGZCSSH,
        WSBSSH,
        YjsffDel,
        zzsmscl,
        专家任务分派,
        勘察设计人员登陆检查,
        发送延期审查费,
        图审管理_廉洁诚信告知书固章签章,
        安全隐患,
        审查文件,
        工程项目决算审定,
        工程项目硬关闭竣工验收,
        工程项目硬关闭评分,
        报建,
        招投标信息管理台账,
        整改审核,
        施工备案_工本备案,
        施工时间协议书,
        现场隐患,
        绿色审查线上系统,
        联审发送延期审查费,
        超审备案,
        超审复审,
        项目审查表单,
        预审初审,
        预审审核,
        预审校核,
        验收校核
    }

    /// <summary>
    /// 用户类型（g_User.UserType 存名称，Enum.Parse 读回）
    /// </summary>
    public enum UserType
    {
        Admin,
        JFPZ,
        JS,
        KC,
        SGTSC,
        SJ,
        SJDW,
        SuperRoot,
        System,
        专家,
        住建专家
    }

    /// <summary>
    /// 审查类型（按名称比较 Sclx 列）
    /// </summary>
    public enum Sclx
    {
        YJSC,
        一审,
        人防审查,
        人防预审,
        收件,
        施工图,
        施工图审查,
        施工消防设计审查,
        消防审查,
        随机抽取,
        首次
    }

    /// <summary>
    /// 工程类别（按名称使用）
    /// </summary>
    public enum GclbType
    {
        DLGC,
        FJ,
        FK,
        JC,
        JG,
        JZGC,
        LSTZ,
        MQWT,
        XF,
        工民建,
        市政,
        建筑工程基坑,
        施工勘察审查,
        施工勘察预审,
        施工勘察预审推荐单位审查,
        施工图审查,
        桥梁
    }

    /// <summary>
    /// 抽查结果（按名称作参数）
    /// </summary>
    public enum XmCcjg
    {
        初审机构,
        合格,
        市级,
        未知,
        省级
    }

    /// <summary>
    /// 审查代码类别：SGTSC_Code.CodeType 的名称（SundriesBFP.GetCode_CodeInfo / SelectKeyValue；
    /// 结构体系、基础形式是客户端经服务读取的字典）
    /// </summary>
    public enum SGTCodeType
    {
        工程类别,
        工程子类别,
        结构体系,
        基础形式
    }

    /// <summary>
    /// 模块代码：作 SGTSC_Code.CodeType 查询（HospiceDAL.GetCode_CodeInfo）
    /// </summary>
    public enum ModuleCode
    {
    }

    /// <summary>
    /// 短信类别：作 scgl_SMSLogs.SMSType 查询（HospiceDAL.ReadSMSLogsByKeys）
    /// </summary>
    public enum SMS
    {
    }

    /// <summary>
    /// 流程结果（只用作日志文字）
    /// </summary>
    public enum Process
    {
        Error
    }

    /// <summary>
    /// 审查机构（AppUser.jgID；g_User.jgID 存 '00000001' 这类编号，Enum.Parse 按数值读）。
    /// 每个成员都在一处 DAL 里限定 xmssjg = 1 的项目；Jscx_DAL 把 xmssjg 1 对应到 jgID '00000008'，所以都是 8。
    /// </summary>
    public enum Scjg
    {
        JD_QLY = 8,
        SGTS_WZ = 8,
        SZ_YJ = 8,
        Zjsbjg = 8,
        scj_sg = 8,
        torlevan = 8,
        zalrivel = 8,
        佛山市自建房安全管理中心 = 8,
        市审图办 = 8,
        广州分中心 = 8,
        建管处 = 8,
        施工图审查机构 = 8,
        施工图审查机构N = 8,
        杭州市建设工程安全质量监督总站 = 8,
        济宁 = 8,
        消防办 = 8,
        深圳勘察设计协会 = 8
    }

    /// <summary>
    /// 审查轮次状态 scgl_sclc.DataState。数值依据：KcSjdwBDPL.RetrieveList_Ys 的 DataStateCN 对照
    /// (0 新数据,10 待设计,20 待送审,40 已送审,-40 送审退回,50 已初审接审,-50 待退回,100 已接审,-20 设计退回,30 设计送审,-30 初审退回设计)
    /// 以及 GwtzBDPL 各计数 SQL 与对应列表 SQL 的一一对照（见各成员注释）。
    /// </summary>
    public enum XmDataState
    {
        // 初审接收列表 (Xmjs_DAL.RetrieveXmCsjsList) ↔ GwtzBDPL 初审计数: 40/30→待接收, -50/-40→待打回, 50/100→已接收
        项目待接收_1 = 40,
        项目一审变更待接收_7 = 30,
        项目待打回_2 = -50,
        项目已打回_5 = -40,
        项目一审已接收_3 = 100,
        项目待接收变更_4 = 50,
        项目变更已打回_6 = -30,      // dhsj 列表 = Xmjs_BLL "dhsj" 写入的 csJDDH
        // Xmjs_BLL / Hmxmsl_BLL：日期列对应 TimeManage_DAL 的 CASE（100→sc_jsrq, 50→sc_csjsrq, -40→PostBackDate, -50→CsPostBackDate）
        dsh = 50,
        tysh = 100,
        csDDH = -50,
        jsDDH = -40,
        csJDDH = -30,               // 初审退回设计 (dhlx SJDW, csjs_jbr)
        初审结算 = 50,
        结算确认 = 100,
        未审核 = 40,                // 取负后 -40，盖 PostBackDate
        // Hmxmsl_DAL 列表 ↔ GwtzBDPL 计数（40 待接收；-50/-40；50/100）
        审查合格通知书已送达 = 40,
        修改后递交 = -50,
        技术审查合格通知书送达管理员 = -40,
        审查合格 = 100,
        审查合格通知书已签收 = 50,
        // 建设单位列表 (Jsdwsb_DAL) ↔ GwtzBDPL.GetCsbsCount 的 (20,40,100,-20,-40)；
        // "DataState > 待受理 and yh_sjzt = 50" ↔ "DataState>40 and yh_sjzt='50'" 定 待受理 = 40
        已受理 = 20,
        待受理 = 40,
        审查完毕 = 100,
        已申请延长受理时间 = -20,
        驳回 = -40,
        基本信息编辑中 = 0,
        超审待审核 = 40,            // 提交并盖 sc_bsrq，同 待受理
        超审驳回 = -40,
        报批驳回 = -40,
        受理通过 = 100,             // 登记列表只分 0 / 非 0 (GetHmXmdjCount 把非 0 记作 100)
        待送审 = 20,                // KcSjdwBDPL 对照 "20 待送审"
        未生成 = 10,                // 新轮次（盖 sj_ksrq），复审从 10 起 (Xmjdgz_DAL)
        NotFinished = 10,
        Received = 100,             // 接收：sc_jsrq
        Returned = -40,             // 退回：PostBackDate
        EditComplete = 100,         // GongGai_DAL 只列 DataState = 100
        草稿 = 100,                 // Web_Project_DAL 两个列表按 sc_jsrq 排序，取已接收 100 与其退回 -40
        再次退审 = -40,
        PostBack = -1               // scgl_xmxx.clsc_sjzt："ydh" 只留 clsc_sjzt = -1 (Scsf_DAL)
    }

    /// <summary>
    /// 项目状态 scgl_xmxx.state：SQL 处处以 state = 0 为在办项目；Xmgq_DAL "wgq"(未挂起) 列 挂起 成员
    /// </summary>
    public enum Xmstate
    {
        Running = 0,
        挂起 = 0,
        Suspended = 1,
        恢复挂起 = 1,
        Deleted = 2,
        删除 = 2
    }

    /// <summary>
    /// 抽查（印花）状态 scgl_xmxx.yh_sjzt：GwtzBDPL.GetHmCsbsCount 的 yh_sjzt '50'/'100' 对照 Jsdwsb_DAL 的 dcc/ycc；
    /// Hmxmsl_DAL 的 ccdqr/yccqr 对照 GwtzBDPL 的 -50→30 与 100→80
    /// </summary>
    public enum XmYhState
    {
        已发出征求意见函 = 50,
        已回复征求意见函 = 100,
        已通过互豆 = -50,
        已印花 = 100
    }

    /// <summary>
    /// 优惠状态 yh_sjzt：减免项目提交时写 -50，确认时写 50 (Xmjs_BLL)
    /// </summary>
    public enum YhDataState
    {
        免费 = -50,
        可申报 = 50
    }

    /// <summary>
    /// 审查合格书状态 schg_*sjzt：0 暂存，60 退回(已提交)，80 未通过，100 通过 (Hgzpf_DAL, DAL.Hgzsp)
    /// </summary>
    public enum ServicesConsequenceStatus
    {
        暂存 = 0,
        已提交 = 60,
        打回修改 = 80,
        已审批通过 = 100
    }

    /// <summary>
    /// 审查人身份 scr_sf：0 为项目负责人（汇总），其余为各审查人
    /// </summary>
    public enum Scrsf
    {
        项目负责人 = 0,
        抽审人 = 1
    }

    /// <summary>
    /// 公文通知状态 Gwtz_SendInfo.DataState：列表以 DataState = 1 为已发布
    /// </summary>
    public enum GwtzDataState
    {
        Disable = 0,
        Enable = 1
    }

    /// <summary>
    /// 委审备送状态 wsbsxx_sjzt：写入值 0 / -40 / 100（Hgzcs_BLL, Jsdwsb_DAL "dws" = -40）
    /// </summary>
    public enum XmWsbsxx_sjzt
    {
        待提交 = 0,
        未审查 = -40,
        已完成 = 100
    }

    /// <summary>
    /// 审查专业代码 xmsczy_com：与客户端 Common.Xmsczy 相同（人防前缀 3，消防 2001）
    /// </summary>
    public enum Xmsczy
    {
        建筑专业 = 3,
        消防设计 = 2001
    }

    /// <summary>
    /// 数据状态：-1 为删除（同 scgl_Tzxx 的 Datastate&lt;&gt;-1）
    /// </summary>
    public enum datastate
    {
        delete = -1
    }

    /// <summary>
    /// 所属区县 ssqx_com。三个区县 320119/320116/320111 (Hmxmsl_DAL) 依次对应各处按区县挑选的材料
    /// (Fsjs_DAL 以 _320119/_320116/_320111 排列，Xmjs_DAL、Jsdwsb_DAL 同序)；xmssjg 1 的项目在 320111 (Xmjs_DAL)。
    /// SczjBDPL 把 鼓楼区/秦淮区 排成相反顺序，这里随 Xmjs_DAL。
    /// </summary>
    public enum BeAnDengJi
    {
        _320119 = 320119,
        _320116 = 320116,
        _320111 = 320111,
        江北新区 = 320119,
        建邺区 = 320119,
        秦淮区 = 320116,
        浦口区 = 320116,
        鼓楼区 = 320111,
        江宁区 = 320111,
        浦口 = 320111,
        Chengdushi = 320111
    }

    /// <summary>
    /// 检查回馈账号的 g_User.UserID（Hmxmsl_DAL 用字母，variousDatasets 用站名，同一分组同一值）。
    /// 给定数据里没有这些账号，编号取 9001 起。
    /// </summary>
    public enum HMCXLoginID
    {
        A = 9001,
        B = 9002,
        C = 9003,
        D = 9004,
        E = 9005,
        F = 9006,
        G = 9007,
        H = 9008,
        I = 9009,
        J = 9010,
        K = 9011,
        L = 9012,
        M = 9013,
        N = 9014,
        新区建设工程质量监督管理站站江阴勘察 = 9001,
        新区建设工程质量监督管理站 = 9002,
        新区建设工程质量监督管理站站丹阳勘察 = 9003,
        新区建设工程质量监督管理站站无锡勘察 = 9004,
        新区建设工程质量监督管理站站无锡宜兴勘察 = 9005,
        新区建设工程质量监督管理站站无锡新区勘察 = 9006,
        新区建设工程质量监督管理站站无锡惠山勘察 = 9007,
        江阴市建设工程质量监督管理站站无锡新区勘察 = 9008,
        江阴市建设工程质量监督管理站站江阴勘察 = 9009,
        惠山区建设工程质量监督管理站站武进勘察 = 9010,
        惠山区建设工程质量监督管理站站锡山勘察 = 9011,
        锡山区建设工程质量监督管理站站丹阳勘察 = 9012,
        锡山区建设工程质量监督管理站站丹阳新区勘察 = 9013,
        锡山区建设工程质量监督管理站站龙潭勘察 = 9014
    }
}
