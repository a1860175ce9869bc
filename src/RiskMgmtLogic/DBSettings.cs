/*
 * Reads trader risk settings from SQL Server through stored procedures and a few inline queries.
 * The constructors without the update flag load the whole risk table once into oAllValues. Lookup
 * methods such as GetConditionValues, the alert translators and getRiskOptions then filter that
 * cached copy by Parameter, GroupID and ValueGroup; a row's ValueGroup names the group holding its
 * allowed values, with -1 for none. Each database method builds its own connection, and most turn
 * a failure into an empty table, empty string, "EMPTY" or -1; getUserRisks and getUserConditions
 * rethrow instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Security.Cryptography;

namespace RiskMgmtLogic

{
    public class DBSettings
    {
        /// <summary>
        /// Connection string for every query here except getUserRisks, which always reads through
        /// the ReplicateDB connection.
        /// </summary>
        private string sConnectionString;
        /// <summary>
        /// Cached copy of every risk row; it stays null when an update constructor is used, so the
        /// in-memory lookups cannot work on that instance.
        /// </summary>
        private DataTable oAllValues;
        /// <summary>
        /// When true, GetConditionValues writes the whole cached table to the console before its
        /// lookup.
        /// </summary>
        private static bool DebugON;


        /// <summary>
        /// Connects with the given string and loads the risk cache that the lookup methods filter.
        /// </summary>
        public DBSettings (string connectionString)

        {
            sConnectionString = connectionString;
                       
            oAllValues=getRiskValues();

            // Makes the Parameter='...' filters used throughout compare exactly, so "Abc" and
            // "ABC" are different conditions.
            oAllValues.CaseSensitive = true;

            // getRiskValues returns an empty table on any failure, so zero rows is the only sign
            // that the load failed, and it is turned into an exception here.
            if (oAllValues.Rows.Count<1)
            {
                throw new System.Exception("Cannot initialize DBSettings class properly.");
            }     
        }

        /// <summary>
        /// This overload does not call the funcitons to retrieve the List of allowed Conditions. 
        /// It is meant to be used when we want toi modify the conditions.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="update"></param>
        public DBSettings(string connectionString, bool update) //update is a dummy
        {
            // Only the connection string is kept and oAllValues stays null, so methods that filter
            // it either fall into their catch and return a fallback or throw, as
            // GetConditionDescriptionByName and getRiskOptions do.
            sConnectionString = connectionString;

        }

        public DBSettings(ConnectionType dbType)

        {
            // Same load and empty-table check as the string constructor, with the connection
            // string taken from DBConnection for the given type.
            sConnectionString = DBConnection.getConnection(dbType);

            oAllValues = getRiskValues();

            oAllValues.CaseSensitive = true;

            if (oAllValues.Rows.Count < 1)
            {
                throw new System.Exception("Cannot initialize DBSettings class properly.");
            }     
        }

        public DBSettings(ConnectionType dbType, bool update) //update is a dummy
        {
            // Like the string update constructor, the risk table is not loaded here.
            sConnectionString = DBConnection.getConnection(dbType);

        }


        #region Destructor
        /// <summary>
        /// Only drops the references; connections in this class are locals of each method, so none
        /// is held between calls.
        /// </summary>
        ~DBSettings()
        {
            oAllValues = null;

            sConnectionString = "";
        }
        #endregion
        #region Public Methods
    
        /// <summary>
        /// Returns one TraderId row per userid from usp_UADGetRiskTriggersTraders. On failure it
        /// closes the connection and returns a table with no columns at all, which callers can tell
        /// apart from an empty result by the missing TraderId column.
        /// </summary>
        public DataTable retrieveRiskTriggerUsers()
        {
            SqlConnection oDBConnection = null;
            SqlDataReader oSqlDataReader = null;

            try
            {

                DataTable otblRiskTriggersTraders = new DataTable();

                otblRiskTriggersTraders.Columns.Add("TraderId", System.Type.GetType("System.String"));

                oDBConnection = new SqlConnection(sConnectionString);

                oDBConnection.Open();

                SqlCommand cmdSelect = new SqlCommand("usp_UADGetRiskTriggersTraders", oDBConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;

                oSqlDataReader = cmdSelect.ExecuteReader();

                while (oSqlDataReader.Read())
                {
                    DataRow otblRow = otblRiskTriggersTraders.NewRow();

                    otblRow["TraderId"] = oSqlDataReader["userid"];

                    otblRiskTriggersTraders.Rows.Add(otblRow);
                }


                oSqlDataReader.Close();
                oDBConnection.Close();

                oSqlDataReader = null;
                oDBConnection = null;

                return otblRiskTriggersTraders;

            }
            catch
            {
                if (oDBConnection != null) oDBConnection.Close();
                return new DataTable();
            }

        }

        /// <summary>
        /// Same shape as retrieveRiskTriggerUsers over usp_UADGetTradingPermissionTraders; the
        /// connection is declared inside the try, so the catch only returns a column-less table.
        /// </summary>
        public DataTable retrieveTradingPermissionUsers()
        {
            try
            {

                SqlConnection oDBConnection = null;
                SqlDataReader oSqlDataReader = null;

                DataTable otblTradingPermissionTraders = new DataTable();

                otblTradingPermissionTraders.Columns.Add("TraderId", System.Type.GetType("System.String"));

                oDBConnection = new SqlConnection(sConnectionString);

                oDBConnection.Open();

                SqlCommand cmdSelect = new SqlCommand("usp_UADGetTradingPermissionTraders", oDBConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;

                oSqlDataReader = cmdSelect.ExecuteReader();

                while (oSqlDataReader.Read())
                {
                    DataRow otblRow = otblTradingPermissionTraders.NewRow();

                    otblRow["TraderId"] = oSqlDataReader["userid"];

                    otblTradingPermissionTraders.Rows.Add(otblRow);
                }


                oSqlDataReader.Close();
                oDBConnection.Close();

                oSqlDataReader = null;
                oDBConnection = null;

                return otblTradingPermissionTraders;

            }
            catch
            {
                return new DataTable();
            }

        }


        /// <summary>
        /// Builds the default value text for a condition from the tables GetConditionValues
        /// returns, in the "value:permission*value:permission" form that Condition splits. Any
        /// failure, including an unknown condition, gives "EMPTY".
        /// </summary>
        public string GetConditionDefaultValue(string conditionName)

        {
            DataSet os;

            DataRow[] orows;

            string s = "";

            try

            {
                os = GetConditionValues(conditionName);

                // Free-text (ValueGroup -1) and unknown conditions come back as an empty DataSet,
                // where Tables["Permission"] is null, so the Select below throws and the catch
                // returns "EMPTY".
                if (!os.Tables.Contains("Values"))

                {
                    // DefaultValue=1 marks the default option; without one the first row is used,
                    // and GetConditionValues orders those rows by Parameter descending.
                    orows = os.Tables["Permission"].Select("DefaultValue=1");

                    if (orows.Length > 0)

                        s = orows[0]["Parameter"].ToString();

                    else

                        s = os.Tables["Permission"].Rows[0]["Parameter"].ToString();

                }

                else if (os.Tables["Values"].Rows.Count > 0)

                {

                    orows = os.Tables["Permission"].Select("DefaultValue=1");

                    // Every value gets the same default permission: with values A and B and
                    // default permission Y the loop builds "A:Y*B:Y*".
                    foreach (DataRow or in os.Tables["Values"].Rows)

                    {

                        s += or["Parameter"].ToString();
                        if (orows.Length > 0)

                            s += ":" + orows[0]["Parameter"].ToString();

                        else
                            s += ":" + os.Tables["Permission"].Rows[0]["Parameter"].ToString();

                        s += "*";

                    }

                    // Each entry was built as "Parameter:Default*", so the trailing '*' is dropped.
                    s = s.Substring(0, s.Length - 1);

                }

                else

                    s = "EMPTY";

                return s;

            }

            catch
            {
                os = null;
                return "EMPTY";
            }

        }
        /// <summary>
        /// Returns the UserID, UserKey and UserValue of each row from
        /// UAD_ScanDamagedTradingPermissions whose value is malformed, adding each row at most
        /// once. Blank, "EMPTY" and plain integer values pass, as do "key:integer" pairs alone or
        /// joined by '*'. On failure the result has no columns.
        /// </summary>
        public DataTable getDamagedTradingPermissions()
        {
            DataTable oTradingPermission;
            DataRow orow;
            SqlConnection oDBConnection = null;
            SqlDataReader oSqlDataReader;

            try
            {
                oTradingPermission = new DataTable();
                oTradingPermission.Columns.Add("UserID", System.Type.GetType("System.String"));
                oTradingPermission.Columns.Add("UserKey", System.Type.GetType("System.String"));
                oTradingPermission.Columns.Add("UserValue", System.Type.GetType("System.String"));


                oDBConnection = new SqlConnection(sConnectionString);

                oDBConnection.Open();

                SqlCommand cmdSelect = new SqlCommand("UAD_ScanDamagedTradingPermissions", oDBConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;

                oSqlDataReader = cmdSelect.ExecuteReader();

                while (oSqlDataReader.Read())
                {
                    // Blank and "EMPTY" values count as valid placeholders and are never flagged.
                    if (oSqlDataReader["UserValue"].ToString().Trim() == "EMPTY" ||
                         oSqlDataReader["UserValue"].ToString().Trim().Length == 0)
                        continue;


                    double dVal;

                    // Some conditions will have non numeric values or empty values. Just check if the value is empty just accepting the original
                    // values.
                    if (Double.TryParse(oSqlDataReader["UserValue"].ToString(), NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out dVal))
                    {
                        // NumberStyles.Integer accepts a sign and surrounding spaces but no
                        // decimal point or group separator, so "-5" passes here while "1.5" goes
                        // on and is flagged by the colon-free branch.
                        continue;
                    }

                    // IndexOf > 0 needs a colon after the first character, so ":5" counts as
                    // colon-free and is flagged by the else branch.
                    if (oSqlDataReader["UserValue"].ToString().Trim().IndexOf(":") > 0)
                    {
                        if (oSqlDataReader["UserValue"].ToString().Trim().IndexOf("*") > 0)
                        {
                            // Each '*' piece must be key:integer; the first bad piece adds the row
                            // and breaks so it is added once. "A:1*B:x" is flagged at B, and a
                            // trailing '*' as in "A:1*" leaves an empty last piece with no colon,
                            // which is flagged too.
                            foreach (string s in oSqlDataReader["UserValue"].ToString().Trim().Split('*'))
                            {
                                string[] sx = s.Split(':');

                                if (sx.Length < 2)
                                {
                                    orow = oTradingPermission.NewRow();

                                    // The column was added as "UserID"; DataRow name lookup falls
                                    // back to a case-insensitive match, so "UserId" reaches the
                                    // same column.
                                    orow["UserId"] = oSqlDataReader["UserId"].ToString().Trim();
                                    orow["UserKey"] = oSqlDataReader["UserKey"].ToString().Trim();
                                    orow["UserValue"] = oSqlDataReader["UserValue"].ToString().Trim();

                                    oTradingPermission.Rows.Add(orow);

                                    break;
                                }

                                if (!Double.TryParse(sx[1], NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out dVal))
                                {
                                    orow = oTradingPermission.NewRow();

                                    orow["UserId"] = oSqlDataReader["UserId"].ToString().Trim();
                                    orow["UserKey"] = oSqlDataReader["UserKey"].ToString().Trim();
                                    orow["UserValue"] = oSqlDataReader["UserValue"].ToString().Trim();

                                    oTradingPermission.Rows.Add(orow);

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Only the text between the first and second colon is tested, so
                            // "A:5:x" passes and "A:x" is flagged.
                            string[] s = oSqlDataReader["UserValue"].ToString().Trim().Split(':');

                            if (!double.TryParse(s[1], NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out dVal))
                            {
                                orow = oTradingPermission.NewRow();

                                orow["UserId"] = oSqlDataReader["UserId"].ToString().Trim();
                                orow["UserKey"] = oSqlDataReader["UserKey"].ToString().Trim();
                                orow["UserValue"] = oSqlDataReader["UserValue"].ToString().Trim();

                                oTradingPermission.Rows.Add(orow);
                            }

                        }

                    }
                    else
                    {
                        orow = oTradingPermission.NewRow();

                        orow["UserId"] = oSqlDataReader["UserId"].ToString().Trim();
                        orow["UserKey"] = oSqlDataReader["UserKey"].ToString().Trim();
                        orow["UserValue"] = oSqlDataReader["UserValue"].ToString().Trim();

                        oTradingPermission.Rows.Add(orow);
                    }
                }
                oSqlDataReader.Close();
                oDBConnection.Close();

                oSqlDataReader = null;

                oDBConnection = null;

                return oTradingPermission;

            }
            catch (Exception)
            {
                if (oDBConnection != null) oDBConnection.Close();
                oDBConnection = null;

                oSqlDataReader = null;

                return new DataTable();
            }

        }

        /// <summary>
        /// Formats the trader's open positions from UAD_GetOpenPosByTrader_V3 as text lines under a
        /// heading. A failure while reading is swallowed by the inner catch, so lines built before
        /// it are still returned; a failure to connect returns "".
        /// </summary>
        public string getTraderPositions(string traderID)
        {
            SqlConnection oDBConnection;
            SqlDataReader oSqlDataReader;
            StringBuilder strPositions;
            string ret = "";

            try
            {
                strPositions = new StringBuilder();

                oDBConnection = new SqlConnection(sConnectionString);

                oDBConnection.Open();
                try
                {
                    SqlCommand cmdSelect = new SqlCommand("UAD_GetOpenPosByTrader_V3", oDBConnection);

                    cmdSelect.CommandType = CommandType.StoredProcedure;

                    cmdSelect.Parameters.AddWithValue("@TraderID", traderID);

                    oSqlDataReader = cmdSelect.ExecuteReader();



                    while (oSqlDataReader.Read())
                    {
                        // Symbol padded to 10, quantity with group separators and no decimals
                        // padded to 15, price with four decimals; under en-US, IBM, 1500 and 12.5
                        // give "IBM" plus seven spaces, a tab, "1,500" plus ten spaces, a tab and
                        // "12.5000".
                        strPositions.Append((oSqlDataReader["openSymbol"].ToString().Trim()).PadRight(10, ' ') + "\t" +
                               Convert.ToDouble(oSqlDataReader["quantity"].ToString()).ToString("n0", CultureInfo.CurrentCulture.NumberFormat).PadRight(15, ' ') + "\t" +
                               Convert.ToDouble(oSqlDataReader["price"].ToString()).ToString("n4", CultureInfo.CurrentCulture.NumberFormat) + "\r\n");
                    }


                    oSqlDataReader.Close();
                }
                catch (Exception)
                {

                }

                // The heading is added only when some line was written, so a trader with no
                // positions gets an empty string.
                if (strPositions.Length > 0)
                {
                    strPositions.Insert(0, "\r\nCurrent Positions\r\n-----------------\r\n");

                }
                oDBConnection.Close();

                ret = strPositions.ToString();

                oDBConnection = null;
                strPositions = null;
                oSqlDataReader = null;

                return ret;


            }
            catch
            {
                return ret;

            }

        }


        /// <summary>
        /// Returns the return value of usp_GetPasswordAdmin for the given user and password, or -1
        /// when connecting, executing or converting fails; each error message is written to the
        /// console.
        /// </summary>
        public int authenticateUser(string sUser, string sPassword)
        {
            SqlConnection oDBConnection = null;
            int iCode = -1;


                        try
                        {
                            oDBConnection = new SqlConnection(sConnectionString);

                            oDBConnection.Open();
                            try
                            {
                                SqlCommand cmdSelect = oDBConnection.CreateCommand();

                                cmdSelect.CommandType = System.Data.CommandType.StoredProcedure;
                                cmdSelect.CommandText = "usp_GetPasswordAdmin";

                                // The SqlDbType handed to AddWithValue becomes the parameter's
                                // initial value; for the two inputs the .Value assignment then
                                // replaces it, and the return-value parameter is only read after
                                // execution.
                                SqlParameter  prm = cmdSelect.Parameters.AddWithValue("@RETURN_VALUE", System.Data.SqlDbType.Int);

                                prm.Direction =System.Data.ParameterDirection.ReturnValue;
                                cmdSelect.Parameters.AddWithValue("@UserID", System.Data.SqlDbType.VarChar).Value=sUser;
                                cmdSelect.Parameters.AddWithValue("@PassString", System.Data.SqlDbType.VarChar).Value = sPassword;

                                cmdSelect.Prepare();

                                cmdSelect.ExecuteNonQuery();

                                iCode = Convert.ToInt32(prm.Value);

                                oDBConnection.Close();

                                return iCode;
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.Message);

                                oDBConnection.Close();
                                return iCode;

                            }
                            finally
                            {
                                oDBConnection = null;
                            }

                            
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                            return iCode;

                        }


        }

        /// <summary>
        /// Expands "PARAM:value" using the action rows (GroupID 3). With ValueGroup -1 it gives the
        /// description followed by the quoted value; otherwise it gives "Set &lt;description&gt; to
        /// &lt;option description&gt;", with the option found by Parameter among the ValueGroup's
        /// rows. A message without a colon, an unmatched name or a quote that breaks the filter
        /// returns the input unchanged.
        /// </summary>
        public string retrieveFullAlertMessage(string alertMessage)
        {
            try
            {
               
                // The count of 2 splits at the first colon only, so a free-text value keeps its
                // own colons.
                string[] sSplit = alertMessage.Split(new char[]{':'},2);


                DataRow[] orows = oAllValues.Select("Parameter='"+sSplit[0]+"' AND GroupID=3");


                string s;

                if (Convert.ToInt16(orows[0]["ValueGroup"].ToString()) == -1)
                    s= orows[0]["RiskDescription"].ToString()+ "\"" + sSplit[1]+   "\"";
                else
                {
                    s= "Set " + orows[0]["RiskDescription"].ToString() + " to ";

                    orows=getRiskOptions(Convert.ToInt16(orows[0]["ValueGroup"].ToString())).Select("Parameter='" + sSplit[1] + "'");


                    s+=orows[0]["RiskDescription"].ToString();

                }

                return s;


            }
            catch
            {
                return  alertMessage;
            }

        }

        /// <summary>
        /// The text must split on "-&gt; " into exactly two non-empty parts; "Limit hit -&gt;
        /// HALT:ALL" becomes "Limit hit " plus the translated action, and any other count returns
        /// the message as is.
        /// </summary>
        public string TranslateAlertMessage(string alertMessage)
        {
            StringBuilder s = new StringBuilder();

            string[] s1 = alertMessage.Split(new string[] { "-> " }, StringSplitOptions.RemoveEmptyEntries);

            if (s1.Length ==2)
            {
                s.Append(s1[0]);

                s.Append( TranslateAlertAction(s1[1]));
            }
            else
            {
                return alertMessage;
            }
                                     

            return s.ToString();
        }

        /// <summary>
        /// Needs exactly two non-empty colon parts, so "A:B:C" and "A:" are returned unchanged.
        /// There is no catch here, so a Select failure reaches the caller of TranslateAlertMessage.
        /// </summary>
        private string TranslateAlertAction(string alertAction)
        {
            

            DataRow[] orows;

            StringBuilder s = new StringBuilder();


            string[] sSplit = alertAction.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            
            if (sSplit.Length == 2)
            {
                int iGroupID = -1;

                // First get the action type.
                orows = oAllValues.Select("Parameter='" + sSplit[0] + "' AND GroupID=3");

                // Exactly one action row must match; its ValueGroup then selects the group in
                // which the sub-command description is looked up.
                if (orows.Length == 1)
                {
                    s.Append(orows[0]["RiskDescription"]);

                    s.Append(" set to ");

                    iGroupID = Convert.ToInt16(orows[0]["ValueGroup"]);
                }
                else
                {
                    s.Append(alertAction);
                }

                // Now time to find the description of the sub-command

                if (iGroupID!= -1)
                {
                    // If no single option matches, the text ends after " set to ".
                    orows = oAllValues.Select("Parameter='" + sSplit[1] + "' AND GroupID=" + iGroupID);


                    if (orows.Length == 1)
                        s.Append(orows[0]["RiskDescription"]);
                }
                else
                {
                    // For a free-text action (ValueGroup -1) the value itself is appended with
                    // underscores shown as spaces, so "MAX_QTY" reads "MAX QTY".
                    s.Append(sSplit[1].Replace('_',' '));
                }
                
            }
            else
            {
                s.Append(alertAction);
            }

            return s.ToString();
        }

  
        /// <summary>
        /// Returns the Email of the last row whose second column is not null, or "" when there is
        /// none or the call fails. The null test uses ordinal 1 while the value is read by name, so
        /// the two agree only when Email is the procedure's second column.
        /// </summary>
        public string retrievePrincipalEmail(string traderID)
        {
            string sReturn = "";
            SqlConnection oDBConnection = null;
            SqlDataReader oSqlDataReader = null;

            try
            {
                oDBConnection = new SqlConnection(sConnectionString);

                oDBConnection.Open();

                SqlCommand cmdSelect = new SqlCommand("UAD_GetPrincipalEmail", oDBConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;

                cmdSelect.Parameters.AddWithValue("@TraderID", traderID);

                oSqlDataReader = cmdSelect.ExecuteReader();

                while (oSqlDataReader.Read())
                {
                    if (!oSqlDataReader.IsDBNull(1))
                    {
                        sReturn = oSqlDataReader["Email"].ToString();
                    }

                }

                oSqlDataReader.Close();

                oDBConnection.Close();


                return sReturn;
            }
            catch
            {
               
                oDBConnection = null;
                oSqlDataReader = null;

                return sReturn;

            }

        }

        /// <summary>
        /// Returns TraderId and AccountCode of users whose account code appears in an office
        /// privilege row for adminUser, sorted by TraderId. Fill opens and closes the connection
        /// itself; on failure the table named Traders is returned with whatever Fill had added.
        /// </summary>
        public DataTable retreiveValidTraders(string  adminUser)
        {
            SqlConnection  oDBConnection;
            DataTable oTraders = new DataTable("Traders");

            try
            {
                oDBConnection = new SqlConnection(sConnectionString);

                SqlCommand cmdSelect = new SqlCommand("Select TraderId, AccountCode from tblUser where AccountCode in (Select AccountCode from tblOfficePrivilege where adminUser = @adminUser) order by TraderId", oDBConnection);

                cmdSelect.Parameters.AddWithValue("@adminUser", adminUser ?? "");

                SqlDataAdapter oAdapter = new SqlDataAdapter(cmdSelect);

                oAdapter.Fill(oTraders);

                oDBConnection = null;

                return oTraders;

            }
            catch
            {
                return oTraders;
            }

        }

        /// <summary>
        /// Writes one usp_INStblAudit row with code 21 for a risk-trigger or trading-level change.
        /// An empty originalValue is logged as an addition and anything else, null included, as a
        /// change, such as Changed risk trigger for T1 from "A:1" to "A:2". Other UpdateType values
        /// open and close the connection without writing. Only SqlException is caught; other errors
        /// reach the caller.
        /// </summary>
        public void addAuditLog(UpdateType update, string adminUser, string changedUser, string newValue, string originalValue)

        {
          SqlConnection  oDBConnection = null;
          SqlCommand oSqlCmd = null;

            try

            {
                oDBConnection = new SqlConnection(sConnectionString);

                oDBConnection.Open();

                if (update == UpdateType.RiskChange)

                {

                    if (originalValue == "")

                    {

                        oSqlCmd = new SqlCommand("usp_INStblAudit", oDBConnection);

                        oSqlCmd.CommandType = CommandType.StoredProcedure;

                        //REMEMBER THE COLUMN NAME IS DIFFERENT WHEN YOU WANT TO INSERT

                        oSqlCmd.Parameters.AddWithValue("@auditSource", "LSAR");

                        // The invariant "G" pattern writes month/day/year with 24-hour time
                        // whatever the machine culture, so every stored entry has one layout.
                        oSqlCmd.Parameters.AddWithValue("@Date", DateTime.Now.ToString("G", DateTimeFormatInfo.InvariantInfo));

                        oSqlCmd.Parameters.AddWithValue("@user", adminUser);

                        oSqlCmd.Parameters.AddWithValue("@Code", 21);

                        oSqlCmd.Parameters.AddWithValue("@Details", "Add new  risk trigger for " + changedUser + "\"" + newValue + "\"");

                        // The local machine name, not a network address, is what goes into @IP.
                        oSqlCmd.Parameters.AddWithValue("@IP", Environment.MachineName);


                        oSqlCmd.ExecuteNonQuery();

                    }

                    else

                    {

                        oSqlCmd = new SqlCommand("usp_INStblAudit", oDBConnection);

                        oSqlCmd.CommandType = CommandType.StoredProcedure;

                        //REMEMBER THE COLUMN NAME IS DIFFERENT WHEN YOU WANT TO INSERT

                        oSqlCmd.Parameters.AddWithValue("@auditSource", "LSAR");

                        oSqlCmd.Parameters.AddWithValue("@Date", DateTime.Now.ToString("G", DateTimeFormatInfo.InvariantInfo));

                        oSqlCmd.Parameters.AddWithValue("@user", adminUser);

                        oSqlCmd.Parameters.AddWithValue("@Code", 21);

                        oSqlCmd.Parameters.AddWithValue("@Details", "Changed risk trigger for " + changedUser + " from \"" + originalValue + "\" to \"" + newValue + "\"");

                        oSqlCmd.Parameters.AddWithValue("@IP", Environment.MachineName);

                        oSqlCmd.ExecuteNonQuery();

                    }

                }

                else if (update == UpdateType.TradingLevelChange)

                {

                    if (originalValue == "")

                    {

                        oSqlCmd = new SqlCommand("usp_INStblAudit", oDBConnection);

                        oSqlCmd.CommandType = CommandType.StoredProcedure;

                        //REMEMBER THE COLUMN NAME IS DIFFERENT WHEN YOU WANT TO INSERT

                        oSqlCmd.Parameters.AddWithValue("@auditSource", "LSAR");

                        oSqlCmd.Parameters.AddWithValue("@Date", DateTime.Now.ToString("G", DateTimeFormatInfo.InvariantInfo));

                        oSqlCmd.Parameters.AddWithValue("@user", adminUser);

                        oSqlCmd.Parameters.AddWithValue("@Code", 21);

                        oSqlCmd.Parameters.AddWithValue("@Details", "Add new  trading level for " + changedUser + " \"" + newValue + "\"");

                        oSqlCmd.Parameters.AddWithValue("@IP", Environment.MachineName);

                        oSqlCmd.ExecuteNonQuery();

                    }

                    else

                    {

                        oSqlCmd = new SqlCommand("usp_INStblAudit", oDBConnection);

                        oSqlCmd.CommandType = CommandType.StoredProcedure;

                        //REMEMBER THE COLUMN NAME IS DIFFERENT WHEN YOU WANT TO INSERT

                        oSqlCmd.Parameters.AddWithValue("@auditSource", "LSAR");

                        oSqlCmd.Parameters.AddWithValue("@Date", DateTime.Now.ToString("G", DateTimeFormatInfo.InvariantInfo));

                        oSqlCmd.Parameters.AddWithValue("@user", adminUser);

                        oSqlCmd.Parameters.AddWithValue("@Code", 21);

                        oSqlCmd.Parameters.AddWithValue("@Details", "Changed trading level for " + changedUser + " from \"" + originalValue + "\" to \"" + newValue + "\"");

                        oSqlCmd.Parameters.AddWithValue("@IP", Environment.MachineName);

                        oSqlCmd.ExecuteNonQuery();

                    }

                }

                oDBConnection.Close();

                oSqlCmd = null;
                oDBConnection = null;
            }
            catch (SqlException)
            {
                //doo no care.
                if (oDBConnection != null) oDBConnection.Close();
            }

        }

        /// <summary>
        /// This function lets you retriev all the traders in the same office as adminUser.
        /// </summary>
        /// <param name="adminUser"></param>
        /// <returns></returns>
        public DataTable retrieveValidOfficeTraders(string  adminUser)
        {
            SqlConnection  oDBConnection;
            DataTable oTraders = new DataTable("Traders");

            try
            {
                // Same fill-and-return pattern as retreiveValidTraders, but through
                // UAd_LoadAllGroups_LSAR, so the columns are whatever that procedure returns.
                oDBConnection = new SqlConnection(sConnectionString);

                // This Statement pulls all the traders that either belog to the same group as adminUser

                SqlCommand cmdSelect = new SqlCommand("UAd_LoadAllGroups_LSAR", oDBConnection);

                cmdSelect.Parameters.AddWithValue("@adminUser", adminUser);

                cmdSelect.CommandType = CommandType.StoredProcedure;


                SqlDataAdapter oAdapter = new SqlDataAdapter(cmdSelect);

                oAdapter.Fill(oTraders);

                oDBConnection = null;

                return oTraders;

            }
            catch
            {
                return oTraders;
            }

        }

        
        /// <summary>
        /// Returns the description of the first cached row with this Parameter, or "" when none
        /// matches. With no catch, a name containing a quote, or an instance without the cached
        /// table, throws to the caller.
        /// </summary>
        public string GetConditionDescriptionByName(string conditionName)
        {
            DataRow[] orows = oAllValues.Select("Parameter='" + conditionName + "'");


            if (orows.GetLength(0) > 0)
            {
                return orows[0]["RiskDescription"].ToString();
            }
            else
            {
                return "";
            }
        }
        
        public DataTable getUserRisks(string sUser)
        {
           SqlConnection oDBConnection;

            DataTable otblUserRisks = new DataTable("Risks");

            try
            {
                // Reads from the ReplicateDB connection regardless of the connection string this
                // instance was built with.
                oDBConnection = new SqlConnection(DBConnection.getConnection(ConnectionType.ReplicateDB));

                SqlCommand cmdSelect = new SqlCommand("usp_UADGetConfigRiskKeys", oDBConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;

                cmdSelect.Parameters.AddWithValue("@TraderID", sUser);


                SqlDataAdapter oAdapter = new SqlDataAdapter(cmdSelect);

                oAdapter.Fill(otblUserRisks);

                oDBConnection = null;

                return otblUserRisks;

            }
            catch
            {
                // An empty table would read as a trader without rules, whose next id is 0.
                throw;
            }
        }

        /// <summary>
        /// Returns one more than the highest number after the '|' in the trader's UserKey values,
        /// or 0 when the trader has none: keys "R|2" and "R|10" raise the result to 3 and then 11.
        /// A key without '|' is parsed whole, so a non-numeric one throws, as do failures from
        /// getUserRisks.
        /// </summary>
        public int GetNextRiskIDByTrader( string trader)
        {
           DataTable otblRisks= getUserRisks(trader);

           int iNext=0;
            foreach (DataRow orow in otblRisks.Rows)
           {
               string sRisk = orow["UserKey"].ToString();

               int index = Convert.ToInt32(sRisk.Substring(sRisk.IndexOf("|") +1 ));


               if (index >= iNext)
               {
                   iNext = index + 1 ;
               }
            }

            return iNext; 
        }

        /// <summary>
        /// Runs one query per condition row, using the Parameter column as UserKey. A key can yield
        /// several rows. A failed connection or query is thrown, since the rows collected so far
        /// would read as a trader without those conditions.
        /// </summary>
        public DataTable getUserConditions(string sUser, DataTable oConditionList)
        {
            SqlConnection oDBConnection;
            SqlDataReader oSqlDataReader;
            DataTable oUserConditions;
            oUserConditions = new DataTable();


            oUserConditions.Columns.Add("Key", System.Type.GetType("System.String"));
            oUserConditions.Columns.Add("Value", System.Type.GetType("System.String"));
            try
            {
                oDBConnection = new SqlConnection(sConnectionString);
                oDBConnection.Open();
                try
                {
                    foreach (DataRow oRowReference in oConditionList.Rows)
                    {
                        try
                        {
                            // The connection is reopened if it dropped between conditions, so one
                            // lost connection does not end the loop early.
                            if (oDBConnection.State == ConnectionState.Closed ||
                                oDBConnection.State == ConnectionState.Broken)
                            {
                                oDBConnection.Open();
                            }
                        }
                        catch
                        {
                            throw;
                        }

                        SqlCommand cmdSelect = new SqlCommand("UAD_GetConfigKey", oDBConnection);
                        cmdSelect.CommandType = CommandType.StoredProcedure;
                        cmdSelect.Parameters.AddWithValue("@TraderID", sUser);
                        cmdSelect.Parameters.AddWithValue("@UserKey", oRowReference["Parameter"].ToString());

                        oSqlDataReader = cmdSelect.ExecuteReader();
                        DataRow oRow;
                        while (oSqlDataReader.Read())
                        {
                            oRow = oUserConditions.NewRow();
                            // Key repeats the requested condition name for every row the procedure
                            // returns for it.
                            oRow["Key"] = oRowReference["Parameter"].ToString();                           
                            oRow["Value"] = oSqlDataReader["UserValue"].ToString();
                            oUserConditions.Rows.Add(oRow);
                        }
                        // Each reader is closed before the next command, since a connection allows
                        // only one open reader unless multiple active result sets are enabled.
                        oSqlDataReader.Close();
                        oSqlDataReader = null;
                    }
                    try
                    {
                        // A failure while closing is ignored, and the collected rows are still
                        // returned.
                        oDBConnection.Close();
                    }
                    catch (SqlException)
                    {
                        // No Care
                    }
                }
                catch (SqlException)
                {
                    // Only SqlException closes the connection before rethrowing; other exceptions
                    // pass straight out through the finally.
                    oDBConnection.Close();
                    throw;
                }
                finally
                {
                    oSqlDataReader = null;
                    oDBConnection = null;
                }

                return oUserConditions;

            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Loads every row of usp_UADGetRiskManagement, the source for oAllValues; the lookups rely
        /// on its Parameter, RiskDescription, GroupID, ValueGroup and DefaultValue columns. A
        /// failure returns the table as filled so far, usually empty, which the constructors treat
        /// as an error.
        /// </summary>
        public DataTable getRiskValues()
        {
            SqlConnection oDBConnection;
            DataTable oRiskValues = new DataTable("RiskValue");

            try
            {

                oDBConnection = new SqlConnection(sConnectionString);
                SqlCommand cmdSelect = new SqlCommand("usp_UADGetRiskManagement", oDBConnection);
                cmdSelect.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter oAdapter = new SqlDataAdapter(cmdSelect);

                oAdapter.Fill(oRiskValues);

                oDBConnection = null;

                return oRiskValues;

            }
            catch
            {
                return oRiskValues;
            }

        }

        /// <summary>
        /// Builds a condition's option tables from the cache in up to two steps. The condition's
        /// ValueGroup g1 gives its value rows; if the first of those has ValueGroup -1, the DataSet
        /// holds one "Permission" table. Otherwise it holds "Values" (group g1), "Permission"
        /// (group g2, the first value row's ValueGroup) and "Restrictions", the rows of every group
        /// that a g2 row names. A free-text condition (g1 = -1) or any failure gives an empty
        /// DataSet.
        /// </summary>
        public DataSet GetConditionValues(string conditionName)

        {

            DataSet oResult;

            DataTable dt;

            DataRow orow;

            int groupid = 0;

            try

            {

                // [0] throws when no row matches, so an unknown condition name falls to the
                // catch and returns an empty DataSet.
                orow = oAllValues.Select("Parameter='" + conditionName + "'")[0];

                // Debug dump of the whole cache, written only when DebugON is set.
                if (DBSettings.DebugON)

                {

                    Console.WriteLine("**************");

                    foreach (DataColumn oCol in oAllValues.Columns)

                    {

                        Console.Write(oCol.ToString() + ", ");

                    }

                    Console.WriteLine();

                    foreach (DataRow or in oAllValues.Rows)

                    {

                        foreach (DataColumn oCol in oAllValues.Columns)

                        {

                            Console.Write(or[oCol].ToString() + ", ");

                        }

                        Console.WriteLine();

                    }

                }

                groupid = Convert.ToInt16(orow["ValueGroup"].ToString());

                if (groupid == -1)

                {

                    oResult = new DataSet("ConditionValue");

                    return oResult;

                }

                DataRow[] selectedrows;

                // Sorted by Parameter descending, so the later tables and the fallback in
                // GetConditionDefaultValue see the options in that order.
                selectedrows = oAllValues.Select("GroupID=" + groupid, "Parameter DESC");

                // Clone copies the schema only, so the table is filled with ItemArray copies that
                // are separate from the cache's rows.
                dt = oAllValues.Clone();

                foreach (DataRow or in selectedrows)

                    dt.Rows.Add(or.ItemArray);

                oResult = new DataSet("ConditionValues");
                oResult.Tables.Add(dt);

                // Only the first value row's ValueGroup decides the permission group; the other
                // rows' ValueGroup values are not read at this step. An empty group g1 makes
                // Rows[0] throw, which the catch turns into an empty DataSet.
                orow = dt.Rows[0];


                groupid = Convert.ToInt16(orow["ValueGroup"].ToString());

                dt = null;

                if (groupid == -1)

                {

                    oResult.Tables[0].TableName = "Permission";

                    return oResult;

                }

                selectedrows = oAllValues.Select("GroupID=" + groupid, "Parameter DESC");

                dt = oAllValues.Clone();

                dt.TableName = "Table1";

                // The list is seeded with -2 so the IN expression is never empty; permission rows
                // with ValueGroup 5, -1 and 7 give "GroupID IN (-2,5,7)".
                StringBuilder sb = new StringBuilder("(-2");

                foreach (DataRow or in selectedrows)

                {

                    dt.Rows.Add(or.ItemArray);

                    int j = Convert.ToInt16(or["ValueGroup"].ToString());

                    if (j != -1)

                    {

                        sb.Append(",");

                        sb.Append(j);

                    }

                }

                sb.Append(")");

                oResult.Tables.Add(dt);

                oResult.Tables[0].TableName = "Values";
                // Only the first Values row is tested for a blank Parameter; rows added through
                // Rows.Add are new, so Delete takes that row out of the table rather than marking
                // it deleted.
                if (oResult.Tables[0].Rows[0]["Parameter"].ToString().Trim() == "")
                {
                    oResult.Tables[0].Rows[0].Delete();
                }

                oResult.Tables[1].TableName = "Permission";



                dt = oAllValues.Clone();
                dt.TableName = "Restrictions";


                foreach (DataRow or in oAllValues.Select("GroupID IN " + sb.ToString(), "Parameter DESC"))

                    dt.Rows.Add(or.ItemArray);

                oResult.Tables.Add(dt);



                // This dump of every result table runs on each call, whatever DebugON says.
                foreach (DataTable ot in oResult.Tables)

                {

                    Console.WriteLine("\n===============\nTable Name: " + ot.ToString());

                    Console.WriteLine("\nallvalue dump\n");

                    foreach (DataColumn oCol in ot.Columns)

                    {

                        Console.Write(oCol + ", ");

                    }

                    Console.WriteLine();

                    foreach (DataRow or in ot.Rows)

                    {

                        foreach (DataColumn oCol in or.Table.Columns)

                        {

                            Console.Write(or[oCol] + ", ");

                        }

                        Console.WriteLine();

                    }

                    Console.WriteLine("\n\\allvalue dump\n");

                }

                return oResult;

            }

            catch (Exception)
            {
                oResult = new DataSet("ConditionValue");

                return oResult;

            }

    }



        /// <summary>
        /// Copies the cached rows of one group, sorted by Parameter descending, into a table named
        /// Restrictions with the cache's schema; a failure, such as a missing cache, gives a
        /// column-less table.
        /// </summary>
        public DataTable GetRestrictions(int groupValue)
        {

            try
            {
                DataRow[] selectedrows;

                selectedrows = oAllValues.Select("GroupID=" + groupValue, "Parameter DESC");

                DataTable oRestrictions = oAllValues.Clone();
                oRestrictions.TableName = "Restrictions";
                foreach (DataRow oRow in selectedrows)
                {
                    oRestrictions.Rows.Add(oRow.ItemArray);
                }
                return oRestrictions;
            }
            catch (Exception)
            {
                return new DataTable();
            }

        }

        /// <summary>
        /// Copies one group's rows sorted by DefaultValue descending, so rows with the highest
        /// DefaultValue come first. A failure gives a column-less table.
        /// </summary>
        public DataTable GetConditions(int groupID)
        {
            try
            {
                DataRow[] selectedrows;


                selectedrows = oAllValues.Select("GroupID=" + groupID, "DefaultValue DESC");

                DataTable obj_table = oAllValues.Clone();


                foreach (DataRow row in selectedrows)
                {
                    obj_table.Rows.Add(row.ItemArray);
                }

                // The columns are removed from the copy after its rows were added, so the cache
                // keeps its GroupID and ValueGroup columns.
                obj_table.Columns.Remove("GroupID");
                obj_table.Columns.Remove("ValueGroup");

                return obj_table;
            }
            catch
            {
                return new DataTable();
            }
        }


        /// <summary>
        /// Same copy as GetRestrictions but in ascending order and without a catch, so a missing
        /// cache throws; retrieveFullAlertMessage and getRiskValuesDS use it.
        /// </summary>
        public DataTable getRiskOptions(int groupValue)
        {

            DataRow[] selectedrows;

            selectedrows = oAllValues.Select("GroupID=" + groupValue, "Parameter ASC");

            DataTable oOptions = oAllValues.Clone();
            foreach (DataRow oRow in selectedrows)
            {
                oOptions.Rows.Add(oRow.ItemArray);
            }
            return oOptions;

        }


        /// <summary>
        /// Select returns the cache's own rows, so changing them changes what every later lookup
        /// sees.
        /// </summary>
        public DataRow[] GetRiskOptionByParameter(string parameter)
        {
            return oAllValues.Select("Parameter='" + parameter + "'");
        }
        /// <summary>
        /// Function Returns Risk Values separated into different Tables. Contains tables titled:Parameters, Source, SourceParams, Action, Operators.
        /// </summary>
        /// <returns></returns>
        public DataSet getRiskValuesDS()
        {

            try
            {
                // Groups 0, 1, 2, 3 and 9 become the named tables; group 3 is the same action
                // group the alert translators search. A failure gives an empty DataSet.
                DataSet objDataset = new DataSet();
                DataTable objDataTable = getRiskOptions(0);
                objDataTable.TableName = "Parameters";
                objDataset.Tables.Add(objDataTable);

                objDataTable = getRiskOptions(1);
                objDataTable.TableName = "Source";
                objDataset.Tables.Add(objDataTable);

                objDataTable = getRiskOptions(2);
                objDataTable.TableName = "SourceParams";
                objDataset.Tables.Add(objDataTable);

                objDataTable = getRiskOptions(3);
                objDataTable.TableName = "Action";
                objDataset.Tables.Add(objDataTable);

                objDataTable = getRiskOptions(9);
                objDataTable.TableName = "Operators";
                objDataset.Tables.Add(objDataTable);

                return objDataset;
            }
            catch
            {
                return new DataSet();
            }


        }
        #endregion
    }
}
