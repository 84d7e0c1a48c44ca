/*
 * Lists, reads, creates, updates and deletes project records through Xmyh_DAL, logging some saves
 * through HospiceDAL. CreateXmxx builds a new row from the table schema, assigns a fresh xmid, and
 * auto-sets review fields when sjk_aqdj is 1 or 2. UpdateCsbsxx loads an existing row and merges
 * submitted items into it. The FunctionResult methods catch errors and report them, while
 * UpdateXmxx and the read methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using Bigdesk8;
using Bigdesk8.Data;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SGTSC.DAL;
using System.Web;

namespace SGTSC.BLL
{
    /// <summary>
    /// 隐患信息业务逻辑
    /// </summary>
    public class Xmyh_BLL
    {
        /// <summary>
        /// 工作用户
        /// </summary>
        public AppUser WorkUser { get; set; }

        private Xmyh_DAL _xmyhDal = new Xmyh_DAL();

        private HospiceDAL _HospiceDAL = new HospiceDAL();

        /// <summary>
        /// 初始化业务类 (需传入用户信息)
        /// </summary>
        public Xmyh_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _xmyhDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// Leaves WorkUser unset, yet the "save" branches of CreateXmxx and UpdateCsbsxx read
        /// WorkUser.LoginID for the log.
        /// </summary>
        public Xmyh_BLL()
        {
            _xmyhDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 安全隐患列表
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="pageSize">页面大小【以0大小时查询所有，忽略页码】</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="allRecordCount">输出总记录数</param>
        /// <param name="type">类型</param>
        /// <returns>隐患列表</returns>
        public FunctionResult<DataTable> RetrieveXmList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;

            // Sorted by yh_rq descending; WorkUser and type are handed to the DAL, which applies
            // them.
            DataTable dt = _xmyhDal.RetrieveXmList(WorkUser, condition, pageSize, pageIndex, "yh_rq desc", out allRecordCount, type);
            return new FunctionResult<DataTable>
            {
                Result = dt
            };
        }


        /// <summary>
        /// 获取项目信息
        /// </summary>
        public DataTable ReadXmxx(string xmid)
        {
            return _xmyhDal.ReadXmxx(xmid);
        }

        /// <summary>
        /// 获取确认数据
        /// </summary>
        public DataTable GetXmxx(string yh_sjzt)
        {
            return _xmyhDal.GetXmxx(yh_sjzt);
        }

        //保存项目隐患信息
        public string UpdateXmxx(DataTable dt)
        {
            // No try/catch here, so a failed save throws to the caller instead of returning an
            // Error result.
            _xmyhDal.submitChangeXmxx(dt);
            return "sucess";
        }
        /// <summary>
        /// 新增项目信息
        /// </summary>
        /// <param name="list"></param>
        /// <param name="czlx"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmxx(List<IDataItem> list , string czlx)
        {
            //获取项目信息的表结构
            DataTable dt = _xmyhDal.GetSchemaXmxx();
            //增加一行
            dt.Rows.Add(dt.NewRow());
            //把list的信息赋值给新增的行
            dt.Rows[0].ToDataRow(list);
            // The schema load, row add and ToDataRow run before this try, so a failure there
            // throws to the caller rather than becoming an Error result.
            try
            {
                //获取项目的id
                string xmid = _xmyhDal.Getxmid();
                string jsdwid = _xmyhDal.GetJsdwId();
                //安全等级为1或2时自动审核
                if (dt.Rows[0]["sjk_aqdj"].ToString() == "1"
                    || dt.Rows[0]["sjk_aqdj"].ToString() == "2")
                {
                    // Example: sjk_aqdj "2" sets yh_sjzt to "100", ccjg to "审" and yh_rq to now. A
                    // value of "3" or an empty value leaves those columns as the submitted items
                    // set them.
                    dt.Rows[0]["yh_sjzt"] = "100";
                    dt.Rows[0]["ccjg"] = "审";
                    dt.Rows[0]["yh_rq"] = DateTime.Now;
                }
                // xmid is assigned after ToDataRow, so any xmid in the submitted items is replaced
                // by the newly generated one, which is also the Result returned.
                dt.Rows[0]["xmid"] = xmid;
                #region 处理流程中的表单保存操作
                // Only "save" writes a log entry; other czlx values still save the row, just
                // without logging.
                switch (czlx)
                {
                    case "save":
                        _HospiceDAL.AppendLog(Operation.Save.ToString(), SystemName.Hospice.ToString(), xmid, 0, ModuleName.安全隐患.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                }
                #endregion
                //把DT信息传输到数据库
                _xmyhDal.submitChangeXmxx(dt);
                return new FunctionResult<string>()
                {
                    Result = xmid,
                };
            }
            catch (Exception ex)
            {
                _xmyhDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目信息失败：" + ex.Message);

            }

        }


        //修改项目信息
        public FunctionResult<string> UpdateCsbsxx(string xmid,List<IDataItem> list ,string czlx)
        {
            try
            {
                DataTable dtTable = _xmyhDal.ReadOnlyXmxx(xmid);
                // Same load-and-merge as create, but on an existing row. If xmid matches no row,
                // Rows[0] throws and the catch returns an Error result.
                dtTable.Rows[0].ToDataRow(list);

                switch (czlx)
                {
                    case "save":
                        // Logged under ModuleName.现场隐患, while CreateXmxx logs under 安全隐患.
                        _HospiceDAL.AppendLog(Operation.Update.ToString(), SystemName.Hospice.ToString(), xmid, 0, ModuleName.现场隐患.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                }
                _xmyhDal.submitChangeXmxx(dtTable);
                return new FunctionResult<string>()
                {
                    Result = "sucess",
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目信息失败：" + ex.Message);
            }

        }

        //删除项目隐患信息
        public FunctionResult DeleteXmxx(string xmid)
        {
            try
            {
                _xmyhDal.DeleteXmxx(xmid);
            }
            catch(Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Error, "删除失败：" + ex.Message);
            }
            // A default FunctionResult signals success; failures return the Error status with the
            // exception message.
            return new FunctionResult();
        }
    }
}
