/*
 * Holds the shared data access of the review system. Nearly every method sends one or a few SQL
 * statements with parameters and returns a DataTable, a scalar, a count turned into bool, or
 * nothing. New keys are computed as max plus one (GetUserID, GetJsdwid, GetFJID and others). Rows
 * are written by passing a table, such as an empty one from a GetSchema method, to the matching
 * submit method. Only the three SMS_Send methods use DB_DX, and GetNewSsqx and IsWorkDay touch no
 * database; every other method needs DB set first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// 公共杂项DAL：用户、会话、权限、代码字典、附件、报送材料、短信和业务日志
    /// </summary>
    public class HospiceDAL
    {
        public DBOperator DB { get; set; }
        /// <summary>
        /// 短信服务器数据库
        /// </summary>
        public DBOperator DB_DX { get; set; }

        #region 日志
        /// <summary>
        /// 写业务日志 g_BusinessLog（同 KcSjdwBDPL.AppendLog）
        /// </summary>
        public void AppendLog(string operation, string systemName, string xmid, int sclc, string moduleName, string message, string loginId, string userName)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // LogID is the largest existing LogID plus one, read in its own query before the
            // insert. With 41 as the maximum the new row gets 42, and an empty table gives 1.
            pc.Add("@LogID", Utilities.ToInt64(DB.ExeSqlForObject("select isnull(max(LogID),0)+1 from g_BusinessLog", null)));
            pc.Add("@SystemName", systemName);
            pc.Add("@ModuleName", moduleName);
            pc.Add("@Operation", operation);
            // xmid goes into KeyString1 and sclc into KeyString2. GetState later finds rows by
            // KeyString1 and Operation, and PriorStatus and PostStatus stay unset.
            pc.Add("@KeyString1", xmid);
            pc.Add("@KeyString2", sclc);
            pc.Add("@MessageInfo", message);
            pc.Add("@OperatorID", loginId);
            pc.Add("@OperatorName", userName);
            // The time comes from the application's clock. UpdateLastLogin and CreateUserSession
            // use the database's getdate() instead.
            pc.Add("@OperateDateTime", DateTime.Now);
            string sql = @"insert into g_BusinessLog(LogID,SystemName,ModuleName,KeyString1,KeyString2,Operation,MessageInfo,OperatorID,OperatorName,OperateDateTime)
values(@LogID,@SystemName,@ModuleName,@KeyString1,@KeyString2,@Operation,@MessageInfo,@OperatorID,@OperatorName,@OperateDateTime)";
            DB.ExecuteNonQuerySql(sql, pc);
        }

        /// <summary>
        /// 项目是否记过该流程结果的日志
        /// </summary>
        public bool GetState(Process module, string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@Operation", module.ToString());
            // module.ToString() gives the member name, so Process.Error looks for Operation
            // "Error". Rows of any round and module count, and one matching row is enough for
            // true.
            return int.Parse(DB.ExeSqlForString("select count(*) from g_BusinessLog where KeyString1=@xmid and Operation=@Operation", pc)) > 0;
        }
        #endregion

        #region 用户
        /// <summary>
        /// 按登录名和密码读取用户
        /// </summary>
        public DataTable ReadUser(string loginName, string password, string loginType)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@LoginName", loginName);
            pc.Add("@LoginPassword", password);
            // A row comes back only when both values equal the stored LoginName and LoginPassword;
            // otherwise the table is empty.
            return DB.ExeSqlForDataTable("select * from g_User where LoginName=@LoginName and LoginPassword=@LoginPassword", pc, "dt");
        }

        public DataTable ReadUser(int userID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", userID);
            // Returns an empty table when no user has this id.
            return DB.ExeSqlForDataTable("select * from g_User where UserID=@UserID", pc, "dt");
        }

        public DataTable ReadUser(string loginName)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@LoginName", loginName);
            return DB.ExeSqlForDataTable("select * from g_User where LoginName=@LoginName", pc, "dt");
        }

        /// <summary>
        /// 第一个创建的系统管理员；没有时返回空表
        /// </summary>
        public DataTable ReadFirstUserID()
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserType", UserType.System.ToString());
            // UserType is stored by name, so the parameter is "System". The inner min picks the
            // smallest such UserID, for example 3 out of 3 and 7. When none exists, min is NULL
            // and UserID = NULL matches nothing.
            return DB.ExeSqlForDataTable("select UserID from g_User where UserID=(select min(UserID) from g_User where UserType=@UserType)", pc, "dt");
        }

        /// <summary>
        /// 用户所属单位（qyID, zzjgdm, qymc）：建设单位、勘察设计单位、专家、其他按审查机构
        /// </summary>
        public DataTable GetQyInfo(string loginID, UserType userType)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@LoginID", loginID);
            string sql;
            // Every branch aliases its columns to qyID, zzjgdm and qymc, so callers always read
            // one shape. For JS and the design-unit types, loginID is compared with a LoginId
            // column; for experts and the default branch it is compared with a UserID column. The
            // caller must pass the value that the chosen branch expects.
            switch (userType)
            {
                case UserType.JS:
                    sql = "select qyId as qyID,zzjgdm,qymc from jsdw_qyjbqkb where LoginId=@LoginID";
                    break;
                case UserType.SJ:
                case UserType.KC:
                case UserType.SJDW:
                case UserType.JFPZ:
                    sql = "select qyId as qyID,zzjgdm,qymc from kcsjgl_qyjbqkb where LoginId=@LoginID";
                    break;
                case UserType.专家:
                case UserType.住建专家:
                    // For 专家 and 住建专家, the jggl_scry row stands in for a unit: scrID, sfzh and xm
                    // are returned as qyID, zzjgdm and qymc.
                    sql = "select scrID as qyID,sfzh as zzjgdm,xm as qymc from jggl_scry where UserID=@LoginID";
                    break;
                default:
                    // Admin, SGTSC, SuperRoot, System and any other type fall through to here. The
                    // user's g_User.jgID selects the agency row in jggl_jgjbqkb.
                    sql = "select b.jgID as qyID,b.zzjgdm,b.jgmc as qymc from g_User as a inner join jggl_jgjbqkb as b on a.jgID=b.jgID where a.UserID=@LoginID";
                    break;
            }
            return DB.ExeSqlForDataTable(sql, pc, "dt");
        }

        public int GetUserID()
        {
            // The next UserID is max plus one, or 1 on an empty table. Nothing is reserved, so the
            // id is only taken once a row with it is saved.
            return int.Parse(DB.ExeSqlForString("select isnull(max(UserID),0)+1 from g_User", null));
        }

        public DataTable GetSchemaUser()
        {
            // where 1=2 matches no row, so this returns g_User's columns with zero rows, ready to
            // receive a new user for SubmitUser.
            return DB.ExeSqlForDataTable("select * from g_User where 1=2", null, "dt");
        }

        public void SubmitUser(DataTable dt)
        {
            // The 1=2 query only names g_User and its columns; the rows written come from dt.
            DB.Update("select * from g_User where 1=2", null, dt);
        }

        public DataTable GetSchemaUserRole()
        {
            // Returns an empty g_UserRole table for SubmitUserRole, built the same way as
            // GetSchemaUser.
            return DB.ExeSqlForDataTable("select * from g_UserRole where 1=2", null, "dt");
        }

        public void SubmitUserRole(DataTable dt)
        {
            DB.Update("select * from g_UserRole where 1=2", null, dt);
        }

        public bool IsExistLoginName(string loginName)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@LoginName", loginName);
            // Returns true as soon as one g_User row has this LoginName.
            return int.Parse(DB.ExeSqlForString("select count(*) from g_User where LoginName=@LoginName", pc)) > 0;
        }

        /// <summary>
        /// 组织机构代码是否已被建设单位或勘察设计单位注册
        /// </summary>
        public bool IsExistZzjgdm(string zzjgdm)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@zzjgdm", zzjgdm);
            // union all stacks the codes of both unit tables before counting. A code used in
            // either table, or in both, therefore gives true.
            return int.Parse(DB.ExeSqlForString("select count(*) from (select zzjgdm from jsdw_qyjbqkb union all select zzjgdm from kcsjgl_qyjbqkb) as t where zzjgdm=@zzjgdm", pc)) > 0;
        }

        public bool IsExistTyshxydm(string tyshxydm)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tyshxydm", tyshxydm);
            // Runs the same check as IsExistZzjgdm, but over tyshxydm.
            return int.Parse(DB.ExeSqlForString("select count(*) from (select tyshxydm from jsdw_qyjbqkb union all select tyshxydm from kcsjgl_qyjbqkb) as t where tyshxydm=@tyshxydm", pc)) > 0;
        }

        public void UpdateLastLogin(string userID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", userID);
            // Uses the database clock. An unknown UserID matches no row, so nothing changes.
            DB.ExecuteNonQuerySql("update g_User set LastLoginTime=getdate() where UserID=@UserID", pc);
        }

        public DataTable GetUserMobileByUserID(string userID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", userID);
            return DB.ExeSqlForDataTable("select UserID,UserName,UserMobile from g_User where UserID=@UserID", pc, "dt");
        }

        /// <summary>
        /// 建设单位的登录用户
        /// </summary>
        public string GetLoginID(string qyId)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@qyId", qyId);
            // Reads jsdw_qyjbqkb.LoginId for the unit qyId. This is the value GetQyInfo matches to
            // find a JS user's unit.
            return DB.ExeSqlForString("select LoginId from jsdw_qyjbqkb where qyId=@qyId", pc);
        }

        /// <summary>
        /// 用户角色是否有该模块的权限
        /// </summary>
        public bool HaveRight(int userID, string modulecode)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", userID);
            pc.Add("@ModuleCode", modulecode);
            string sql = @"select count(*) from g_UserRole as a
inner join g_RoleRight as b on a.RoleID=b.RoleID
inner join g_Module as c on b.ModuleID=c.ModuleID
where a.UserID=@UserID and c.ModuleCode=@ModuleCode";
            // The query follows user → role → right → module, and the count is the number of such
            // paths. A module granted through two roles counts 2 and still gives true.
            return int.Parse(DB.ExeSqlForString(sql, pc)) > 0;
        }

        /// <summary>
        /// 该审查人员是否分到了这个项目
        /// </summary>
        public bool HasScxmRight(AppUser workUser, string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", workUser.LoginID);
            pc.Add("@xmid", xmid);
            // workUser.LoginID is matched against jggl_scry.UserID, and the reviewer's scrID
            // against scgl_rwfp.scr_ID. Any assignment row for the project, whatever its
            // specialty, is enough.
            string sql = "select count(*) from scgl_rwfp as a inner join jggl_scry as b on a.scr_ID=b.scrID where a.xmid=@xmid and b.UserID=@UserID";
            return int.Parse(DB.ExeSqlForString(sql, pc)) > 0;
        }
        #endregion

        #region 会话
        public void CreateUserSession(string userID, string sessionID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", userID);
            pc.Add("@SessionID", sessionID);
            // LoginTime comes from getdate(), and ConnectionID is not set here.
            // CreateUserSession_Connection fills it and must run after this insert for the same
            // SessionID.
            DB.ExecuteNonQuerySql("insert into g_UserSession(SessionID,UserID,LoginTime) values(@SessionID,@UserID,getdate())", pc);
        }

        public void CreateUserSession_Connection(string sessionID, string connectionID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@SessionID", sessionID);
            pc.Add("@ConnectionID", connectionID);
            // Updates only an existing session row, so before CreateUserSession it changes
            // nothing.
            DB.ExecuteNonQuerySql("update g_UserSession set ConnectionID=@ConnectionID where SessionID=@SessionID", pc);
        }

        /// <summary>
        /// 该用户是否已在别处登录
        /// </summary>
        public bool IsEveyLogin(string loginid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", loginid);
            // loginid is compared with g_UserSession.UserID. Any session row not yet removed by
            // RemoveSessionID or ExitLastLogin counts as logged in.
            return int.Parse(DB.ExeSqlForString("select count(*) from g_UserSession where UserID=@UserID", pc)) > 0;
        }

        public DataTable GetUserConnectionIDs(string userID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", userID);
            // Leaves out rows without a ConnectionID, that is, sessions not yet given one by
            // CreateUserSession_Connection.
            return DB.ExeSqlForDataTable("select ConnectionID from g_UserSession where UserID=@UserID and ConnectionID is not null", pc, "dt");
        }

        public DataTable GetUserBySessionID(string sessionID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@SessionID", sessionID);
            // The inner join drops the row when the session or its user is gone, so an empty table
            // means the SessionID no longer leads to a user.
            return DB.ExeSqlForDataTable("select b.* from g_UserSession as a inner join g_User as b on a.UserID=b.UserID where a.SessionID=@SessionID", pc, "dt");
        }

        /// <summary>
        /// 退出该用户此前的登录
        /// </summary>
        public void ExitLastLogin(string loginid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserID", loginid);
            // Deletes every session of the user. Run it before CreateUserSession for a new login,
            // because running it afterwards would also remove the new session.
            DB.ExecuteNonQuerySql("delete from g_UserSession where UserID=@UserID", pc);
        }

        public void RemoveSessionID(string sessionID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@SessionID", sessionID);
            // Removes this one session only; other sessions of the same user stay.
            DB.ExecuteNonQuerySql("delete from g_UserSession where SessionID=@SessionID", pc);
        }

        public bool IsUser_Session(string sessionID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@SessionID", sessionID);
            // Returns true while the session row exists.
            return int.Parse(DB.ExeSqlForString("select count(*) from g_UserSession where SessionID=@SessionID", pc)) > 0;
        }
        #endregion

        #region 代码
        /// <summary>
        /// 代码字典 Code → CodeInfo；parentCodeInfo 为上级代码的 CodeInfo，空时不按上级过滤
        /// </summary>
        public Dictionary<string, string> SelectKeyValue(SGTCodeType codeType, SGTCodeType parentCodeType, string parentCodeInfo)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (DataRow row in GetCode_CodeInfo(codeType, parentCodeType, parentCodeInfo).Rows)
            {
                // Uses indexer assignment rather than Add, so a duplicate Code does not throw. It
                // keeps the CodeInfo of its last row in OrderID, Code order.
                dic[row["Code"].ToString()] = row["CodeInfo"].ToString();
            }
            return dic;
        }

        public DataTable GetCode_CodeInfo(SGTCodeType codeType, SGTCodeType parentCodeType, string parentCodeInfo)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@CodeType", codeType.ToString());
            // CodeType holds the enum member name; for example, SGTCodeType.工程子类别 gives "工程子类别".
            string sql = "select * from SGTSC_Code where CodeType=@CodeType";
            if (!string.IsNullOrEmpty(parentCodeInfo))
            {
                pc.Add("@ParentCodeType", parentCodeType.ToString());
                pc.Add("@ParentCodeInfo", parentCodeInfo);
                // The parent is chosen by its display text. If the parentCodeType row whose
                // CodeInfo equals parentCodeInfo has Code 02, only rows with that ParentCodeType
                // and ParentCode 02 stay. When parentCodeInfo is null or empty, parentCodeType is
                // ignored.
                sql += " and ParentCodeType=@ParentCodeType and ParentCode in (select Code from SGTSC_Code where CodeType=@ParentCodeType and CodeInfo=@ParentCodeInfo)";
            }
            sql += " order by OrderID,Code";
            return DB.ExeSqlForDataTable(sql, pc, "dt");
        }

        /// <summary>
        /// 同 GetCode_CodeInfo，另按 CodeDesc（type）过滤
        /// </summary>
        public DataTable GetCode_CodeInfo1(string type, SGTCodeType codeType, SGTCodeType parentCodeType, string parentCodeInfo)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@CodeType", codeType.ToString());
            pc.Add("@CodeDesc", type);
            // Unlike GetCode_CodeInfo, this always compares CodeDesc, so type has to match the
            // stored CodeDesc text. The parent filter works the same way.
            string sql = "select * from SGTSC_Code where CodeType=@CodeType and CodeDesc=@CodeDesc";
            if (!string.IsNullOrEmpty(parentCodeInfo))
            {
                pc.Add("@ParentCodeType", parentCodeType.ToString());
                pc.Add("@ParentCodeInfo", parentCodeInfo);
                sql += " and ParentCodeType=@ParentCodeType and ParentCode in (select Code from SGTSC_Code where CodeType=@ParentCodeType and CodeInfo=@ParentCodeInfo)";
            }
            sql += " order by OrderID,Code";
            return DB.ExeSqlForDataTable(sql, pc, "dt");
        }

        /// <summary>
        /// 审查机构的模块代码
        /// </summary>
        public DataTable GetCode_CodeInfo(ModuleCode moduleCode, Scjg scjg)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@CodeType", moduleCode.ToString());
            // Every Scjg member is 8, and PadLeft turns "8" into "00000008", the eight-digit form
            // of jgID.
            pc.Add("@jgID", ((int)scjg).ToString().PadLeft(8, '0'));
            return DB.ExeSqlForDataTable("select * from SGTSC_Code where CodeType=@CodeType and jgID=@jgID order by OrderID,Code", pc, "dt");
        }

        /// <summary>
        /// 旧区县代码换成现行代码（南京市 2013 年区划调整）
        /// </summary>
        public string GetNewSsqx(string ssqx)
        {
            // The four listed codes map to current ones. Any other value, null included, is
            // returned unchanged; for example, "320106" stays "320106".
            switch (ssqx)
            {
                case "320103": return "320104";//白下区 → 秦淮区
                case "320107": return "320106";//下关区 → 鼓楼区
                case "320124": return "320117";//溧水县 → 溧水区
                case "320125": return "320118";//高淳县 → 高淳区
                default: return ssqx;
            }
        }

        /// <summary>
        /// 是否为预约受理日（周一至周五）
        /// </summary>
        public bool IsWorkDay(DateTime date)
        {
            // Only DayOfWeek is checked. Any Monday to Friday date, at any time of day, gives
            // true; Saturday and Sunday give false.
            return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
        }
        #endregion

        #region 单位
        public DataTable GetSchemaJsdwxx()
        {
            // Returns an empty jsdw_qyjbqkb table (where 1=2) to fill and hand to
            // submitChangeJsdwxx.
            return DB.ExeSqlForDataTable("select * from jsdw_qyjbqkb where 1=2", null, "dt");
        }

        public int GetJsdwid()
        {
            // The next jsdw unit qyId is max plus one, or 1 when the table is empty. Design units
            // in kcsjgl_qyjbqkb are numbered separately by GetSjdwid, so both tables can hold the
            // same qyId.
            return int.Parse(DB.ExeSqlForString("select isnull(max(qyId),0)+1 from jsdw_qyjbqkb", null));
        }

        public void submitChangeJsdwxx(DataTable dt)
        {
            DB.Update("select * from jsdw_qyjbqkb where 1=2", null, dt);
        }

        public DataTable GetSchemaSjdwxx()
        {
            return DB.ExeSqlForDataTable("select * from kcsjgl_qyjbqkb where 1=2", null, "dt");
        }

        public int GetSjdwid()
        {
            // Uses the same max-plus-one scheme, for kcsjgl_qyjbqkb.
            return int.Parse(DB.ExeSqlForString("select isnull(max(qyId),0)+1 from kcsjgl_qyjbqkb", null));
        }

        public void submitChangeSjdwxx(DataTable dt)
        {
            DB.Update("select * from kcsjgl_qyjbqkb where 1=2", null, dt);
        }

        public DataTable GetSchemaSjdwzz()
        {
            return DB.ExeSqlForDataTable("select * from kcsjgl_qyzzqkb where 1=2", null, "dt");
        }

        public int GetSjdwzzid()
        {
            // Qualification rows use RecID, numbered within their own table.
            return int.Parse(DB.ExeSqlForString("select isnull(max(RecID),0)+1 from kcsjgl_qyzzqkb", null));
        }

        public void submitChangeSjdwzz(DataTable dt)
        {
            DB.Update("select * from kcsjgl_qyzzqkb where 1=2", null, dt);
        }

        /// <summary>
        /// 注册前按统一社会信用代码上传的附件挂到新单位上
        /// </summary>
        public void UpdateQyid(string tyshxydm, int qyid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@FromQytyshxydm", tyshxydm);
            pc.Add("@BusinessID", qyid);
            // Every g_BusinessFile row uploaded under this tyshxydm, whatever its FromTableName,
            // gets BusinessID = qyid. ReadBusinessFileByQyid later finds them by that id.
            DB.ExecuteNonQuerySql("update g_BusinessFile set BusinessID=@BusinessID where FromQytyshxydm=@FromQytyshxydm", pc);
        }

        public DataTable ReadKcsjdw(int qyid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@qyId", qyid);
            // Reads kcsjgl_qyjbqkb only, so a jsdw unit with the same qyId is not found here.
            return DB.ExeSqlForDataTable("select * from kcsjgl_qyjbqkb where qyId=@qyId", pc, "dt");
        }
        #endregion

        #region 附件
        public void DeleteUrl(string qytyshxydm, string fileTypeName)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@FromQytyshxydm", qytyshxydm);
            pc.Add("@FileTypeName", fileTypeName);
            // Removes every file of this type stored under the code, not just one.
            DB.ExecuteNonQuerySql("delete from g_BusinessFile where FromQytyshxydm=@FromQytyshxydm and FileTypeName=@FileTypeName", pc);
        }

        public string GetFileTypeCode(string fileTypeName)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@CodeInfo", fileTypeName);
            // Looks up the Code of the 附件类型 dictionary entry whose CodeInfo is the given type
            // name.
            return DB.ExeSqlForString("select Code from SGTSC_Code where CodeType='附件类型' and CodeInfo=@CodeInfo", pc);
        }

        public DataTable GetFJXX()
        {
            return DB.ExeSqlForDataTable("select * from g_BusinessFile where 1=2", null, "dt");
        }

        public int GetFJID()
        {
            // The next FileID is max plus one, or 1 when the table is empty.
            return int.Parse(DB.ExeSqlForString("select isnull(max(FileID),0)+1 from g_BusinessFile", null));
        }

        public void submitChangeFJXX(DataTable dt)
        {
            DB.Update("select * from g_BusinessFile where 1=2", null, dt);
        }

        /// <summary>
        /// 各附件类型已上传的个数
        /// </summary>
        public DataTable GetUploadCount(string tyshxydm)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@FromQytyshxydm", tyshxydm);
            // Counts per FileTypeName across every FromTableName. A type with no file gets no row
            // at all, rather than a row with 0.
            return DB.ExeSqlForDataTable("select FileTypeName,count(*) as UploadCount from g_BusinessFile where FromQytyshxydm=@FromQytyshxydm group by FileTypeName", pc, "dt");
        }

        public DataTable GetUploadCount(string qytyshxydm, UserType userType)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@FromQytyshxydm", qytyshxydm);
            // FromTableName mapping: JFPZ → "JFPZ", SJDW → "SJDW", and every other type (for
            // example KC, SJ or JS) → "JSDW". ReadBusinessFile and ReadBusinessFileByQyid use the
            // same mapping.
            pc.Add("@FromTableName", userType == UserType.JFPZ ? "JFPZ" : userType == UserType.SJDW ? "SJDW" : "JSDW");
            return DB.ExeSqlForDataTable("select FileTypeName,count(*) as UploadCount from g_BusinessFile where FromQytyshxydm=@FromQytyshxydm and FromTableName=@FromTableName group by FileTypeName", pc, "dt");
        }

        public DataTable ReadBusinessFile(string tyshxydm, UserType userType)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@FromQytyshxydm", tyshxydm);
            pc.Add("@FromTableName", userType == UserType.JFPZ ? "JFPZ" : userType == UserType.SJDW ? "SJDW" : "JSDW");
            // Finds files by the tyshxydm they were uploaded under. ReadBusinessFileByQyid reads
            // by BusinessID instead.
            return DB.ExeSqlForDataTable("select * from g_BusinessFile where FromQytyshxydm=@FromQytyshxydm and FromTableName=@FromTableName", pc, "dt");
        }

        public DataTable ReadBusinessFileByQyid(string qyid, UserType userType)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@BusinessID", qyid);
            pc.Add("@FromTableName", userType == UserType.JFPZ ? "JFPZ" : userType == UserType.SJDW ? "SJDW" : "JSDW");
            // Finds files by BusinessID, which UpdateQyid fills with the unit's qyId.
            return DB.ExeSqlForDataTable("select * from g_BusinessFile where BusinessID=@BusinessID and FromTableName=@FromTableName", pc, "dt");
        }

        public string Getoldpath(string fileTypeName, string qytyshxydm)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@FileTypeName", fileTypeName);
            pc.Add("@FromQytyshxydm", qytyshxydm);
            // Reads FileUrl for the type and code. GetoldFileName reads FileName under the same
            // condition, so when one row matches, the two describe the same stored file.
            return DB.ExeSqlForString("select FileUrl from g_BusinessFile where FileTypeName=@FileTypeName and FromQytyshxydm=@FromQytyshxydm", pc);
        }

        public string GetoldFileName(string fileTypeName, string qytyshxydm)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@FileTypeName", fileTypeName);
            pc.Add("@FromQytyshxydm", qytyshxydm);
            return DB.ExeSqlForString("select FileName from g_BusinessFile where FileTypeName=@FileTypeName and FromQytyshxydm=@FromQytyshxydm", pc);
        }
        #endregion

        #region 报送材料
        /// <summary>
        /// 项目的报送材料及上传的文件名
        /// </summary>
        public DataTable GetBsclUploadData(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Uses a left join, so every material row of the project comes back. FileName is NULL
            // when nothing is uploaded for that bscl_com.
            return DB.ExeSqlForDataTable("select a.*,b.FileName from scgl_bscl as a left join scgl_bscl_upload as b on a.xmid=b.xmid and a.bscl_com=b.bscl_com where a.xmid=@xmid", pc, "dt");
        }

        public DataTable GetBsclByNo(string bscl_com, string gclb)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@No", bscl_com);
            pc.Add("@gclb_com", gclb);
            // Reads the d_scgl_bscl dictionary by No and gclb_com.
            return DB.ExeSqlForDataTable("select * from d_scgl_bscl where No=@No and gclb_com=@gclb_com", pc, "dt");
        }

        public DataTable GetBsclUpload(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select * from scgl_bscl_upload where xmid=@xmid", pc, "dt");
        }

        public string GetoldfileName(string xmid, string bscl_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@bscl_com", bscl_com);
            // Returns the FileName currently stored for one material of the project.
            return DB.ExeSqlForString("select FileName from scgl_bscl_upload where xmid=@xmid and bscl_com=@bscl_com", pc);
        }

        public void UpdateClxx(string xmid, string bscl_com, int Isbz)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@bscl_com", bscl_com);
            pc.Add("@Isbz", Isbz);
            DB.ExecuteNonQuerySql("update scgl_bscl set Isbz=@Isbz where xmid=@xmid and bscl_com=@bscl_com", pc);
        }

        public void UpdateClxx(string xmid, int Isbz)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@Isbz", Isbz);
            // Applies the same Isbz update to every material of the project at once.
            DB.ExecuteNonQuerySql("update scgl_bscl set Isbz=@Isbz where xmid=@xmid", pc);
        }

        public bool IsBsclUploadDataExit(string xmid, string bscl_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@bscl_com", bscl_com);
            // Pairs with CreateBsclUploadData, which inserts without checking, and
            // UpdateBsclUploadData, which changes nothing when no row exists.
            return int.Parse(DB.ExeSqlForString("select count(*) from scgl_bscl_upload where xmid=@xmid and bscl_com=@bscl_com", pc)) > 0;
        }

        public void CreateBsclUploadData(string xmid, string bscl_com, string filename)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@bscl_com", bscl_com);
            pc.Add("@FileName", filename);
            DB.ExecuteNonQuerySql("insert into scgl_bscl_upload(xmid,bscl_com,FileName) values(@xmid,@bscl_com,@FileName)", pc);
        }

        public void UpdateBsclUploadData(string xmid, string bscl_com, string filename)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@bscl_com", bscl_com);
            pc.Add("@FileName", filename);
            DB.ExecuteNonQuerySql("update scgl_bscl_upload set FileName=@FileName where xmid=@xmid and bscl_com=@bscl_com", pc);
        }

        public void DeleteBscl(string xmid, string bscl_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@bscl_com", bscl_com);
            // Deletes only the scgl_bscl row. The matching scgl_bscl_upload row stays until
            // DeleteBscl_Upload runs.
            DB.ExecuteNonQuerySql("delete from scgl_bscl where xmid=@xmid and bscl_com=@bscl_com", pc);
        }

        public void DeleteBscl_Upload(string xmid, string bscl_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@bscl_com", bscl_com);
            DB.ExecuteNonQuerySql("delete from scgl_bscl_upload where xmid=@xmid and bscl_com=@bscl_com", pc);
        }
        #endregion

        #region 项目
        public DataTable GetXmxx(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select * from scgl_xmxx where xmid=@xmid", pc, "dt");
        }

        /// <summary>
        /// 建设信息：项目及其建设单位
        /// </summary>
        public DataTable ReadJstzd(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Left joins on jsdw_ID = qyId. The unit columns qymc, frdb, lxr, lxdh and qydz are
            // NULL when the project has no matching unit.
            return DB.ExeSqlForDataTable("select a.*,b.qymc,b.frdb,b.lxr,b.lxdh,b.qydz from scgl_xmxx as a left join jsdw_qyjbqkb as b on a.jsdw_ID=b.qyId where a.xmid=@xmid", pc, "dt");
        }

        /// <summary>
        /// 审查结果：各轮次的审查结论
        /// </summary>
        public DataTable ReadSchgs(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Uses an inner join, giving one row per round ordered by sclc. A project with no
            // round returns no row.
            return DB.ExeSqlForDataTable("select a.xmid,a.xmmc,a.bjbh,a.schgsbh,a.schg_sjzt,a.schg_hgsffrq,b.sclc,b.scjl,b.sc_jsrq,b.sc_hzrq from scgl_xmxx as a inner join scgl_sclc as b on a.xmid=b.xmid where a.xmid=@xmid order by b.sclc", pc, "dt");
        }

        /// <summary>
        /// 勘察、设计单位信息
        /// </summary>
        public DataTable ReadGzs(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select a.xmid,a.kcdw_ID,a.kcdw_mc,a.kcdw_zzdj_com,a.kcdw_zzzsh,a.sjdw_ID,a.sjdw_mc,a.sjdw_zzdj_com from scgl_xmxx as a where a.xmid=@xmid", pc, "dt");
        }

        /// <summary>
        /// 本年度同一序列（变更项目、BIM 图纸、其余按工程类别）的下一个报告顺序号；没有时返回空
        /// </summary>
        public string GetMaxSchgsbh(string gclb_com, string sfbgxm, string drawingType)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@gclb_com", gclb_com);
            pc.Add("@year", "%" + DateTime.Now.Year + "%");
            // @year wraps the current year in %, so LIKE accepts any schgsbh containing those
            // digits anywhere. This default query reads the last three characters as a number; for
            // example, a highest ending of 015 gives 16.
            string sql = "select max(cast(right(schgsbh,3) as int))+1 from scgl_xmxx where schgsbh like @year";
            // Branch order matters: Sfbgxm = '1' wins even for BIM drawings, and that series spans
            // every gclb_com.
            if (sfbgxm == "1")
            {
                sql += " and Sfbgxm='1'";
            }
            else if (drawingType == "BIM")
            {
                // BIM numbers sit after 第 rather than at the end. This query therefore replaces
                // the default one and reads the three characters after the first 第 across all
                // categories; for example, 第007 as the highest gives 8.
                sql = "select max(cast(substring(schgsbh,charindex('第',schgsbh)+1,3) as int))+1 from scgl_xmxx where schgsbh like @year and isnull(Sfbgxm,'0')<>'1' and DrawingType='BIM'";
            }
            else
            {
                // The ordinary series needs the same gclb_com, a project that is not a changed
                // project, and DrawingType not BIM. A NULL DrawingType counts as PDF.
                sql += " and gclb_com=@gclb_com and isnull(Sfbgxm,'0')<>'1' and isnull(DrawingType,'PDF')<>'BIM'";
            }
            return DB.ExeSqlForString(sql, pc);
        }

        public DataTable GetXmxxBySclc(string xmid, string sclc)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            // sclc is compared as passed. The project's xmid, xmmc and bjbh come first, followed
            // by every column of that round.
            return DB.ExeSqlForDataTable("select a.xmid,a.xmmc,a.bjbh,b.* from scgl_xmxx as a inner join scgl_sclc as b on a.xmid=b.xmid where a.xmid=@xmid and b.sclc=@sclc", pc, "dt");
        }

        /// <summary>
        /// 项目的单体工程
        /// </summary>
        public DataTable GetXmssbyxmid(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select * from scgl_xmdtgc where xmid=@xmid order by dtgcID", pc, "dt");
        }

        /// <summary>
        /// 任务分配单：各专业的审查人
        /// </summary>
        public DataTable ReadRwfpd(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Orders by specialty, then scr_sf, so within each specialty the 项目负责人 (scr_sf 0)
            // comes first. The left join keeps assignments whose reviewer row is missing, with xm
            // and lxdh NULL.
            return DB.ExeSqlForDataTable("select a.*,b.xm,b.lxdh from scgl_rwfp as a left join jggl_scry as b on a.scr_ID=b.scrID where a.xmid=@xmid order by a.xmsczy_com,a.scr_sf", pc, "dt");
        }

        /// <summary>
        /// 项目的审查专业
        /// </summary>
        public DataTable ReadXmsczy(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // distinct collapses the several reviewers of a specialty into one row.
            return DB.ExeSqlForDataTable("select distinct xmsczy_com,xmsczy from scgl_rwfp where xmid=@xmid", pc, "dt");
        }

        public DataTable ReadScsfgs(string scsfgsId)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@scsfgsID", scsfgsId);
            return DB.ExeSqlForDataTable("select * from d_scgl_sfgs where scsfgsID=@scsfgsID", pc, "dt");
        }

        /// <summary>
        /// 各专业审查记录的提交时间
        /// </summary>
        public DataTable ReadTjsjTime(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Orders by round, specialty, then scr_sf, matching the order of ReadRwfpd within a
            // round.
            return DB.ExeSqlForDataTable("select xmid,sclc,xmsczy_com,scr_sf,tjsj from scgl_scjlb where xmid=@xmid order by sclc,xmsczy_com,scr_sf", pc, "dt");
        }

        public string GetStorTzFileVirtualPath(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Reads the per-project path from scgl_xmxx, separate from the global
            // StorTzFileVirtualPath that ConfigManager reads.
            return DB.ExeSqlForString("select StorTzFileVirtualPath from scgl_xmxx where xmid=@xmid", pc);
        }

        public string GetXmidByZwRowGuid(string rowGuid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@Row_Guid", rowGuid);
            return DB.ExeSqlForString("select xmid from scgl_xmxx where Row_Guid=@Row_Guid", pc);
        }

        public DataTable ReadXmxxByGuid(string guid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmGuid", guid);
            return DB.ExeSqlForDataTable("select * from scgl_xmxx where xmGuid=@xmGuid", pc, "dt");
        }

        /// <summary>
        /// 已归档（进入验收查询）的项目
        /// </summary>
        public DataTable SetXmState(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Only reads and changes nothing. The result has the xmid row when gd_sjzt = 100 and
            // is empty otherwise, so Rows.Count > 0 answers the question.
            return DB.ExeSqlForDataTable("select xmid from scgl_xmxx where xmid=@xmid and gd_sjzt=100", pc, "dt");
        }

        public DataTable ReadDataExchage(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select * from SGTSC_DataExRealation where xmid=@xmid", pc, "dt");
        }

        /// <summary>
        /// 按字典（列名 → 值）改写项目行
        /// </summary>
        public FunctionResult<string> SetState(string xmid, Dictionary<string, string> dic)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // The project must exist: with no row, Rows[0] throws IndexOutOfRangeException before
            // anything is written.
            DataTable dt = DB.ExeSqlForDataTable("select * from scgl_xmxx where xmid=@xmid", pc, "dt");
            foreach (KeyValuePair<string, string> item in dic)
            {
                // Keys must be scgl_xmxx column names; an unknown one throws ArgumentException.
                // The DataRow converts each string value to its column's type, for example "100"
                // into an int column.
                dt.Rows[0][item.Key] = item.Value;
            }
            DB.Update("select * from scgl_xmxx where 1=2", null, dt);
            // The fixed result text is returned whenever no exception occurred, even for an empty
            // dictionary.
            return new FunctionResult<string>() { Result = "sucess" };
        }

        /// <summary>
        /// 按字典（列名 → 值）改写该轮次行
        /// </summary>
        public FunctionResult<string> SetState_Sclc(string xmid, string sclc, Dictionary<string, string> dic)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            // Does the same edit-and-save as SetState, on the round row picked by xmid and sclc,
            // and that row must exist.
            DataTable dt = DB.ExeSqlForDataTable("select * from scgl_sclc where xmid=@xmid and sclc=@sclc", pc, "dt");
            foreach (KeyValuePair<string, string> item in dic)
            {
                dt.Rows[0][item.Key] = item.Value;
            }
            DB.Update("select * from scgl_sclc where 1=2", null, dt);
            return new FunctionResult<string>() { Result = "sucess" };
        }

        /// <summary>
        /// 记录项目文件的备份状态
        /// </summary>
        public void UpdateFileBackUpSjzt(string xmid, string type)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@BackUpType", type);
            // Updates first and inserts only when the update touched no row. A second call for the
            // same xmid and BackUpType therefore refreshes sjzt and BackUpDate instead of adding a
            // row. The same parameters serve both statements.
            if (DB.ExecuteNonQuerySql("update scgl_FileBackUp set sjzt=100,BackUpDate=getdate() where xmid=@xmid and BackUpType=@BackUpType", pc) == 0)
            {
                DB.ExecuteNonQuerySql("insert into scgl_FileBackUp(xmid,BackUpType,sjzt,BackUpDate) values(@xmid,@BackUpType,100,getdate())", pc);
            }
        }

        public DataTable GetMhBsXmxx()
        {
            // Returns first-round (sclc 0) rows with DataState 40, newest sc_bsrq first.
            return DB.ExeSqlForDataTable("select a.xmid,a.xmmc,a.jsdw_mc,b.sc_bsrq from scgl_xmxx as a inner join scgl_sclc as b on a.xmid=b.xmid and b.sclc=0 where a.state=0 and b.DataState=40 order by b.sc_bsrq desc", null, "dt");
        }

        public DataTable GetMhJsXmxx()
        {
            // Returns first-round rows with DataState 100, newest sc_jsrq first.
            return DB.ExeSqlForDataTable("select a.xmid,a.xmmc,a.jsdw_mc,b.sc_jsrq from scgl_xmxx as a inner join scgl_sclc as b on a.xmid=b.xmid and b.sclc=0 where a.state=0 and b.DataState=100 order by b.sc_jsrq desc", null, "dt");
        }

        public DataTable GetMhFsXmxx()
        {
            // Returns later rounds (sclc > 0) with DataState 100, so a project appears once for
            // each such round.
            return DB.ExeSqlForDataTable("select a.xmid,a.xmmc,a.jsdw_mc,b.sclc,b.sc_jsrq from scgl_xmxx as a inner join scgl_sclc as b on a.xmid=b.xmid and b.sclc>0 where a.state=0 and b.DataState=100 order by b.sc_jsrq desc", null, "dt");
        }

        public DataTable GetMhBadjxmXmxx()
        {
            // Returns projects in progress (state 0) with Isexempt = 1, by descending xmid.
            return DB.ExeSqlForDataTable("select a.xmid,a.xmmc,a.jsdw_mc,a.bjbh from scgl_xmxx as a where a.state=0 and a.Isexempt=1 order by a.xmid desc", null, "dt");
        }
        #endregion

        #region 短信
        public DataTable GetSchemaSMSLogs()
        {
            return DB.ExeSqlForDataTable("select * from scgl_SMSLogs where 1=2", null, "dt");
        }

        public bool SubmitSMSLogs(DataTable dt)
        {
            return DB.Update("select * from scgl_SMSLogs where 1=2", null, dt);
        }

        public DataTable ReadSMSLogsByKeys(string xmid, SMS sms)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@SMSType", sms.ToString());
            // Returns log entries of one kind for the project, in SendTime order.
            return DB.ExeSqlForDataTable("select * from scgl_SMSLogs where xmid=@xmid and SMSType=@SMSType order by SendTime", pc, "dt");
        }

        public string GetDxId()
        {
            // The next SMSLogID is max plus one, returned as text rather than int.
            return DB.ExeSqlForString("select isnull(max(SMSLogID),0)+1 from scgl_SMSLogs", null);
        }

        /// <summary>
        /// 短信服务器待发表
        /// </summary>
        public DataTable GetSchemaSMS()
        {
            // Runs on DB_DX, not DB. Together with SubmitSMS and GetDbDxId it covers SMS_Send,
            // whose SMSID numbering is independent of SMSLogID.
            return DB_DX.ExeSqlForDataTable("select * from SMS_Send where 1=2", null, "dt");
        }

        public bool SubmitSMS(DataTable dt)
        {
            return DB_DX.Update("select * from SMS_Send where 1=2", null, dt);
        }

        public string GetDbDxId()
        {
            return DB_DX.ExeSqlForString("select isnull(max(SMSID),0)+1 from SMS_Send", null);
        }
        #endregion

        #region AI算量
        /// <summary>
        /// 项目已发送 AI 算量的次数
        /// </summary>
        public int ReadAlState(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // isnull turns a never-set AIState into 0.
            return Utilities.ToInt32(DB.ExeSqlForString("select isnull(AIState,0) from scgl_xmxx where xmid=@xmid", pc));
        }

        /// <summary>
        /// 发送次数加一，返回新的次数
        /// </summary>
        public int UpdateAlState(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // The increment happens in SQL, with NULL counting as 0. The new value is then read
            // back in a second query; for example, 2 becomes 3 and 3 is returned.
            DB.ExecuteNonQuerySql("update scgl_xmxx set AIState=isnull(AIState,0)+1 where xmid=@xmid", pc);
            return ReadAlState(xmid);
        }

        /// <summary>
        /// AI 算量所需：项目、单体工程、该轮图纸
        /// </summary>
        public DataSet GetAIXmxx(string xmid, int sclc)
        {
            // One parameter collection serves all three queries, and the first two ignore @sclc.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            DataSet ds = new DataSet();
            ds.Tables.Add(DB.ExeSqlForDataTable("select * from scgl_xmxx where xmid=@xmid", pc, "xmxx"));
            ds.Tables.Add(DB.ExeSqlForDataTable("select * from scgl_xmdtgc where xmid=@xmid", pc, "dtgc"));
            // Drawings reach the project through scgl_xmdtgc, limited to this round, and rows with
            // Datastate -1 (datastate.delete) are left out. The tables are named xmxx, dtgc and
            // tzxx so callers can find them by name.
            ds.Tables.Add(DB.ExeSqlForDataTable("select a.* from scgl_Tzxx as a inner join scgl_xmdtgc as b on a.dtgcID=b.dtgcID where b.xmid=@xmid and a.sclc=@sclc and a.Datastate<>-1", pc, "tzxx"));
            return ds;
        }
        #endregion
    }
}
