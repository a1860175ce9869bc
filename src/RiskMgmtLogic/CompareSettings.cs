using System;
using System.Threading;
using System.Data;
using System.Data.SqlClient;

namespace RiskMgmtLogic
{
	/// <summary>
	/// Polls the database for the user's saved settings and reports Outdated once they differ from
	/// the snapshot it was given.
	/// </summary>
	public class CompareSettings
	{
		private DataTable dtTradingLevels;
		private DataTable dtTradingPermissions;
		private DataTable dtRules;
		private DBSettings oDB;
		private CompareStatus ptrStatus;
		private string mUser;

		public CompareSettings(string sUser, DataTable savedTradingLevels, DataTable savedTradingPermissions, DataTable savedRules, CompareStatus currentStatus, DBSettings compareDB)
		{
			dtTradingLevels = savedTradingLevels;
			dtTradingPermissions = savedTradingPermissions;
			dtRules	= savedRules;
			oDB = compareDB;
			mUser = sUser;
			ptrStatus = currentStatus;
		}
		~CompareSettings()
		{
			dtTradingLevels=null;
			dtRules=null;
			ptrStatus= null;
		}

		public void StartCompare()
		{
			try
			{
				// Waits 30 seconds before the first check.
				Thread.Sleep(30000);
				//This returns the current datebase time, compared to the real current date and time
				//This is necessary because sometimes the two can be too distantly off and it can break the system.
				TimeSpan iOffset = GetDatabaseTimeOffset();
				while(true)
				{
					DateTime dateToTest = DateTime.Now.Subtract(iOffset);
					double minutesOfDay = new TimeSpan(dateToTest.Hour, dateToTest.Minute, dateToTest.Second).TotalMinutes;

					//Check that the database time is within the market hours (7:00 to 20:00)
					if(minutesOfDay < 420 || minutesOfDay > 1200)
					{
						Thread.Sleep(10000);	// try again in 10 seconds
						continue;
					}
					//Only way to get out of this loop is when a change is detected. At that point, update the GUI and exit
					if(CompareValues()==0)
					{
						break;
					}
					Thread.Sleep(10000);
					continue;
				}
				if(ptrStatus!=null)
				{
					// Called on this worker thread, so the handler must marshal to the UI thread
					// itself.
					ptrStatus(DataStatus.Outdated);
				}
			}
			catch
			{
				dtTradingLevels = null;
				dtRules = null;
				ptrStatus=null;
				Thread.CurrentThread.Abort();
			}
		}
		private int CompareValues()
		{
			try
			{
				//It is very possible I might add more tabs, this is the reason I did this smarkdamnmammajamma
				//Now I can just call a compare if I ever do
				//Different classes are used because some special filtering is done in the autocondition usercontrol class
				//that could make the two lists look different even if they are the same.
				UserConditions oTradingLevels = new UserConditions(mUser, Constants.TradingLevelsGroupID, 
					Constants.DefaultTradingLevelCondition,oDB);
				if(!oTradingLevels.Compare(dtTradingLevels))
				{
					return 0;
				}
				UserConditions oTradingPermissions = new UserConditions(mUser, Constants.TradingPermissionsGroupID,
													Constants.DefaultTradingPermissionCondition, oDB);
				if(!oTradingPermissions.Compare(dtTradingPermissions))
				{
					return 0;
				}
				UserRisks oRisks = new UserRisks(mUser, oDB);
				if(!oRisks.Compare(dtRules))
				{
					return 0;
				}
				return 1;
			}
			catch
			{
				// A failed read is no detected change: the next poll tries again.
				return 1;
			}
		}

		/// <summary>
		/// Gets the server time in the Production databse and calculates its offset from the local machine
		/// It is possible to throw an exception but check for the equality of the two times first
		/// </summary>
		/// <returns>returns the current time offset</returns>
		private TimeSpan GetDatabaseTimeOffset()
		{
			SqlConnection oConn;
			SqlCommand oCommand;

			DateTime dtDBTest = DateTime.Now;

			try
			{
				oConn = new SqlConnection(DBConnection.getConnection(ConnectionType.ProductionDB));
				oConn.Open();
				oCommand = new SqlCommand("SELECT getdate() AS Time", oConn);
				oCommand.CommandType = CommandType.Text;
				try
				{
					dtDBTest = (DateTime)oCommand.ExecuteScalar();
				}
				catch {}
				oConn.Close();
				oConn = null;
				oCommand = null;
			}catch{}
			// If the query fails dtDBTest stays near the local time, giving an offset near zero.
			return(DateTime.Now - dtDBTest);
		}
	}
}
