using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace RiskMgmtLogic
{
    /// <summary>
    /// Applies one batch of risk or condition rows for a single trader, writes an audit entry per
    /// row and then pushes the batch to every config server.
    /// </summary>
    public class DBUpdate
    {
        private DataTable oTable = null;
        private string authUser = string.Empty;
        private string connectString = string.Empty;
        private string targetTrader = string.Empty;
        private UpdateType update;

        //constructors
        public DBUpdate(UpdateType oUpdate, UpdatableRisk oRisk, string adminUser, string connectionString)
        {
            // The table is expected to hold Key, Value and Original columns; Commit reads all
            // three from each row.
            this.oTable = oRisk.Risks;
            this.authUser = adminUser;
            this.targetTrader = oRisk.userName;
            this.connectString = connectionString;
            this.update = oUpdate;
        }

        public DBUpdate(UpdateType oUpdate, UpdatableCondition oCondition, string adminUser, string connectionString)
        {
            this.oTable = oCondition.Conditions;
            this.authUser = adminUser;
            this.targetTrader = oCondition.userName;
            this.connectString = connectionString;
            this.update = oUpdate;
        }



        //With ConnectionType
        public DBUpdate(UpdateType oUpdate, UpdatableRisk oRisk, string adminUser, ConnectionType dbType)
        {
            this.oTable = oRisk.Risks;
            this.authUser = adminUser;
            this.targetTrader = oRisk.userName;
            this.connectString = DBConnection.getConnection(dbType);
            this.update = oUpdate;
        }

        public DBUpdate(UpdateType oUpdate, UpdatableCondition oCondition, string adminUser, ConnectionType dbType)
        {
            this.oTable = oCondition.Conditions;
            this.authUser = adminUser;
            this.targetTrader = oCondition.userName;
            this.connectString = DBConnection.getConnection(dbType);
            this.update = oUpdate;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DBUpdate()
        {
            this.oTable = null;
        }

        /// <summary>
        /// Updates the database with the changes. The first failure is thrown once the rows that
        /// were saved have been sent.
        /// </summary>
        public void Commit(Dictionary<string, ConfigServerLogic> csMap)
        {
            SqlConnection cn = new SqlConnection(this.connectString);
            Exception failure = null;
            try
            {
                cn.Open();

                // Audit entries always go to the production database, even when the updates
                // themselves target another connection.
                DBSettings data = new DBSettings(DBConnection.getConnection(ConnectionType.ProductionDB));

                StringBuilder oStringBuilder = new StringBuilder();

                // Each row is its own call with no transaction, so a failure leaves earlier rows
                // written and later rows still attempted; the first one is kept for the caller.
                foreach (System.Data.DataRow dr in oTable.Rows)
                {
                    //try to change the value in Production DB or Replicate
                    try
                    {
                        SqlCommand cm = new SqlCommand("usp_ConfigUpdate", cn);
                        cm.CommandType = CommandType.StoredProcedure;

                        cm.Parameters.AddWithValue("@TraderID", this.targetTrader);
                        cm.Parameters.AddWithValue("@UserKey", dr["Key"].ToString());
                        cm.Parameters.AddWithValue("@UserValue", dr["Value"].ToString());

                        cm.ExecuteNonQuery();

                        //Add rule
                        //blank value means deleted
                        string liveValue;
                        // An empty Value is sent to the servers as the word DELETED rather than as
                        // a blank field.
                        if (string.IsNullOrEmpty(dr["Value"].ToString()))
                        {
                            liveValue = "DELETED";
                        }
                        else
                        {
                            liveValue = dr["Value"].ToString();
                        }
                        
                        // One record per row, terminated by '@', e.g. "T1|%U|T1|MaxLoss|500@"; a
                        // row whose SQL call fails adds no record, so servers get only rows saved
                        // here, whether or not their audit entry is written.
                        oStringBuilder.Append(string.Format("{0}|%U|{1}|{2}|{3}@", targetTrader, targetTrader, dr["Key"], liveValue));

                        //Add audit log
                        if (update == UpdateType.RiskChange)
                        {
                            // Risk changes log only the new and original values, while condition
                            // changes prefix both with the key, e.g. "MaxLoss|500" against
                            // "MaxLoss|400".
                            data.addAuditLog(update, this.authUser, this.targetTrader, dr["Value"].ToString(), dr["Original"].ToString());
                        }
                        else
                        {
                            data.addAuditLog(update, this.authUser, this.targetTrader, dr["Key"].ToString() + "|" + dr["Value"], dr["Key"].ToString() + "|" + dr["Original"]);
                        }

                    }
                    catch (Exception e)
                    {
                        if (failure == null) failure = e;
                    }
                }

                data = null;

                cn.Close();
                cn = null;
               
                //Send updates
                string updates = oStringBuilder.ToString();
                // Nothing is sent when every row failed or the table was empty.
                if (updates.Length > 0)
                {
                    // The same batch string goes to every server in the map.
                    foreach (ConfigServerLogic csLogic in csMap.Values)
                    {
                        csLogic.Send(updates);
                    }
                }
                if (failure != null) throw failure;
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }
    }
}
