/*
 * Read-only service layer over Xmjdgz_DAL for project progress tracking. Every method forwards to
 * one DAL query and returns either the raw DataTable or a FunctionResult wrapping it. The list and
 * count methods pass WorkUser with the type filter. The ReadCurrentStep variants and their ReadHm
 * counterparts call the same DAL methods with different fixed arguments, so one DAL query serves
 * both views. The constructors only assign the DAL's database operator; no state is kept between
 * calls apart from WorkUser.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using Newtonsoft.Json;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    public class Xmjdgz_BLL
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="workUser"></param>
        public Xmjdgz_BLL(AppUser workUser)
        {
            // The _xmjdgzDal field initializer runs before this body even though the field is
            // declared further down, so assigning its DB here is valid.
            this.WorkUser = workUser;
            _xmjdgzDal.DB = new DatabaseOperator();
        }

        public Xmjdgz_BLL()
        {
            this._xmjdgzDal.DB = new DatabaseOperator();
        }

        public AppUser WorkUser { get; set; }

        Xmjdgz_DAL _xmjdgzDal = new Xmjdgz_DAL();

        #region Retrieve -- 方法名

        /// <summary>
        /// 取得项目进度跟踪列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmjdgzList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            // Set before the call because the DAL takes it as out and a C# out parameter has to be
            // assigned.
            allRecordCount = 0;
            // Results are ordered by xmid descending.
            DataTable dt = _xmjdgzDal.RetrieveXmjdgzList(condition, pageSize, pageIndex, " xmid desc", out allRecordCount, this.WorkUser, type);

            return new FunctionResult<DataTable>() { Result = dt };
        }

        ///<summary>
        ///GetXmjdgzCount
        ///</summary>
        ///<param name="condition">查询条件</param>
        ///<returns>int</returns>
        public FunctionResult<int> GetXmjdgzCount(List<IDataItem> condition, string type)
        {
            // WorkUser is passed before type here, the reverse of the other BLL count methods,
            // matching this DAL's own signature.
            int icount = _xmjdgzDal.GetXmjdgzCount(condition, WorkUser, type);
            return new FunctionResult<int>() { Result = icount };
        }
 
        ///<summary>
        ///获取施工总包监理单位名称
        ///</summary>
        ///<param name="xmid">项目Id</param>
        ///<returns>string</returns>
        public FunctionResult<string> ReadSchzrsf(string xmid,string xmsczy_com)
        {
             // The DAL's string is wrapped without a null or empty check.
             string str = _xmjdgzDal.ReadSchzrsf(xmid,xmsczy_com);
             return new FunctionResult<string>() { Result = str };
            
        }
 
        ///<summary>
        ///读取项目的程序历程
        ///</summary>
        ///<param name="xmid">项目Id</param>
        public FunctionResult<DataTable> Readscjl(string xmid, string sclc)
        {
            DataTable dt = _xmjdgzDal.Readscjl(xmid, sclc);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        
        ///<summary>
        ///读取项目的当前程序历程
        ///</summary> 
        /// <param name="xmid">项目ID</param>
        public DataTable ReadCurrentStep(string xmid, string sclc, string gclb_com, string gczlb_com,string sfbgxm,string clsfqq, string sfBIM)
        {
            // Passes the caller's filters through and fixes the seventh argument to "0".
            // ReadHmCurrentStep calls the same DAL method with "1" instead.
            return _xmjdgzDal.ReadCurrentStep(xmid, sclc, gclb_com, gczlb_com, sfbgxm,clsfqq, "0", sfBIM);
        }

        /// <summary>
        /// 读取项目的当前程序历程-建审服务-制证发送
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadCurrentStep_Jsfwzz(string xmid, string sclc, string gclb_com, string gczlb_com)
        {
            // Same pattern for a separate DAL query that takes only project, stage and the two
            // category codes, with no flag argument.
            return _xmjdgzDal.ReadCurrentStep_Jsfwzz(xmid, sclc, gclb_com, gczlb_com);
        }

        ///<summary>
        ///读取建设单位项目的当前程序历程--新剥离模式
        ///</summary> 
        /// <param name="xmid">项目ID</param>
        public DataTable ReadCurrentStep_Jsdw(string xmid, string sclc, string gclb_com, string gczlb_com,  string sfbgxm, string clsfqq, string sfBIM)
        {
            // Mirrors ReadCurrentStep for the Jsdw query: caller filters plus a fixed "0", while
            // ReadHmCurrentStep_Jsdw passes "1".
            return _xmjdgzDal.ReadCurrentStep_Jsdw(xmid, sclc, gclb_com, gczlb_com, sfbgxm, clsfqq, "0", sfBIM);
        }
        ///<summary>
        ///读取建设单位项目的当前程序历程--旧剥离模式
        ///</summary> 
        /// <param name="xmid">项目ID</param>
        public DataTable ReadCurrentStep_Jsdw_Old(string xmid, string sclc, string gclb_com, string gczlb_com, string sfbgxm)
        {
            // The Old variant takes no clsfqq, flag or sfBIM argument; ReadHmCurrentStep_Jsdw_Old
            // calls it with the three filter strings empty.
            return _xmjdgzDal.ReadCurrentStep_Jsdw_Old(xmid, sclc, gclb_com, gczlb_com, sfbgxm);
        }
        ///<summary>
        ///读取后面的当前程序历程
        ///</summary> 
        /// <param name="xmid">项目ID</param>
        public DataTable ReadHmCurrentStep(string xmid, string sclc)
        {
            // Reuses ReadCurrentStep with every filter empty, including sfBIM, and the flag set to
            // "1". Only xmid and sclc narrow the query.
            return _xmjdgzDal.ReadCurrentStep(xmid, sclc, "", "" , "", "","1","");
        }

        ///<summary>
        ///读取项目总排项目信息
        ///</summary>
        ///<param name="xmid">项目ID</param>
        public FunctionResult<DataTable> Readzzfwtjjlb(string xmid, string sclc)
        {
           DataTable dt= _xmjdgzDal.Readzzfwtjjlb(xmid, sclc);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        ///<summary>
        ///读取后面的当前程序历程-建设单位-新剥离模式
        ///</summary> 
        /// <param name="xmid">项目ID</param>
        public DataTable ReadHmCurrentStep_Jsdw(string xmid, string sclc)
        {
            // Same as ReadHmCurrentStep but against the Jsdw query: empty filters and flag "1".
            return _xmjdgzDal.ReadCurrentStep_Jsdw(xmid, sclc, "", "", "", "", "1","");
        }
        ///<summary>
        ///读取后面的当前程序历程-建设单位-旧剥离模式
        ///</summary> 
        /// <param name="xmid">项目ID</param>
        public DataTable ReadHmCurrentStep_Jsdw_Old(string xmid, string sclc)
        {
            // Calls the Old Jsdw query with gclb_com, gczlb_com and sfbgxm all empty.
            return _xmjdgzDal.ReadCurrentStep_Jsdw_Old(xmid, sclc, "", "", "");
        }

        ///<summary>
        ///读取历史执行情况登记当前程序历程
        ///</summary> 
        /// <param name="xmid">项目ID</param>
        public DataTable ReadLsCurrentStep(string xmid, string sclc)
        {
            return _xmjdgzDal.ReadLsCurrentStep(xmid, sclc);
        }
        
        ///<summary>
        ///读取项目咨询的当前程序历程
        ///</summary> 
        /// <param name="xmid">项目ID</param>
        public DataTable ReadXFZXCurrentStep(string xmid, string sclc)
        {
            return _xmjdgzDal.ReadXFZXCurrentStep(xmid, sclc);
        }
        
        ///<summary>
        ///读取项目的状态
        ///</summary>
        ///<param name="xmid">项目ID</param>
        ///<param name="sclc">程序历程</param>
        public FunctionResult<DataTable> ReadXmjdzt(string xmid, string sclc)
        {
            DataTable dt = _xmjdgzDal.ReadXmjdzt(xmid, sclc);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        ///<summary>
        ///读取建设单位项目的状态-旧剥离模式
        ///</summary>
        ///<param name="xmid">项目ID</param>
        ///<param name="sclc">程序历程</param>
        public FunctionResult<DataTable> ReadXmjdzt_Jsdw_Old(string xmid, string sclc)
        {
            DataTable dt = _xmjdgzDal.ReadXmjdzt_Jsdw_Old(xmid, sclc);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        ///<summary>
        ///读取项目
        ///</summary>
        ///<param name="xmid">项目ID</param>
        public DataTable ReadXmxx(string xmid)
        {
            // ReadXmxx and ReadSclc return the DAL tables directly, so an unmatched id yields
            // whatever the DAL returns, with no FunctionResult status.
            return _xmjdgzDal.ReadXmxx(xmid);
        }

        ///<summary>
        ///读取项目
        ///</summary>
        ///<param name="xmid">项目ID</param>
        public DataTable ReadSclc(string xmid, string sclc)
        {
            return _xmjdgzDal.ReadSclc(xmid, sclc);
        }
        ///<summary>
        ///读取项目
        ///</summary>
        ///<param name="xmid">项目ID</param>
        public FunctionResult<DataTable> ReadXmFszt(string xmid)
        {
            return new FunctionResult<DataTable>() { Result = _xmjdgzDal.ReadXmFszt(xmid) };
        }
        
        public FunctionResult<DataTable> ReadYsxx(string xmid,string sclc)
        {
            return new FunctionResult<DataTable>() { Result = _xmjdgzDal.ReadYsxx(xmid,sclc) };
        }
        #endregion

        #region 建审服务平台-制证发送
        /// <summary>
        /// 读取技审服务平台项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadJsxfhjlb(string xmid)
        {
            // Wraps the DAL table with a default status and no exception handling.
            return new FunctionResult<DataTable>() {
                Result = _xmjdgzDal.ReadJsxfhjlb(xmid)
            };
        }
        #endregion
    }
}
