/*
 * Turns raw process records into the progress text shown for each stage row, in two variants that
 * follow one pattern. ReadXmbzByXmid works on a single xmid and writes HTML, while ExcelXmjdtj
 * works on every stage row the DAL returns for the conditions and writes plain text. Both load
 * stage rows, process records, users and review records from the same TimeManage_DAL instance.
 * They then expand the records into a working table of entries (xmbz, sclc, czrid, czsj) using
 * per-stage filters and state checks, and fill czr from the user list. Last, they join the entries
 * that match each stage row's xmbz and sclc_com into its gcczjl, marking entries later than ybjsj.
 * setGcczjl adds the three yjs review entries for the page variant, and RetrieveTimeManageList
 * only forwards paging to the DAL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC;
using SGTSC.DAL;
using System.Web;
namespace OBDADEX.BLL
{
    /// <summary>
    /// Holds one DAL and one user per instance. The public methods do not depend on each other or
    /// on call order; the only internal call is from ReadXmbzByXmid to setGcczjl.
    /// </summary>
    public class TimeManage_BLL
    {
        /// <summary>
        /// The user is handed to the DAL only by RetrieveTimeManageList and ExcelXmjdtj;
        /// ReadXmbzByXmid never reads it.
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        /// The field initializer runs before either constructor body, so the DAL already exists
        /// when the constructors assign its DB. All three data methods reach the database only
        /// through this one object.
        /// </summary>
        TimeManage_DAL _timemanageDal = new TimeManage_DAL();
        /// <summary>
        /// Each instance gives its DAL its own DatabaseOperator.
        /// </summary>
        public TimeManage_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            // Both constructors set DB the same way, so a DAL used by any method of this class
            // always has a DatabaseOperator attached before the first call.
            _timemanageDal.DB = new DatabaseOperator();
        }
        /// <summary>
        /// WorkUser stays null here, and it is still passed to the DAL by the list and export
        /// methods.
        /// </summary>
        public TimeManage_BLL()
        {
            _timemanageDal.DB = new DatabaseOperator();
        }

        #region TimeManage
        /// <summary>
        /// 获取进度统计信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="pageIndex">要检索的页号</param>
        /// <param name="xmbz"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveTimeManageList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, int xmbz)
        {
            // The DAL fills the total through the out argument, so zero is only the starting
            // value.
            allRecordCount = 0;// 要排除的总记录条数
            // Rows are ordered by xmid descending before paging.
            DataTable dtSchdxmb = _timemanageDal.RetrieveTimeManageList(condition, pageSize, pageIndex, "xmid desc", out allRecordCount, xmbz, WorkUser);
            // Only Result is set on the returned object. The record count reaches the caller
            // solely through the out parameter that the DAL filled.
            return new FunctionResult<DataTable>() { Result = dtSchdxmb };
        }
        

        

        /// <summary>
        /// 读取项目进度预备期跟踪
        /// </summary>
        /// <param name="xmbz"></param>
        /// <returns></returns>
        public DataTable ReadXmbzByXmid(string xmid, int xmbz)
        {
            // This reads the stage rows of one project; they are returned with gcczjl filled in.
            DataTable dtXmyb = _timemanageDal.ReadXmbzByXmid(xmid, xmbz);
            //所有的过程
            DataTable dtGcczjl = _timemanageDal.ReadGcczjlByXmid(xmid);
            // This is the user list used only to turn czrid into display names.
            DataTable dtUser = _timemanageDal.ReadUser();
            // Review records of this xmid are read here but used only for stages 14 to 17, both
            // for their placeholders and for the czjl text added at the end.
            DataTable dtScjl = _timemanageDal.ReadScjlbByXmid(xmid);
            // This is the working table of entries. czsj is typed DateTime, so a null source value
            // stays DBNull and its text form is empty. That empty text is what the later empty
            // checks rely on.
            DataTable dtAllGcczjl = new DataTable();
            // xmbz is an int column, so the stage numbers below are stored as integers. sclc is a
            // string column, so every copy uses ToString(), and the final Select compares it as
            // text.
            dtAllGcczjl.Columns.Add("xmbz", typeof(int));
            dtAllGcczjl.Columns.Add("czrid", typeof(string));
            dtAllGcczjl.Columns.Add("sclc", typeof(string));
            dtAllGcczjl.Columns.Add("czr", typeof(string));
            dtAllGcczjl.Columns.Add("czsj", typeof(DateTime));
            // An xmbz of 0 builds every stage; any other value builds only the matching block.
            // Entries keep the order in which they are added, and that order is the order in which
            // they are printed.
            if (xmbz == 0 || xmbz == 1)
            {
                // This reuses the sclc 0 filter that stages 3, 4, 5, 10, 11 and 12 also apply to
                // dtGcczjl. One process record can therefore add entries under several stages.
                DataRow[] drsGcczjl = dtGcczjl.Select("sclc=0");//提交
                foreach (DataRow dr in drsGcczjl)
                {
                    // Records with datastate 40 never produce an entry. With 100 the time is
                    // sc_jsrq, and with -40 it is PostBackDate. Any other state leaves czsj null,
                    // so only the person is shown.
                    if (dr["datastate"].ToString() != "40")
                    {
                        // NewRow only creates a row with this table's schema; it joins the table
                        // at Rows.Add. Any column left unset until then stays DBNull.
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 1;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                        drNew["sclc"] = "0";
                        // A DBNull js_jbr becomes an empty string. Such an entry is then skipped
                        // by the name lookup, and no person text is printed for it.
                        drNew["czrid"] = dr["js_jbr"].ToString();
                        if (dr["datastate"].ToString() == "100")
                        {
                            // The raw cell is copied into a DateTime column, so it must be DBNull
                            // or a value the column can convert. A DBNull source leaves czsj
                            // empty.
                            drNew["czsj"] = dr["sc_jsrq"];
                        }
                        else if (dr["datastate"].ToString() == "-40")
                        {
                            drNew["czsj"] = dr["PostBackDate"];
                        }
                        // The entry is added even when neither date branch matched. In that case
                        // it carries only a person, and the print loop writes "name:" with no time
                        // and no line break.
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }
            if (xmbz == 0 || xmbz == 2)
            {
                // Every nonzero sclc qualifies, so stage 2 gathers the entries of every supplement
                // round. The stage row's sclc_com then picks the round it shows.
                DataRow[] drsGcczjl = dtGcczjl.Select("sclc<>0");//补充提交
                foreach (DataRow dr in drsGcczjl)
                {
                    if (dr["datastate"].ToString() != "40")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 2;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                        // The record's own sclc is kept here, whereas stage 1 writes "0". Stage 1
                        // reads only sclc 0 records, so the two stored values agree.
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["js_jbr"].ToString();
                        if (dr["datastate"].ToString() == "100")
                        {
                            drNew["czsj"] = dr["sc_jsrq"];
                        }
                        else if (dr["datastate"].ToString() == "-40")
                        {
                            drNew["czsj"] = dr["PostBackDate"];
                        }
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }
            // Stage 3 reads the same sclc 0 records as stage 1, and adds times for states -50
            // (CsPostBackDate) and 50 (sc_csjsrq).
            if (xmbz == 0 || xmbz == 3)
            {
                DataRow[] drsGcczjl = dtGcczjl.Select("sclc=0");//提交
                foreach (DataRow dr in drsGcczjl)
                {
                    if (dr["datastate"].ToString() != "40")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        // The same source record added under stage 1 is added again here under
                        // xmbz 3. Each copy is matched only by stage rows of its own stage.
                        drNew["xmbz"] = 3;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                        drNew["sclc"] = "0";
                        drNew["czrid"] = dr["js_jbr"].ToString();
                        if (dr["datastate"].ToString() == "100")
                        {
                            drNew["czsj"] = dr["sc_jsrq"];
                        }
                        else if (dr["datastate"].ToString() == "-40")
                        {
                            drNew["czsj"] = dr["PostBackDate"];
                        }
                        else if (dr["datastate"].ToString() == "-50")
                        {
                            // The four state tests compare exact strings, so at most one of them
                            // applies. A state such as "0" or an empty state still adds the entry,
                            // but without a time.
                            drNew["czsj"] = dr["CsPostBackDate"];
                        }
                        else if (dr["datastate"].ToString() == "50")
                        {
                            drNew["czsj"] = dr["sc_csjsrq"];
                        }
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }

            // Stage 4 ignores datastate. A record with datastate 40, which stages 1 and 3 skip,
            // can still add an assignment entry here.
            if (xmbz == 0 || xmbz == 4)
            {
                DataRow[] drsGcczjl = dtGcczjl.Select("sclc=0");//提交
                foreach (DataRow dr in drsGcczjl)
                {
                    // Stage 4 records an entry only once the assignment state is exactly 100.
                    if (dr["rwfp_sjzt"].ToString() == "100")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 4;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                        drNew["sclc"] = "0";
                        // The person and the date both come from the assignment columns rather
                        // than from js_jbr or the datastate-dependent dates.
                        drNew["czrid"] = dr["rwfp_fpr"].ToString();
                        drNew["czsj"] = dr["rwfp_rq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }

            if (xmbz == 0 || xmbz == 5)
            {
                DataRow[] drsGcczjl = dtGcczjl.Select("sclc=0");//提交
                // setGcczjl adds the xh, cs and sh entries first, and the ff entry is then added
                // below, so for stage 5 the ff action prints last for each record.
                setGcczjl(dtAllGcczjl, 5, drsGcczjl);
                foreach (DataRow dr in drsGcczjl)
                {
                    // A DBNull yjsffsjzt prints as an empty string, and an empty string is not
                    // "0". A record whose ff state is null therefore still adds an ff entry, with
                    // whatever yjsffrid and yjsffrq hold.
                    if (dr["yjsffsjzt"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 5;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["yjsffrid"].ToString();
                        // The ff date is taken as stored, with no state-dependent choice as in
                        // stages 1 to 3.
                        drNew["czsj"] = dr["yjsffrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }

            if (xmbz == 0 || xmbz == 6)
            {
                // Stage 6 takes records with scjl 80 and stage 7 takes those without, so a record
                // with sc_sjzt 100 and a nonzero sclc falls into exactly one of the two.
                DataRow[] drsGcczjl = dtGcczjl.Select(" sclc<>0 and scjl=80 and sc_sjzt=100 ");//初设复核
                // Stages 6 and 7 get only the xh, cs and sh entries from setGcczjl; no ff entry is
                // added for them.
                setGcczjl(dtAllGcczjl, 6, drsGcczjl);
            }

            if (xmbz == 0 || xmbz == 7)
            {
                DataRow[] drsGcczjl = dtGcczjl.Select(" sclc<>0 and scjl<>80 and sc_sjzt=100 ");//评审
                // Records that pass this filter feed the same helper as stage 6, so both stages
                // store identical entry shapes under different xmbz values.
                setGcczjl(dtAllGcczjl, 7, drsGcczjl);
            }

            if (xmbz == 0 || xmbz == 8)
            {
                // Stages 8 and 9 use the same filter and have no sclc restriction, so records from
                // every sclc take part.
                DataRow[] drsGcczjl = dtGcczjl.Select(" sc_sjzt = 100 AND (scjl = 70 or scjl = 100) ");//施工图合并终版
                foreach (DataRow dr in drsGcczjl)
                {
                    // Each qualifying record can add up to two stage 8 entries, zcxcl first and
                    // schg_cs second, and they print in that order for each record.
                    if (dr["zcxcl_shsjzt"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 8;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["zcxcl_shr"].ToString();
                        drNew["czsj"] = dr["zcxcl_shrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    // This test is independent of the one above, so a record can add the cs entry
                    // even when its zcxcl state is 0.
                    if (dr["schg_cssjzt"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 8;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["schg_csr"].ToString();
                        drNew["czsj"] = dr["schg_csrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }

            //取设计分包一阶段时间 
            if (xmbz == 0 || xmbz == 9)
            {
                // The same records qualify here as in stage 8, so one record can add entries under
                // both stages 8 and 9.
                DataRow[] drsGcczjl = dtGcczjl.Select(" sc_sjzt = 100 AND (scjl = 70 or scjl = 100) ");//校审提交或完成
                foreach (DataRow dr in drsGcczjl)
                {
                    if (dr["kcsjryCheck_sjzt"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 9;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["kcsjryCheck_jbr"].ToString();
                        // A check state of 100 takes the hdrq date; any other nonzero state takes
                        // dhrq.
                        if (dr["kcsjryCheck_sjzt"].ToString() == "100")
                        {
                            drNew["czsj"] = dr["kcsjryCheck_hdrq"];
                        }
                        else
                        {
                            drNew["czsj"] = dr["kcsjryCheck_dhrq"];
                        }

                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    // For each record, up to seven stage 9 entries are added in a fixed order:
                    // kcsjryCheck, jb, xh, sh, sp, the RecID entry and schg. That order is also
                    // the order in which they print.
                    if (dr["schg_jbsjzt_special"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 9;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["schg_jbr_special"].ToString();
                        drNew["czsj"] = dr["schg_jbrq_special"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    if (dr["schg_xhsjzt_special"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 9;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["schg_xhr_special"].ToString();
                        drNew["czsj"] = dr["schg_xhrq_special"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    if (dr["schg_shsjzt_special"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 9;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["schg_shr_special"].ToString();
                        drNew["czsj"] = dr["schg_shrq_special"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    // The sp state selects the schg_spr person with the schg_hgspfrq date, which
                    // is a different pairing from the _special columns above.
                    if (dr["schg_spsjzt"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 9;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["schg_spr"].ToString();
                        drNew["czsj"] = dr["schg_hgspfrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    // A present RecID alone adds the tsr entry; no state column is checked for it.
                    if (!string.IsNullOrEmpty(dr["RecID"].ToString()))
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 9;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["tsr"].ToString();
                        drNew["czsj"] = dr["tsrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }

                    // schg_sjzt pairs the schg_jbr person with the schg_hgsffrq date and is the
                    // last entry written for each record.
                    if (dr["schg_sjzt"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 9;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["schg_jbr"].ToString();
                        drNew["czsj"] = dr["schg_hgsffrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }

            if (xmbz == 0 || xmbz == 10)
            {
                //插入所有过程记录
                DataRow[] drsGcczjl = dtGcczjl.Select(" sclc=0 ");//室图统一发布
                // One sclc 0 record can add up to four entries here. For example, state 100 with
                // sign state 100 adds sfrq, scshrq, scsprq and the sign entry, in that order.
                foreach (DataRow dr in drsGcczjl)
                {
                    // This entry carries no person, so only its date is printed. One record in
                    // state 100 yields three dated entries here (sfrq, scshrq, scsprq).
                    if (dr["sftzd_sjzt"].ToString() != "0")
                    {
                        // czrid is never set on this row, so it stays DBNull. The name pass skips
                        // it, and the print loop writes only the date.
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 10;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czsj"] = dr["sctzd_sfrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    // States -20 and -10 add the person who sent the record back, together with
                    // the return date.
                    if (dr["sftzd_sjzt"].ToString() == "-20")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 10;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["sftzd_shdhr"].ToString();
                        drNew["czsj"] = dr["SftzdshPostBackDate"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    // State 50 adds the scshrq date but not the scsprq date, which needs state
                    // 100.
                    if (dr["sftzd_sjzt"].ToString() == "50" || dr["sftzd_sjzt"].ToString() == "100")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 10;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czsj"] = dr["sctzd_scshrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    if (dr["sftzd_sjzt"].ToString() == "-10")
                    {
                        // State -10 pairs the spdhr person with SftzdspPostBackDate. It also adds
                        // the sfrq entry above, because -10 is not "0".
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 10;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["sftzd_spdhr"].ToString();
                        drNew["czsj"] = dr["SftzdspPostBackDate"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    if (dr["sftzd_sjzt"].ToString() == "100")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 10;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czsj"] = dr["sctzd_scsprq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                    // The sign-off entry depends on its own state column and is independent of
                    // sftzd_sjzt.
                    if (dr["sftzd_Sign_sjzt"].ToString() == "100")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 10;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["sftzd_Sign_jbr"].ToString();
                        drNew["czsj"] = dr["sftzd_Sign_rq"];
                        dtAllGcczjl.Rows.Add(drNew);//对应堤通知单会签（室图统一发布）

                    }
                }
            }

            if (xmbz == 0 || xmbz == 11)
            {
                //插入所有过程记录
                DataRow[] drsGcczjl = dtGcczjl.Select(" sclc=0 ");//归总
                foreach (DataRow dr in drsGcczjl)
                {
                    // A null gz_sjzt is not "0", so the entry is added. In that case it takes
                    // whatever gz_jbr and gz_jbrq hold.
                    if (dr["gz_sjzt"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 11;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["gz_jbr"].ToString();
                        drNew["czsj"] = dr["gz_jbrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }

            if (xmbz == 0 || xmbz == 12)
            {
                //插入所有过程记录
                DataRow[] drsGcczjl = dtGcczjl.Select(" sclc=0 ");//归档
                foreach (DataRow dr in drsGcczjl)
                {
                    // Stage 12 has the same shape as stage 11, but reads the gd columns of the
                    // same sclc 0 records.
                    if (dr["gd_sjzt"].ToString() != "0")
                    {
                        DataRow drNew = dtAllGcczjl.NewRow();
                        drNew["xmbz"] = 12;
                        drNew["sclc"] = dr["sclc"].ToString();
                        drNew["czrid"] = dr["gd_jbr"].ToString();
                        drNew["czsj"] = dr["gd_jbrq"];
                        dtAllGcczjl.Rows.Add(drNew);
                    }
                }
            }

           
            // Stages 14 to 17 map to review records with sclc 0, 1, 2 and 3. They add empty
            // placeholders whose text is filled from czjl later.
            if (xmbz == 0 || xmbz == 14)
            {
                //插入所有过程记录
                DataRow[] drsGcczjl = dtScjl.Select(" sclc=0 ");//阶段复查意见
                foreach (DataRow dr in drsGcczjl)
                {
                    // The placeholder carries only xmbz and sclc, so the name pass and the print
                    // loop both skip it. It never adds text; it only records that a review record
                    // exists.
                    DataRow drNew = dtAllGcczjl.NewRow();
                    drNew["xmbz"] = 14;
                    drNew["sclc"] = dr["sclc"].ToString();
                    dtAllGcczjl.Rows.Add(drNew);
                }
            }
            if (xmbz == 0 || xmbz == 15)
            {
                //插入所有过程记录
                DataRow[] drsGcczjl = dtScjl.Select(" sclc=1 ");//阶段复查意见
                foreach (DataRow dr in drsGcczjl)
                {
                    DataRow drNew = dtAllGcczjl.NewRow();
                    drNew["xmbz"] = 15;
                    drNew["sclc"] = dr["sclc"].ToString();
                    dtAllGcczjl.Rows.Add(drNew);
                }
            }
            if (xmbz == 0 || xmbz == 16)
            {
                //插入所有过程记录
                DataRow[] drsGcczjl = dtScjl.Select(" sclc=2 ");//阶段复查意见
                foreach (DataRow dr in drsGcczjl)
                {
                    DataRow drNew = dtAllGcczjl.NewRow();
                    drNew["xmbz"] = 16;
                    drNew["sclc"] = dr["sclc"].ToString();
                    dtAllGcczjl.Rows.Add(drNew);
                }
            }
            if (xmbz == 0 || xmbz == 17)
            {
                //插入所有过程记录
                DataRow[] drsGcczjl = dtScjl.Select(" sclc=3 ");//阶段复查意见
                foreach (DataRow dr in drsGcczjl)
                {
                    DataRow drNew = dtAllGcczjl.NewRow();
                    drNew["xmbz"] = 17;
                    drNew["sclc"] = dr["sclc"].ToString();
                    dtAllGcczjl.Rows.Add(drNew);
                }
            }
            // Names are resolved once after all entries are built. An empty czrid is skipped. An
            // id with no user leaves czr null, so the entry prints only ":" before its time. When
            // several users share an id, the first match wins.
            foreach (DataRow drGcczjl in dtAllGcczjl.Rows)
            {
                // A DBNull czrid becomes an empty string, which excludes date-only entries and
                // placeholders from the lookup.
                if (!string.IsNullOrEmpty(drGcczjl["czrid"].ToString()))
                {
                    DataRow[] drsUser = dtUser.Select("userid='" + drGcczjl["czrid"]?.ToString() + "'");
                    if (drsUser.Length > 0)
                    {
                        // When username is DBNull, czr becomes an empty string and the entry
                        // prints as ":" followed by its time.
                        drGcczjl["czr"] = drsUser[0]["username"].ToString();
                    }
                }
            }
            // Each stage row is handled on its own. It reads only the entries whose xmbz and sclc
            // match the row, so entries with no matching stage row are built but never printed.
            foreach (DataRow dr in dtXmyb.Rows)
            {
                // xmbz is an int column here, but it is compared with a quoted value, so the
                // DataTable converts the text. sclc is a string column and is matched literally
                // against sclc_com, so "0" and "00" would not match.
                DataRow[] drs = dtAllGcczjl.Select("xmbz='" + dr["xmbz"]?.ToString() + "' and sclc='" + dr["sclc_com"]?.ToString() + "'");
                // The text starts empty for each stage row. This is what lets the check before the
                // assignment tell whether anything was produced.
                string strgcczjl = "";
                foreach (DataRow drsGcczjl in drs)
                {
                    // The same lateness test opens the red font here and closes it below, so both
                    // conditions must stay identical or the page gets an unbalanced tag. An entry
                    // is late only when both its action time and the stage's planned end (ybjsj)
                    // are present and the action time is strictly later; for example, 2020-05-02
                    // against a planned 2020-05-01 is red, while an equal time is not.
                    if (!string.IsNullOrEmpty(drsGcczjl["czsj"].ToString()) && !string.IsNullOrEmpty(dr["ybjsj"].ToString()) && Utilities.ToDateTime(drsGcczjl["czsj"]) > Utilities.ToDateTime(dr["ybjsj"]))
                    {
                        strgcczjl = strgcczjl + "<font color='#FF0000'> ";
                    }
                    if (!string.IsNullOrEmpty(drsGcczjl["czrid"].ToString()))
                    {
                        strgcczjl = strgcczjl + drsGcczjl["czr"].ToString() + ":";
                    }
                    // An entry without a time ends without ";  <br/>", so the next entry's text
                    // runs on directly after "name:". The DateTime is printed with ToString(),
                    // which uses the culture of the running thread.
                    if (!string.IsNullOrEmpty(drsGcczjl["czsj"].ToString()))
                    {
                        strgcczjl = strgcczjl + drsGcczjl["czsj"].ToString() + ";  <br/>";
                    }
                    // This closes the red font opened above for the same entry; keep this test in
                    // step with that one.
                    if (!string.IsNullOrEmpty(drsGcczjl["czsj"].ToString()) && !string.IsNullOrEmpty(dr["ybjsj"].ToString()) && Utilities.ToDateTime(drsGcczjl["czsj"]) > Utilities.ToDateTime(dr["ybjsj"]))
                    {
                        strgcczjl = strgcczjl + "</font>";
                    }
                }
                // Stages 14 to 17 add rows to the working table with no person or time, so the
                // loop above adds no text for them. Their text comes from the review records' czjl
                // instead, and tjsj is used for the lateness test.
                if (Utilities.ToInt32(dr["xmbz"]) >= 14 && Utilities.ToInt32(dr["xmbz"]) <= 17)
                {
                    // This matches review records only by sclc_com, not by stage, so stages 14 to
                    // 17 that share an sclc show the same opinions.
                    DataRow[] drsGcczjlldwwj = dtScjl.Select("sclc='" + dr["sclc_com"]?.ToString() + "'");
                    foreach (DataRow drsGcczjl in drsGcczjlldwwj)
                    {
                        // Here tjsj is the time tested, because the placeholders for these stages
                        // have no czsj. The red-font opening and closing tests again have to stay
                        // identical.
                        if (!string.IsNullOrEmpty(drsGcczjl["tjsj"].ToString()) && !string.IsNullOrEmpty(dr["ybjsj"].ToString()) && Utilities.ToDateTime(drsGcczjl["tjsj"]) > Utilities.ToDateTime(dr["ybjsj"]))
                        {
                            strgcczjl = strgcczjl + "<font color='#FF0000'> ";
                        }
                        // The review text is HTML-encoded before it goes into the page. A record
                        // with empty czjl still adds ";  <br/>".
                        strgcczjl = strgcczjl + HttpUtility.HtmlEncode(drsGcczjl["czjl"].ToString()) + ";  <br/>";
                        if (!string.IsNullOrEmpty(drsGcczjl["tjsj"].ToString()) && !string.IsNullOrEmpty(dr["ybjsj"].ToString()) && Utilities.ToDateTime(drsGcczjl["tjsj"]) > Utilities.ToDateTime(dr["ybjsj"]))
                        {
                            strgcczjl = strgcczjl + "</font>";
                        }
                    }
                }
                // When no entry produced any text, the existing gcczjl value of the stage row is
                // left as it was.
                if (!string.IsNullOrEmpty(strgcczjl))
                {
                    // The row belongs to the table that is returned, so the caller receives the
                    // DAL's table with gcczjl replaced in place.
                    dr["gcczjl"] = strgcczjl;
                }
            }

            // Stage rows are returned in the DAL's order; this method adds no sorting or
            // filtering.
            return dtXmyb;
        }
        /// <summary>
        /// This adds the xh, cs and sh review entries of the given records under one stage number.
        /// Callers must pass rows that contain the yjs* columns. The sh entry also needs a
        /// non-empty reviewer id.
        /// </summary>
        private void setGcczjl(DataTable dtGcczjl, int xmbz, DataRow[] drsczjl)
        {

            // An empty array adds nothing. Each record adds at most three rows, in the order xh,
            // cs, sh, and they print in that order.
            foreach (DataRow dr in drsczjl)
            {
                // As elsewhere, a DBNull state is not "0", so a null xh state still adds an entry.
                if (dr["yjsxhsjzt"].ToString() != "0")
                {
                    DataRow drNew = dtGcczjl.NewRow();
                    drNew["xmbz"] = xmbz;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                    drNew["sclc"] = dr["sclc"].ToString();
                    drNew["czrid"] = dr["yjsxhrid"].ToString();
                    drNew["czsj"] = dr["yjsxhrq"];
                    dtGcczjl.Rows.Add(drNew);
                }
                if (dr["yjscssjzt"].ToString() != "0")
                {
                    DataRow drNew = dtGcczjl.NewRow();
                    drNew["xmbz"] = xmbz;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                    drNew["sclc"] = dr["sclc"].ToString();
                    drNew["czrid"] = dr["yjscsrid"].ToString();
                    drNew["czsj"] = dr["yjscsrq"];
                    dtGcczjl.Rows.Add(drNew);
                }
                // Unlike xh and cs, sh is skipped when no reviewer id is set, even if its state is
                // nonzero.
                if (dr["yjsshsjzt"].ToString() != "0" && !string.IsNullOrEmpty(dr["yjsshrid"].ToString()))
                {
                    DataRow drNew = dtGcczjl.NewRow();
                    drNew["xmbz"] = xmbz;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                    drNew["sclc"] = dr["sclc"].ToString();
                    drNew["czrid"] = dr["yjsshrid"].ToString();
                    drNew["czsj"] = dr["yjsshrq"];
                    dtGcczjl.Rows.Add(drNew);
                }
            }
        }
        /// <summary>
        /// 导出项目进度统计
        /// </summary>
        /// <param name="list">检索条件</param>
        /// <returns>返回检索到的进度统计阶段数据</returns>
        public DataTable ExcelXmjdtj(List<IDataItem> list, int xmbz)
        {
            // The stage rows for every matching project come from the DAL, filtered by the
            // conditions and the current user.
            DataTable dtXmyb = _timemanageDal.ExcelXmjdtj(list, xmbz, WorkUser);
            //所有的过程
            DataTable dtGcczjl = _timemanageDal.ReadGcczjlByXmid();
            // The user list is loaded once and shared by every project in the export.
            DataTable dtUser = _timemanageDal.ReadUser();
            // The review records are also loaded for all projects and are narrowed by xmid in each
            // query below.
            DataTable dtScjl = _timemanageDal.ReadScjlbByXmid();
            // This has the same working layout as the page version plus xmid, because the export
            // covers many projects at once.
            DataTable dtAllGcczjl = new DataTable();
            // xmid is a string column, so the final per-project Select compares it as text against
            // the stage row's xmid.
            dtAllGcczjl.Columns.Add("xmbz", typeof(int));
            dtAllGcczjl.Columns.Add("czrid", typeof(string));
            dtAllGcczjl.Columns.Add("sclc", typeof(string));
            dtAllGcczjl.Columns.Add("czr", typeof(string));
            dtAllGcczjl.Columns.Add("xmid", typeof(string));
            dtAllGcczjl.Columns.Add("czsj", typeof(DateTime));
            // Everything from building the entries to writing the text runs inside this block.
            try
            {
                // Unlike the page version, each stage row builds entries only for its own xmbz. If
                // two stage rows share an xmid and xmbz, the same block runs twice and adds the
                // same entries twice, and both copies can then be printed.
                foreach (DataRow drxmyb in dtXmyb.Rows)
                {
                    // The process records for all projects are loaded once, and then narrowed here
                    // to the current project before the stage filter is applied.
                    DataRow[] drsGcczjl = dtGcczjl.Select("xmid='" + drxmyb["xmid"].ToString() + "'");
                    // For example, a stage 3 row whose xmid has no process records is skipped and
                    // keeps its gcczjl. A stage 15 row goes on, because stages 14 to 17 read
                    // dtScjl and never copy drsGcczjl.
                    if (drsGcczjl.Length == 0 && Utilities.ToInt32(drxmyb["xmbz"]) < 14)
                    {
                        continue;
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 1)
                    { //1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                        // CopyToDataTable throws InvalidOperationException when the project has no
                        // process rows, so such stage rows are skipped before this point.
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select(" sclc=0");//提交
                        foreach (DataRow dr in drsGcczjl)
                        {
                            if (dr["datastate"].ToString() != "40")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 1;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                // The xmid comes from the stage row. After the xmid filter above
                                // it equals the record's own xmid.
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["sclc"] = "0";
                                drNew["czrid"] = dr["js_jbr"].ToString();
                                if (dr["datastate"].ToString() == "100")
                                {
                                    drNew["czsj"] = dr["sc_jsrq"];
                                }
                                else if (dr["datastate"].ToString() == "-40")
                                {
                                    drNew["czsj"] = dr["PostBackDate"];
                                }
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    // Each block reassigns drsGcczjl, but a stage row has only one xmbz, so at
                    // most one of these blocks runs for it.
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 2)
                    {
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select(" sclc<>0");//补充提交
                        foreach (DataRow dr in drsGcczjl)
                        {
                            if (dr["datastate"].ToString() != "40")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 2;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["js_jbr"].ToString();
                                if (dr["datastate"].ToString() == "100")
                                {
                                    drNew["czsj"] = dr["sc_jsrq"];
                                }
                                else if (dr["datastate"].ToString() == "-40")
                                {
                                    drNew["czsj"] = dr["PostBackDate"];
                                }
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 3)
                    {
                        // The filter text differs only in its leading spaces, which Select
                        // ignores, so this is the same sclc 0 selection as stage 1.
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("  sclc=0");//提交
                        foreach (DataRow dr in drsGcczjl)
                        {
                            if (dr["datastate"].ToString() != "40")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 3;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = "0";
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["js_jbr"].ToString();
                                if (dr["datastate"].ToString() == "100")
                                {
                                    drNew["czsj"] = dr["sc_jsrq"];
                                }
                                else if (dr["datastate"].ToString() == "-40")
                                {
                                    drNew["czsj"] = dr["PostBackDate"];
                                }
                                else if (dr["datastate"].ToString() == "-50")
                                {
                                    drNew["czsj"] = dr["CsPostBackDate"];
                                }
                                else if (dr["datastate"].ToString() == "50")
                                {
                                    drNew["czsj"] = dr["sc_csjsrq"];
                                }
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 4)
                    {
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("  sclc=0");//提交
                        foreach (DataRow dr in drsGcczjl)
                        {
                            // As on the page, only an assignment state of exactly 100 counts, and
                            // datastate plays no part.
                            if (dr["rwfp_sjzt"].ToString() == "100")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 4;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = "0";
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["rwfp_fpr"].ToString();
                                drNew["czsj"] = dr["rwfp_rq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 5)
                    {
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("  sclc=0");//提交
                        // The export collects all four yjs review entries for stage 5 inline, in
                        // the order xh, cs, sh, ff. Here sh does not require a reviewer id.
                        foreach (DataRow dr in drsGcczjl)
                        {
                            // These four tests are independent, so one record adds between zero
                            // and four stage 5 entries.
                            if (dr["yjsxhsjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 5;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjsxhrid"].ToString();
                                drNew["czsj"] = dr["yjsxhrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["yjscssjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 5;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjscsrid"].ToString();
                                drNew["czsj"] = dr["yjscsrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["yjsshsjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 5;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjsshrid"].ToString();
                                drNew["czsj"] = dr["yjsshrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["yjsffsjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 5;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjsffrid"].ToString();
                                drNew["czsj"] = dr["yjsffrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 6)
                    {
                        // In the export, stage 6 is narrowed to the sclc_com of the stage row. The
                        // page version takes every sclc other than 0.
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("   sclc='" + drxmyb["sclc_com"].ToString() + "' and scjl=80 and sc_sjzt=100 ");//初设复核
                        // This loop has the same xh, cs, sh shape as setGcczjl, with xmid added to
                        // each entry.
                        foreach (DataRow dr in drsGcczjl)
                        {
                            if (dr["yjsxhsjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 6;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjsxhrid"].ToString();
                                drNew["czsj"] = dr["yjsxhrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["yjscssjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 6;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjscsrid"].ToString();
                                drNew["czsj"] = dr["yjscsrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            // Stage 6 keeps the extra reviewer id check on sh, just as setGcczjl
                            // does on the page.
                            if (dr["yjsshsjzt"].ToString() != "0" && !string.IsNullOrEmpty(dr["yjsshrid"].ToString()))
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 6;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjsshrid"].ToString();
                                drNew["czsj"] = dr["yjsshrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 7)
                    {
                        // Stage 7 is not narrowed to sclc_com here, and its sh entry below is
                        // added whenever the sh state is nonzero, with no reviewer id check.
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("   sclc<>0 and scjl<>80 and sc_sjzt=100 ");//评审
                        foreach (DataRow dr in drsGcczjl)
                        {
                            if (dr["yjsxhsjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 7;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjsxhrid"].ToString();
                                drNew["czsj"] = dr["yjsxhrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["yjscssjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 7;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjscsrid"].ToString();
                                drNew["czsj"] = dr["yjscsrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["yjsshsjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 7;//1项目预备设立，2项目预备补充材料，3项目准备，4项目任务分配，5方案设计，6初设复核，7初设或施工图评审（委托方），8优化完善设计成果，其中校审和图纸下载合为一个阶段，9施工图校审，施工图报送备案，施工图审批备案3个阶段
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["yjsshrid"].ToString();
                                drNew["czsj"] = dr["yjsshrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 8)
                    {
                        // This is the same filter as the page's stage 8, applied only to this
                        // project's records.
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("   sc_sjzt = 100 AND (scjl = 70 or scjl = 100) ");//施工图合并终版 评审成果
                        foreach (DataRow dr in drsGcczjl)
                        {
                            if (dr["zcxcl_shsjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 8;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["zcxcl_shr"].ToString();
                                drNew["czsj"] = dr["zcxcl_shrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["schg_cssjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 8;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["schg_csr"].ToString();
                                drNew["czsj"] = dr["schg_csrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 9)
                    {
                        //取设计分包一阶段时间 
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("   sc_sjzt = 100 AND (scjl = 70 or scjl = 100) ");//校审提交或完成
                        foreach (DataRow dr in drsGcczjl)
                        {
                            // The same kcsjryCheck rule as on the page applies: state 100 takes
                            // hdrq, and any other nonzero state takes dhrq.
                            if (dr["kcsjryCheck_sjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 9;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["kcsjryCheck_jbr"].ToString();
                                if (dr["kcsjryCheck_sjzt"].ToString() == "100")
                                {
                                    drNew["czsj"] = dr["kcsjryCheck_hdrq"];
                                }
                                else
                                {
                                    drNew["czsj"] = dr["kcsjryCheck_dhrq"];
                                }

                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["schg_jbsjzt_special"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 9;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["schg_jbr_special"].ToString();
                                drNew["czsj"] = dr["schg_jbrq_special"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["schg_xhsjzt_special"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 9;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["schg_xhr_special"].ToString();
                                drNew["czsj"] = dr["schg_xhrq_special"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["schg_shsjzt_special"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 9;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["schg_shr_special"].ToString();
                                drNew["czsj"] = dr["schg_shrq_special"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["schg_spsjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 9;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["schg_spr"].ToString();
                                drNew["czsj"] = dr["schg_hgspfrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            // As on the page, only a non-empty RecID adds the tsr entry.
                            if (!string.IsNullOrEmpty(dr["RecID"].ToString()))
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 9;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["tsr"].ToString();
                                drNew["czsj"] = dr["tsrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }

                            if (dr["schg_sjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 9;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["schg_jbr"].ToString();
                                drNew["czsj"] = dr["schg_hgsffrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 10)
                    {
                        // Stage 10 repeats the page logic for this project, including the
                        // date-only entries that have no czrid.
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("   sclc=0 ");//提交
                        foreach (DataRow dr in drsGcczjl)
                        {
                            if (dr["sftzd_sjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 10;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czsj"] = dr["sctzd_sfrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["sftzd_sjzt"].ToString() == "-20")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 10;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["sftzd_shdhr"].ToString();
                                drNew["czsj"] = dr["SftzdshPostBackDate"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["sftzd_sjzt"].ToString() == "50" || dr["sftzd_sjzt"].ToString() == "100")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 10;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czsj"] = dr["sctzd_scshrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["sftzd_sjzt"].ToString() == "-10")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 10;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["sftzd_spdhr"].ToString();
                                drNew["czsj"] = dr["SftzdspPostBackDate"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            if (dr["sftzd_sjzt"].ToString() == "100")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 10;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czsj"] = dr["sctzd_scsprq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                            // The sign entry depends only on sftzd_Sign_sjzt, so it can appear
                            // while sftzd_sjzt is "0".
                            if (dr["sftzd_Sign_sjzt"].ToString() == "100")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 10;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["sftzd_Sign_jbr"].ToString();
                                drNew["czsj"] = dr["sftzd_Sign_rq"];
                                dtAllGcczjl.Rows.Add(drNew);//对应堤通知单会签（室图统一发布）

                            }

                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 11)
                    {
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("   sclc=0 ");//归总
                        foreach (DataRow dr in drsGcczjl)
                        {
                            // A null gz_sjzt is not "0", so such a record still adds an entry.
                            if (dr["gz_sjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 11;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["gz_jbr"].ToString();
                                drNew["czsj"] = dr["gz_jbrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 12)
                    {
                        drsGcczjl = drsGcczjl.CopyToDataTable().Select("   sclc=0 ");//归档
                        foreach (DataRow dr in drsGcczjl)
                        {
                            // Stage 12 has the same shape as stage 11, but reads the gd columns.
                            if (dr["gd_sjzt"].ToString() != "0")
                            {
                                DataRow drNew = dtAllGcczjl.NewRow();
                                drNew["xmbz"] = 12;
                                drNew["sclc"] = dr["sclc"].ToString();
                                drNew["xmid"] = drxmyb["xmid"].ToString();
                                drNew["czrid"] = dr["gd_jbr"].ToString();
                                drNew["czsj"] = dr["gd_jbrq"];
                                dtAllGcczjl.Rows.Add(drNew);
                            }
                        }
                    }

                   
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 14)
                    {
                        // The project id and the sclc value are joined into the filter text; at
                        // least one space is needed before "and" after the closing quote.
                        DataRow[] drsGcczjlqhyj = dtScjl.Select("xmid='" + drxmyb["xmid"].ToString() +"'and   sclc=0 ");//阶段复查意见
                        foreach (DataRow dr in drsGcczjlqhyj)
                        {
                            DataRow drNew = dtAllGcczjl.NewRow();
                            drNew["xmbz"] = 14;
                            drNew["sclc"] = dr["sclc"].ToString();
                            drNew["xmid"] = drxmyb["xmid"].ToString();
                            dtAllGcczjl.Rows.Add(drNew);
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 15)
                    {
                        // Each review record of this project with sclc 1 adds one placeholder,
                        // which, as on the page, prints nothing by itself.
                        DataRow[] drsGcczjlqhyj = dtScjl.Select("xmid='" + drxmyb["xmid"].ToString() + "'and   sclc=1 ");//阶段复查意见
                        foreach (DataRow dr in drsGcczjlqhyj)
                        {
                            DataRow drNew = dtAllGcczjl.NewRow();
                            drNew["xmbz"] = 15;
                            drNew["sclc"] = dr["sclc"].ToString();
                            drNew["xmid"] = drxmyb["xmid"].ToString();
                            dtAllGcczjl.Rows.Add(drNew);
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 16)
                    {
                        DataRow[] drsGcczjlqhyj = dtScjl.Select("xmid='" + drxmyb["xmid"].ToString() + "'and   sclc=2 ");//阶段复查意见
                        foreach (DataRow dr in drsGcczjlqhyj)
                        {
                            DataRow drNew = dtAllGcczjl.NewRow();
                            drNew["xmbz"] = 16;
                            drNew["sclc"] = dr["sclc"].ToString();
                            drNew["xmid"] = drxmyb["xmid"].ToString();
                            dtAllGcczjl.Rows.Add(drNew);
                        }
                    }
                    if (Utilities.ToInt32(drxmyb["xmbz"]) == 17)
                    {
                        DataRow[] drsGcczjlqhyj = dtScjl.Select("xmid='" + drxmyb["xmid"].ToString() + "'and   sclc=3 ");//阶段复查意见
                        foreach (DataRow dr in drsGcczjlqhyj)
                        {
                            DataRow drNew = dtAllGcczjl.NewRow();
                            drNew["xmbz"] = 17;
                            drNew["sclc"] = dr["sclc"].ToString();
                            drNew["xmid"] = drxmyb["xmid"].ToString();
                            dtAllGcczjl.Rows.Add(drNew);
                        }
                    }
                }
                // Names are resolved in one pass over all projects, with the same first-match rule
                // as the page version.
                foreach (DataRow drGcczjl in dtAllGcczjl.Rows)
                {
                    if (!string.IsNullOrEmpty(drGcczjl["czrid"].ToString()))
                    {
                        // The lookup runs once per entry across all projects, and the first
                        // matching userid wins.
                        DataRow[] drsUser = dtUser.Select("userid='" + drGcczjl["czrid"]?.ToString() + "'");
                        if (drsUser.Length > 0)
                        {
                            drGcczjl["czr"] = drsUser[0]["username"].ToString();
                        }
                    }
                }
                // Each stage row reads only the entries of its own xmid, xmbz and sclc_com, so the
                // export's shared working table does not mix projects.
                foreach (DataRow dr in dtXmyb.Rows)
                {
                    // Unlike the page version, entries here are also keyed by xmid, because many
                    // projects share one working table.
                    DataRow[] drs = dtAllGcczjl.Select("xmid='" + dr["xmid"].ToString() + "' and xmbz='" + dr["xmbz"]?.ToString() + "' and sclc='" + dr["sclc_com"]?.ToString() + "'");
                    string strgcczjl = "";
                    foreach (DataRow drsGcczjl in drs)
                    {
                        // The spreadsheet cannot show a font colour, so a late entry is prefixed
                        // with "[超]". The lateness rule is the same as on the web page.
                        if (!string.IsNullOrEmpty(drsGcczjl["czsj"].ToString()) && !string.IsNullOrEmpty(dr["ybjsj"].ToString()) && Utilities.ToDateTime(drsGcczjl["czsj"]) > Utilities.ToDateTime(dr["ybjsj"]))
                        {
                            strgcczjl = strgcczjl + "[超]";
                        }
                        // As on the page, a person id with no matching user prints only ":".
                        if (!string.IsNullOrEmpty(drsGcczjl["czrid"].ToString()))
                        {
                            strgcczjl = strgcczjl + drsGcczjl["czr"].ToString() + ":";
                        }
                        if (!string.IsNullOrEmpty(drsGcczjl["czsj"].ToString()))
                        {
                            // CRLF separates entries so that each one sits on its own line inside
                            // a spreadsheet cell, where the web page uses <br/>.
                            strgcczjl = strgcczjl + drsGcczjl["czsj"].ToString() + ";\r\n";
                        }
                    }
                    // Stages 14 to 17 get their text from the review records, appended after any
                    // entry text.
                    if (Utilities.ToInt32(dr["xmbz"]) >= 14 && Utilities.ToInt32(dr["xmbz"]) <= 17)
                    {
                        // The review records are limited to this project and to sclc_com, and are
                        // again not filtered by stage.
                        DataRow[] drsGcczjlldwwj = dtScjl.Select("xmid='" + dr["xmid"].ToString() + "'and  sclc='" + dr["sclc_com"]?.ToString() + "'");
                        foreach (DataRow drsGcczjl in drsGcczjlldwwj)
                        {
                            if (!string.IsNullOrEmpty(drsGcczjl["tjsj"].ToString()) && !string.IsNullOrEmpty(dr["ybjsj"].ToString()) && Utilities.ToDateTime(drsGcczjl["tjsj"]) > Utilities.ToDateTime(dr["ybjsj"]))
                            {
                                strgcczjl = strgcczjl + "[超]";
                            }
                            // The output is plain spreadsheet text, so czjl is not HTML-encoded.
                            // The separator here is "; \r\n ", which differs from the entry
                            // separator ";\r\n".
                            strgcczjl = strgcczjl + drsGcczjl["czjl"].ToString() + "; \r\n ";
                        }
                    }
                    // As on the page, a stage row that produced no text keeps its existing gcczjl.
                    if (!string.IsNullOrEmpty(strgcczjl))
                    {
                        if (strgcczjl.Contains("\r\n"))
                        {
                            strgcczjl.Substring(0, strgcczjl.Length - 4);
                        }
                        dr["gcczjl"] = strgcczjl;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the block reaches the caller as a plain Exception that
                // carries only the original message.
                throw new Exception(ex.Message);
            }
            // The DAL's table is returned with gcczjl filled in for each stage row that produced
            // text.
            return dtXmyb;
        }

        #endregion
    }
}
