/*
 * Data access for the drawing sealing workflow, reading and writing projects (scgl_xmxx), review
 * rounds (scgl_sclc) and drawing records (scgl_Tzxx) through the DB property, which must be set
 * before any method runs. RetrieveTzgz and GetDataTzgzCount build the same filtered inner query:
 * the first returns a sorted page of it, the second counts it by seal state, so a change to the
 * filter belongs in both. The drawing readers return either every round of a project's drawings,
 * the newest valid round of each drawing, or the .dwg files of the project's latest round.
 * submitChangeXmxx and submitChangeTzxx pass edited DataTables to DB.Update against the matching
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using Bigdesk8.Data;
using SGTSC.Common;

namespace SGTSC.DAL
{
    public class Tzgz_DAL
    {
        /// <summary>
        /// 数据库操作
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// 查询正在处理中的项目信息
        /// </summary>
        public DataTable RetrieveTzgz(AppUser userInfo, List<IDataItem> list,
            int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            // The inner query keeps live projects (state 0) that either passed review (schg_sjzt
            // 100), or are LSTZ or XFZX with yjsffsjzt 100, or JG with gzsblsjzt 100, whose
            // current round has scjl 70 or 100, and drops JC and LJ types. gz_sjzt is folded to
            // exactly 0 or 100, so NULL becomes 0 (unsealed) and any nonzero value such as 5
            // becomes 100 (sealed). The outer WHERE 1=1 lets search conditions be appended with
            // AND.
            string strSql = @"
SELECT * FROM 
(
	SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,CASE ISNULL(a.gz_sjzt,0) WHEN 0 THEN 0 ELSE 100 END AS gz_sjzt,CASE ISNULL(a.gz_sjzt,0) WHEN 0 THEN '未盖章' ELSE '已盖章' END AS gz_sjztCN,gz_jbrq,a.signing_sjzt,a.schg_hgsffrq, 
	       b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,a.gzsblsjzt
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
	FROM scgl_xmxx AS a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
	LEFT JOIN SGTSC_Code  AS c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
	WHERE a.state = 0 
    and 
    (
        a.schg_sjzt = 100 
        --OR (A.schg_jbsjzt_special=100 AND A.schg_shsjzt_special=100 and a.schg_spsjzt=100 AND a.gclb_com NOT in('FK','SK')) 
        --OR (a.gclb_com in('FK','SK') AND a.xmid in (select xmid from SGTSC_DataExRealation)) 
        OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100) 
        OR (a.gclb_com = 'XFZX' and b.yjsffsjzt=100)
        OR (a.gclb_com='JG' and a.gzsblsjzt=100)
    )
    and (b.scjl = 70 or b.scjl = 100) 
    and a.gclb_com <> 'JC'
    and a.gclb_com <> 'LJ'
    and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1')
) AS t WHERE 1=1  ";
            allRecordCount = 0;
            //获取搜索字符串
            DataUtility.GetSearchClause(list, spc, ref strSql);

            // The orderby argument is replaced here: a gz_sjzt search value of "0" sorts unsealed
            // projects by approval date schg_hgspfrq, newest first, and any other value sorts by
            // seal date gz_jbrq, newest first.
            if (DataUtility.GetDataItem(list, "gz_sjzt").ItemData == "0")
            {
                orderby = " schg_hgspfrq desc ";
            }
            else
            {
                orderby = " gz_jbrq desc ";
            }

            // The alias t of the outer query and the paging values go to the paging call, which
            // also fills allRecordCount.
            return DB.ExeSqlForDataTable(strSql, spc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 获取项目对应的最新一轮的dwg设计文件
        /// </summary>
        /// <param name="xmId">Xm id.</param>
        public DataTable GetCADTzListForSignature(string xmId)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmId", xmId);

            // If the project has no rows in scgl_sclc, MAX returns NULL, so @maxSclc becomes NULL
            // and the st.sclc comparison matches nothing, giving an empty table. Otherwise only
            // drawings of that latest round whose file name ends in .dwg are returned, numbered 1,
            // 2, 3 by discipline code Sczy_code.
            string strSql = @"
---- DECLARE @xmId VARCHAR(50) = '00003948';
DECLARE @maxSclc int = 0;
SELECT @maxSclc = MAX(sclc) FROM scgl_sclc WHERE xmid =@xmId;

SELECT ROW_NUMBER() OVER (ORDER BY st.Sczy_code) AS seq,
       sx.dtgcmc,
       st.TzxxID,
       st.sclc,
       st.Sczy_code,
       st.Sczy,
       st.Tzlb,
       st.TzFileName,
       st.TzNewFileName,
       CASE ss.sclc
            WHEN 0 THEN '一审'
            ELSE '复审第' + CAST(ss.sclc AS VARCHAR) + '轮'
       END                     AS sclc_desc
FROM   scgl_Tzxx               AS st
       INNER JOIN scgl_xmdtgc  AS sx
            ON  st.dtgcID = sx.dtgcID
       INNER JOIN scgl_sclc    AS ss
            ON  sx.xmid = ss.xmid
            AND st.sclc = ss.sclc
WHERE  sx.xmid = @xmId
       AND st.sclc = @maxSclc 
       AND st.TzFileName LIKE '%.dwg'";
            return DB.ExeSqlForDataTable(strSql, spc, "t");
        }

        /// <summary>
        /// 获取统计个数
        /// </summary>
        /// <param name="list">搜索条件</param>
        /// <param name="type">ygz：已盖章；wgz：未盖章</param>
        public int GetDataTzgzCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            string strSql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,case ISNULL(a.gz_sjzt,0) when 0 then 0 else 100 end as gz_sjzt,case ISNULL(a.gz_sjzt,0) when 0 then '未盖章' else '已盖章' end as gz_sjztCN,gz_jbrq,
           b.sclc as sclc_com,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,a.gzsblsjzt
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    WHERE a.state = 0 
    and 
    (
        a.schg_sjzt = 100 
        --OR (A.schg_jbsjzt_special=100 AND A.schg_shsjzt_special=100 and a.schg_spsjzt=100 AND a.gclb_com NOT in('FK','SK')) 
        --OR (a.gclb_com in('FK','SK') AND a.xmid in (select xmid from SGTSC_DataExRealation)) 
        OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100) 
        OR (a.gclb_com = 'XFZX' and b.yjsffsjzt=100)
        OR (a.gclb_com = 'JG' and a.gzsblsjzt=100)
    )
    and (b.scjl = 70 or b.scjl = 100) 
    and a.gclb_com <> 'JC' 
    and a.gclb_com <> 'LJ'
    and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1')
) 
AS t WHERE 1=1";
            // ygz keeps sealed rows (gz_sjzt 100) and wgz unsealed rows (gz_sjzt 0); any other
            // type adds no condition and counts both. The condition must be appended before the
            // search clause, which also extends the same WHERE 1=1.
            switch (type)
            {
                case "ygz": strSql += " and t.gz_sjzt <> 0 "; break;
                case "wgz": strSql += " and t.gz_sjzt = 0"; break;
            }
            //获取搜索字符串
            DataUtility.GetSearchClause(list, spc, ref strSql);

            // COUNT(*) always yields one row, even when nothing matches, so the string parses to 0
            // instead of failing.
            return int.Parse(DB.ExeSqlForString(strSql, spc));
        }

        public DataTable ReadTzxxByTzxxIDAndSclc(String TzxxIDAndSclc)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            // The argument is expected as "TzxxID|sclc", for example "A12|2" gives TzxxID A12 in
            // round 2; a value with no '|' makes the index [1] throw IndexOutOfRangeException.
            spc.Add("@TzxxID", TzxxIDAndSclc.Split('|')[0]);
            spc.Add("@sclc", TzxxIDAndSclc.Split('|')[1]);

            string strSql = "select * from scgl_Tzxx as a where a.TzxxID=@TzxxID and a.sclc=@sclc ";
            return DB.ExeSqlForDataTable(strSql, spc, "dt");
        }

        //根据项目ID查询该项目的所有图纸
        public DataTable ReadTzxxByXmId(String xmId)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmId", xmId);
            // No round filter is applied, so a drawing reviewed in rounds 0, 1 and 2 appears three
            // times, once per round.
            string strSql =
                @"SELECT st.TzxxID,
                    st.sclc,
                    st.dtgcID,
                    st.TzNewFileName
              FROM   scgl_Tzxx AS st
              WHERE  st.dtgcID IN (SELECT sx.dtgcID
                        FROM   scgl_xmdtgc AS sx
                        WHERE  sx.xmid = @xmId)";
            return DB.ExeSqlForDataTable(strSql, spc, "dt");
        }

        public DataTable ReadGzTzxx(String xmId)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmId", xmId);
            // For each TzxxID of the project the subquery takes the highest round among records
            // not marked Sfzg = 1 and whose file name does not contain 作废, then joins back to
            // return that round's full record; a drawing with rounds 0, 1 and 2, all valid, yields
            // only its round 2 row. The WHERE on b.xmid makes the LEFT JOIN behave as an inner
            // join.
            string strSql = @" 
SELECT * FROM scgl_Tzxx as a
    INNER JOIN  
    (
        SELECT MAX(a.sclc) as sclc_com,a.TzxxID from scgl_Tzxx as a
        LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
        WHERE b.xmid = @xmId and ISNULL(a.Sfzg,0) <>1 and  a.TzFileName not like '%作废%'
        GROUP BY a.TzxxID
) as b on a.TzxxID = b.TzxxID and a.sclc = b.sclc_com 
     WHERE 1=1";
            return DB.ExeSqlForDataTable(strSql, spc, "dt");
        }

        /// <summary>
        /// 查询项目信息
        /// </summary>
        /// <param name="xmid">项目编号</param>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmid", xmid);

            string strSql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";

            return DB.ExeSqlForDataTable(strSql, spc, "dt");
        }

        /// <summary>
        /// 提交修改的项目信息
        /// </summary>
        /// <param name="dtXmxx">项目信
        /// 息datatable</param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // WHERE 1=2 matches no rows, so the statement only describes the columns of scgl_xmxx;
            // the rows to write come from dtXmxx.
            string strSql = @"select * from scgl_xmxx where 1=2 ";

            DB.Update(strSql, null, dtXmxx);
        }

        /// <summary>
        /// 提交修改的图纸信息
        /// </summary>
        /// <param name="dtTzxx">图纸信息datatable</param>
        public void submitChangeTzxx(DataTable dtTzxx)
        {
            // As with the project update, the statement supplies the scgl_Tzxx column layout only,
            // and the rows come from dtTzxx.
            string strSql = @"select * from scgl_Tzxx where 1=2 ";
            DB.Update(strSql, null, dtTzxx);
        }

        /// <summary>
        /// 检查项目是否已经签署
        /// </summary>
        /// <param name="xmid">Xm id.</param>
        public bool CheckSign(string xmid)
        {
            bool bl = false;
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmid", xmid);

            string sql = @" 
             SELECT * FROM scgl_xmxx as a  where a.xmid=@xmid and signing_sjzt=100";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            // A project counts as signed when its row has signing_sjzt 100; an unknown xmid
            // returns no rows and so gives false.
            if (dt.Rows.Count > 0)
            {
                bl = true;
            }
            return bl;
        }
    }
}
