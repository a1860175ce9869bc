/*
 * Runs the RiskMgmtLogic classes against the production database connection. The tests check how
 * rules and conditions are loaded, parsed, edited and committed, and what reaches the audit table,
 * the settings store and a config server. Tests that write use a fresh trader from NewTrader, so
 * the TRADER rows that other tests read stay untouched. ConfigServerListener plays the server side
 * of one ConfigServerLogic link and collects what it receives. Commits take a dictionary of links,
 * which is empty when nothing should be sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RiskMgmtLogic;
using Xunit;

namespace RiskMgmtLogic.Tests
{
    /// <summary>
    /// The library against the running database stand-in (stubs/start.sh).
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own DBSettings.
        /// </summary>
        private readonly DBSettings db = new DBSettings(ConnectionType.ProductionDB);

        internal static object Scalar(string sql, string value)
        {
            using (SqlConnection cn = new SqlConnection(DBConnection.getConnection(ConnectionType.ProductionDB)))
            {
                cn.Open();
                SqlCommand cm = new SqlCommand(sql, cn);
                cm.Parameters.AddWithValue("@v", value);
                return cm.ExecuteScalar();
            }
        }

        /// <summary>
        /// A config server the test listens as: collects what a committed link sends.
        /// </summary>
        internal class ConfigServerListener : IDisposable
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly StringBuilder received = new StringBuilder();
            /// <summary>
            /// Keyed by SocketKey, so the dictionary can be passed straight to DBUpdate.Commit.
            /// </summary>
            public readonly Dictionary<string, ConfigServerLogic> Links = new Dictionary<string, ConfigServerLogic>();

            public ConfigServerListener()
            {
                listener.Start();
                ConfigServerLogic link = new ConfigServerLogic("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                Links.Add(link.SocketKey, link);
                link.Start();
                // AcceptTcpClient blocks until the started link connects.
                System.Net.Sockets.TcpClient server = listener.AcceptTcpClient();
                // Appends the received text under the lock until Read returns 0 when the link
                // closes. As a background thread, it cannot keep the test process alive.
                new Thread(() =>
                {
                    byte[] buffer = new byte[4096];
                    int read;
                    while ((read = server.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                        lock (received) received.Append(Encoding.ASCII.GetString(buffer, 0, read));
                }) { IsBackground = true }.Start();
                // Gives the link time to settle its connection before a commit sends through it.
                Thread.Sleep(200);
            }

            public string WaitFor(string text)
            {
                // Polls up to 50 times at 100 ms, about 5 s. It returns everything received even
                // if the text never appeared, so callers assert on the returned string.
                for (int i = 0; i < 50; i++)
                {
                    lock (received) if (received.ToString().Contains(text)) break;
                    Thread.Sleep(100);
                }
                lock (received) return received.ToString();
            }

            public void Dispose()
            {
                foreach (ConfigServerLogic link in Links.Values) link.Stop(true);
                listener.Stop();
            }
        }

        internal static string NewTrader()
        {
            // T followed by the first eight hex digits of a new GUID in upper case, for example
            // T3F9A1C2B. R is not a hex digit, so these ids never start with "TRADER".
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }

        [Fact]
        public void LoadsTheRiskOptionsAndRefusesAServerThatIsNotThere()
        {
            Assert.Equal(new[] { "Parameters", "Source", "SourceParams", "Action", "Operators" },
                new[] { 0, 1, 2, 3, 4 }.Select(i => db.getRiskValuesDS().Tables[i].TableName));
            Assert.Equal(8, db.getRiskOptions(9).Rows.Count);
            Assert.Equal("Global Trading", db.GetConditionDescriptionByName("TradingPermission"));
            // The server at port 1 with a 2 s timeout makes the DBSettings constructor fail.
            // Assert.Throws requires exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => new DBSettings("Data Source=127.0.0.1,1;User ID=x;Password=x;Connect Timeout=2"));
        }

        [Fact]
        public void ConditionValuesOfAPermissionOnlyAndOfAValueAndPermissionCondition()
        {
            // TradingPermission has only a Permission table. SymbolTypeTradingPermission adds a
            // Values table with three rows. MasterSymbolTradingPermission has a Values table with
            // no rows.
            DataSet levels = db.GetConditionValues("TradingPermission");
            Assert.Single(levels.Tables);
            Assert.Equal(3, levels.Tables["Permission"].Rows.Count);

            DataSet fixedValues = db.GetConditionValues("SymbolTypeTradingPermission");
            Assert.Equal(3, fixedValues.Tables["Values"].Rows.Count);
            Assert.Equal(3, fixedValues.Tables["Permission"].Rows.Count);

            DataSet typedValue = db.GetConditionValues("MasterSymbolTradingPermission");
            Assert.Empty(typedValue.Tables["Values"].Rows);
            Assert.Equal(3, typedValue.Tables["Permission"].Rows.Count);
        }

        [Fact]
        public void ConditionDefaultValueIsTheDefaultPermissionOrEveryValueWithIt()
        {
            // A condition without values returns its default permission, 15. One with fixed values
            // joins each value with a default as value:permission, separated by *. The typed-value
            // condition gives EMPTY.
            Assert.Equal("15", db.GetConditionDefaultValue("TradingPermission"));
            Assert.Equal("OPT:0*FUT:0*EQ:0", db.GetConditionDefaultValue("SymbolTypeTradingPermission"));
            Assert.Equal("EMPTY", db.GetConditionDefaultValue("MasterSymbolTradingPermission"));
        }

        [Fact]
        public void LoadsATradersRulesAndLeavesTheOneThatDoesNotParseInTheDatabase()
        {
            // TRADER1 has three rules that parse, and only those appear in RiskParsed and in
            // QueryAll, as Risk|0 to Risk|2.
            UserRisks risks = new UserRisks("TRADER1", db);

            DataTable parsed = risks.RiskDS.Tables["RiskParsed"];
            Assert.Equal(3, parsed.Rows.Count);
            Assert.Equal("If mp&&l (applies to equities/futures/options) less or equals -500 then set Trading Level to No Trading", parsed.Rows[0]["RiskValue"]);
            Assert.Equal("If shares per position (applies to equities) between -98 and 98 then set Symbol Trading Level to All Trading Allowed", parsed.Rows[2]["RiskValue"]);
            Assert.Equal(new[] { "Risk|0", "Risk|1", "Risk|2" }, risks.QueryAll().Rows.Cast<DataRow>().Select(r => r["Key"].ToString()));
            // The rule that does not parse keeps its id, so a new rule does not overwrite it.
            Assert.Equal(4, risks.getNewRiskID());
        }

        [Fact]
        public void ARuleWithAnUnknownActionLeavesNoDetailsToTheNextRule()
        {
            string trader = NewTrader();
            Settings.SaveSetting(trader, "Risk|0", "CMP-MPNL.E<5:NoSuchAction:1");
            Settings.SaveSetting(trader, "Risk|1", "CMP-MPNL.F<-7:TradingLevel:1");

            UserRisks risks = new UserRisks(trader, db);

            // The second rule's F is the only Source Parameter under RiskKey 0, so none of the
            // failed first rule's E was left there.
            Assert.Equal(new[] { "F" }, risks.RiskDS.Tables["RiskDetail"].Select("RiskKey=0 AND RiskName='Source Parameter'").Select(r => r["RiskRawValue"]));
        }

        [Fact]
        public void CommitToADatabaseThatIsNotThereFails()
        {
            UserRisks risks = new UserRisks(NewTrader(), db);
            // The arguments are no extra source values, source MPNL with type E, operator <= with
            // value -500 and second value 0, action TradingLevel 1, and the next free id.
            risks.addUserRisk(new string[0], "MPNL", new[] { "E" }, "<=", -500, 0, "TradingLevel", "1", risks.getNewRiskID());

            // ThrowsAny accepts whatever exception type the failed connection raises.
            Assert.ThrowsAny<Exception>(() => new DBUpdate(UpdateType.RiskChange, new UpdatableRisk(risks), "ADMIN",
                "Data Source=127.0.0.1,1;User ID=x;Password=x;Connect Timeout=2").Commit(new Dictionary<string, ConfigServerLogic>()));
        }

        [Fact]
        public void AddDeleteAndPasteRulesThenCommitWithAuditAndConfigServerRecord()
        {
            string trader = NewTrader();
            UserRisks risks = new UserRisks(trader, db);
            risks.addUserRisk(new string[0], "MPNL", new[] { "E" }, "<=", -500, 0, "TradingLevel", "1", risks.getNewRiskID());
            risks.addUserRisk(new string[0], "SHARES-POS", new[] { "E" }, Constants.BetweenOperator, -10, 10, "SymbolTradingLevel", "15", risks.getNewRiskID());
            // Rules at ids 0 and 1, a paste of rule 1 that the records below show as Risk|2, then
            // rule 0 deleted, so two parsed rows remain.
            risks.pasteUserRisk(1);
            risks.deleteRisk(0);
            Assert.Equal(2, risks.RiskDS.Tables["RiskParsed"].Rows.Count);

            using (ConfigServerListener server = new ConfigServerListener())
            {
                // Commit sends one record per changed key, each ending in @, and the deleted key
                // is sent as DELETED. The wait ends once Risk|2 has been seen.
                new DBUpdate(UpdateType.RiskChange, new UpdatableRisk(risks), "ADMIN", ConnectionType.ProductionDB).Commit(server.Links);
                string records = server.WaitFor("Risk|2");
                Assert.Contains(trader + "|%U|" + trader + "|Risk|1|CMP-SHARES-POS.E><-10,10:SymbolTradingLevel:15@", records);
                Assert.Contains(trader + "|%U|" + trader + "|Risk|2|CMP-SHARES-POS.E><-10,10:SymbolTradingLevel:15@", records);
                Assert.Contains(trader + "|%U|" + trader + "|Risk|0|DELETED@", records);
            }

            UserRisks saved = new UserRisks(trader, db);
            // Reloading from the database confirms that Risk|0 was removed and the other two rules
            // were stored.
            Assert.Equal(new[] { "Risk|1", "Risk|2" }, saved.QueryAll().Rows.Cast<DataRow>().Select(r => r["Key"].ToString()));
            // The audit text must match exactly, including its double space and the quoted rule.
            // The LIKE pattern finds this trader's row.
            Assert.Equal("Add new  risk trigger for " + trader + "\"CMP-SHARES-POS.E><-10,10:SymbolTradingLevel:15\"",
                Scalar("SELECT details FROM tblaudit WHERE details LIKE @v LIMIT 1", "%" + trader + "\"CMP-SHARES%"));
        }

        [Fact]
        public void EditsConditionsAndCommitsThemRoundTrip()
        {
            UserConditions levels = new UserConditions("TRADER1", Constants.TradingLevelsGroupID, Constants.DefaultTradingLevelCondition, db);
            Assert.Equal(2, levels.oDS.Tables["ConditionTable"].Rows.Count);
            int key = levels.CreateTradingCondition("SymbolTradingPermission", false);
            levels.AddTradingConditionValue(key, "AAPL", "7", null);
            // Values serialize as value:restriction pairs joined by *. AAPL:7 follows the stored
            // IBM:1 and MSFT:7.
            Assert.Equal("IBM:1*MSFT:7*AAPL:7", levels.ParseTradingCondition(key));
            levels.DeleteTradingConditionValue(key, "IBM", "No Trading");
            // Deleting IBM leaves MSFT:7*AAPL:7 as the changed row's value.
            Assert.Equal("MSFT:7*AAPL:7", levels.QueryChanged().Rows[0]["Value"]);

            string trader = NewTrader();
            UserConditions fresh = new UserConditions(trader, Constants.TradingLevelsGroupID, Constants.DefaultTradingLevelCondition, db);
            // A new trader's first level condition reads 15.
            Assert.Equal("15", fresh.QueryAll().Rows[0]["Value"]);
            int symbolKey = fresh.CreateTradingCondition("SymbolTradingPermission", true);
            fresh.AddTradingConditionValue(symbolKey, "IBM", "1", null);
            new DBUpdate(UpdateType.TradingLevelChange, new UpdatableCondition(fresh), "ADMIN", ConnectionType.ProductionDB)
                .Commit(new Dictionary<string, ConfigServerLogic>());
            fresh.ResetChangedConditions();

            UserConditions reloaded = new UserConditions(trader, Constants.TradingLevelsGroupID, Constants.DefaultTradingLevelCondition, db);
            // Comparing the reloaded conditions with the committed ones shows the values survive
            // the round trip. The setting itself is stored as IBM:1.
            Assert.True(reloaded.Compare(fresh.QueryAll()));
            Assert.Equal("IBM:1", Settings.GetSetting(trader, "SymbolTradingPermission"));
        }

        [Fact]
        public void TemplatesOverwriteAnotherTradersRulesAndConditions()
        {
            string target = NewTrader();
            // The target starts with its own rule and condition. The final Compare checks that the
            // template's rows are exactly what the target ends up with.
            Settings.SaveSetting(target, "Risk|5", "CMP-MPNL.E<-1:TradingLevel:1");
            Settings.SaveSetting(target, "MaximumOrderValue", "1000:0");
            UserRisks template = new UserRisks("TRADER1", db);
            UserConditions templatePermissions = new UserConditions("TRADER1", Constants.TradingPermissionsGroupID, Constants.DefaultTradingPermissionCondition, db);

            Dictionary<string, ConfigServerLogic> none = new Dictionary<string, ConfigServerLogic>();
            // With a second argument, UpdatableRisk and UpdatableCondition take the template's
            // QueryAll rows as the content written for the target.
            new DBUpdate(UpdateType.RiskChange, new UpdatableRisk(new UserRisks(target, db), template.QueryAll()), "ADMIN", ConnectionType.ProductionDB).Commit(none);
            UserConditions targetPermissions = new UserConditions(target, Constants.TradingPermissionsGroupID, Constants.DefaultTradingPermissionCondition, db);
            new DBUpdate(UpdateType.TradingLevelChange, new UpdatableCondition(targetPermissions, templatePermissions.QueryAll()), "ADMIN", ConnectionType.ProductionDB).Commit(none);

            Assert.True(new UserRisks(target, db).Compare(template.QueryAll()));
            Assert.True(new UserConditions(target, Constants.TradingPermissionsGroupID, Constants.DefaultTradingPermissionCondition, db).Compare(templatePermissions.QueryAll()));
        }

        [Fact]
        public void SettingsAreSavedReadAndTheConfigServersListed()
        {
            string trader = NewTrader();
            // A setting that was never saved reads as an empty string.
            Assert.Equal("", Settings.GetSetting(trader, "OvernightReset"));
            Settings.SaveSetting(trader, "OvernightReset", "1");
            Assert.Equal("1", Settings.GetSetting(trader, "OvernightReset"));
            // More calls than the connection pool holds: each must give its connection back.
            Assert.All(Enumerable.Range(0, 101).Select(i => Settings.GetConfigServers()), servers => Assert.Equal("127.0.0.1", servers));
        }

        [Fact]
        public void AuthenticatesAnAdminOnlyWithTheRightPassword()
        {
            DBSettings login = new DBSettings(ConnectionType.ProductionDB, false);
            // authenticateUser returns 0 when the credentials match and a nonzero value when they
            // do not.
            Assert.Equal(0, login.authenticateUser("ADMIN", "admin"));
            Assert.NotEqual(0, login.authenticateUser("ADMIN", "wrong"));
        }

        [Fact]
        public void AlertsDeliverAnInsertedAlert()
        {
            // The start time is read from the database's clock, one second back, so a difference
            // between the two machines' clocks cannot hide the new row. The @v value is there only
            // because Scalar always binds it.
            DateTime start = (DateTime)Scalar("SELECT getdate() - interval '1 second' WHERE @v IS NOT NULL", "x");
            string trader = NewTrader();
            Scalar("INSERT INTO tblalerts VALUES (@v, getdate(), 'MP&L <= -500 -> TradingLevel:1')", trader);

            DataTable delivered = null;
            ManualResetEvent got = new ManualResetEvent(false);
            Alerts alerts = new Alerts(ConnectionType.ProductionDB, start, delegate(DataTable t) { delivered = t; got.Set(); });
            // startAlerts runs on a background thread and hands each batch to the delegate. The
            // test waits up to 10 s for the first batch.
            new Thread(alerts.startAlerts) { IsBackground = true }.Start();

            Assert.True(got.WaitOne(10000));
            Assert.Contains(delivered.Rows.Cast<DataRow>(), r => r["UserID"].ToString() == trader);
        }

        [Fact]
        public void TranslatesAlertMessages()
        {
            // The text after -> is translated and appended to the part before it, and an
            // underscore becomes a space. Text without an arrow comes back unchanged.
            // retrieveFullAlertMessage keeps the underscore inside quotes instead.
            Assert.Equal("MP&L <= -500 Trading Level set to No Trading", db.TranslateAlertMessage("MP&L <= -500 -> TradingLevel:1"));
            Assert.Equal("x Alert set to Too many", db.TranslateAlertMessage("x -> Alert:Too_many"));
            Assert.Equal("no arrow", db.TranslateAlertMessage("no arrow"));
            Assert.Equal("Set Trading Level to Closing Orders Only", db.retrieveFullAlertMessage("TradingLevel:7"));
            Assert.Equal("Alert\"Too_many\"", db.retrieveFullAlertMessage("Alert:Too_many"));
        }

        [Fact]
        public void ScansTradersPositionsEmailsAndOffices()
        {
            DataTable damaged = db.getDamagedTradingPermissions();
            Assert.Equal(new[] { "TRADER2|MasterSymbolTradingPermission|IBM:0*MSFT:X" },
                damaged.Rows.Cast<DataRow>().Select(r => r["UserID"] + "|" + r["UserKey"] + "|" + r["UserValue"]));

            string positions = db.getTraderPositions("TRADER1");
            // The positions text starts with a CRLF header. A trader without positions gives an
            // empty string, as a trader without a principal email does.
            Assert.StartsWith("\r\nCurrent Positions\r\n", positions);
            Assert.Contains("IBM", positions);
            Assert.Equal("", db.getTraderPositions("TRADER3"));

            Assert.Equal("principal1@example.com", db.retrievePrincipalEmail("TRADER1"));
            Assert.Equal("", db.retrievePrincipalEmail("TRADER4"));

            Assert.Equal(5, db.retrieveValidOfficeTraders("ADMIN").Rows.Count);
            // ADMIN2's rows are only the CHI traders, each with its office, id and MPID.
            DataTable chicago = db.retrieveValidOfficeTraders("ADMIN2");
            Assert.Equal(new[] { "CHI|TRADER4|FIRMB", "CHI|TRADER5|FIRMB" },
                chicago.Rows.Cast<DataRow>().Select(r => r["GroupBelongsTo"] + "|" + r["Trader"] + "|" + r["MPID"]));
            Assert.Equal(2, db.retreiveValidTraders("ADMIN2").Rows.Count);
            // Filtered to TRADER ids because other tests add NewTrader ids to the same tables.
            Assert.Equal(new[] { "TRADER1", "TRADER2", "TRADER4", "TRADER5" },
                db.retrieveRiskTriggerUsers().Rows.Cast<DataRow>().Select(r => r["TraderId"].ToString()).Where(t => t.StartsWith("TRADER")));
            Assert.Contains("TRADER1", db.retrieveTradingPermissionUsers().Rows.Cast<DataRow>().Select(r => r["TraderId"].ToString()));
        }
    }
}
