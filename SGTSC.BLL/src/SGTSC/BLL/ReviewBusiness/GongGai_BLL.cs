/*
 * Business layer for technical-review project records. Each method either hands paging conditions
 * and a fixed sort clause to the GongGai_DAL held in _ggDAL and wraps what comes back in a
 * FunctionResult, or reads a table, copies page items into its first row with
 * DataUtility.ToDataRow and submits it back, turning exceptions into error results that carry the
 * message. CreateXmxx is the method here that runs a transaction: it creates a project row and a
 * round row that share one new project ID. Two helpers format text: a JSON-like file-name string,
 * and a dictionary parsed from a certificate XML reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC;
using SGTSC.Common;
using SGTSC.DAL;


namespace SGTSC.BLL.ReviewBusiness
{
    /// <summary>
    /// 工改项目技审相关处理类
    /// </summary>
    public class GongGai_BLL
    {
        /// <summary>
        /// 当前操作用户
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        ///图纸核验
        /// </summary>
        private SGTSC.DAL.ReviewBusiness.GongGai_DAL _ggDAL = new SGTSC.DAL.ReviewBusiness.GongGai_DAL();


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="workUser">当前操作用户</param>
        public GongGai_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            // Each instance gets its own DatabaseOperator, and the transaction in CreateXmxx runs
            // on this operator.
            _ggDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public GongGai_BLL()
        {
            // WorkUser stays null with this constructor.
            _ggDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 检索列表
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <param name="type">0：待应用记录  1：待确认记录 2：已确认及失效记录</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrievePrjConfirmList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            // The out parameter has to be assigned before the call; the DAL then writes the real
            // total through its own out parameter.
            allRecordCount = 0;

            // Sorts newest first by CreateTime; the string is passed to the DAL as the sort
            // clause.
            string orderby = "CreateTime desc";
            DataTable dt = _ggDAL.RetrievePrjConfirmList(condition, pageSize, pageIndex, orderby, out allRecordCount, type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 获取条数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="type">0：待应用记录  1：待确认记录 2：已确认及失效记录</param>
        /// <returns></returns>
        public FunctionResult<int> GetPrjConfirmCount(List<IDataItem> condition, string type)
        {
            // Takes the same condition and type values as RetrievePrjConfirmList, so a page and
            // its total can be fetched as a pair.
            int count = _ggDAL.GetPrjConfirmCount(condition, type);
            return new FunctionResult<int>()
            {
                Result = count
            };
        }

        /// <summary>
        /// 检索唯一属性
        /// </summary>
        /// <param name="RowGuid">唯一属性</param>
        /// <returns></returns>
        public DataTable ReadPrjConfirmByRowGuid(string RowGuid)
        {
            // Returned as a bare DataTable with no FunctionResult wrapper and no try block, so
            // callers check for rows themselves and DAL exceptions reach them.
            DataTable dt = _ggDAL.ReadPrjConfirmByRowGuid(RowGuid);
            return dt;
        }
        /// <summary>
        /// 检索列表
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmxxList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            // No direction is given, so the list is ordered by sc_jsrq ascending.
            string orderby = "sc_jsrq";
            DataTable dt = _ggDAL.RetrieveXmxxList(condition, pageSize, pageIndex, orderby, out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 创建项目基本信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateXmxx(List<IDataItem> list)
        {
            // These schema reads and the row setup run before the try block, so an exception here
            // reaches the caller instead of becoming an error result.
            DataTable dt = _ggDAL.GetSchemaXmxx();
            DataTable dt2 = _ggDAL.GetSchemaSclc();
            dt.Rows.Add(dt.NewRow());
            // Page items are copied in before xmid is set, so the generated xmid below replaces
            // any xmid value the list carried.
            DataUtility.ToDataRow(list, dt.Rows[0]);
            dt2.Rows.Add(dt2.NewRow());
            try
            {
                // The transaction starts before the IDs are generated, so the ID lookups and both
                // writes share it.
                _ggDAL.DB.BeginTransaction();
                string xmid = _ggDAL.Getxmid();
                string recid = _ggDAL.GetRecId();
                // The same new xmid links the project row and its round row.
                dt.Rows[0]["xmid"] = xmid;
                dt2.Rows[0]["xmid"] = xmid;
                dt2.Rows[0]["RecId"] = recid;
                // The first round is numbered 0 and marked edit-complete.
                dt2.Rows[0]["sclc"] = 0;
                dt2.Rows[0]["DataState"] = XmDataState.EditComplete; //设为编辑完成
                _ggDAL.SubmitXmxx(dt);

                bool _isNew = true;
                // Read on the same operator after SubmitXmxx; if a round row already exists for
                // this xmid, dt2 is not inserted. Otherwise it is.
                if (Utilities.HasData(_ggDAL.ReadOnlySclc(xmid)))
                {
                    _isNew = false;
                }

                if (_isNew)
                {
                    _ggDAL.SubmitSclc(dt2);
                }
                // Commit happens only after both writes, and the new xmid is the result.
                _ggDAL.DB.CommitTransaction();
                return new FunctionResult<string>()
                {
                    Result = xmid
                };
            }
            catch (Exception ex)
            {
                // The rollback runs on the operator's transaction started at the top of the try
                // block.
                _ggDAL.DB.RollbackTransaction();
                // The caller gets no xmid here, only the status and the message.
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新项目基本信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list)
        {
            try
            {
                // If xmid matches no row, Rows[0] throws and the catch below turns it into an
                // error result.
                DataTable dt = _ggDAL.ReadOnlyXmxx(xmid);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                _ggDAL.SubmitXmxx(dt);
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新标段表项目基本信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateProjectBiaoDuan(string RowGuid, List<IDataItem> list)
        {
            try
            {
                DataTable dt = _ggDAL.ReadOnlyProjectBiaoDuan(RowGuid);
                // As in UpdateXmxx, an unmatched RowGuid makes Rows[0] throw, which becomes the
                // error result.
                DataUtility.ToDataRow(list, dt.Rows[0]);
                _ggDAL.SubmitProjectBiaoDuan(dt);
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新标段表项目信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 检索项目标段
        /// </summary>
        /// <param name="RowGuid">唯一记录值</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadOnlyProjectBiaoDuan(string RowGuid)
        {
            // No try block: DAL exceptions go to the caller, and an empty table comes back as a
            // success with no rows.
            DataTable dt = _ggDAL.ReadOnlyProjectBiaoDuan(RowGuid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// ReadOnlyProjectInfo_Basic 检索项目标段
        /// </summary>
        /// <param name="RowGuid">唯一记录值</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadOnlyProjectInfo_Basic(string RowGuid)
        {
            DataTable dt = _ggDAL.ReadOnlyProjectInfo_Basic(RowGuid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 检索项目标段的单体工程信息
        /// </summary>
        /// <param name="RowGuid">唯一记录值</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadOnlyProjectBiaoDuan_GCDetail(string RowGuid)
        {
            DataTable dt = _ggDAL.ReadOnlyProjectBiaoDuan_GCDetail(RowGuid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }


        /// <summary>
        /// 检索建设单位、设计、施工、监理单位信息
        /// </summary>
        /// <param name="RowGuid">唯一记录值</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadOnlyProjectBiaoDuan_UnitInfo(string RowGuid)
        {
            DataTable dt = _ggDAL.ReadOnlyProjectBiaoDuan_UnitInfo(RowGuid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取项目基本信息的录入状态
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetXmxxPointState(string xmid)
        {
            DataTable dt = _ggDAL.GetXmxxPointState(xmid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 检索列表  -- 工改
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <param name="type">0：待核验记录  1：待确认记录 2：已确认及失效记录</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveTzxxVerifyList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;

            // Newest first by sc_bsrq.
            string orderby = "sc_bsrq desc";
            DataTable dt = _ggDAL.RetrieveTzxxVerifyList(condition, pageSize, pageIndex, orderby, out allRecordCount, type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 获取条数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="type">0：待核验记录  1：待确认记录 2：已确认及失效记录</param>
        /// <returns></returns>
        public FunctionResult<int> GetTzxxVerifyCount(List<IDataItem> condition, string type)
        {
            int count = _ggDAL.GetTzxxVerifyCount(condition, type);
            return new FunctionResult<int>()
            {
                Result = count
            };
        }


        /// <summary>
        /// 更新图纸核验数据
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="sclc">轮次</param>
        /// <param name="list">数据集合</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateTzxxVerify(string xmid, string sclc, List<IDataItem> list)
        {
            try
            {
                // The row is found by both xmid and round; a pair with no row makes Rows[0] throw,
                // which becomes the error result.
                DataTable dt = _ggDAL.ReadOnlySclc(xmid, sclc);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                _ggDAL.SubmitSclc(dt);
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新图纸核验数据失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 获取建设单位数据
        /// </summary>
        /// <param name="tyshxydm">统一社会信用代码</param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetJSDW(string tyshxydm)
        {
            DataTable dt = _ggDAL.GetJSDW(tyshxydm);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取施工单位数据
        /// </summary>
        /// <param name="tyshxydm">统一社会信用代码</param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetSJDW(string tyshxydm)
        {
            DataTable dt = _ggDAL.GetSJDW(tyshxydm);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 格式化文件名称json数据
        /// </summary>
        /// <param name="filename">文件名称</param>
        /// <returns></returns>
        public string FormatFileName2Json(string filename)
        {
            // The key is written without quotes and the value is inserted as given. For example
            // "a.pdf" gives {FileName:"a.pdf"}, and null or empty gives {FileName:""}.
            StringBuilder strbuild = new StringBuilder();
            strbuild.Append("{");
            if (!string.IsNullOrEmpty(filename))
            {
                strbuild.Append("FileName:\"" + filename + "\"");
            }
            else
            {
                strbuild.Append("FileName:\"\"");
            }
            strbuild.Append("}");
            return strbuild.ToString();
        }

        /// <summary>
        /// 获取合格证数据
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public DataTable GetXmxxHgzData(string xmid)
        {
            DataTable dt = _ggDAL.GetXmxxHgzData(xmid);
            return dt;
        }
        /// <summary>
        /// 格式化合格证返回xml
        /// </summary>
        /// <param name="xmlString">返回xml信息</param>
        /// <returns></returns>
        public Dictionary<string, string> FormatHGZXML(string xmlString)
        {
            // The four keys are preset to empty strings so callers find them even when no entry
            // reports success.
            Dictionary<string, string> returndata = new Dictionary<string, string>();
            returndata.Add("Hgzbh", "");
            returndata.Add("Hgzscrq", "");
            returndata.Add("HgzUrl", "");
            returndata.Add("HgzPdf", "");
            //格式化合格证xml
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            // With XmlResolver set to null on both the document and the reader, external resources
            // referenced by the XML are not fetched while loading.
            xmlDocument.XmlResolver = null;
            System.IO.StringReader stringReader = new System.IO.StringReader(xmlString);
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(stringReader);
            xmlReader.XmlResolver = null;
            //解析
            xmlDocument.Load(xmlReader);
            // Walks only the direct children of the root element. There is no try block, so
            // malformed XML, or a child without ReturnValue (null node), throws to the caller.
            System.Xml.XmlNodeList xmlNodeList = xmlDocument.DocumentElement.ChildNodes;
            foreach (System.Xml.XmlNode item in xmlNodeList)
            {
                //判断返回状态，是否成功
                System.Xml.XmlNode rcstr = item.SelectSingleNode("ReturnValue");
                // Only a ReturnValue of exactly "0" counts as success; any other child is skipped.
                if (rcstr.InnerText == "0")
                {
                    //成功
                    System.Xml.XmlNodeList hgzXmlNodeList = item.SelectSingleNode("Hgz").ChildNodes;
                    foreach (System.Xml.XmlNode childitem in hgzXmlNodeList)
                    {
                        // Each child of Hgz is stored under its element name. Names matching the
                        // preset keys overwrite them, other names add new keys, and if several
                        // children succeed the later values win.
                        returndata[childitem.Name] = childitem.InnerText;
                    }
                }
            }
            return returndata;
        }
    }

}
