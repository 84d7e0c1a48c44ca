/*
 * Reads and saves review data for projects whose gclb_com is LJ or LSTZ, using the DBOperator held
 * in DB. Three paged list queries and three count queries share one chain of stages on scgl_sclc.
 * Each stage tests one of the state columns yjscssjzt, yjsshsjzt or yjsspsjzt against 100, and a
 * later stage's queries require the earlier column to be 100. The Read methods fetch project,
 * round, user and review-record rows by parameterised keys. The submitChange methods write edited
 * DataTables back to scgl_sclc or scgl_scjlb. Every method dereferences DB, so it must be set
 * before any call.
 */
using Bigdesk8.Data;
using System.Data;

using System.Collections.Generic;

namespace SGTSC.DAL
{
	public class Fsyjsp_DAL
	{
		/// <summary>
		/// Every method uses this, and it is null until assigned, so the owner must set it before
		/// the first call.
		/// </summary>
		public DBOperator DB { get; set; }

        /// <summary>
        /// Lists rounds at the yjssp stage: on top of the shared filters it keeps only rows whose
        /// yjsshsjzt is 100. The inner query turns sclc into a label: 0 gives the plain text, while
        /// 2 gives '复审第2轮' by casting the number in. gclb is CodeInfo plus the marked suffix when
        /// Sfbgxm is '1', and a null Sfbgxm counts as '0'.
        /// </summary>
        public DataTable RetrieveYsyjsp_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Wrapping the join in derived table t lets the trailing WHERE 1=1, and anything
            // appended after it, refer to computed columns such as sclc and gclb by name. Because
            // the WHERE tests columns of c, projects with no matching scgl_sclc row drop out
            // despite the LEFT JOIN.
            string cmdText = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '复审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjssprq,c.yjsspsjzt
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid 
    WHERE c.DataState=100  AND c.sc_sjzt=100 AND (c.scjl=100 or c.scjl=70) AND a.state = 0 AND c.yjsshsjzt = 100 AND (a.gclb_com='LJ' or a.gclb_com='LSTZ')
) AS t WHERE  1=1  ";
            // cmdText is passed by ref so the helper can extend the statement while it fills p
            // from the search items in list.
            DataUtility.GetSearchClause(list, p, ref cmdText);
            // The alias t, the ordering and the page arguments go to DB together, and
            // allRecordCount is overwritten through the out argument.
            return DB.ExeSqlForDataTable(cmdText, p, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Lists rounds for the first stage: only the shared filters apply, with no stage state
        /// test. It also returns the yjssh and yjscs dates and states, so callers can see how far
        /// each round has progressed.
        /// </summary>
        public DataTable RetrieveHgyjcs_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            string cmdText = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '复审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjssprq,c.yjsspsjzt,c.yjsshrq,c.yjsshsjzt,c.yjscsrq,c.yjscssjzt
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid 
    WHERE c.DataState = 100  AND c.sc_sjzt = 100 AND (c.scjl=100 or c.scjl=70) AND a.state = 0 AND (a.gclb_com='LJ' or a.gclb_com='LSTZ')
) AS t WHERE  1=1  ";
            DataUtility.GetSearchClause(list, p, ref cmdText);
            return DB.ExeSqlForDataTable(cmdText, p, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Lists rounds at the yjssh stage, which appear only once yjscssjzt is 100. Its columns
        /// are those of the yjssp list plus the yjssh date and state.
        /// </summary>
        public DataTable RetrieveHeyjsh_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            string cmdText = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '复审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjssprq,c.yjsspsjzt,c.yjsshrq,c.yjsshsjzt
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid 
    WHERE c.DataState=100  AND c.sc_sjzt=100 AND (c.scjl=100 or c.scjl=70) AND  a.state = 0 AND (a.gclb_com='LJ' or a.gclb_com='LSTZ') and c.yjscssjzt = 100 
) AS t WHERE  1=1  ";
            DataUtility.GetSearchClause(list, p, ref cmdText);
            return DB.ExeSqlForDataTable(cmdText, p, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Looks up g_User by the parameterised UserID; an unknown id gives an empty table rather
        /// than an error.
        /// </summary>
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            string cmdText = "SELECT * FROM g_User WHERE UserID=@UserID ";
            p.Add("@UserID", userid);

            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }

        /// <summary>
        /// Loads one project round with the names of the users recorded in yjsshrid, yjssprid and
        /// yjscsrid. Each name comes from its own g_User join, so a missing user leaves only that
        /// name null. Unlike the list queries it does not test a.state or any stage state, so it
        /// still finds rounds the lists would hide.
        /// </summary>
        public DataTable ReadYsyjsp(string xmid,string sclc)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            string strComm = @"
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.yjssprq,c.yjsspsjzt,c.yjssprid,c.yjsspbz,c.yjsshbz,c.yjscsbz,d.UserName as shr,e.UserName as spr,f.UserName as csr
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid 
    LEFT JOIN g_User as d on c.yjsshrid=d.UserID
    LEFT JOIN g_User as e on c.yjssprid=e.UserID
    LEFT JOIN g_User as f on c.yjscsrid = f.UserID
    WHERE c.DataState=100  AND (c.scjl=100 or c.scjl=70)  AND (a.gclb_com='LJ' or a.gclb_com='LSTZ') and c.sc_sjzt=100  and a.xmid=@xmid and c.sclc=@sclc
) as t WHERE  1=1  ";
            p.Add("@xmid", xmid);
            p.Add("@sclc", sclc);
            return DB.ExeSqlForDataTable(strComm, p, "dt");

        }

        /// <summary>
        /// 读取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            string strComm = " SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(strComm,p,"dt");
             
        }

        /// <summary>
        /// 读取审查轮次信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadOnlySclc(string xmid,string sclc)
        {
            // Both keys arrive as strings; ReadSclcb reads the same rows but takes the round as an
            // int.
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            p.Add("@sclc",sclc);
            string strComm = " select * from scgl_sclc where xmid=@xmid and sclc=@sclc";
            return DB.ExeSqlForDataTable(strComm,p,"dt");
        }

        public void submitChangeSclc(DataTable dtSclc)
        {
            // The WHERE 1=2 select returns no rows. It only names scgl_sclc and its columns for
            // DB.Update, which applies the changes carried in dtSclc.
            string sqlCmd = "select * from scgl_sclc where 1=2 ";
            DB.Update(sqlCmd, null, dtSclc);
        }

        /// <summary>
        /// 获取合格复审文件待初审项目条数
        /// </summary>
        /// <param name="list"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetHgyjcsCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection parms = DB.CreateSqlParameterCollection();

            string sql = @"
                        SELECT COUNT(*) FROM scgl_xmxx AS a 
                        LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid
                        WHERE b.DataState=100 AND b.sc_sjzt=100 AND (b.scjl=100 or b.scjl=70) AND (a.gclb_com='LJ' or a.gclb_com='LSTZ') AND a.state = 0 ";
            // "ycs" counts first-stage rounds with yjscssjzt 100 and "wcs" those with 0. Any other
            // type, null included, matches no case and counts rounds in every state.
            switch (type)
            {
                case "ycs": sql += " and b.yjscssjzt = 100 "; break;
                case "wcs": sql += " and b.yjscssjzt = 0"; break;
            }
            DataUtility.GetSearchClause(list, parms, ref sql);
            // COUNT(*) returns one row even when nothing matches, so an empty result reads as 0
            // and not as no value.
            return int.Parse(DB.ExeSqlForString(sql, parms));
        }

        /// <summary>
        /// 获取合格复审文件审查项目条数
        /// </summary>
        /// <param name="list"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetHgyjshCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection parms = DB.CreateSqlParameterCollection();

            // Only rounds already at yjscssjzt = 100 are counted. "ysh" or "wsh" then splits them
            // by yjsshsjzt 100 or 0, and other types count both.
            string sql = @"
                        SELECT COUNT(*) FROM scgl_xmxx AS a 
                        LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid 
                        WHERE b.DataState = 100 AND b.sc_sjzt = 100 AND (b.scjl=100 or b.scjl=70) AND (a.gclb_com='LJ' or a.gclb_com='LSTZ') AND a.state = 0  and b.yjscssjzt = 100 ";
            switch (type)
            {
                case "ysh": sql += " and b.yjsshsjzt = 100 "; break;
                case "wsh": sql += " and b.yjsshsjzt = 0"; break;
            }
            DataUtility.GetSearchClause(list, parms, ref sql);
            return int.Parse(DB.ExeSqlForString(sql, parms));
        }
        /// <summary>
        /// 获取合格复审文件评审项目条数
        /// </summary>
        /// <param name="list"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetYsyjspCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection parms = DB.CreateSqlParameterCollection();

            // Starts from rounds with yjsshsjzt = 100 and splits them by yjsspsjzt in the same
            // way, using "ysp" and "wsp".
            string sql = @"
                        SELECT COUNT(*) FROM scgl_xmxx AS a 
                        LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid 
                        WHERE b.DataState=100 AND b.sc_sjzt=100 AND (b.scjl=100 or b.scjl=70)  AND (a.gclb_com='LJ' or a.gclb_com='LSTZ') AND a.state = 0 AND b.yjsshsjzt = 100";
            switch (type)
            {
                case "ysp": sql += " and b.yjsspsjzt = 100 "; break;
                case "wsp": sql += " and b.yjsspsjzt = 0"; break;
            }
            DataUtility.GetSearchClause(list, parms, ref sql);
            return int.Parse(DB.ExeSqlForString(sql, parms));
        }
        /// <summary>
        /// 读取项目评审纪录
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public DataTable ReadScjlbForList(string xmid, int sclc_com)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            p.Add("@sclc_com", sclc_com);
            // scjg turns scjl codes into text: 70 and 100 give the same label, and unknown codes
            // give ''. scr joins the names of the scr_sf '1' and '2' assignees of the same
            // xmsczy_com with a comma. ISNULL stops one missing name from nulling the whole value,
            // so a lone first name gives 'name,'. Extra matching scgl_rwfp rows repeat the record.
            string cmdText = @" 
SELECT a.*,case a.scjl when 80 then '整改' when 90 then '退审' when 70 then '通过' when 100 then '通过' else '' end as scjg,f.bjbh,ISNULL(d.xm,'')+','+ISNULL(e.xm,'') as scr 
FROM scgl_scjlb as a 
LEFT JOIN scgl_rwfp as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and b.scr_sf = '1' 
LEFT JOIN scgl_rwfp as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.scr_sf = '2' 
LEFT JOIN scgl_rwfp as g on a.xmid = g.xmid and a.xmsczy_com = g.xmsczy_com and g.scr_sf = '3' 
LEFT JOIN jggl_scry  as d ON b.scr_ID = d.scrID
LEFT JOIN jggl_scry  as e ON c.scr_ID = e.scrID
LEFT JOIN scgl_xmxx  as f ON a.xmid = f.xmid 
WHERE a.xmid = @xmid and a.sclc =@sclc_com and a.scr_sf = '0'";
            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }
        /// <summary>
        /// 读取项目评审纪录
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="sclx"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public DataTable ReadScjlb(string xmid, int sclc_com,Sclx sclx,string xmsczy_com)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            p.Add("@sclc_com", sclc_com);
            p.Add("@xmsczy_com", xmsczy_com);
            // The enum's name, not its numeric value, is compared with a.Sclx, so the stored
            // values must match the member names.
            p.Add("@sclx", sclx.ToString());
            string cmdText = @" 
SELECT a.*
FROM scgl_scjlb as a 
WHERE a.xmid = @xmid and a.sclc =@sclc_com and a.Sclx =@sclx and xmsczy_com=@xmsczy_com and a.scr_sf = '0'
";
            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }
        /// <summary>
        /// 读取轮次
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public DataTable ReadSclcb(string xmid, int sclc_com)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            p.Add("@sclc", sclc_com);
            // Returns the same rows as ReadOnlySclc, but the round arrives as an int.
            string cmdText = @" select * from scgl_sclc where xmid = @xmid and sclc =@sclc  and 1 = 1";
            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }

        /// <summary>
        /// 查询专家评审信息对象
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public DataTable RetrieveZjscxx(string xmid, string sclc_com)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            p.Add("@sclc_com", sclc_com);
            // For each xmsczy_com of the project, FOR XML PATH('') joins ',' plus every assignee
            // name whose scr_sf is not 0, and STUFF removes the first character. Names A and B
            // give ',A,B' and then 'A,B'. Grouping over t keeps one row per xmsczy_com, so each
            // scr_sf 0 record of the round gets one joined name list along with the project's
            // bjbh.
            string cmdText = @"
SELECT b.xm,c.bjbh,a.* FROM scgl_scjlb as a
LEFT JOIN 
(
	SELECT  xmsczy_com ,
			xm = (STUFF(( 
				SELECT ',' + xm
				FROM      
				(
					select a.xmsczy_com,b.xm from  scgl_rwfp as a
					left join jggl_scry as b on a.scr_ID = b.scrID
					where xmid = @xmid and a.scr_sf <> 0 
				) as a
				WHERE xmsczy_com = t.xmsczy_com
				FOR XML PATH('')), 1, 1, '') )
	FROM 
	(
		SELECT a.xmsczy_com,b.xm 
		FROM  scgl_rwfp as a
		LEFT JOIN jggl_scry as b on a.scr_ID = b.scrID
		WHERE xmid = @xmid
	)  AS t
	GROUP BY xmsczy_com
) as b on a.xmsczy_com = b.xmsczy_com
LEFT JOIN scgl_xmxx as c on a.xmid = c.xmid
WHERE a.xmid =@xmid and a.sclc = @sclc_com  and  a.scr_sf  = 0  ";
            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }
        
        /// <summary>
        /// 保存评审情况
        /// </summary>
        /// <param name="dtscjlb"></param>
        public void submitChangeScjlb(DataTable dtscjlb)
        {
            // Uses the same empty-select pattern as submitChangeSclc, pointed at scgl_scjlb, so
            // the rows of dtscjlb are written there.
            string sqlCmd = "select * from scgl_scjlb where 1=2 ";
            DB.Update(sqlCmd, null, dtscjlb);

        }

        /// <summary>
        /// 保存评审情况
        /// </summary>
        /// <param name="dtsclcb"></param>
        public void submitChangeSclcb(DataTable dtsclcb)
        {
            // The statement is identical to the one in submitChangeSclc, so both methods write to
            // scgl_sclc.
            string sqlCmd = "select * from scgl_sclc where 1=2 ";
            DB.Update(sqlCmd, null, dtsclcb);

        }



        /// <summary>
        /// 文件撤回
        /// </summary>
        /// <param name="scjlbID"></param>
        public int UpdateScjlb(string scjlbID)
        {
            int result;
            // Only the row keyed by scjlbID is changed. The return value is the number
            // DB.ExecuteNonQuerySql reports, so a caller can check for 0 when the id matches
            // nothing.
            string sqlCmd = "UPDATE scgl_scjlb SET sjzt = 0,tjsj = NULL WHERE scjlbID = @scjlbID ";
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@scjlbID", scjlbID);
            result = DB.ExecuteNonQuerySql(sqlCmd, p);
            return result;
        }

	}
}
