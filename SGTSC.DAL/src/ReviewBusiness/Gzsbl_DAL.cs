/*
 * Reads and updates work-acceptance data for JG-category projects held in scgl_xmxx. ReadGzsbl and
 * ReadOnlyXmxx fetch one project by xmid. submitChangeXmxx writes a DataTable back through
 * DB.Update, using an empty select on scgl_xmxx to define the target. GetGzsCount and
 * RetrieveGzsbl_List count and page the same set of eligible projects, and DB has to be set before
 * any call.
 */
using Bigdesk8.Data;
using System.Collections.Generic;
using System.Data;

namespace SGTSC.DAL.ReviewBusiness
{
    /// <summary>
    /// DAL工作受理
    /// </summary>
    public class Gzsbl_DAL
    {
        public DBOperator DB
        {
            get;
            set;
        }

        #region 工作受理审核
        /// <summary>
        /// 读工作受理
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadGzsbl(string xmid)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            // A missing sfBIM reads as 0, and gzsjbr is the handling user's name, which is null
            // when gzsbljbr matches no user.
            string strSql = @"
SELECT a.sclc,a.gzsblsjzt,a.gzsbljbr,a.gzsblrq,a.schg_sjzt,a.bjbh,a.gclb_com,a.gczlb_com,a.sfbgxm,a.jcxmFhyj_sjzt,a.jcxmFhyj,a.jcxmShyj_sjzt,
a.jcxmShyj,a.schgsbh,a.jsfwsfzz,a.Isjsfwxm,isnull(a.sfBIM,0) as sfBIM,a.BIMRelationProjectID,a.ssqx_com, b.UserName as gzsjbr
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.gzsbljbr=b.UserID
WHERE a.xmid = @xmid ";
            spc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(strSql, spc, "dt");
        }

        /// <summary>
        /// 读取工程信息表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmid", xmid);

            string sql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // The select matches no row and only gives DB.Update the scgl_xmxx layout; the rows
            // written come from dtXmxx.
            string strSql = "select * from scgl_xmxx where 1=2 ";

            DB.Update(strSql, null, dtXmxx);
        }
        #endregion

        #region 工作受理查询
        public int GetGzsCount(List<IDataItem> list, string type,string _qs)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            // A project qualifies when its first-round row c has DataState, sc_sjzt and yjsshsjzt
            // all equal to 100, its state is 0 and its category is JG. In addition, either
            // jsfwsfzz is not 1, or its current-round row d, matched on a.sclc, also has yjsshsjzt
            // 100. RetrieveGzsbl_List repeats these conditions.
            string strSql = @"
                        SELECT COUNT(*) FROM 
                        (
                            SELECT a.xmid,a.xmmc,a.gzsblsjzt,a.gzsbljbr,a.gzsblrq,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
                                   a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt
                                   ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,d.ccflag
                                   ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
                            FROM scgl_xmxx AS a 
                            LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
                            LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
                            LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND a.sclc=d.sclc
                            WHERE c.DataState=100  AND c.sc_sjzt=100  AND a.state = 0 
                            and c.yjsshsjzt =100 and (a.jsfwsfzz!=1 or (a.jsfwsfzz=1 and d.yjsshsjzt =100 )) and a.gclb_com='JG'
                          ) AS t WHERE 1=1
                        ";
            // ybl keeps gzsblsjzt 100 and wbl keeps 0; any other type counts every qualifying
            // project.
            switch (type)
            {
                case "ybl":
                    strSql += "  and gzsblsjzt = 100 ";
                    break;
                case "wbl":
                    strSql += " and gzsblsjzt = 0 ";
                    break;
            }
            DataUtility.GetSearchClause(list, spc, ref strSql);
            return int.Parse(DB.ExeSqlForString(strSql, spc));
        }

        public DataTable RetrieveGzsbl_List(List<IDataItem> list, string _qs, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            allRecordCount = 0;

            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            // Takes no type argument, so a gzsblsjzt filter can only come through list. Subquery e
            // groups scgl_xmdtgc rows whose dtgc_sfBIM is not 1 by xmid, and a project with any
            // such row gets 1. ISNULL turns a project with no group into 0.
            string strSql = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.gzsblsjzt,a.gzsblrq,a.gzsbljbr,a.bjbh,a.scsf_sjzt,a.sftzd_sjzt,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,
           a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt,c.yjsshrq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,d.ccflag,f.UserName as gzsjbr
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,a.sfBIM,ISNULL(e.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND a.sclc=d.sclc
    LEFT JOIN g_User as f on a.gzsbljbr=f.UserID
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1
	        Group by xmid
	    ) as tt
    ) as e on e.xmid = a.xmid   
    WHERE c.DataState=100  AND c.sc_sjzt=100  AND a.state = 0 
    and c.yjsshsjzt =100 and (a.jsfwsfzz!=1 or (a.jsfwsfzz=1 and d.yjsshsjzt =100 )) and a.gclb_com='JG'
) AS t WHERE 1=1 ";
            DataUtility.GetSearchClause(list, spc, ref strSql);
            // The subquery alias t is passed with orderby and the paging values, and this call
            // sets allRecordCount.
            return DB.ExeSqlForDataTable(strSql, spc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion
    }
}
