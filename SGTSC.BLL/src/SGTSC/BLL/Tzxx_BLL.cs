using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    /// <summary>
    /// Thin pass-through to Tzxx_DAL for project, investment item, discipline and category reads.
    /// </summary>
    public class Tzxx_BLL
    {
        public AppUser WorkUser { get; set; }
        private readonly Tzxx_DAL _tzxxDal = new Tzxx_DAL();

        /// <summary>
        /// WorkUser is stored but no method here reads it.
        /// </summary>
        public Tzxx_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._tzxxDal.DB = new DatabaseOperator();
        }

        public Tzxx_BLL()
        {
            this._tzxxDal.DB = new DatabaseOperator();
        }
        /// <summary>
        ///根据项目id读取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            return this._tzxxDal.ReadXmxx(xmid);
        }
        /// <summary>
        /// 根据工程项目ID获取项目主键
        /// </summary>
        /// <param name="dtgcId">单体工程ID</param>
        /// <returns></returns>
        public FunctionResult<string> GetXmidbyDtgcId(string dtgcId)
        {
            var data = this._tzxxDal.GetXmidbyDtgcId(dtgcId);
            return new FunctionResult<string>
            {
                Result = data
            };
        }

        /// <summary>
        /// 根据工程项目ID获取工程类别
        /// </summary>
        /// <param name="dtgcId">单体工程id</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadGclbByDtgcId(string dtgcId)
        {
            var data = this._tzxxDal.ReadGclbByDtgcId(dtgcId);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }

        /// <summary>
        /// 根据项目Id读取工程类别
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadGclbByXmid(string xmid)
        {
            var data = this._tzxxDal.ReadGclbByXmid(xmid);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }

        //返回施工次数的项目列表
        public FunctionResult<DataTable> GetSclcDataTable(string xmid, string dtgcId)
        {
            var data = this._tzxxDal.GetSclcDataTable(xmid, dtgcId);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }

        /// <summary>
        /// 读取审查专业信息(专项)--添加投资信息的审查模块
        /// </summary>
        /// <returns></returns>
        public DataTable ReadSczyxx_Zx()
        {
            // Special-review disciplines, kept apart from the gclb/gczlb_com overloads below.
            return this._tzxxDal.ReadSczyxx_Zx();
        }

        /// <summary>
        /// 读取审查专业信息
        /// </summary>
        /// <param name="gclb"> 工程类别 1民用建筑  2工业建筑  3市政公用</param>
        /// <param name="gczlb_com">改革后 工程专业类别</param>
        /// <returns></returns>
        public DataTable ReadSczyxx(string gclb, string gczlb_com)
        {
            return this._tzxxDal.ReadSczyxx(gclb, gczlb_com);
        }

        /// <summary>
        /// 根据工程类别读取审查专业信息
        /// </summary>
        /// <param name="gczlb_com">改革后 工程专业类别</param>
        /// <returns></returns>
        public DataTable ReadSczyxx(string gczlb_com)
        {
            // Overload filtering only by gczlb_com, without gclb.
            return this._tzxxDal.ReadSczyxx(gczlb_com);
        }

        /// <summary>
        /// 读取审查专业历史信息
        /// </summary>
        /// <param name="gclb"> 工程类别 1民用建筑  2工业建筑  3市政公用</param>
        /// <returns></returns>
        public DataTable ReadSczyLS(string gclb)
        {
            return this._tzxxDal.ReadSczyLS(gclb);
        }

        /// <summary>
        /// 读取审查范围信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadClxx()
        {
            return this._tzxxDal.ReadClxx();
        }

        /// <summary>
        /// 读取专业-详情审查范围信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadClxx(Sclx sclx, string tzlb)
        {
            return this._tzxxDal.ReadClxx(sclx, tzlb);
        }

        /// <summary>
        ///  专项-读取投资类别信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadTzlbxx_Zx()
        {
            return this._tzxxDal.ReadTzlbxx_Zx();
        }
        /// <summary>
        /// 读取投资类别信息
        /// </summary>
        /// <param name="zybh">专业编号</param>
        /// <returns></returns>
        public DataTable ReadTzlbxx(string zybh)
        {
            return this._tzxxDal.ReadTzlbxx(zybh);
        }

        /// <summary>
        /// 读取投资类别信息-管线、轨道类型
        /// </summary>
        /// <returns></returns>
        public DataTable ReadTzlbxx()
        {
            return this._tzxxDal.ReadTzlbxx();
        }
        /// <summary>
        /// 读取监理投资类别信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadHgTzlbxx()
        {
            return this._tzxxDal.ReadHgTzlbxx();
        }
        /// <summary>
        /// 现况调查-轨道、地铁、电力跨越
        /// </summary>
        /// <param name="zybh"></param>
        /// <param name="Isjrjss"></param>
        /// <returns></returns>
        public DataTable ReadTzlbxx(string zybh, bool Isjrjss)
        {
            // Isjrjss is forwarded unchanged to pick the rows for this overload.
            return this._tzxxDal.ReadTzlbxx(zybh, Isjrjss);
        }
        /// <summary>
        /// 判断有没有只有"会签意见书"文件本专业有不齐全的
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public bool IsHfyjs(string xmid, string sclc_com)
        {
            return this._tzxxDal.IsHfyjs(xmid, sclc_com);
        }
        /// <summary>
        /// 获取报告选择数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="dtgcId"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBlxzData(List<IDataItem> list, string dtgcId, string sclc)
        {
            var data = this._tzxxDal.GetBlxzData(list, dtgcId, sclc);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }


        /// <summary>
        /// 读取投资信息-列称
        /// </summary>
        /// <param name="list"></param>
        /// <param name="dtgcId"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadTzxx_lc(List<IDataItem> list, string dtgcId, string sclc)
        {
            return this._tzxxDal.ReadTzxx_lc(list, dtgcId, sclc);
        }


        /// <summary>
        /// 读取提资子项信息-类称
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public DataTable ReadChildData_lc(List<IDataItem> list, string dtgcId, string tzxxId, string sclc_com)
        {
            // Overload narrowed to a single tzxxId; the other overload covers the whole dtgcId.
            return this._tzxxDal.ReadChildData_lc(list, dtgcId, tzxxId, sclc_com);
        }


        /// <summary>
        /// 读取提资子项信息-类称
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public DataTable ReadChildData_lc(List<IDataItem> list, string dtgcId, string sclc_com)
        {
            return this._tzxxDal.ReadChildData_lc(list, dtgcId, sclc_com);
        }

        /// <summary>
        /// 读取提资信息(第二步-专项“有无变更”专用)
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <returns></returns>
        public DataTable ReadTzxx(string dtgcId, string tzfl, string sczy_com,string tzlb_com)
        {
            return this._tzxxDal.ReadTzxx(dtgcId, tzfl, sczy_com, tzlb_com);
        }

        /// <summary>
        /// 读取提资信息(Signature专用)
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadTzxx_Signature(string xmid)
        {
            return this._tzxxDal.ReadTzxx_Signature(xmid);
        }

        /// <summary>
        /// 返回子项数据表
        /// </summary>
        /// <param name="tzxxID">投资信息主键</param>
        /// <returns></returns>
        public DataTable ReadChildData(string tzxxID, string sclc)
        {
            return this._tzxxDal.ReadChildData(tzxxID, sclc);
        }

        /// <summary>
        /// 根据单体工程Id读取投资信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadAllTzxxByDtgcId(List<IDataItem> list, string dtgcID)
        {
            return this._tzxxDal.ReadAllTzxxByDtgcId(list, dtgcID);
        }


        /// <summary>
        /// 读取提资信息(Signature专用)
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <returns></returns>
        public DataTable ReadTzxx_Signature(List<IDataItem> list, string dtgcId, string tzfl_com)
        {
            // Three ReadTzxx_Signature overloads query differently: by xmid, by dtgcId with
            // tzfl_com, or by dtgcId alone.
            return this._tzxxDal.ReadTzxx_Signature(list, dtgcId, tzfl_com);
        }


        /// <summary>
        /// 读取提资信息
        /// </summary>
        /// <param name="xmId"></param>
        /// <returns></returns>
        public DataTable ReadGzTzxxByDtgcID(string xmId)
        {
            return this._tzxxDal.ReadGzTzxxByDtgcID(xmId);
        }


        /// <summary>
        /// 读取提资信息(第二步到第四步专用)
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <returns></returns>
        public DataTable ReadTzxx_Signature(List<IDataItem> list, string dtgcId)
        {
            return this._tzxxDal.ReadTzxx_Signature(list, dtgcId);
        }



        /// <summary>
        /// 根据项目Id读取项目工程模块
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmDtgc(string xmid)
        {
            var data = this._tzxxDal.ReadXmDtgc(xmid);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }

        /// <summary>
        /// 根据项目Id读取项目数据表
        /// </summary>
        /// <param name="xmId"></param>
        /// <returns></returns>
        public DataTable ReadDtgcxxByXmid(string xmId)
        {
            return this._tzxxDal.ReadDtgcxxByXmid(xmId);
        }

        /// <summary>
        /// 检索一键出图列表
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="pageSize">页面尺寸</param>
        /// <param name="pageIndex">页面索引</param>
        /// <param name="allRecordCount">总记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveYjList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,string dtgcId)
        {
            //检索结果
            allRecordCount = 0;

            //执行函数，并返回执行结果
            var data = this._tzxxDal.RetrieveYjList(condition, pageSize, pageIndex, "sclc_com,xmsczy_com,scyjbID ", out allRecordCount, dtgcId);
            // Order is fixed as sclc_com, then xmsczy_com, then scyjbID.
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }
        
        /// <summary>
        /// 读取树形菜单
        /// </summary>
        /// <param name="sczy_com">专业</param>
        /// <returns>树形菜单</returns>
        public DataTable ReadTreeNode(string sczy_com)
        {
            return this._tzxxDal.ReadTreeNode(sczy_com);
        }
        /// <summary>
        /// 读取变更审查项目投资数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadTzxx_BG(string xmid)
        {
            return this._tzxxDal.ReadTzxx_BG(xmid);
        }
        /// <summary>
        /// 读取重新申报项目投资数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadTzxx_Change(string xmid)
        {
            return this._tzxxDal.ReadTzxx_Change(xmid);
        }

    }
}
