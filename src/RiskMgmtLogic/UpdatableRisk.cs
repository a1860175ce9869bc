using System.Data;

namespace RiskMgmtLogic
{
	/// <summary>
	/// Risks to save for a user: only changed ones, or the user's set overwritten by a template.
	/// </summary>
	public class UpdatableRisk
	{
		private string mUser;
		private DataTable userRisks;
		public DataTable Risks
		{
			get
			{
				return userRisks;
			}
		}
		public string userName
		{
			get
			{
				return mUser;
			}
		}

		public UpdatableRisk(UserRisks oRisks)
		{
			mUser=oRisks.User;
			userRisks = oRisks.QueryChanged();
		}
		~UpdatableRisk()
		{
			userRisks=null;
		}

		public UpdatableRisk(UserRisks oRisks, DataTable templateRisks)
		{
			mUser = oRisks.User;
			//Working with objects...need to create working copies, instead of just links
            
			userRisks = oRisks.QueryAll();

			DataRow[] drTemp;
			//if not in template, then delete it by emptying it's key
			foreach(DataRow dr in userRisks.Rows)
			{
				drTemp = templateRisks.Select("Key='"+dr["Key"].ToString()+"'");
				if (drTemp.GetLength(0) == 0)
				{
					dr["Value"]="";
				}
			}

			//if not in userRisks, then add it
			foreach(DataRow drX in templateRisks.Rows)
			{
				drTemp = userRisks.Select("Key='"+drX["Key"].ToString()+"'");
				if (drTemp.GetLength(0) == 0) //not found
				{
					// Template rows are added with their values and originals as they are.
					userRisks.Rows.Add(drX.ItemArray);
				}
				else //found--so no need to add. 
				{
				    drTemp[0]["Value"]=drX["Value"];
				}

			}



		}
	}
}
