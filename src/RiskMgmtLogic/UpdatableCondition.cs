using System.Data;

namespace RiskMgmtLogic
{
	public class UpdatableCondition
	{
		private string mUser;
		private DataTable userConditions; 
		public DataTable Conditions
		{
			get
			{
				return userConditions;
			}
		}
		public string userName
		{
			get
			{
				return mUser;
			}
		}


		public UpdatableCondition(UserConditions oConditions)
		{
			mUser = oConditions.User;
			userConditions = oConditions.QueryChanged();
		}


		/// <summary>
		/// Makes the user's conditions match the template: extra ones deleted and recreated so they
		/// read as changed, missing ones created, then every template value copied in.
		/// </summary>
		public UpdatableCondition(UserConditions oConditions, DataTable templateConditions)
		{
			mUser = oConditions.User;
			DataRow[] drTemp;
			string OriginalCondition;
			//if not in template, then delete it by emptying it's key
			foreach(DataRow dr in oConditions.QueryAll().Rows)
			{
				drTemp = templateConditions.Select("Key='"+dr["Key"].ToString()+"'");
				if (drTemp.GetLength(0) == 0)
				{
					oConditions.DeleteTradingCondition(oConditions.CreateTradingCondition(dr["Key"].ToString(), true));
					//need to restore the old value...

					OriginalCondition = dr["Original"].ToString();

					//Go ahead and delete a row, even if one wasn't originally there--this is necessary if we
					//want to ever edit again--this should be safe because this is never hit unless we are
					//overwriting preexisting values
					oConditions.oDS.Tables["ConditionTable"].Rows.Remove
						(oConditions.oDS.Tables["ConditionTable"].Select("ConditionKey="+oConditions.CreateTradingCondition(dr["Key"].ToString(), true))[0]);

					//Create the row (of course)--a condition previously existing, but which has now been deleted 
					//is empty after a save--so we must recreate it.
					oConditions.CreateTradingCondition(dr["Key"].ToString(), true);

					//Set the original of the condition back to what it was
					//NOW IT WILL BE COUNTED AS CHANGED BECAUSE WE USE THIS, INSTEAD OF QUERYALL to retrieve data
					try
					{
						drTemp = oConditions.oDS.Tables["ConditionTable"].Select("ConditionName='"+dr["Key"].ToString()+"'");
						drTemp[0]["ConditionOriginal"]=OriginalCondition;
					}
					catch {}
				}
			}

			//if not in the user's conditions, then add it
			foreach(DataRow drX in templateConditions.Rows)
			{
				drTemp = oConditions.oDS.Tables["ConditionTable"].Select("ConditionName='"+drX["Key"].ToString()+"'");
				if (drTemp.GetLength(0) == 0) //not found--create it
				{
					oConditions.CreateTradingCondition(drX["Key"].ToString(),true);
				}
			}

			userConditions = oConditions.QueryAll();

			// Values are set on the QueryAll copy, not on oConditions, after the structure has
			// been aligned.
			foreach(DataRow drX in templateConditions.Rows)
			{
				drTemp = userConditions.Select("Key='"+drX["Key"].ToString()+"'");
				if (drTemp.GetLength(0) > 0) //found--take the template's value
				{
					drTemp[0]["Value"]=drX["Value"].ToString();
				}
			}
		}
		~UpdatableCondition()
		{
			userConditions=null;
		}
	}
}
