/*
 * Reads, pages, saves and deletes expert records in jggl_scry, four per-expert child tables
 * (jggl_jxhpxqkb, jggl_gzjlb, jggl_kcsjyjb, jggl_sgtscyjb) and the g_User login rows, all through
 * the DBOperator held in DB. Each of the four child tables gets the same set of calls: read by its
 * own id, read by scrID, a zero-row schema read, a next-id read, a batch submit, a paged read by
 * scrID, and deletes by id or by scrID. For every table, the schema read and the submit run the
 * same select text, so a DataTable taken from the schema method has the layout the submit method
 * is given. No method calls another, so removing an expert together with its child rows and login
 * takes separate calls by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class ExpertsDetails_DAL
    {
        /// <summary>
        /// Every method dereferences this without a check, so it has to be assigned before the
        /// first call.
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// 查询专家详细信息表
        /// </summary>
        /// <param name="list">数据项目，如果不需要限制查询条件，则传null</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="orderby">排序</param>
        /// <param name="allRecordCount">总纪录数</param>
        /// <returns>专家记录DataTable</returns>
        public DataTable RetrieveExpertsDetails_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {

            // The paged call below assigns this again through its own out parameter, so the value
            // set here is replaced.
            allRecordCount = 0;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            // Rows whose datastate equals datastate.delete are left out of the list, so
            // marked-deleted experts never appear here, while DeleteExpertsDetailsXx removes rows
            // outright instead.
            param.Add("@datastate", datastate.delete);
            string sql = "select * from jggl_scry where datastate<>@datastate";
            // sql is passed by ref so conditions built from list can be appended after the
            // datastate filter, with their values collected in the same param collection.
            DataUtility.GetSearchClause(list, param, ref sql);
            return DB.ExeSqlForDataTable(sql, param, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Builds the export rows: the inner select renames cskcsjlx and cszy to schy and sczy,
        /// joins qualification and registration number into one column, and adds ykcsjdw, zjshyj,
        /// shyj and bz as empty-string columns. Wrapping it in a derived table lets appended
        /// conditions and orderby refer to these aliases.
        /// </summary>
        public DataTable RetrieveExperts_forExcel(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@datastate", datastate.delete);
            string sql = string.Empty;
            allRecordCount = 0;
            // With SQL Server's default null handling, zyzg_com+'('+zyyzh+')' is NULL when either
            // column is NULL. For example, 'A' with '01' gives 'A(01)', but 'A' with NULL gives
            // NULL.
            sql = @"
                       select * from(   
                        select scrID,xm,xb,sfzh,cszyjb,cskcsjlx as schy,cszy as sczy,spxz,xl_com,jszc,cskcsjgznx,zyzg_com+'('+zyyzh+')' as zyzgandzyyzh,'' as ykcsjdw,'' as zjshyj,'' as shyj,'' as bz from jggl_scry where datastate<>@datastate
                        ) as temp where 1=1";


            // The outer where 1=1 is a neutral condition, so the statement stays valid whether or
            // not any conditions get appended.
            DataUtility.GetSearchClause(list, param, ref sql);
            return DB.ExeSqlForDataTable(sql, param, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }




        /// <summary>
        /// 根据专家ID读取专家详细信息
        /// </summary>
        /// <param name="scrId">专家ID</param>
        /// <returns></returns>
        public DataTable ReadExpertsDetailsByID(string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrId);
            sqlParameterClt.Add("@datastate", datastate.delete);
            // The left joins keep the expert row when no organisation or user matches; jgmc,
            // LoginName and LoginPassword are then NULL. A marked-deleted expert yields an empty
            // table. scrID is unqualified, which SQL Server accepts only while no joined table
            // also has a scrID column.
            string sql = @" SELECT a.*,b.jgmc,c.LoginName,c.LoginPassword FROM jggl_scry as a
                            left join jggl_jgjbqkb as b on a.jgID=b.jgID 
                            left join g_User as c on a.UserID=c.UserID
                            WHERE a.datastate<>@datastate and scrID = @scrID";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 根据专家ID读取专家继续教育学习记录
        /// </summary>
        /// <param name="scrId">专家ID</param>
        /// <returns></returns>
        public DataTable RetrieveExpertsJxhpx(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrId);
            // No datastate condition is applied here, so every jggl_jxhpxqkb row carrying this
            // scrID is counted and paged.
            string sql = @"
                               select * from jggl_jxhpxqkb
                               WHERE scrID = @scrID ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// 添加修改专家详细信息获取空表结构
        /// </summary>
        /// <returns>空表结构DataTable</returns>
        public DataTable GetSchemaExpertsXx()
        {
            // The condition 1=2 is never true, so the result has no rows but carries every column
            // of jggl_scry, ready for new rows to be added.
            string sql = "select * from jggl_scry where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取专家ID
        /// </summary>
        /// <returns></returns>
        public int GetExpertsId()
        {
            // MAX gives the highest existing scrID and one is added, so 41 becomes 42. The number
            // is only read, not stored, so repeated calls return the same value until a row with
            // it is saved.
            string sql = "select max(scrID) from jggl_scry";
            int id = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return id;
        }

        /// <summary>
        /// 修改提交专家详细信息
        /// </summary>
        public void submitChangeExpertsXx(DataTable dtExperts)
        {
            // The 1=2 select supplies only the table and column layout for DB.Update and returns
            // no rows; it matches GetSchemaExpertsXx, so a table from there fits.
            string sql = "select * from jggl_scry where 1=2 ";
            DB.Update(sql, null, dtExperts);
        }

        /// <summary>
        /// 读取专家详细信息
        /// </summary>
        public DataTable ReadExpertsXx(string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrId", scrId);
            // No datastate filter here, unlike ReadExpertsDetailsByID, so a marked-deleted expert
            // is still returned; the trailing 1=1 has no effect.
            string sql = @" SELECT * FROM jggl_scry as a WHERE a.scrID=@scrId and 1=1 ";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 读取专家继续教育学习培训经历
        /// </summary>
        public DataTable ReadExpertsJxhpx(string jxhpxqkbID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jxhpxqkbID", jxhpxqkbID);
            // Looks up a single training record by its own key; ReadExpertsJxhpxByscrID returns
            // all of one expert's records instead.
            string sql = "SELECT * FROM jggl_jxhpxqkb as a WHERE a.jxhpxqkbID =@jxhpxqkbID and 1=1";

            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }


        /// <summary>
        /// 根据ID读取专家继续教育学习培训经历
        /// </summary>
        public DataTable ReadExpertsJxhpxByscrID(string scrID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrID);
            // Returns every training record for the expert, unpaged; an scrID with no records
            // yields an empty table rather than null.
            string sql = "SELECT * FROM jggl_jxhpxqkb as a WHERE a.scrID =@scrID and 1=1";

            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 添加修改专家继续教育学习培训经历获取空表结构
        /// </summary>
        /// <returns>空表结构DataTable</returns>
        public DataTable GetSchemaScryJxhpx()
        {
            // Zero-row read giving the jggl_jxhpxqkb layout, the same select text used by
            // submitChangeExpertsJxhpx.
            string sql = "select * from jggl_jxhpxqkb where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取专家继续教育学习培训经历ID
        /// </summary>
        /// <returns></returns>
        public int GetScryJxhpxId()
        {
            // Next training id comes from the training table alone, independent of scrID values: a
            // max of 7 gives 8.
            string sql = "select max(jxhpxqkbID) from jggl_jxhpxqkb ";
            int id = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return id;
        }

        /// <summary>
        /// 修改提交专家继续教育学习培训经历
        /// </summary>
        public void submitChangeExpertsJxhpx(DataTable dtJxhpx)
        {
            // dtJxhpx is applied against jggl_jxhpxqkb's layout; rows should carry an scrID so the
            // by-expert reads and deletes find them.
            string sql = "select * from jggl_jxhpxqkb where 1=2 ";
            DB.Update(sql, null, dtJxhpx);
        }


        /// <summary>
        /// 读取专家工作经历
        /// </summary>
        public DataTable ReadExpertsGzjl(string gzjlID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@gzjlID", gzjlID);
            // gzjlID arrives as a string and reaches the query only through the parameter.
            string sql = "SELECT * FROM jggl_gzjlb as a WHERE a.gzjlID =@gzjlID and 1=1";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 根据ID读取专家工作经历
        /// </summary>
        public DataTable ReadExpertsGzjlByscrID(string scrID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrID);
            // Returns all work-history rows for one expert, unpaged, in whatever order the
            // database gives.
            string sql = "SELECT * FROM jggl_gzjlb as a WHERE a.scrID =@scrID and 1=1";

            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 添加修改专家工作经历获取空表结构
        /// </summary>
        /// <returns>空表结构DataTable</returns>
        public DataTable GetSchemaScryGzjl()
        {
            // Zero-row layout of jggl_gzjlb, matching the select used by submitChangeExpertsGzjl.
            string sql = "select * from jggl_gzjlb where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取专家工作经历ID
        /// </summary>
        /// <returns></returns>
        public int GetScryGzjlId()
        {
            // Max plus one over jggl_gzjlb; for example, if the highest gzjlID is 120, this
            // returns 121.
            string sql = "select max(gzjlID) from jggl_gzjlb ";
            int id = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return id;
        }

        /// <summary>
        /// 修改提交专家工作经历
        /// </summary>
        public void submitChangeExpertsGzjl(DataTable dtGzjl)
        {
            string sql = "select * from jggl_gzjlb where 1=2 ";
            DB.Update(sql, null, dtGzjl);
        }

        /// <summary>
        /// 根据专家ID读取专家工作经历
        /// </summary>
        /// <param name="scrId">专家ID</param>
        /// <returns></returns>
        public DataTable RetrieveExpertsGzjl(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrId);
            // Paged work history for one expert, with no datastate condition; pageSize, pageIndex
            // and orderby are handed straight to the paging call.
            string sql = @"
                               select * from jggl_gzjlb
                               WHERE scrID = @scrID ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 读取专家勘察设计业绩
        /// </summary>
        public DataTable ReadExpertsKcsjyj(string kcsjyjID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@kcsjyjID", kcsjyjID);
            // Single design-performance record looked up by its own kcsjyjID.
            string sql = "SELECT * FROM jggl_kcsjyjb as a WHERE a.kcsjyjID =@kcsjyjID and 1=1";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 根据ID读取专家勘察设计业绩
        /// </summary>
        public DataTable ReadExpertsKcsjyjByscrID(string scrID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrID);
            string sql = "SELECT * FROM jggl_kcsjyjb as a WHERE a.scrID =@scrID and 1=1";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 添加修改专家勘察设计业绩获取空表结构
        /// </summary>
        /// <returns>空表结构DataTable</returns>
        public DataTable GetSchemaScryKcsjyj()
        {
            string sql = "select * from jggl_kcsjyjb where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取专家勘察设计业绩ID
        /// </summary>
        /// <returns></returns>
        public int GetScryKcsjyjId()
        {
            // Max plus one over jggl_kcsjyjb, independent of the ids in the other tables.
            string sql = "select max(kcsjyjID) from jggl_kcsjyjb ";
            int id = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return id;
        }

        /// <summary>
        /// 修改提交专家勘察设计业绩
        /// </summary>
        public void submitChangeExpertsKcsjyj(DataTable dtKcsjyj)
        {
            string sql = "select * from jggl_kcsjyjb where 1=2 ";
            DB.Update(sql, null, dtKcsjyj);
        }

        /// <summary>
        /// 根据专家ID读取专家勘察设计业绩
        /// </summary>
        /// <param name="scrId">专家ID</param>
        /// <returns></returns>
        public DataTable RetrieveExpertsKcsjyj(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrId);
            // Paged design-performance rows for one expert, without any datastate condition.
            string sql = @"
                               select * from jggl_kcsjyjb
                               WHERE scrID = @scrID ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 读取专家初审工作表
        /// </summary>
        public DataTable ReadExpertsSgtscyj(string sgtscyjID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@sgtscyjID", sgtscyjID);
            // Single preliminary-review record looked up by its own sgtscyjID.
            string sql = "SELECT * FROM jggl_sgtscyjb as a WHERE a.sgtscyjID =@sgtscyjID and 1=1";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 根据ID读取专家初审工作表
        /// </summary>
        public DataTable ReadExpertsSgtscyjByscrID(string scrID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrID);
            string sql = "SELECT * FROM jggl_sgtscyjb as a WHERE a.scrID =@scrID and 1=1";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 添加修改专家初审工作表获取空表结构
        /// </summary>
        /// <returns>空表结构DataTable</returns>
        public DataTable GetSchemaScrySgtscyj()
        {
            string sql = "select * from jggl_sgtscyjb where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取专家初审工作表ID
        /// </summary>
        /// <returns></returns>
        public int GetScrySgtscyjId()
        {
            // Max plus one over jggl_sgtscyjb; for example, a max of 3 gives 4.
            string sql = "select max(sgtscyjID) from jggl_sgtscyjb ";
            int id = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return id;
        }

        /// <summary>
        /// 修改提交专家初审工作表
        /// </summary>
        public void submitChangeExpertsSgtscyj(DataTable dtSgtscyj)
        {
            string sql = "select * from jggl_sgtscyjb where 1=2 ";
            DB.Update(sql, null, dtSgtscyj);
        }

        /// <summary>
        /// 根据专家ID读取专家初审工作表
        /// </summary>
        /// <param name="scrId">专家ID</param>
        /// <returns></returns>
        public DataTable RetrieveExpertsSgtscyj(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrID", scrId);
            string sql = @"
                               select * from jggl_sgtscyjb
                               WHERE scrID = @scrID ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 删除专家初审工作表
        /// </summary>
        public void DeleteExpertsSgtscyj(string sgtscyjID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@sgtscyjID", sgtscyjID);
            // The row is removed outright rather than marked through datastate; the return of
            // ExecuteNonQuerySql is not read, so an unknown id passes without notice.
            string sql = @" Delete from jggl_sgtscyjb where sgtscyjID = @sgtscyjID ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 删除专家勘察设计业绩
        /// </summary>
        public void DeleteExpertsKcsjyj(string kcsjyjID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@kcsjyjID", kcsjyjID);
            // Removes one design-performance record by its key; other records of the same expert
            // stay.
            string sql = @" Delete from jggl_kcsjyjb where kcsjyjID = @kcsjyjID ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 删除专家工作经历
        /// </summary>
        public void DeleteExpertsGzjl(string gzjlID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@gzjlID", gzjlID);
            // Removes one work-history record by its key.
            string sql = @" Delete from jggl_gzjlb where gzjlID = @gzjlID ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 删除专家继续教育学习培训经历
        /// </summary>
        public void DeleteExpertsJxhpx(string jxhpxqkbID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jxhpxqkbID", jxhpxqkbID);
            // Removes one training record by its key.
            string sql = @" Delete from jggl_jxhpxqkb where jxhpxqkbID = @jxhpxqkbID";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 删除专家详细信息
        /// </summary>
        public void DeleteExpertsDetailsXx(string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrId", scrId);
            // Deletes only the expert row. The child rows in the four record tables and the g_User
            // login remain unless the ByScrId deletes, DeleteUserInfo and DeleteUserRole are also
            // called.
            string sql = @" Delete from jggl_scry where scrID = @scrId ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 根据专家ID删除专家继续教育学习培训经历
        /// </summary>
        public void DeleteExpertsJxhpxByScrId(string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrId", scrId);
            // Removes every training record of the expert in one statement, whatever their number,
            // including none.
            string sql = @" Delete from jggl_jxhpxqkb where scrID = @scrId ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 根据专家ID删除专家工作经历
        /// </summary>
        public void DeleteExpertsGzjlByScrId(string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrId", scrId);
            // Removes all work-history rows of the expert.
            string sql = @" Delete from jggl_gzjlb where scrID = @scrId ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 根据专家ID删除专家勘察设计业绩
        /// </summary>
        public void DeleteExpertsKcsjyjByScrId(string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrId", scrId);
            // Removes all design-performance rows of the expert.
            string sql = @" Delete from jggl_kcsjyjb where scrID = @scrId ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 根据专家ID删除专家初审工作表
        /// </summary>
        public void DeleteExpertsSgtscyjByScrId(string scrId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@scrId", scrId);
            // Removes all preliminary-review rows of the expert.
            string sql = @" Delete from jggl_sgtscyjb where scrID = @scrId ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }



        /// <summary>
        /// 根据机构ID读取机构信息
        /// </summary>
        /// <param name="jgID"></param>
        /// <returns></returns>
        public DataTable ReadJgxxByID(string jgID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jgID", jgID);
            // Returns only four organisation columns; lxdh and yb come back as jglxdh and jgyb.
            string sql = @"select jgmc,lxdh as jglxdh,yb as jgyb,jgdz from jggl_jgjbqkb where jgID = @jgID";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 查询登录名是否重复
        /// </summary>
        /// <param name="loginName">登录名</param>
        /// <returns></returns>
        public bool IsExistLoginName(string loginName)
        {
            bool isExist = false;
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@LoginName", loginName);
            // Any g_User row with this LoginName counts as taken, since no other condition is
            // applied; whether letter case matters is decided by the column's collation.
            string sql = @" select * from g_User where LoginName = @LoginName ";
            DataTable dt = DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
            // A name matching several rows still gives true, because only a nonzero count is
            // checked.
            if (dt.Rows.Count > 0)
            {
                isExist = true;
            }
            return isExist;
        }

        /// <summary>
        /// 读取用户空表结构
        /// </summary>
        /// <returns>空表结构DataTable</returns>
        public DataTable GetSchemaUser()
        {
            string sql = "select * from g_User where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取用户ID
        /// </summary>
        /// <returns></returns>
        public int GetUserId()
        {
            // Max plus one over the whole g_User table; for example, a max of 500 gives 501.
            string sql = "select max(UserID) from g_User ";
            int id = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return id;
        }

        /// <summary>
        /// 修改提交用户
        /// </summary>
        public void submitChangeUser(DataTable dt)
        {
            // Same zero-row layout as GetSchemaUser, so a table from there fits this submit.
            string sql = "select * from g_User where 1=2";
            DB.Update(sql, null, dt);
        }

        /// <summary>
        /// 根据用户ID读取用户信息
        /// </summary>
        public DataTable ReadUserByID(string userId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@UserID", userId);
            // Returns an empty table when no user has this id.
            string sql = @" select * from g_User where UserID = @UserID ";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }

        /// <summary>
        /// 删除市场用户信息
        /// </summary>
        public void DeleteUserInfo(string userId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@UserID", userId);
            string sql = @" Delete from g_User where UserID = @UserID ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }

        /// <summary>
        /// 删除市场用户角色信息
        /// </summary>
        public void DeleteUserRole(string userId)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@UserID", userId);
            // Role rows are kept in g_UserRole apart from g_User, so removing a login fully takes
            // both this and DeleteUserInfo; neither calls the other.
            string sql = @" Delete from g_UserRole where UserID = @UserID ";
            DB.ExecuteNonQuerySql(sql, sqlParameterClt);
        }


    }
}
