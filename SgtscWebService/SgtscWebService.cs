/*
 * Exposes SOAP web methods that each check the encrypted token carried in the SOAP header before
 * doing any work. Run wraps methods that return SimpleResult and turns a refused token or any
 * thrown exception into ResultCode false with a message. Call wraps methods with plain return
 * types and throws a SoapException on refusal instead. The JSON parameters string becomes a
 * condition list through ToTable and ToItems, and Query, Delete, UpdateRow and InsertRow build SQL
 * from such lists through DatabaseOperator.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Bigdesk8;
using Bigdesk8.Data;
using Bigdesk8.Security;
using Newtonsoft.Json;
using SGTSC.BLL;
using SGTSC.Common;
using SGTSC.DAL;
using DataRelation = Bigdesk8.Data.DataRelation;

namespace SGTSC.WebService
{
    /// <summary>
    /// 审查专家客户端的数据服务：每个方法先核对 SparkSoapHeader 令牌中的用户，再交给业务层（SGTSC.BLL）或数据层（SGTSC.DAL）。
    /// 参数 parameters 为客户端 DataUtility.ToJson(DataUtility.ToDataTable(List&lt;IDataItem&gt;)) 的结果：第一行为值，第二行为各项的 DataRelation。
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public partial class SgtscWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// ASP.NET fills this field from the incoming header on methods marked
        /// SoapHeader("SparkSoapHeaderValue"); the attribute names the field, so renaming it breaks
        /// that binding, and it is null when the caller sent no header.
        /// </summary>
        public SparkSoapHeader SparkSoapHeaderValue;

        /// <summary>令牌核对通过的当前用户</summary>
        private AppUser WorkUser;

        #region 身份校验

        /// <summary>
        /// 解开令牌 "登录名|密码|时间"，按 g_User 中 SHA256 后的密码核对用户；通过返回 null，否则返回拒绝的原因
        /// </summary>
        private string CheckToken()
        {
            // A missing header or an empty token is refused before any decryption is attempted.
            if (SparkSoapHeaderValue == null || string.IsNullOrEmpty(SparkSoapHeaderValue.Token))
            {
                return "缺少身份令牌！";
            }
            string text;
            // Any exception from decryption is reported as an invalid token rather than passed on.
            try
            {
                text = AESUtilX.DecryptFromString(SparkSoapHeaderValue.Token);
            }
            catch (Exception)
            {
                return "身份令牌无效！";
            }
            // The login name is the text before the first '|' and the password is the text between
            // the first and last '|', so a password may itself contain '|'. For example, "a|b|c|t"
            // gives login a and password "b|c"; the part after the last '|' is not passed on.
            int first = text.IndexOf('|');
            int last = text.LastIndexOf('|');
            // A token with fewer than two separators is rejected; last <= first catches the case
            // of a single '|'.
            if (first < 0 || last <= first)
            {
                return "身份令牌无效！";
            }
            // Hashing happens here, so the token carries the plain password and InitAppUser
            // receives only its SHA256.
            FunctionResult<AppUser> user = new SundriesBFP().InitAppUser(text.Substring(0, first), SecurityUtility.SHA256(text.Substring(first + 1, last - first - 1)), "CS", null);
            // A null Result means the user was not accepted, and the refusal text is taken from
            // Message.Message.
            if (user.Result == null)
            {
                return user.Message.Message;
            }
            // ASMX creates a service instance per request, so WorkUser holds only the current
            // call's user and is set only when the check passes.
            WorkUser = user.Result;
            return null;
        }

        /// <summary>核对令牌后执行；拒绝或出错时返回 ResultCode = false 及原因</summary>
        private T Run<T>(Func<T> action) where T : SimpleResult, new()
        {
            // CheckToken runs inside the try so that an exception thrown while looking up the user
            // also comes back as a failed result.
            try
            {
                string refused = CheckToken();
                if (refused != null)
                {
                    return new T() { ResultCode = false, ResultMessage = refused };
                }
                return action();
            }
            catch (Exception e)
            {
                // Only the exception message reaches the client; the stack trace is dropped.
                return new T() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>返回值不带 ResultCode 的方法：拒绝时以 SoapException 告知客户端</summary>
        private T Call<T>(Func<T> action)
        {
            // Unlike Run, this has no catch, so exceptions from CheckToken or the action propagate
            // and ASP.NET reports them as SOAP faults.
            string refused = CheckToken();
            if (refused != null)
            {
                // ClientFaultCode marks the refusal as a fault of the caller's request rather than
                // a server error.
                throw new SoapException(refused, SoapException.ClientFaultCode);
            }
            return action();
        }

        #endregion

        #region 结果与参数转换

        private static SimpleResult Ok()
        {
            return new SimpleResult() { ResultCode = true };
        }

        /// <summary>
        /// The name is set on the caller's own table object, not on a copy.
        /// </summary>
        private static SimpleResult<T> Ok<T>(T value)
        {
            DataTable table = value as DataTable;
            // DataTable 须有表名才能序列化
            if (table != null && string.IsNullOrEmpty(table.TableName))
            {
                table.TableName = "dt";
            }
            return new SimpleResult<T>() { ResultCode = true, ResultObject = value };
        }

        private static SimpleResult<T> Fail<T>(string message)
        {
            return new SimpleResult<T>() { ResultCode = false, ResultMessage = message };
        }

        /// <summary>业务层 FunctionResult → SimpleResult：带异常信息即失败</summary>
        private static SimpleResult<T> From<T>(FunctionResult<T> result)
        {
            // A non-null Message counts as failure even when Result is also set, and that Result
            // is then discarded.
            return result.Message == null ? Ok(result.Result) : Fail<T>(result.Message.Message);
        }

        private static SimpleResult Done(FunctionResult result)
        {
            return new SimpleResult() { ResultCode = result.Message == null, ResultMessage = result.Message == null ? null : result.Message.Message };
        }

        /// <summary>parameters → 两行的 DataTable（值、关系）</summary>
        private static DataTable ToTable(string json)
        {
            // A null or empty string is read as an empty array and gives a table with no rows; a
            // JSON null literal deserializes to null and is replaced by an empty table.
            return JsonConvert.DeserializeObject<DataTable>(string.IsNullOrEmpty(json) ? "[]" : json) ?? new DataTable();
        }

        /// <summary>parameters → List&lt;IDataItem&gt;</summary>
        private static List<IDataItem> ToItems(string json)
        {
            DataTable table = ToTable(json);
            List<IDataItem> list = new List<IDataItem>();
            // No rows means no conditions, so an empty list comes back.
            if (table.Rows.Count == 0)
            {
                return list;
            }
            foreach (DataColumn column in table.Columns)
            {
                // The relation defaults to Equal only when there is no second row; a second-row
                // value that fails to parse leaves relation at default(DataRelation), the enum's
                // zero value.
                DataRelation relation = DataRelation.Equal;
                if (table.Rows.Count > 1)
                {
                    Enum.TryParse(table.Rows[1][column].ToString2(), out relation);
                }
                // For example,
                // [{"LoginName":"zj","Status":"1"},{"LoginName":"Equal","Status":"Equal"}] gives
                // two items, LoginName = zj and Status = 1, both with relation Equal.
                list.Add(new DataItem() { ItemName = column.ColumnName, ItemData = table.Rows[0][column].ToString2(), ItemRelation = relation });
            }
            return list;
        }

        /// <summary>列表中某项的值，没有时为 null</summary>
        private static string Item(List<IDataItem> list, string name)
        {
            IDataItem item = DataUtility.GetDataItem(list, name);
            return item == null ? null : item.ItemData;
        }

        #endregion

        #region 按条件读写（业务层没有对应方法的操作）

        /// <summary>sql 以 "where ..." 结尾，条件列表逐项追加为 " and 列 关系 @参数"</summary>
        private static DataTable Query(string sql, List<IDataItem> list, params object[] nameValues)
        {
            DatabaseOperator db = new DatabaseOperator();
            // The name/value parameters go into the collection first, and GetSearchClause then
            // adds each condition's parameters to that same collection, so fixed names and
            // condition names must not clash.
            SqlParameterCollection pc = Parameters(db, nameValues);
            DataUtility.GetSearchClause(list, pc, ref sql);
            return db.ExeSqlForDataTable(sql, pc, "dt");
        }

        private static string QueryString(string sql, params object[] nameValues)
        {
            DatabaseOperator db = new DatabaseOperator();
            return db.ExeSqlForString(sql, Parameters(db, nameValues));
        }

        /// <summary>按条件删除；条件为空时不删除</summary>
        private static int Delete(string table, List<IDataItem> list)
        {
            DatabaseOperator db = new DatabaseOperator();
            SqlParameterCollection pc = db.CreateSqlParameterCollection();
            string where = string.Empty;
            // The clause starts empty, so it stays empty only when the list produced no condition.
            DataUtility.GetSearchClause(list, pc, ref where);
            if (where.Length == 0)
            {
                // Throwing here keeps an empty condition list from becoming a delete of every row.
                throw new ArgumentException("删除条件为空！");
            }
            // "where 1=1" lets the appended clauses, which begin with " and", follow directly.
            return db.ExecuteNonQuerySql("delete from " + table + " where 1=1" + where, pc);
        }

        /// <summary>把列表中的值写入主键为 key 的行（行须存在）</summary>
        private static void UpdateRow(string table, string keyName, object key, List<IDataItem> list)
        {
            DatabaseOperator db = new DatabaseOperator();
            SqlParameterCollection pc = Parameters(db, "@" + keyName, key);
            // The same select text and parameters are passed to Update together with the edited
            // table.
            string sql = "select * from " + table + " where " + keyName + " = @" + keyName;
            DataTable dt = db.ExeSqlForDataTable(sql, pc, "dt");
            // Under Run this ArgumentException becomes a failed result carrying this message.
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("未找到要修改的记录！");
            }
            // Only the first row is edited; if the key matched several rows, the others are left
            // as they are.
            DataUtility.ToDataRow(list, dt.Rows[0]);
            db.Update(sql, pc, dt);
        }

        /// <summary>新增一行，主键取 max + 1，返回新主键</summary>
        private static string InsertRow(string table, string keyName, List<IDataItem> list)
        {
            DatabaseOperator db = new DatabaseOperator();
            // "where 1=2" returns no rows but gives the table's columns, so NewRow has the full
            // schema.
            string sql = "select * from " + table + " where 1=2";
            DataTable dt = db.ExeSqlForDataTable(sql, null, "dt");
            DataRow row = dt.NewRow();
            DataUtility.ToDataRow(list, row);
            // The key is assigned after ToDataRow, so any key value in the list is overwritten.
            // For example, existing keys 1, 2 and 7 give 8; for an empty table max returns null,
            // and the fallback 0 passed to ToInt32 makes the first key 1.
            row[keyName] = Utilities.ToInt32(db.ExeSqlForObject("select max(" + keyName + ") from " + table, null), 0) + 1;
            dt.Rows.Add(row);
            db.Update(sql, null, dt);
            return row[keyName].ToString();
        }

        private static SqlParameterCollection Parameters(DBOperator db, params object[] nameValues)
        {
            SqlParameterCollection pc = db.CreateSqlParameterCollection();
            // Elements are read as (name, value) pairs; a trailing name with no value is skipped,
            // so ("@id", 5, "@x") adds only @id.
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                pc.Add((string)nameValues[i], nameValues[i + 1]);
            }
            return pc;
        }

        #endregion

        #region 连接、提醒、版本、地址

        /// <summary>
        /// 检测数据服务器是否连接正常
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public bool CheckConnect()
        {
            // Because this goes through Call, a bad token arrives as a SOAP fault rather than
            // false; the scalar is compared as the text "1".
            return Call(() => QueryString("select 1") == "1");
        }

        /// <summary>
        /// 未读公文通知的提醒文字；没有未读时为空
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> CheckTZ(string userId)
        {
            return Run(() =>
            {
                int count;
                // Only the out count is used and the returned list is ignored; the user is built
                // from userId, not taken from WorkUser.
                new GwtzBDPL().ReceiveInfoList(new AppUser() { LoginID = userId }, 1, 0, "SendDate desc", out count, "0");
                // For example, a count of 3 produces the message with 3 in it, and a count of 0
                // produces an empty string.
                return Ok(count > 0 ? "您有" + count + "条未读的通知公告，请及时查看！" : string.Empty);
            });
        }

        /// <summary>
        /// 子系统版本检查：返回 { 最新版本, 是否需要更新("1"/"0") }
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public string[] CheckVersion(string zzjgdm, string program, string localVersion)
        {
            return Call(() =>
            {
                string version = ConfigManager.GetConfigByName("Version");
                // Any difference from the configured Version, higher or lower, asks for an update.
                // For example, a configured "B" and a local "A" give {"B","1"}; zzjgdm and program
                // are not used.
                return new string[] { version, version == localVersion ? "0" : "1" };
            });
        }

        /// <summary>
        /// 服务器地址（SeverUrl、UploadServerUrl、SignedServerUrl ...）取自 appSettings
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetUrl(string UrlType)
        {
            // UrlType is used directly as the name of the setting.
            return Run(() => Ok(ConfigManager.GetConfigByName(UrlType)));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetTzUrl()
        {
            return Run(() => Ok(ConfigManager.GetConfigByName("TzUrl")));
        }

        /// <summary>
        /// 绿标数字化系统 CAD 数据转换工具等的配置（appSettings）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetLvJianCADConfig(string configName)
        {
            return Run(() =>
            {
                string value = ConfigManager.GetConfigByName(configName);
                // Unlike GetUrl, a missing setting is reported as a failure whose message contains
                // the name.
                return value == null ? Fail<string>("未配置" + configName + "！") : Ok(value);
            });
        }

        #endregion

        #region 用户

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadUser(string parameters)
        {
            // Conditions from parameters follow "where 1=1"; empty parameters return all users.
            return Run(() => Ok(Query("select * from g_User where 1=1", ToItems(parameters))));
        }

        /// <summary>
        /// 读取用户资料及其专家信息
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadUser_Zj(string parameters)
        {
            // Wrapping the join in the derived table tt lets conditions name the joined columns
            // scrID and xm like user columns. The left join keeps users with no expert row, and
            // for them scrID and xm are null.
            return Run(() => Ok(Query("select * from (select a.*,b.scrID,b.xm from g_User as a left join jggl_scry as b on a.UserID = b.UserID) as tt where 1=1", ToItems(parameters))));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult UpdateUser(string userID, string parameters)
        {
            return Run(() =>
            {
                // Only an exception makes the result fail; any value UpdateUser returns is not
                // inspected.
                new SundriesBFP().UpdateUser(ToItems(parameters), Utilities.ToInt32(userID));
                return Ok();
            });
        }

        /// <summary>
        /// 密码规则说明（appSettings PasswordRuleMsg）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public string GetPasswordRuleMsg()
        {
            return Call(() => ConfigManager.GetConfigByName("PasswordRuleMsg"));
        }

        /// <summary>
        /// 密码是否符合 appSettings PasswordRule 的正则
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public bool CheckPasswordStrength(string password)
        {
            // A null password is tested as an empty string, and the pattern is read from
            // configuration on every call.
            return Call(() => Regex.IsMatch(password ?? string.Empty, ConfigManager.GetConfigByName("PasswordRule")));
        }

        #endregion

        /// <summary>图纸文件存储的物理路径（相对路径按站点目录）</summary>
        private static string StorePath(params string[] parts)
        {
            // Path.Combine keeps an absolute configured path as it is, so only a relative one is
            // placed under the site directory; null parts are combined as empty strings and add
            // nothing.
            string path = Path.Combine(HttpRuntime.AppDomainAppPath, ConfigManager.GetStorTzFileAddress());
            foreach (string part in parts)
            {
                path = Path.Combine(path, part ?? string.Empty);
            }
            return path;
        }
    }
}
