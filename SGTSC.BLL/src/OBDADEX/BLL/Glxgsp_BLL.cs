/*
 * Turns a reviewer's veto or approval of a change record into database updates, and offers paged
 * lists, counts and reads of those records. UpdateGlxgxx loads the record by ID and stamps its
 * status, reviewer and time. On approval it first rebuilds, at the previous round, the chain of
 * each key in Sqzy, then saves the record. All reads and writes go through Glxgsp_DAL; Fsjs_DAL is
 * used only to get starting IDs for chain rows. WorkUser supplies the reviewer identity and is
 * passed to the DAL list and count queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC;
using SGTSC.DAL;

namespace OBDADEX.BLL
{
	//工管项管理基础类
    public class Glxgsp_BLL
    {
        #region 属性

        /// <summary>
        /// Current user: its LoginID and UserName are stamped on reviewed records, and it is handed
        /// to the DAL list and count queries.
        /// </summary>
        public AppUser WorkUser { get; set; }
        #endregion

        #region 字段

        /// <summary>
        /// Used only by UpdateGlxgxx, to get a starting ID for newly numbered chain rows.
        /// </summary>
        private readonly Fsjs_DAL _fsjsDal = new Fsjs_DAL();
     
        private readonly Glxgsp_DAL _Glxgsp = new Glxgsp_DAL();
        #endregion

        public Glxgsp_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _Glxgsp.DB = new DatabaseOperator();
            _fsjsDal.DB = new DatabaseOperator();
        }
        /// <summary>
        /// Leaves WorkUser null and gives _fsjsDal no operator, so UpdateGlxgxx needs the other
        /// constructor; the resulting exception would come back as an Exception result.
        /// </summary>
        public Glxgsp_BLL()
        {
            _Glxgsp.DB = new DatabaseOperator();
        }
        #region 工管项审批
        /// <summary>
        /// Results are always sorted by Spsj, newest first. allRecordCount is set to 0 before the
        /// DAL fills it through out.
        /// </summary>
        public FunctionResult<DataTable> RetrieveGlxgspList(List<IDataItem> condition, int pageSize, int pageIndex,
            out int allRecordCount)
        {
            allRecordCount = 0;
            DataTable dataTable = _Glxgsp.RetrieveGlxgspList(condition, pageSize, pageIndex, "Spsj desc",
                out allRecordCount, WorkUser);
           
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion

        #region 工管项修改记录表

  

        #region 读取工管项修改记录根据ID

        public DataTable ReadglxgxxById(string GlxgjlID)
        {
            DataTable dataTable = _Glxgsp.ReadglxgxxById(GlxgjlID);
            return dataTable;
        }
        #endregion
        #region 读取工管项修改信息

        public DataTable Readglxgxx(string GlxgjlID)
        {
            DataTable dataTable = _Glxgsp.Readglxgxx(GlxgjlID);
            return dataTable;
        }
        #endregion
        #region  保存，暂存审批结果
        /// <summary>
        /// Sqzy is a comma-separated list of keys whose chains are rebuilt on approval. czlx picks
        /// the action: "veto" sets Sjzt 2, "agree" sets Sjzt 1, and any other value saves the
        /// record unchanged. Any exception, including an empty record table or a non-numeric sclc,
        /// comes back as an Exception result with the message appended.
        /// </summary>
        public FunctionResult<string> UpdateGlxgxx(string GlxgjlID, string Sqzy, string czlx)
        {
            try
            {


                // Only the first row is edited, so GlxgjlID must match a record.
                DataTable dataTable = _Glxgsp.ReadglxgxxById(GlxgjlID);
                switch (czlx)
                {
                    
                  
                    case "veto":
                        dataTable.Rows[0]["Sjzt"] = 2;
                        dataTable.Rows[0]["SprID"] = WorkUser.LoginID;
                        dataTable.Rows[0]["SprXM"] = WorkUser.UserName;
                        dataTable.Rows[0]["Spsj"] = DateTime.Now;
                        dataTable.Rows[0]["CurScjl"] ="80" ;
                        break;
                    case "agree":
                        dataTable.Rows[0]["Sjzt"] = 1;
                        dataTable.Rows[0]["SprID"] = WorkUser.LoginID;
                        dataTable.Rows[0]["SprXM"] = WorkUser.UserName;
                        dataTable.Rows[0]["Spsj"] = DateTime.Now;
                        dataTable.Rows[0]["CurScjl"] = "80";
                    // Empty or whitespace entries are skipped below, so "A,,B" processes only A
                    // and B.
                    string[] Scjl = Sqzy.Split(',');
                    var ScjlCur = dataTable.Rows[0]["sclc"].ToString();
                    // Previous round number: an sclc of "3" gives "2", and the chains are read and
                    // written at that round.
                    string ScjlZj = Convert.ToString(Convert.ToInt32(ScjlCur) - 1);
                    var xmid = dataTable.Rows[0]["xmid"].ToString();
                    // iscan is set back for each key and cleared only when that key has no saved
                    // chain, so only that key's rows are renumbered below.
                    bool iscan = true;
                    foreach (var item in Scjl)
                    {
                        if (!String.IsNullOrWhiteSpace(item))
                        {
                            iscan = true;
                            //读取之前的审批链条
                            DataTable dtlcyqbsaved = _Glxgsp.ReadScjlbxx(xmid, item, ScjlZj);
                            // No chain is saved for this key at the previous round, so one is
                            // generated, copied into dtlcyqbsaved and renumbered in the loop
                            // below.
                            if (dtlcyqbsaved.Rows.Count == 0)
                            {
                                iscan = false;
                                //自动生成
                                DataTable dtlcyqbauto = _Glxgsp.ReadScjlbxx(xmid, item);
                                foreach (DataRow row in dtlcyqbauto.Rows)
                                {
                                    // ItemArray copies the values, so the later scjl change on
                                    // dtlcyqbauto does not reach these copies; the renumbering
                                    // loop sets their scjl to "80" itself.
                                    dtlcyqbsaved.Rows.Add(row.ItemArray);
                                }
                               
                                //赋值审批级数
                                foreach (DataRow row in dtlcyqbauto.Rows)
                                {
                                    // Rows with scr_sf "0" are marked scjl "80" before the
                                    // generated chain is saved.
                                    if (row["scr_sf"].ToString() == "0")
                                    {
                                        row["scjl"]="80";
                                    }
                                }
                               
                                //保存生成的链条
                                _Glxgsp.submitChangeScjlbxx(dtlcyqbauto);
                            }
                            if (dtlcyqbsaved.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtlcyqbsaved.Rows.Count; i++)
                                {
                                    // Generated rows take the previous round, a fresh ID and the
                                    // submit time read for that round. An existing chain only gets
                                    // scjl "80" on rows with scr_sf "0".
                                    if (!iscan)
                                    {
                                        DateTime Scsj = _Glxgsp.ReadSclcbxx(xmid, ScjlZj);
                                        int Scjlid = _fsjsDal.GetScjlId();
                                        dtlcyqbsaved.Rows[i]["sclc"] = ScjlZj;
                                        // IDs count up from GetScjlId's value by row index: a
                                        // value of 500 at i = 2 gives 502.
                                        dtlcyqbsaved.Rows[i]["scjlbID"] = Scjlid + i;
                                        dtlcyqbsaved.Rows[i]["tjsj"] = Scsj;
                                        dtlcyqbsaved.Rows[i]["scjl"] = "80";
                                    }
                                    else {
                                        if (dtlcyqbsaved.Rows[i]["scr_sf"].ToString() == "0")
                                        {
                                            dtlcyqbsaved.Rows[i]["scjl"] = "80";
                                        }
                                    }


                                }
                                // Saves this key's chain, whether it was read or generated.
                                _Glxgsp.submitChangeScjlbxx(dtlcyqbsaved);
                            }
                        }
                    }
                    break;
                }
                //保存信息

                _Glxgsp.submitChangeGlxgxx(dataTable);
                // The record is saved after any chain writes, for every czlx value.
                return new FunctionResult<string>{ Result = "sucess"};
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Exception, "更新项目数据状态失败：" + ex.Message);
            }
        }
        #endregion
        #endregion
        #region 获取工管项审批的数量

        /// <summary>
        /// Wraps the DAL count in a FunctionResult, passing type and WorkUser through unchanged.
        /// </summary>
        public FunctionResult<int> GetGlxgCount(List<IDataItem> condition, string type)
        {
           int Result=0;
            Result = _Glxgsp.GetGlxgCount(condition, type, WorkUser);

            return new FunctionResult<int> { Result = Result };
        }

        #endregion
    }
}
