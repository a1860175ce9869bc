/*
 * Static helpers that read and write single configuration values through stored procedures.
 * GetSetting and SaveSetting use the production database, keyed by trader and key.
 * GetConfigServers reads the shared ConfigServers value from the replicate database. Every error
 * is swallowed, so callers get an empty string or null rather than an exception.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;

namespace RiskMgmtLogic
{
    public class Settings
    {
        /// <summary>
        /// Returns the UserValue of the first row for this trader and key. It returns an empty
        /// string when there is no row or any step fails, so an empty result does not tell a
        /// missing value from an error.
        /// </summary>
        public static string GetSetting(string traderID, string userKey)
        {

            try
            {

                //connection to production DB
                
                SqlConnection cn = new SqlConnection(DBConnection.getConnection(ConnectionType.ProductionDB));
                cn.Open();

                try
                {

                    SqlCommand cm = new SqlCommand("UAD_GetConfigKey", cn);
                    cm.CommandType = CommandType.StoredProcedure;

                    cm.Parameters.AddWithValue("@TraderID", traderID);
                    cm.Parameters.AddWithValue("@UserKey", userKey);

                    SqlDataReader dr = cm.ExecuteReader();

                    if (dr.Read())
                    {
                        string value = dr["UserValue"].ToString();
                        cn.Close();
                        return value;
                    }
                }
                catch (SqlException)
                {
                }

                cn.Close();
                cn = null;

            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the value with usp_ConfigUpdate, the same procedure DBUpdate.Commit uses for each
        /// row, but sends nothing to config servers. It returns null on every path, and a failed
        /// write is not reported.
        /// </summary>
        public static string SaveSetting(string traderID, string userKey, string userValue)
        {
            try
            {
                //connection to production DB

                SqlConnection cn = new SqlConnection(DBConnection.getConnection(ConnectionType.ProductionDB));
                cn.Open();

                try
                {

                    SqlCommand cm = new SqlCommand("usp_ConfigUpdate", cn);
                    cm.CommandType = CommandType.StoredProcedure;

                    cm.Parameters.AddWithValue("@TraderID", traderID);
                    cm.Parameters.AddWithValue("@UserKey", userKey);
                    cm.Parameters.AddWithValue("@UserValue", userValue);

                    cm.ExecuteNonQuery();
                }
                catch (SqlException)
                {
                }

                cn.Close();
                cn = null;

            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the trimmed ConfigServers value from the replicate database, or an empty string
        /// when the value is missing or the read fails.
        /// </summary>
        public static string GetConfigServers()
        {
            try
            {
                SqlConnection cn = new SqlConnection(DBConnection.getConnection(ConnectionType.ReplicateDB));
                cn.Open();

                try
                {

                    SqlCommand cm = new SqlCommand("usp_GetCommonData", cn);
                    cm.CommandType = CommandType.StoredProcedure;

                    cm.Parameters.AddWithValue("@UserKey", "ConfigServers");

                    SqlDataReader dr = cm.ExecuteReader();

                    if (dr.Read())
                    {
                        string servers = dr["UserValue"].ToString().Trim();
                        cn.Close();
                        return servers;
                    }
                }
                catch (SqlException)
                {
                }

                cn.Close();
                cn = null;

            }
            catch (Exception)
            {
            }

            return string.Empty;
        }
    }
}
