/*
 * Business layer that sends code lookups, login and registration, attachment records, project
 * state, SMS records and report-number requests to one HospiceDAL, and wraps most DAL results in a
 * FunctionResult. The constructor gives that DAL two DatabaseOperator instances, and all data
 * access in the class goes through it, so the rollbacks that some create methods call after a
 * failure act on the same DB operator the DAL used. Login reads a user row, checks its state,
 * records the login and builds an AppUser, adding company details for non-administrator types. It
 * also builds report numbers from category codes and the current year. It spells positive amounts
 * as uppercase Chinese currency text through a chain of helpers, from groups of four digits down
 * to single digits.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;
using System.Transactions;
using System.Data.SqlClient;

namespace SGTSC.BLL
{
    //杂项
    public class SundriesBFP
    {
        /// <summary>
        /// The one data-access object, created in the constructor and used by every data method;
        /// its DB operator is also the one some create methods roll back after a failure.
        /// </summary>
        HospiceDAL hospiceDal;
        /// <summary>
        /// Each instance builds its own HospiceDAL with a main operator (DB) and a second one
        /// (DB_DX); the RollbackTransaction calls in the catch blocks below all go to DB.
        /// </summary>
        public SundriesBFP()
        {

            hospiceDal = new HospiceDAL();
            hospiceDal.DB = new DatabaseOperator();
            hospiceDal.DB_DX = new DatabaseOperator_DX();//读取短信服务器数据库信息
        }

        /// <summary>
        /// Passes the code type, parent code type and parent code straight to the DAL and returns
        /// the dictionary as Result; Status is left at the default of a new FunctionResult.
        /// </summary>
        public FunctionResult<Dictionary<string, string>> SelectKeyValue(SGTCodeType codeType, SGTCodeType parentCodeType, string parentCodeInfo)
        {

            return new FunctionResult<Dictionary<string, string>>()
            {
                Result = hospiceDal.SelectKeyValue(codeType, parentCodeType, parentCodeInfo)
            };
        }

        /// <summary>
        /// Same pass-through as SelectKeyValue, but the DAL result comes back as a DataTable.
        /// </summary>
        public FunctionResult<DataTable> GetCode_CodeInfo(SGTCodeType codeType, SGTCodeType parentCodeType, string parentCodeInfo)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.GetCode_CodeInfo(codeType, parentCodeType, parentCodeInfo)
            };
        }
        /// <summary>
        /// Adds the extra type string to the DAL call; otherwise the same as GetCode_CodeInfo.
        /// </summary>
        public FunctionResult<DataTable> GetCode_CodeInfo1(string type, SGTCodeType codeType, SGTCodeType parentCodeType, string parentCodeInfo)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.GetCode_CodeInfo1(type, codeType, parentCodeType, parentCodeInfo)
            };
        }
        /// <summary>
        /// Looks codes up by module and Scjg value instead of by code type and parent code.
        /// </summary>
        public FunctionResult<DataTable> GetCode_CodeInfo(ModuleCode moduleCode, Scjg scjg)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.GetCode_CodeInfo(moduleCode, scjg)
            };
        }


        /// <summary>
        /// A false from the DAL becomes an Error result that carries a user-facing message and no
        /// Result; true gives Result = true.
        /// </summary>
        public FunctionResult<bool> HaveRight(int userID, string modulecode)
        {
            if (!hospiceDal.HaveRight(userID, modulecode))
            {
                return new FunctionResult<bool>(FunctionResultStatus.Error, "您没有权限操作此模块，请联系管理部门！");
            }
            else
            {
                return new FunctionResult<bool>()
                {
                    Result = true
                };
            }
        }

        /// <summary>
        /// The checks run in a fixed order. No matching row means wrong credentials, UserState must
        /// be exactly 1, and only then is the last login updated. A session row is created only
        /// when loginType is "BS" and sessionID is not empty, so other login types get no session
        /// record. Only the first returned row is used.
        /// </summary>
        public FunctionResult<AppUser> InitAppUser(string username, string password, string loginType, string sessionID)
        {
            DataTable dtUser = hospiceDal.ReadUser(username, password, loginType);

            if (dtUser.Rows.Count <= 0)//密码不正确
            {
                return new FunctionResult<AppUser>()
                {
                    Status = FunctionResultStatus.Error,
                    Message = new Exception("用户密码不正确！")
                };
            }
            else if (Utilities.ToInt32(dtUser.Rows[0]["UserState"]) != 1)
            {
                return new FunctionResult<AppUser>()
                {
                    Status = FunctionResultStatus.Error,
                    Message = new Exception("该账号未通过审核！")
                };
            }
            else
            {
                // The last-login write comes before GenerateUserInfo, so it has already happened
                // if building the AppUser later throws, for example on a UserType that cannot be
                // parsed.
                hospiceDal.UpdateLastLogin(Utilities.ToString2(dtUser.Rows[0]["userID"]));
                if (!string.IsNullOrEmpty(sessionID) && loginType == "BS")
                {
                    hospiceDal.CreateUserSession(Utilities.ToString2(dtUser.Rows[0]["userID"]), sessionID);
                }
                return new FunctionResult<AppUser>()
                {
                    Result = GenerateUserInfo(dtUser)
                };
            }
        }
        /// <summary>
        /// Looks the user up by numeric id with no password or UserState check and no last-login or
        /// session write, so an account that is not approved is still returned.
        /// </summary>
        public FunctionResult<AppUser> InitAppUser(int loginid)
        {
            DataTable dtUser = hospiceDal.ReadUser(loginid);

            if (dtUser.Rows.Count <= 0)
            {
                return new FunctionResult<AppUser>()
                {
                    Status = FunctionResultStatus.Error,
                    Message = new Exception("用户不存在！")
                };
            }
            return new FunctionResult<AppUser>()
            {
                Result = GenerateUserInfo(dtUser)
            };
        }

        /// <summary>
        /// Same as the id overload but keyed by login name: no password, state, last-login or
        /// session handling.
        /// </summary>
        public FunctionResult<AppUser> InitAppUser(string loginName)
        {
            DataTable dtUser = hospiceDal.ReadUser(loginName);

            if (dtUser.Rows.Count <= 0)
            {
                return new FunctionResult<AppUser>()
                {
                    Status = FunctionResultStatus.Error,
                    Message = new Exception("用户不存在！")
                };
            }
            return new FunctionResult<AppUser>()
            {
                Result = GenerateUserInfo(dtUser)
            };
        }

        //初始化user为第一个创建的系统管理员
        public string ReadFirstUserID()
        {
            // Takes UserID from the first row of the DAL result; an empty table makes Rows[0]
            // throw IndexOutOfRangeException instead of returning an empty string.
            return hospiceDal.ReadFirstUserID().Rows[0]["UserID"].ToString();
        }

        /// <summary>
        /// Builds the AppUser from row 0 only. UserType goes through Enum.Parse, so a value it
        /// cannot map to UserType throws. For users other than System and SuperRoot, the first
        /// company row supplies qyID and zzjgdm, and qymc replaces the login row's UserName. If
        /// there is no company row, those fields stay unset. System and SuperRoot users get empty
        /// company fields and a jgID parsed into Scjg, which other users never get.
        /// </summary>
        private AppUser GenerateUserInfo(DataTable dtUser)
        {
            AppUser newAppUser = new AppUser();
            newAppUser.LoginID = dtUser.Rows[0]["UserID"].ToString();
            newAppUser.LoginName = dtUser.Rows[0]["LoginName"].ToString();
            newAppUser.UserName = dtUser.Rows[0]["UserName"].ToString();
            newAppUser.UserType = (UserType)Enum.Parse(typeof(UserType), Utilities.ToString2(dtUser.Rows[0]["UserType"]));
            // The enum names are compared as strings, which has the same effect as comparing the
            // two values.
            if (newAppUser.UserType.ToString() != UserType.System.ToString() && newAppUser.UserType.ToString() != UserType.SuperRoot.ToString())
            {
                DataTable dtTempQy = hospiceDal.GetQyInfo(newAppUser.LoginID, newAppUser.UserType);
                if (dtTempQy.Rows.Count > 0)
                {
                    newAppUser.qyID = dtTempQy.Rows[0]["qyID"].ToString();
                    newAppUser.zzjgdm = dtTempQy.Rows[0]["zzjgdm"].ToString();
                    newAppUser.UserName = dtTempQy.Rows[0]["qymc"].ToString();
                }
            }
            else
            {
                newAppUser.qyID = string.Empty;
                newAppUser.zzjgdm = string.Empty;
                newAppUser.jgID = (Scjg)Enum.Parse(typeof(Scjg), Utilities.ToString2(dtUser.Rows[0]["jgID"]));
            }
            return newAppUser;
        }

        public int GetUserID()
        {
            return hospiceDal.GetUserID();
        }

        /// <summary>
        /// Fills the single new row of an empty user schema from the item list and submits it. The
        /// row has to be added before ToDataRow because that call writes into Rows[0].
        /// </summary>
        public void CreateUser(List<IDataItem> list)
        {
            DataTable dt = hospiceDal.GetSchemaUser();
            string result = "sucess";
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            // Submit errors are caught here and rethrown to the caller.
            try
            {
                hospiceDal.SubmitUser(dt);
            }
            catch (Exception e)
            {
                result = e.Message.ToString();
                throw;
            }
        }

        /// <summary>
        /// ReadUser is inside the try, so an unknown id fails at Rows[0] and is caught and
        /// rethrown like any submit error.
        /// </summary>
        public void UpdateUser(List<IDataItem> list, int UserID)
        {

            string result = "";
            try
            {
                DataTable dt = hospiceDal.ReadUser(UserID);

                // Copies the item list onto the row that was just loaded, and the same table is
                // then submitted back as an update.
                DataUtility.ToDataRow(list, dt.Rows[0]);

                hospiceDal.SubmitUser(dt);
                result = "sucess";

            }
            catch (Exception e)
            {
                result = e.Message;
                throw;
            }
        }

        public FunctionResult<bool> IsExistLoginName(string loginName)
        {
            return new FunctionResult<bool>()
            {
                Result = hospiceDal.IsExistLoginName(loginName)
            };
        }

        public FunctionResult<bool> IsExistZzjgdm(string Zzjgdm)
        {
            return new FunctionResult<bool>()
            {
                Result = hospiceDal.IsExistZzjgdm(Zzjgdm)
            };
        }

        public FunctionResult<bool> IsExistTyshxydm(string Tyshxydm)
        {
            return new FunctionResult<bool>()
            {
                Result = hospiceDal.IsExistTyshxydm(Tyshxydm)
            };
        }
        /// <summary>
        /// 是否为预约受理日
        /// </summary>
        public FunctionResult<bool> IsWorkDay()
        {
            // Checks the server's local current date and time; callers cannot supply another date.
            return new FunctionResult<bool>()
            {
                Result = hospiceDal.IsWorkDay(DateTime.Now)
            };
        }

        /// <summary>
        /// Adds one user-role row with the fixed RoleID 10003. On failure it calls
        /// RollbackTransaction on DB and returns an Error result with the failure text instead of
        /// throwing. Fetching the schema and adding the row happen outside the try, so exceptions
        /// there still reach the caller.
        /// </summary>
        public FunctionResult<string> CreateUserRole(string UserID)
        {
            DataTable dtUserRole = hospiceDal.GetSchemaUserRole();
            dtUserRole.Rows.Add(dtUserRole.NewRow());

            try
            {
                dtUserRole.Rows[0]["UserID"] = UserID;
                dtUserRole.Rows[0]["RoleID"] = 10003;
                hospiceDal.SubmitUserRole(dtUserRole);
                return new FunctionResult<string>();
            }
            catch (Exception e)
            {
                hospiceDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增用户角色失败：" + e.Message);
            }
        }
        /// <summary>
        /// RoleID is 10004 for SJDW users and 0 for every other user type. Unlike the
        /// single-argument overload, the catch here returns an Error result without calling
        /// RollbackTransaction.
        /// </summary>
        public FunctionResult<string> CreateUserRole(string UserID, UserType userType)
        {
            DataTable dtUserRole = hospiceDal.GetSchemaUserRole();
            dtUserRole.Rows.Add(dtUserRole.NewRow());
            //设计单位
            int roleid = userType == UserType.SJDW ? 10004 : 0;
            try
            {
                dtUserRole.Rows[0]["UserID"] = UserID;
                dtUserRole.Rows[0]["RoleID"] = roleid;

                hospiceDal.SubmitUserRole(dtUserRole);
                return new FunctionResult<string>();
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增用户角色失败：" + e.Message);
            }
        }

        //获取建设信息表
        public DataTable ReadJstzd(string xmid)
        {
            // Returns the DAL table for the project id as it comes, with no FunctionResult
            // wrapper.
            return hospiceDal.ReadJstzd(xmid);

        }

        //获取审查结果信息表
        public DataTable ReadSchgs(string xmid)
        {
            return hospiceDal.ReadSchgs(xmid);

        }

        //获取勘察、设计文件信息
        public DataTable ReadGzs(string xmid)
        {
            return hospiceDal.ReadGzs(xmid);

        }

        //获取报告文件编号
        public string GetMaxSchgsbh(string gclb_com, string gczlb_com, string sfbgxm, string drawingType)
        {
            // Builds a report number from the DAL's current value for the category, change flag
            // and drawing type. When the DAL returns null or empty, a starting value is chosen,
            // checking change projects (sfbgxm "1") first, then BIM drawings, then the FK, JK, SK
            // and ZX categories. A value the DAL returns is used as given, never incremented, and
            // only left-padded. Example: gclb_com "ZX", gczlb_com "26", sfbgxm "0", not BIM, and
            // an empty DAL value give "027"; the code becomes "ZN", and the result is "HG-ZN-" +
            // year + "-027".
            string SchgsbhText = "";//输出的报告编号
            // The year always comes from the local clock at call time, never from the stored
            // value.
            int year = DateTime.Now.Year;
            // The lookup runs before the ZX sub-category remapping below, so the DAL is asked with
            // "ZX" even when the printed code later becomes MQ, ZN, ZS or QG.
            string schgsbh = hospiceDal.GetMaxSchgsbh(gclb_com, sfbgxm, drawingType);
            if (string.IsNullOrEmpty(schgsbh))
            {
                if (sfbgxm == "1")
                {
                    schgsbh = "121";
                }
                else if (drawingType == "BIM")
                {
                    schgsbh = "001";
                }
                else
                {
                    // For a category outside these four, no starting value is set here.
                    switch (gclb_com)
                    {
                        case "FK":
                            schgsbh = "108";
                            break;
                        case "JK":
                            schgsbh = "035";
                            break;
                        case "SK":
                            schgsbh = "058";
                            break;
                        case "ZX":
                            schgsbh = "027";
                            break;
                    }
                }
            }//如果没有该字段值时，获取初始值
            // ZX sub-categories 25 to 28 replace the printed category code; any other ZX
            // sub-category keeps "ZX". This also runs for change and BIM projects, although the
            // BIM format does not print the code.
            if (gclb_com == "ZX")
            {

                switch (gczlb_com)
                {
                    case "25":
                        gclb_com = "MQ";
                        break;
                    case "26":
                        gclb_com = "ZN";
                        break;
                    case "27":
                        gclb_com = "ZS";
                        break;
                    case "28":
                        gclb_com = "QG";
                        break;
                }
            }//市政工程类别中的子项工程类别为25、26、27、28时，则复制给gclb_com，不为25-28时，用gclb_com的值
            // Pads to at least three characters: "5" becomes "005", while "1234" stays as it is.
            schgsbh = schgsbh.PadLeft(3, '0');
            // The formats follow the same order as the starting-value choice: change project
            // first, then BIM, then the plain category format.
            if (sfbgxm == "1")
            {
                SchgsbhText = "HG-SJBG-" + gclb_com + "-" + year.ToString() + "-" + schgsbh;
            }
            else if (drawingType == "BIM")
            {
                SchgsbhText = "宁新BIM图审（" + year.ToString() + "）第" + schgsbh + "号";
            }
            else
            {
                SchgsbhText = "HG-" + gclb_com + "-" + year.ToString() + "-" + schgsbh;
            }

            return SchgsbhText;
        }

        //获取一个Schema来添加信息
        public DataTable GetSchemaSMSLogs()
        {
            return hospiceDal.GetSchemaSMSLogs();
        }
        //获取一个Schema来添加信息
        public DataTable GetSchemaSMS()
        {
            return hospiceDal.GetSchemaSMS();
        }

        /// <summary>
        /// Returns the DAL's success flag unchanged; no exception handling is added here.
        /// </summary>
        public bool SubmitSMSLogs(DataTable dt)
        {
            return hospiceDal.SubmitSMSLogs(dt);
        }

        public bool SubmitSMS(DataTable dt)
        {
            return hospiceDal.SubmitSMS(dt);
        }
        //读取短息
        public DataTable ReadSMSLogsByKeys(string xmid, SMS sms)
        {
            // Reads SMS log rows for the project filtered by the given SMS value, as the DAL
            // defines it.
            return hospiceDal.ReadSMSLogsByKeys(xmid, sms);
        }
        //获取短信发送编号
        public string GetDxId()
        {
            return hospiceDal.GetDxId();
        }
        //获取短信发送编号
        public string GetDbDxId()
        {
            return hospiceDal.GetDbDxId();
        }
        /// <summary>
        /// 获取bscl含查阅意见文件表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetBsclUploadData(string xmid)
        {
            // Returns the DAL table for the project's bscl materials together with their comment
            // files.
            return hospiceDal.GetBsclUploadData(xmid);
        }

        //获取不审查理
        public DataTable GetBsclByNo(string bscl_com, string gclb)
        {
            return hospiceDal.GetBsclByNo(bscl_com, gclb);
        }

        //获取bsclupload
        public DataTable GetBsclUpload(string xmid)
        {
            return hospiceDal.GetBsclUpload(xmid);
        }

        //获取原始文件名
        public string GetoldfileName(string xmid, string bscl_com)
        {
            // Returns the original file name the DAL stores for this project and material code.
            return hospiceDal.GetoldfileName(xmid, bscl_com);
        }
        /// <summary>
        /// 默认保存时修改Isbz值
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="bscl_com"></param>
        /// <param name="Isbz"></param>
        public void UpdateClxx(string xmid, string bscl_com, int Isbz)
        {
            // Forwards to the DAL overload that takes a material code along with the project id.
            hospiceDal.UpdateClxx(xmid, bscl_com, Isbz);
        }
        /// <summary>
        /// 不审查理点击确认修改Isbz值
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="Isbz"></param>
        public void UpdateClxx(string xmid, int Isbz)
        {

            // Passes no material code, so the DAL overload that takes only the project id is used.
            hospiceDal.UpdateClxx(xmid, Isbz);
        }

        /// <summary>
        /// 保存bsclupload表
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="bscl_com"></param>
        /// <param name="filename"></param>
        public void SetBsclUploadData(string xmid, string bscl_com, string filename)
        {
            // Chooses insert or update by first asking whether a row exists for this project and
            // material code. The check and the write are two separate DAL calls.
            if (!hospiceDal.IsBsclUploadDataExit(xmid, bscl_com))
            {
                hospiceDal.CreateBsclUploadData(xmid, bscl_com, filename);
            }
            else
            {
                hospiceDal.UpdateBsclUploadData(xmid, bscl_com, filename);
            }

        }
        /// <summary>
        /// 删除线上文件
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="bscl_com"></param>
        /// <returns></returns>
        public FunctionResult DeleteClxx(string xmid, string bscl_com)
        {
            // Deletes the material record first and its upload record second. Any exception is
            // logged through AppendLog with Process.Error, the project id and the material code,
            // and becomes an Error result instead of propagating.
            try
            {
                
                hospiceDal.DeleteBscl(xmid, bscl_com);
                hospiceDal.DeleteBscl_Upload(xmid, bscl_com);
            }
            catch (Exception e)
            {
                hospiceDal.AppendLog(Process.Error.ToString(), SystemName.JSGCZLAQJGSPXT.ToString(), xmid, 0, ModuleName.绿色审查线上系统.ToString(), e.Message, "", bscl_com);
                return new FunctionResult(FunctionResultStatus.Error, "删除失败：" + e.Message);
            }
            return new FunctionResult();

        }

        /// <summary>
        /// 根据审查流程获取项目编号
        /// </summary>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable GetXmxxBySclc(string xmid, string sclc)
        {
            // Forwards the project id and review-flow value to the DAL and returns its table.
            return hospiceDal.GetXmxxBySclc(xmid, sclc);
        }


        //获取项目设施
        public DataTable GetXmssbyxmid(string xmid)
        {
            return hospiceDal.GetXmssbyxmid(xmid);
        }

        //获取任务分配单
        public DataTable ReadRwfpd(string xmid)
        {
            return hospiceDal.ReadRwfpd(xmid);
        }

        //获取凭证单
        public DataTable ReadXmsczy(string xmid)
        {
            return hospiceDal.ReadXmsczy(xmid);
        }


        //根据项目编号获取项目信息
        public DataTable GetXmxx(string xmid)
        {
            return hospiceDal.GetXmxx(xmid);
        }

        //已知晓事故处理告知书
        public DataTable ReadScsfgs(string scsfgsId)
        {
            return hospiceDal.ReadScsfgs(scsfgsId);
        }

        //收费发票金额显示
        public string ConvertNum2Chinese(string str)
        {
            // Validates an amount, then spells it as uppercase Chinese currency text. Non-numeric
            // or non-positive input and amounts above 999999999999.99 return a message string
            // instead of throwing; the upper bound keeps the integer part within the 12 digits
            // Convertdata handles. Example: "12.5" splits into "12" and "5", giving "壹拾贰圆" plus
            // "伍角", so the result is "壹拾贰圆伍角"; "12" with no point gives "壹拾贰圆整".
            if (!ispositvedecimal(str)) return "输入的不是正数字！";
            else if (Double.Parse(str) > 999999999999.99)
                return "数字太大，无法换算，请输入一万亿元以下的金额";
            else
            {
                char[] splitter = { '.' };//小数点
                // The split gives a single part for a whole number, so "圆整" is appended; otherwise
                // the part after the point goes to Convertxiaoshu.
                string[] a = str.Split(splitter[0]);
                if (a.Length == 1)
                {
                    return Convertdata(str) + "圆整";
                }
                else
                {
                    string left = Convertdata(a[0]) + "圆";
                    left += Convertxiaoshu(a[1]);//对小数点后部分单独处理
                    return left;
                }//换算整数（加货币单位）
            }
        }

        //正数判断
        public bool ispositvedecimal(string str)
        {
            // Any parse failure, including null or empty input, returns false; zero and negative
            // values also return false.
            Decimal squre;
            try
            {
                squre = Decimal.Parse(str);
            }
            catch (Exception)
            {
                return false;
            }//不可能变成小数（输入已判断且不会为null）
            if (squre > 0) return true; else return false;//判断正数
        }

        /// <summary>
        /// 数据转换核心代码1:处理整数部分,拆分为亿、万、元后逐步处理，重新组合成一个字符串
        /// </summary>
        /// <param name="str">整数部分</param>
        /// <returns></returns>
        public string Convertdata(string str)
        {
            // Splits the integer digits into groups of four from the right: the last four are
            // units, the next four carry 萬 and the rest carry 億. Each group is spelled by
            // Convertdigit and the groups are joined with zero cleanup. Input longer than 12
            // digits matches no branch and returns an empty string. Example: "100000001" spells
            // its groups as "壹", "零" and "零壹", joins them as "壹億零萬零壹", and the 零萬 rule turns that
            // into "壹億零壹".
            string data = "";
            string number = "";
            int L;
            L = str.Length;
            if (L <= 4)//小于1万
            {
                number = Convertdigit(str);
            }
            else if (L <= 8)//1万到1亿
            {
                data = str.Substring(L - 4, 4);
                number = Convertdigit(data);
                data = str.Substring(0, L - 4);
                number = Convertdigit(data) + "萬" + number;
                // In the 8-digit branch, an upper group that ends in zero drops that 零 before 萬,
                // for example "壹仟零萬" becomes "壹仟萬".
                number = number.Replace("零萬", "萬");
                number = number.Replace("零零", "零");
            }
            else if (L <= 12)//大于1亿
            {
                data = str.Substring(L - 4, 4);
                number = Convertdigit(data);
                data = str.Substring(L - 8, 4);
                number = Convertdigit(data) + "萬" + number;
                data = str.Substring(0, L - 8);
                number = Convertdigit(data) + "億" + number;
                number = number.Replace("零億", "億");
                // Here 零萬 becomes 零, not 萬, so an all-zero middle group disappears and reads as a
                // single zero between 億 and the units.
                number = number.Replace("零萬", "零");
                // Run twice because one Replace pass over three adjacent zeros still leaves a 零零
                // pair.
                number = number.Replace("零零", "零");
                number = number.Replace("零零", "零");
            }//整数部分划分，中间分界用0表示
            L = number.Length;
            // Drops a zero left hanging after the last unit marker; for example "1200" comes back
            // from Convert4digit as "壹仟贰佰零" and leaves here as "壹仟贰佰".
            if (L >= 2)//处理多余的零
            {
                switch (number.Substring(L - 2, 2))
                {
                    case "佰零":
                        number = number.Substring(0, L - 2) + "佰";
                        break;
                    case "仟零":
                        number = number.Substring(0, L - 2) + "仟";
                        break;
                    case "萬零":
                        number = number.Substring(0, L - 2) + "萬";
                        break;
                    case "億零":
                        number = number.Substring(0, L - 2) + "億";
                        break;
                }
            }
            return number;
        }

        /// <summary>
        /// 数据转换核心代码2:处理小数部分
        /// </summary>
        /// <param name="str">小数部分</param>
        /// <returns></returns>
        public string Convertxiaoshu(string str)
        {
            // Reads only the first two decimal digits, as 角 and 分, and ignores any later digits,
            // so "12.345" reads like "12.34". A zero 分 is removed, and 零角 is removed only when 分
            // is also zero. So "05" stays "零角伍分", "50" becomes "伍角" and "00" becomes empty.
            int L;
            L = str.Length;
            string number;
            if (L == 1)
            {
                number = Convertchinese(str) + "角";
                return number;
            }
            else
            {
                string getstr = str.Substring(0, 1);
                number = Convertchinese(getstr) + "角";
                getstr = str.Substring(1, 1);
                number = number + Convertchinese(getstr) + "分";
            }//取数组，转大写
            if (str.Substring(1, 1) == "0")
            {
                number = number.Replace("零角", "");
            }
            number = number.Replace("零分", "");//去除零角、零分
            return number;

        }


        /// <summary>
        /// 数据转换辅助代码1：转化为数值
        /// </summary>
        /// <param name="str">输入为0-9999之间的数字</param>
        /// <returns></returns>
        public string Convertdigit(string str)
        {
            // Dispatches on lengths 1 to 4 to the matching helper; any other length gives an empty
            // string. The 拾零 rule removes a trailing zero after the tens, so "1020" goes from
            // "壹仟零贰拾零" to "壹仟零贰拾".
            int Digit;
            string number = "";
            Digit = str.Length;
            switch (Digit)
            {
                case 1:
                    number = Convertchinese(str);
                    break;
                case 2:
                    number = Convert2digit(str);
                    break;
                case 3:
                    number = Convert3digit(str);
                    break;
                case 4:
                    number = Convert4digit(str);
                    break;
            }
            number = number.Replace("拾零", "拾");
            Digit = number.Length;
            return number;
        }

        /// <summary>
        /// 数据转换辅助代码4:1000-9999
        /// </summary>
        /// <param name="str">输入</param>
        /// <returns></returns>
        public string Convert4digit(string str)
        {
            // Spells each of the four digits with its place unit, folds 零仟, 零佰 and 零拾 into a bare
            // 零, and collapses runs of zeros in three passes. Example: "1200" gives "壹仟贰佰零拾零",
            // then "壹仟贰佰零零", then "壹仟贰佰零"; the caller trims the trailing zero. Groups with leading
            // zeros from Convertdata also arrive here, so "0001" comes out as "零壹".
            string getstr = str.Substring(0, 1);//取对应的数——求余玩意
            string getstr2 = str.Substring(1, 1);
            string getstr3 = str.Substring(2, 1);
            string getstr4 = str.Substring(3, 1);
            //结合单位转大写
            string nu = "";
            nu = nu + Convertchinese(getstr) + "仟";
            nu = nu + Convertchinese(getstr2) + "佰";
            nu = nu + Convertchinese(getstr3) + "拾";
            nu = nu + Convertchinese(getstr4);
            //去掉重复的零
            nu = nu.Replace("零仟", "零");
            nu = nu.Replace("零佰", "零");
            nu = nu.Replace("零拾", "零");
            nu = nu.Replace("零零", "零");
            nu = nu.Replace("零零", "零");
            nu = nu.Replace("零零", "零");
            return nu;
        }

        /// <summary>
        /// 数据转换辅助代码3:100-999
        /// </summary>
        /// <param name="str">输入</param>
        /// <returns></returns>
        public string Convert3digit(string str)
        {
            // Same scheme for three digits, with two collapse passes: "100" gives "壹佰零拾零", then
            // "壹佰零零", then "壹佰零".
            string getstr = str.Substring(0, 1);
            string getstr2 = str.Substring(1, 1);
            string getstr3 = str.Substring(2, 1);
            string nu = "";
            nu = nu + Convertchinese(getstr) + "佰";
            nu = nu + Convertchinese(getstr2) + "拾";
            nu = nu + Convertchinese(getstr3);
            nu = nu.Replace("零佰", "零");
            nu = nu.Replace("零拾", "零");
            nu = nu.Replace("零零", "零");
            nu = nu.Replace("零零", "零");
            return nu;
        }

        /// <summary>
        /// 数据转换辅助代码2：10-99
        /// </summary>
        /// <param name="str">输入</param>
        /// <returns></returns>
        public string Convert2digit(string str)
        {
            // For two digits, "20" gives "贰拾零", whose trailing zero Convertdigit removes; a
            // leading zero, as in "05", gives "零伍".
            string getstr = str.Substring(0, 1);
            string getstr2 = str.Substring(1, 1);
            string nu = "";
            nu = nu + Convertchinese(getstr) + "拾";
            nu = nu + Convertchinese(getstr2);
            nu = nu.Replace("零拾", "零");
            nu = nu.Replace("零零", "零");
            return nu;
        }

        /// <summary>
        /// 数据转换辅助代码1：中文转大写子程序
        /// </summary>
        /// <param name="str">输入为0-9之间的数字</param>
        /// <returns></returns>
        public string Convertchinese(string str)
        {
            // Maps one character from "0" to "9" to its uppercase financial numeral; any other
            // string returns empty, so that digit is silently dropped.
            string number = "";
            switch (str)
            {
                case "0":
                    number = "零";
                    break;
                case "1":
                    number = "壹";
                    break;
                case "2":
                    number = "贰";
                    break;
                case "3":
                    number = "叁";
                    break;
                case "4":
                    number = "肆";
                    break;
                case "5":
                    number = "伍";
                    break;
                case "6":
                    number = "陆";
                    break;
                case "7":
                    number = "柒";
                    break;
                case "8":
                    number = "捌";
                    break;
                case "9":
                    number = "玖";
                    break;
            }
            return number;
        }

        /// <summary>
        /// Replaces an enterprise's attachment of one file type. The existing record for this
        /// credit code and type name is deleted first; then one new row filled from the item list
        /// gets a new FileID and fixed fields and is submitted. The delete, the type-code lookup
        /// and the row building run outside the try, so their exceptions reach the caller. A
        /// failure inside the try rolls back DB and returns an Error result. On success Result
        /// holds the new FileID as a string, and FromTableName is always "JSDW".
        /// </summary>
        public FunctionResult<string> CreateFJXX(List<IDataItem> list, string qytyshxydm, string oldName, string newPath, string FileTypeName)
        {
            hospiceDal.DeleteUrl(qytyshxydm, FileTypeName);
            string FileTypeCode = hospiceDal.GetFileTypeCode(FileTypeName);
            DataTable dt = hospiceDal.GetFJXX();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            try
            {
                int fjid = hospiceDal.GetFJID();
                // These assignments come after ToDataRow, so they overwrite any values the item
                // list put into the same columns.
                dt.Rows[0]["FileID"] = fjid;
                dt.Rows[0]["FromTableName"] = "JSDW";
                dt.Rows[0]["FromQytyshxydm"] = qytyshxydm;
                dt.Rows[0]["FileTypeCode"] = FileTypeCode;
                dt.Rows[0]["FileTypeName"] = FileTypeName;
                dt.Rows[0]["FileName"] = oldName;
                dt.Rows[0]["FileUrl"] = newPath;
                hospiceDal.submitChangeFJXX(dt);
                //结果表
                return new FunctionResult<string>()
                {
                    Result = Utilities.ToString2(fjid)
                };
            }
            catch (Exception e)
            {
                hospiceDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "附件信息保存失败：" + e.Message);
            }
        }


        /// <summary>
        /// Same as the five-argument overload, plus BusinessID set to qyid as given, with no empty
        /// check.
        /// </summary>
        public FunctionResult<string> CreateFJXX(List<IDataItem> list, string qytyshxydm, string oldName, string newPath, string FileTypeName, string qyid)
        {
            hospiceDal.DeleteUrl(qytyshxydm, FileTypeName);
            string FileTypeCode = hospiceDal.GetFileTypeCode(FileTypeName);
            DataTable dt = hospiceDal.GetFJXX();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            try
            {
                int fjid = hospiceDal.GetFJID();
                dt.Rows[0]["FileID"] = fjid;
                dt.Rows[0]["BusinessID"] = qyid;
                dt.Rows[0]["FromTableName"] = "JSDW";
                dt.Rows[0]["FromQytyshxydm"] = qytyshxydm;
                dt.Rows[0]["FileTypeCode"] = FileTypeCode;
                dt.Rows[0]["FileTypeName"] = FileTypeName;
                dt.Rows[0]["FileName"] = oldName;
                dt.Rows[0]["FileUrl"] = newPath;
                hospiceDal.submitChangeFJXX(dt);
                //结果表
                return new FunctionResult<string>()
                {
                    Result = Utilities.ToString2(fjid)
                };
            }
            catch (Exception e)
            {
                hospiceDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "附件信息保存失败：" + e.Message);
            }
        }

        /// <summary>
        /// Creates one construction-unit row from the item list, then sets a new qyId from the DAL,
        /// the login id, the organisation code and the current time as zcsj. Result is the new id
        /// as a string. A failure inside the try rolls back DB and returns an Error result.
        /// </summary>
        public FunctionResult<string> CreateJsdwxx(List<IDataItem> list, string UserID, string zzjgdm)
        {
            DataTable dt = hospiceDal.GetSchemaJsdwxx();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            try
            {
                int jsdwid = hospiceDal.GetJsdwid();

                dt.Rows[0]["qyId"] = jsdwid;
                dt.Rows[0]["LoginId"] = UserID;
                dt.Rows[0]["zzjgdm"] = zzjgdm;
                dt.Rows[0]["zcsj"] = DateTime.Now;
                hospiceDal.submitChangeJsdwxx(dt);

                return new FunctionResult<string>()
                {
                    Result = Utilities.ToString2(jsdwid)
                };
            }
            catch (Exception e)
            {
                hospiceDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增建设单位信息失败：" + e.Message);
            }
        }

        /// <summary>
        /// Same as the three-argument overload, but after the row is submitted, UpdateQyid links
        /// the given credit code to the new id. If that update throws, the catch still rolls back
        /// DB and reports the whole create as failed.
        /// </summary>
        public FunctionResult<string> CreateJsdwxx(List<IDataItem> list, string UserID, string zzjgdm, string tyshxydm)
        {
            DataTable dt = hospiceDal.GetSchemaJsdwxx();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            try
            {
                int jsdwid = hospiceDal.GetJsdwid();

                dt.Rows[0]["qyId"] = jsdwid;
                dt.Rows[0]["LoginId"] = UserID;
                dt.Rows[0]["zzjgdm"] = zzjgdm;
                dt.Rows[0]["zcsj"] = DateTime.Now;
                hospiceDal.submitChangeJsdwxx(dt);

                hospiceDal.UpdateQyid(tyshxydm, jsdwid);

                return new FunctionResult<string>()
                {
                    Result = Utilities.ToString2(jsdwid)
                };
            }
            catch (Exception e)
            {
                hospiceDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增建设单位信息失败：" + e.Message);
            }
        }

        /// <summary>
        /// 多家企业时根据登录用户类型保存
        /// </summary>
        /// <param name="list"></param>
        /// <param name="qytyshxydm"></param>
        /// <param name="oldName"></param>
        /// <param name="newPath"></param>
        /// <param name="FileTypeName"></param>
        /// <param name="userType"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateFJXX(List<IDataItem> list, string qytyshxydm, string oldName, string newPath, string FileTypeName, UserType userType)
        {
            hospiceDal.DeleteUrl(qytyshxydm, FileTypeName);
            string FileTypeCode = hospiceDal.GetFileTypeCode(FileTypeName);
            DataTable dt = hospiceDal.GetFJXX();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            try
            {
                int fjid = hospiceDal.GetFJID();
                dt.Rows[0]["FileID"] = fjid;
                dt.Rows[0]["FromTableName"] = userType == UserType.SJDW ? "SJDW" : "JSDW";
                dt.Rows[0]["FromQytyshxydm"] = qytyshxydm;
                dt.Rows[0]["FileTypeCode"] = FileTypeCode;
                dt.Rows[0]["FileTypeName"] = FileTypeName;
                dt.Rows[0]["FileName"] = oldName;
                dt.Rows[0]["FileUrl"] = newPath;
                hospiceDal.submitChangeFJXX(dt);
                //结果表
                return new FunctionResult<string>()
                {
                    Result = Utilities.ToString2(fjid)
                };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "附件信息保存失败：" + e.Message);
            }
        }

        /// <summary>
        /// 多家企业时根据登录用户类型保存
        /// </summary>
        /// <param name="list"></param>
        /// <param name="qytyshxydm"></param>
        /// <param name="oldName"></param>
        /// <param name="newPath"></param>
        /// <param name="FileTypeName"></param>
        /// <param name="qyid"></param>
        /// <param name="userType"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateFJXX(List<IDataItem> list, string qytyshxydm, string oldName, string newPath, string FileTypeName, string qyid, UserType userType)
        {
            // A null or empty qyid stores DBNull in BusinessID instead of an empty string.
            // FromTableName is "JFPZ" for JFPZ users, "SJDW" for SJDW users and "JSDW" otherwise.
            // No rollback is issued on failure.
            hospiceDal.DeleteUrl(qytyshxydm, FileTypeName);
            string FileTypeCode = hospiceDal.GetFileTypeCode(FileTypeName);
            DataTable dt = hospiceDal.GetFJXX();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            try
            {
                int fjid = hospiceDal.GetFJID();
                dt.Rows[0]["FileID"] = fjid;
                if (string.IsNullOrEmpty(qyid))
                {
                    dt.Rows[0]["BusinessID"] = DBNull.Value;
                }
                else
                {
                    dt.Rows[0]["BusinessID"] = qyid;
                }
                if (userType == UserType.JFPZ)
                {
                    dt.Rows[0]["FromTableName"] = "JFPZ";
                }
                else
                {
                    dt.Rows[0]["FromTableName"] = userType == UserType.SJDW ? "SJDW" : "JSDW";
                }

                dt.Rows[0]["FromQytyshxydm"] = qytyshxydm;
                dt.Rows[0]["FileTypeCode"] = FileTypeCode;
                dt.Rows[0]["FileTypeName"] = FileTypeName;
                dt.Rows[0]["FileName"] = oldName;
                dt.Rows[0]["FileUrl"] = newPath;
                hospiceDal.submitChangeFJXX(dt);
                //结果表
                return new FunctionResult<string>()
                {
                    Result = Utilities.ToString2(fjid)
                };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "附件信息保存失败：" + e.Message);
            }
        }

        /// <summary>
        /// Registers a design unit as two rows built from the same item list: the unit row and a
        /// qualification row. Both get the same new qyId and jgID "00000001" but separate DWRowGuid
        /// values. Only the unit row gets LoginId, zzjgdm, status "0" and RegDate. The unit row is
        /// submitted before the qualification row, and UpdateQyid then links the credit code to the
        /// new id. Any exception in these steps becomes an Error result, and no rollback is called
        /// here.
        /// </summary>
        public FunctionResult<string> CreateSjdwxx(List<IDataItem> list, string UserID, string zzjgdm, string qytxshsydm)
        {
            DataTable dt = hospiceDal.GetSchemaSjdwxx();
            DataTable dtSc = hospiceDal.GetSchemaSjdwzz();
            dtSc.Rows.Add(dtSc.NewRow());
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);
            DataUtility.ToDataRow(list, dtSc.Rows[0]);

            try
            {
                int sjdwid = hospiceDal.GetSjdwid();
                int ycscid = hospiceDal.GetSjdwzzid();
                dt.Rows[0]["qyId"] = sjdwid;
                dt.Rows[0]["LoginId"] = UserID;
                dt.Rows[0]["zzjgdm"] = zzjgdm;
                dt.Rows[0]["jgID"] = "00000001";
                dt.Rows[0]["status"] = "0";
                dt.Rows[0]["RegDate"] = DateTime.Now;
                dt.Rows[0]["DWRowGuid"] = Guid.NewGuid().ToString();
                dtSc.Rows[0]["qyId"] = sjdwid;
                dtSc.Rows[0]["jgID"] = "00000001";
                dtSc.Rows[0]["DWRowGuid"] = Guid.NewGuid().ToString();
                // RecID comes from its own DAL sequence, separate from the qyId used for both
                // rows.
                dtSc.Rows[0]["RecID"] = ycscid;
                hospiceDal.submitChangeSjdwxx(dt);
                hospiceDal.submitChangeSjdwzz(dtSc);

                hospiceDal.UpdateQyid(qytxshsydm, sjdwid);

                return new FunctionResult<string>()
                {
                    Result = Utilities.ToString2(sjdwid)
                };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增设计单位信息失败：" + e.Message);
            }
        }

        public FunctionResult<DataTable> GetUploadCount(string tyshxydm)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.GetUploadCount(tyshxydm)
            };
        }

        /// <summary>
        /// Reads attachments by credit code; the user type is passed through for the DAL to choose
        /// the source.
        /// </summary>
        public FunctionResult<DataTable> ReadBusinessFile(string tyshxydm, UserType userType)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.ReadBusinessFile(tyshxydm, userType)
            };

        }
        /// <summary>
        /// 根据企业id读取附件
        /// </summary>
        /// <param name="qyid"></param>
        /// <param name="userType"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadBusinessFileByQyid(string qyid, UserType userType)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.ReadBusinessFileByQyid(qyid, userType)
            };

        }

        public string Getoldpath(string FileTypeName, string qytyshxydm)
        {
            return hospiceDal.Getoldpath(FileTypeName, qytyshxydm);
        }

        public string GetoldFileName(string FileTypeName, string qytyshxydm)
        {
            return hospiceDal.GetoldFileName(FileTypeName, qytyshxydm);
        }

        /// <summary>
        /// This overload adds the user type to the DAL call; the single-argument overload passes
        /// only the credit code.
        /// </summary>
        public FunctionResult<DataTable> GetUploadCount(string qytyshxydm, UserType userType)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.GetUploadCount(qytyshxydm, userType)
            };
        }

        public DataTable GetMhBsXmxx()
        {
            return hospiceDal.GetMhBsXmxx();
        }

        public DataTable GetMhJsXmxx()
        {
            return hospiceDal.GetMhJsXmxx();
        }

        public DataTable GetMhFsXmxx()
        {
            return hospiceDal.GetMhFsXmxx();
        }

        public DataTable GetMhBadjxmXmxx()
        {
            return hospiceDal.GetMhBadjxmXmxx();
        }

        //项目是否已查询
        public bool GetXmState(string xmid)
        {
            // The result depends only on whether the DAL returns any rows; their contents are not
            // read.
            DataTable dt = hospiceDal.SetXmState(xmid);
            if (dt.Rows.Count > 0)
            {
                //验收查询中不能修改
                return true;
            }
            else
            {
                //未进入验收查询阶段，可以修改

                return false;
            }
        }

        public DataTable ReadDataExchage(string xmid)
        {
            return hospiceDal.ReadDataExchage(xmid);
        }

        /// <summary>
        /// Wraps the DAL's state change. Result is "sucess" only when the DAL's own Result equals
        /// that exact string, "false" for any other value, and the full exception text when the
        /// call throws. Status is never set here, so callers must inspect Result rather than
        /// Status.
        /// </summary>
        public FunctionResult<string> SetState(string xmid, Dictionary<string, string> dic)
        {
            string result = "false";
            try
            {
                FunctionResult<string> flag = hospiceDal.SetState(xmid, dic);
                if (flag.Result == "sucess")
                {
                    result = "sucess";
                }
            }
            catch (Exception ex)
            {
                result = ex.ToString();
            }

            return new FunctionResult<string>()
            {
                Result = result
            };
        }
        /// <summary>
        /// 不修改原有switch逻辑、传入sclc
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public FunctionResult<string> SetState_Sclc(string xmid, string sclc, Dictionary<string, string> dic)
        {
            // Same handling as SetState, with sclc passed through to the DAL.
            string result = "false";
            try
            {
                FunctionResult<string> flag = hospiceDal.SetState_Sclc(xmid, sclc, dic);
                if (flag.Result == "sucess")
                {
                    result = "sucess";
                }
            }
            catch (Exception ex)
            {
                result = ex.ToString();
            }

            return new FunctionResult<string>()
            {
                Result = result
            };
        }

        public FunctionResult<bool> GetState(Process module, string xmid)
        {
            bool isSuccess = hospiceDal.GetState(module, xmid);

            return new FunctionResult<bool>()
            {
                Result = isSuccess
            };
        }

        public string GetXmidByZwRowGuid(string rowGuid)
        {
            return hospiceDal.GetXmidByZwRowGuid(rowGuid);
        }

        public DataTable GetUserMobileByUserID(string userID)
        {
            return hospiceDal.GetUserMobileByUserID(userID);
        }

        /// <summary>
        /// Returns the whole table from the DAL's ReadXmxxByGuid as Result, not a single id value.
        /// </summary>
        public FunctionResult<DataTable> ReadXmidByGuid(string guid)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.ReadXmxxByGuid(guid)
            };
        }

        public string GetStorTzFileVirtualPath(string xmid)
        {
            return hospiceDal.GetStorTzFileVirtualPath(xmid);
        }

        public void UpdateFileBackUpSjzt(string xmid, string type)
        {
            hospiceDal.UpdateFileBackUpSjzt(xmid, type);
        }


        public bool HasScxmRight(AppUser workerUser, string xmid)
        {
            return hospiceDal.HasScxmRight(workerUser, xmid);
        }

        /// <summary>
        /// Records the pairing of a session id with a connection id through the DAL; nothing is
        /// returned.
        /// </summary>
        public void CreateUserSession_Connection(string sessionID, string connectionID)
        {
            hospiceDal.CreateUserSession_Connection(sessionID, connectionID);
        }

        public bool IsEveyLogin(string loginid)
        {
            return hospiceDal.IsEveyLogin(loginid);
        }

        public DataTable GetUserConnectionIDs(string userID)
        {
            return hospiceDal.GetUserConnectionIDs(userID);
        }

        public DataTable GetUserBySessionID(string SessionID)
        {
            return hospiceDal.GetUserBySessionID(SessionID);
        }

        /// <summary>
        /// Pair with CreateUserSession in InitAppUser: this and RemoveSessionID are the calls here
        /// that clear login and session records.
        /// </summary>
        public void ExitLastLogin(string loginid)
        {
            hospiceDal.ExitLastLogin(loginid);
        }

        public void RemoveSessionID(string sessionID)
        {
            hospiceDal.RemoveSessionID(sessionID);
        }

        public bool IsUser_Session(string sessionID)
        {
            return hospiceDal.IsUser_Session(sessionID);
        }

        public DataSet GetAIXmxx(string xmid, int sclc)
        {
            return hospiceDal.GetAIXmxx(xmid, sclc);
        }

        public FunctionResult<DataTable> ReadTjsjTime(string xmid)
        {
            return new FunctionResult<DataTable>()
            {
                Result = hospiceDal.ReadTjsjTime(xmid)
            };
        }
        public FunctionResult<string> GetLoginID(string qyId)
        {
            return new FunctionResult<string>()
            {
                Result = hospiceDal.GetLoginID(qyId)
            };
        }
        #region AI算量

        /// <summary>
        /// 获取当前项目发送了几次
        /// </summary>
        /// <returns></returns>
        public FunctionResult<int> ReadAIState(string xmid)
        {
            // Forwards to the DAL's ReadAlState and returns the integer it gives for the project.
            return new FunctionResult<int>
            {
                Result = hospiceDal.ReadAlState(xmid)
            };
        }

        public FunctionResult<int> UpdateAIState(string xmid)
        {
            // Forwards to UpdateAlState and returns its integer as Result; this layer does not
            // read or change the count itself.
            return new FunctionResult<int>
            {
                Result = hospiceDal.UpdateAlState(xmid)
            };
        }
        #endregion
    }
}
