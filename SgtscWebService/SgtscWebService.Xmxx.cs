/*
 * Serves project, unit, code-table and review-record data for the same web service, using the same
 * Run/ToItems/Ok/Fail pattern as the drawing methods. Reads go either through the BLL classes
 * (SczjBDPL, KcSjdwBDPL, Tzxx_BLL, Xmjs_BLL) or through SQL text passed to Query, with optional
 * filters parsed from the parameters string. Several methods choose between two queries depending
 * on whether a key such as xmid or dtgcid is present in those items, treating a null from Item as
 * "not given".
 */
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.BLL;

namespace SGTSC.WebService
{
    /// <summary>
    /// 项目、单体工程、编码、审查记录
    /// </summary>
    public partial class SgtscWebService
    {
        #region 项目与单体工程

        /// <summary>
        /// 单体工程所属项目是否已抽取分派（scgl_xmxx.Isazt = 1）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<bool> IsAzt(string dtgcId)
        {
            return Run(() =>
            {
                //根据单体工程ID读取单体信息
                DataTable dtgc = new KcSjdwBDPL().ReadDtgcxx(dtgcId);
                // A missing unit is a failure, while a unit whose project row is missing yields
                // Ok(false).
                if (!Utilities.HasData(dtgc))
                {
                    return Fail<bool>("单体工程不存在！");
                }
                DataTable xmxx = new SczjBDPL().ReadXmxxByXmid(dtgc.Rows[0]["xmid"].ToString2());
                // Isazt is compared as text, so only a value whose string form is exactly "1"
                // counts.
                return Ok(Utilities.HasData(xmxx) && xmxx.Rows[0]["Isazt"].ToString2() == "1");
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadXmxx(string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                string xmid = Item(list, "xmid");
                // With xmid given, exactly that project is read; otherwise every project row
                // passes through Query with the parsed items.
                return Ok(xmid != null ? new SczjBDPL().ReadXmxxByXmid(xmid) : Query("select * from scgl_xmxx where 1=1", list));
            });
        }

        /// <summary>
        /// 项目关联的勘察项目（XMGuid = 项目ID）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadKcXmxx(string parameters)
        {
            return Run(() => From(new Xmjs_BLL().ReadXmKcxm(Item(ToItems(parameters), "XMGuid"))));
        }

        /// <summary>
        /// 单体工程：按 dtgcid 读一个（其后接所属项目的列，同名列以单体工程的为准，只有节能目标 jnmb 取项目的：单体信息只随项目保存它），或按 xmid 读项目下全部（BIM 单体除外，同 Tzxx_DAL.ReadXmDtgc），
        /// 带项目名称 xmmc、报建编号 bjbh（批量下载按它们建本地目录）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadDtgcxx(string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                string dtgcId = Item(list, "dtgcid");
                // The dtgcid branch converts the id to int and puts b.jnmb first so the project's
                // value appears ahead of the unit columns; the xmid branch treats a null
                // dtgc_sfBIM as 0, keeping those units, and orders by dtgcID.
                return dtgcId != null ? Ok(Query("select b.jnmb,a.*,b.* from scgl_xmdtgc as a left join scgl_xmxx as b on a.xmid = b.xmid where a.dtgcID = @dtgcID", null, "@dtgcID", Utilities.ToInt32(dtgcId)))
                    : Ok(Query("select a.*,b.xmmc,b.bjbh from scgl_xmdtgc as a left join scgl_xmxx as b on a.xmid = b.xmid where a.xmid = @xmid and isnull(a.dtgc_sfBIM,0)=0 order by a.dtgcID", null, "@xmid", Item(list, "xmid")));
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult UpdateXmxx(string xmid, string parameters)
        {
            return Run(() =>
            {
                // The row of scgl_xmxx whose xmid matches is updated from the parsed items, and Ok
                // is returned once UpdateRow finishes.
                UpdateRow("scgl_xmxx", "xmid", xmid, ToItems(parameters));
                return Ok();
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult UpdateDtgcxx(string dtgcID, string parameters)
        {
            // Done converts the BLL's update result into the SimpleResult.
            return Run(() => Done(new Xmjs_BLL().UpdateXmDtgc(dtgcID, ToItems(parameters))));
        }

        #endregion

        #region 编码

        /// <summary>
        /// 审查专业（xmsczy_com、xmsczy_name、fl、gczlb_com、CodeDesc）：按工程类别 fl（及工程子类别 gczlb_com），或按专业代码 xmsczy_com
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadSczyxx(string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                string sczy_com = Item(list, "xmsczy_com");
                // A given xmsczy_com is read as a tree node through Tzxx_BLL; otherwise the
                // code-table view Sczyxx is filtered by the parsed items.
                return Ok(sczy_com != null ? new Tzxx_BLL().ReadTreeNode(sczy_com) : Query(Sczyxx, list));
            });
        }

        /// <summary>
        /// 临时建筑（fl）的审查专业：同 Tzxx_DAL.ReadSczyLS 只有“绿色设计”，列同 ReadSczyxx
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadSczyLS(string parameters)
        {
            // The extra condition is appended after the view's "where 1=1", so it filters on the
            // outer alias xmsczy_name together with the parsed items.
            return Run(() => Ok(Query(Sczyxx + " and xmsczy_name = '绿色设计'", ToItems(parameters))));
        }

        /// <summary>
        /// gczlb_com is the character just before the first '0' in Code, e.g. Code "XY03" gives
        /// CharIndex 3 and SUBSTRING(Code,2,1) = "Y"; a code with no '0', or one starting with '0',
        /// gives a start below 1 and so an empty value.
        /// </summary>
        private const string Sczyxx = @"
select * from (
    select Code as xmsczy_com,CodeInfo as xmsczy_name,ParentCode as fl,SUBSTRING(Code,CharIndex('0',Code)-1,1) as gczlb_com,CodeDesc,OrderID
    from SGTSC_Code where CodeType = '审查专业'
) as tt where 1=1";

        /// <summary>
        /// 项目分派的审查专业（xmsczy_com, xmsczy）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadSczyxxByXmid(string xmid, string tzfl)
        {
            // Only assignments whose scr_sf is '0' are read, and distinct collapses repeated
            // specialty rows.
            return Run(() => Ok(Query("select distinct xmsczy_com,xmsczy from scgl_rwfp where xmid = @xmid and scr_sf = '0'", null, "@xmid", xmid)));
        }

        /// <summary>
        /// 图纸类别：按专业 ParentCode，或全部（带回复意见书的类别名称 hfmc，审查树把它放在“材料信息”下）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadTzlb(string parameters)
        {
            return Run(() =>
            {
                string zybh = Item(ToItems(parameters), "ParentCode");
                // A given ParentCode restricts the types to one specialty; without it every type
                // is read.
                DataTable dt = zybh != null ? new Tzxx_BLL().ReadTzlbxx(zybh) : new Tzxx_BLL().ReadTzlbxx();
                if (zybh == null)
                {
                    // The column is added only to the full list; because it has a DefaultValue,
                    // every row, existing ones included, reads the reply-letter name.
                    dt.Columns.Add(new DataColumn("hfmc", typeof(string)) { DefaultValue = "住建回复意见书" });
                }
                return Ok(dt);
            });
        }

        /// <summary>
        /// 某一编码类别（如 结构体系、基础形式）的全部编码
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadCodeInfo(string codeInfo)
        {
            // Codes come back in OrderID order; an unknown code type yields an empty table.
            return Run(() => Ok(Query("select Code,CodeInfo from SGTSC_Code where CodeType = @CodeType order by OrderID", null, "@CodeType", codeInfo)));
        }

        /// <summary>
        /// 设计等级（ParentCode = 工程类别）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadSjdj(string parameters)
        {
            // The code type is fixed; any filter such as ParentCode must come from the parsed
            // items.
            return Run(() => Ok(Query("select Code,CodeInfo from SGTSC_Code where CodeType = '设计等级'", ToItems(parameters))));
        }

        /// <summary>
        /// 勘察等级（ParentCode = 工程类别）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadKcdj(string parameters)
        {
            return Run(() => Ok(Query("select Code,CodeInfo from SGTSC_Code where CodeType = '勘察等级'", ToItems(parameters))));
        }

        /// <summary>
        /// 报送材料类型（d_scgl_bscl：gclb_com、zllx）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadCllx(string parameters)
        {
            return Run(() => Ok(Query("select * from d_scgl_bscl where 1=1", ToItems(parameters))));
        }

        /// <summary>
        /// 项目已上传的报送材料文件（scgl_bscl_upload：xmid、bscl_com）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadBscl(string parameters)
        {
            return Run(() => Ok(Query("select * from scgl_bscl_upload where 1=1", ToItems(parameters))));
        }

        #endregion

        #region 审查人与审查记录

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetScrsf(string xmid, string xmsczy_com, string userId, string userType)
        {
            return Run(() => Ok(new SczjBDPL().GetScrsf(xmid, xmsczy_com, userId)));
        }

        /// <summary>
        /// 专业的项目负责人（汇总人）身份；未分派时为空
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetHzrsf(string xmid, string xmsczy_com)
        {
            return Run(() =>
            {
                // The enum member is cast to its integer and passed as text to select the
                // project-lead role.
                DataTable dt = new SczjBDPL().ReadScr(xmid, xmsczy_com, ((int)Scrsf.项目负责人).ToString());
                // Only the first matching record is used; no assignment gives an empty string, not
                // a failure.
                return Ok(Utilities.HasData(dt) ? dt.Rows[0]["scr_sf"].ToString2() : string.Empty);
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadScjlb(string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                // sclc is converted to int, while xmid, xmsczy_com and scr_sf are passed as
                // strings, each null when absent from the items.
                return From(new SczjBDPL().ReadScjlb(Item(list, "xmid"), Utilities.ToInt32(Item(list, "sclc")), Item(list, "xmsczy_com"), Item(list, "scr_sf")));
            });
        }

        /// <summary>
        /// 新增审查记录；成功时 ResultMessage 为新的 scjlbID
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult CreateScjlb(string parameters)
        {
            return Run(() =>
            {
                FunctionResult<string> result = new SczjBDPL().CreateScjlb(ToItems(parameters));
                // Success means the BLL returned no message; ResultMessage then holds the new id,
                // otherwise the BLL's error text.
                return new SimpleResult() { ResultCode = result.Message == null, ResultMessage = result.Message == null ? result.Result : result.Message.Message };
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult UpdateScjlb(string xmid, int sclc_com, string sclx, string sczy_com, string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                // The BLL is built with WorkUser, and the reviewer role scr_sf is taken from the
                // items rather than from the method's own arguments.
                return Done(new SczjBDPL(WorkUser).UpdateScjlb(xmid, sclc_com, sczy_com, Item(list, "scr_sf"), list));
            });
        }

        #endregion
    }
}
