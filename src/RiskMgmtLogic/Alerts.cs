/*
 * Polls the database for risk alerts and passes each non-empty batch to a callback supplied by the
 * caller. startAlerts loops every ten seconds over retrieveAlerts. retrieveAlerts runs
 * usp_GetRiskAlerts with the lastTime cursor, hands the resulting table to ptrAlerts and moves the
 * cursor forward. The cursor and the threadBusy flag are the state kept between polls.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace RiskMgmtLogic
{
    public class Alerts
    {
        private string connectString = null;
        private DateTime lastTime;
        /// <summary>
        /// Set while a query runs; a call that finds it set returns without querying.
        /// </summary>
        private bool threadBusy = false;

        private appendAlerts ptrAlerts; //pointer to functions that displays command alerts sent to this user

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dbString">connection string to DB</param>
        /// <param name="alertsFunc">pointer to function that displays alerts notification sent to this user</param>
        public Alerts(string dbString, appendAlerts alertsFunc)
        {
            this.connectString = dbString;
            this.lastTime = DateTime.Parse(DateTime.Now.ToShortDateString() + " 06:00:00");
            ptrAlerts = alertsFunc;
        }

        public Alerts(string dbString, DateTime oTime, appendAlerts alertsFunc)
        {
            this.connectString = dbString;
            this.lastTime = oTime;
            ptrAlerts = alertsFunc;
        }

        public Alerts(ConnectionType dbType, appendAlerts alertsFunc)
        {
            this.connectString= DBConnection.getConnection(dbType);
            this.lastTime = DateTime.Parse(DateTime.Now.ToShortDateString() + " 06:00:00");
            ptrAlerts = alertsFunc;
        }

        public Alerts(ConnectionType dbType, DateTime oTime, appendAlerts alertsFunc)
        {
            this.connectString = DBConnection.getConnection(dbType);
            this.lastTime = oTime;
            ptrAlerts = alertsFunc;
        }

        //Destructor
        ~Alerts()
        {
            ptrAlerts = null;
        }

        public void startAlerts()
        {
            try
            {
                // retrieveAlerts returns 1 on every path, so this loop keeps polling, ten seconds
                // apart, until an exception reaches the catch below.
                while (retrieveAlerts() > 0)
                {
                    System.Threading.Thread.Sleep(10000);
                }
            }
            catch
            {
                // Drops the callback and aborts the thread that called startAlerts.
                ptrAlerts = null;
                System.Threading.Thread.CurrentThread.Abort();
            }
        }

        private int retrieveAlerts()
        {
            DataTable oTable;

            SqlConnection cn = null;

            //connection to production DB
            if (!threadBusy)
            {
                try
                {
                    threadBusy = true;

                    cn = new SqlConnection(this.connectString);
                    
                    SqlCommand cm = new SqlCommand("usp_GetRiskAlerts", cn);

                    cm.Parameters.AddWithValue("@RiskTime", this.lastTime);
                    cm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter(cm);
                    oTable = new DataTable();
                        
                    // Fill opens and closes the connection itself, so cn is never opened here.
                    da.Fill(oTable);
                    
                    if (oTable.Rows.Count > 0)
                    {
                        ptrAlerts.Invoke(oTable);
                        // Moves the cursor to the last row's AlertTime minus one second, e.g.
                        // 10:15:30 becomes 10:15:29. If the callback throws, this line is skipped
                        // and the same alerts are fetched again on the next poll.
                        this.lastTime = DateTime.Parse(oTable.Rows[oTable.Rows.Count - 1]["AlertTime"].ToString()).AddSeconds(-1);
                    }

                    cn = null;
                    threadBusy = false;
                }
                catch
                {
                    try
                    {
                        // Wrapped in its own try because cn is still null if creating the
                        // connection failed.
                        cn.Close();
                    }
                    catch
                    {
                    }

                    cn = null;
                    threadBusy = false;
                }
            }

            return 1;
        }
    }
}
