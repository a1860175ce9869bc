using System;
using System.Data;
using System.Collections;
using System.Globalization;

namespace RiskMgmtLogic
{
	/// <summary>
	/// Holds one user's risk rules as three related tables (Risks, RiskDetail, RiskParsed) joined
	/// by RiskKey, a row index local to this object, while RiskId is the number stored in the
	/// database key "Risk|&lt;id&gt;".
	/// </summary>
	public class UserRisks
	{
		private string mUser;
		private DBSettings oDB;
		private DataSet oRiskDS;
		ArrayList aRisks;
		/// <summary>
		/// Highest RiskId read from the database; ids above it have not been saved yet, which
		/// decides how deletes are marked.
		/// </summary>
		int lastDBRisk=-1;
		/// <summary>
		/// Next RiskId to hand out for an added or pasted rule; it only grows.
		/// </summary>
		int nextRiskID=-1;


		public UserRisks(string userName, DBSettings oDB)
		{
			mUser = userName;
			this.oDB = oDB;
			#region Initialize the risk datastructure
			oRiskDS = new DataSet();
			aRisks = new ArrayList();
			lastDBRisk=0;
			#endregion
			#region Load existing risks
			loadUserRisks();
			#endregion

			// Must run after loadUserRisks, since it builds the tables from aRisks.
			populateRiskDS();
		}

		public DataSet RiskDS
		{
			get
			{
				return oRiskDS;
			}
		}
		public string User
		{
			get
			{
				return mUser;
			}
		}
		public DBSettings oDBSettings
		{
			get
			{
				return oDB;
			}
		}
		
		/// <summary>
		/// Loads the existing risk rules for the selected user
		/// </summary>
		private void loadUserRisks()
		{
			// Rows with an empty value or "NONE" are skipped and get no table rows.
			foreach (DataRow drTemp in oDB.getUserRisks(mUser).Rows)
			{
				//In some cases, a crap risk is put into the database
				//So we will filter it out
				if(drTemp["UserValue"].ToString()!="" && drTemp["UserValue"].ToString()!="NONE")
				{
					//drTemp["UserKey"] is equal to: "Risk|[RISKID]", so we need to strip off "Risk|"
 					aRisks.Add (new Risk (Convert.ToInt16(drTemp["UserKey"].ToString().Substring(drTemp["UserKey"].ToString().IndexOf("|")+1)), drTemp["UserValue"].ToString()));
					// The id is the text after the first "|", so "Risk|12" gives 12; a key that is
					// not a number throws and stops the load.
					if(Convert.ToInt16(drTemp["UserKey"].ToString().Substring(drTemp["UserKey"].ToString().IndexOf("|")+1))>lastDBRisk)
					{
						lastDBRisk = Convert.ToInt16(drTemp["UserKey"].ToString().Substring(drTemp["UserKey"].ToString().IndexOf("|")+1));
					}
				}
				// Set on every row, skipped ones too, so for ids 3 and 7 it ends at 8; with no
				// rows it stays -1 and becomes 0 below.
				nextRiskID = lastDBRisk+1;
			}
			//If this guy has no risks, then nextRiskID will be -1.  If that's the case, then set it to 0;
			if(nextRiskID==-1)
			{
				nextRiskID=0;
			}
		}
		/// <summary>
		/// Takes the local risks available in the aRisks ArrayList and places them in an easier-
		/// to-access DataSet
		/// </summary>
		private void populateRiskDS()
		{
			#region create the datasets that relate the data
			// RiskKey links the tables; RiskChanged is "0" or "1" stored as text, and RiskOriginal
			// keeps the loaded value so a save can show the prior value.
			DataTable dtRisks = new DataTable("Risks");
			dtRisks.Columns.Add("RiskId", Type.GetType("System.String"));
			dtRisks.Columns.Add("RiskValue", Type.GetType("System.String"));
			DataColumn parentRiskKey = new DataColumn("RiskKey", Type.GetType("System.Int32"));
			dtRisks.Columns.Add(parentRiskKey);
			dtRisks.Columns.Add("RiskChanged", Type.GetType("System.String"));
			dtRisks.Columns.Add("RiskOriginal", Type.GetType("System.String"));

			DataTable dtRiskDetail = new DataTable("RiskDetail");
			dtRiskDetail.Columns.Add("RiskName", Type.GetType("System.String"));
			dtRiskDetail.Columns.Add("RiskValue", Type.GetType("System.String"));
			dtRiskDetail.Columns.Add("RiskRawValue", Type.GetType("System.String"));
			DataColumn childRiskKey = new DataColumn("RiskKey", Type.GetType("System.Int32"));
			dtRiskDetail.Columns.Add(childRiskKey);

			DataTable dtRiskParsed = new DataTable("RiskParsed");
			dtRiskParsed.Columns.Add("RiskValue", Type.GetType("System.String"));
			DataColumn OtherRiskKey = new DataColumn("RiskKey", Type.GetType("System.Int32"));
			dtRiskParsed.Columns.Add(OtherRiskKey);
			#endregion

			string parsed="";
			DataRow dr;
			DataRow[] drTemp;
			DataTable dtTemp;
			int i=0;
			#region Loop through all of the local risks and insert them into a DataTable that the rest of the program will understand

			foreach (Risk oRisk in aRisks)
			{
				try
				{
					#region Populate the main datatable
					dr = dtRisks.NewRow();
					dr["RiskId"] = oRisk.riskId.ToString();
					dr["RiskValue"] = oRisk.RawRisk;
					dr["RiskOriginal"]=oRisk.RawRisk;
					dr["RiskChanged"] = 0;
					// i only goes up after the whole rule is parsed, so a failed rule frees its
					// key, with the details it had added, for the next one and keys stay gapless
					// from 0.
					dr["RiskKey"]=i;
					dtRisks.Rows.Add(dr);
					#endregion
                 
					//The 'try' block lets us ignore anything that goes wrong 
					//without jeopardizing the user experience
					try
					{
						#region Populate the details datatable
						if(oRisk.Parameter.Length!=0)
						{
							parsed="(";
							//Get all the parameter options
							dtTemp = oDB.getRiskOptions(0);
							//For each of the parameters the user has selected...
							foreach (string param in oRisk.Parameter)
							{
								//Insert the parameter option into the risk details data table
								dr = dtRiskDetail.NewRow();
								dr["RiskName"] = "Parameter";
								//Get the parameter description for DB
								drTemp = dtTemp.Select("Parameter='"+param+"'");
								dr["RiskValue"] = drTemp[0]["RiskDescription"];
								dr["RiskRawValue"] = param;
								dr["RiskKey"]=i;
								dtRiskDetail.Rows.Add(dr);
								//Also, add it to the 'parsed'
								parsed=parsed+drTemp[0]["RiskDescription"].ToString()+"/";
							}
							//We have to chop off the last "/' and add a closing paren--don't need it if we don't have parameters
							parsed = parsed.Substring(0,parsed.Length-1) + ") ";
						}
						//The parameter values aren't critical to the statement--so let them fail
						parsed+="If ";
                        
						//add the 'Source' stuff
						dr = dtRiskDetail.NewRow();
						dr["RiskName"] = "Source";
						drTemp = oDB.getRiskOptions(1).Select("Parameter='"+oRisk.Source+"'");
						dr["RiskValue"] = drTemp[0]["RiskDescription"];
						dr["RiskRawValue"] = oRisk.Source;
						dr["RiskKey"]=i;
						dtRiskDetail.Rows.Add(dr);
						// "&" is doubled so a WinForms label shows it literally instead of making
						// it a mnemonic.
						parsed += drTemp[0]["RiskDescription"].ToString().ToLower().Replace("&","&&");

						//Now the source parameter
						parsed += " (applies to ";
						dtTemp = oDB.getRiskOptions(2);
						//If no source parameter was selected, then all of the values are used
						if(oRisk.SourceParameter.Length==0)
						{
							//For each parameter, add a .
							foreach (DataRow dRowTemp in dtTemp.Rows)
							{
								dr = dtRiskDetail.NewRow();
								dr["RiskName"] = "Source Parameter";
								dr["RiskValue"] = dRowTemp["RiskDescription"];
								dr["RiskRawValue"] = dRowTemp["Parameter"];
								dr["RiskKey"]=i;
								dtRiskDetail.Rows.Add(dr);
								parsed = parsed+dRowTemp["RiskDescription"].ToString().ToLower()+"/";
							}
						}
						else
						{//Otherwise, we must filter it by the selected source parameters
							foreach (string param in oRisk.SourceParameter)
							{
								// Only the first character picks the option; any remaining
								// characters are a value, so "X5" reads as "<desc>=5".
								drTemp = dtTemp.Select("Parameter='"+param.Substring(0,1)+"'");
								if(drTemp.Length!=0)
								{
									dr = dtRiskDetail.NewRow();
									dr["RiskName"] = "Source Parameter";
									dr["RiskValue"] = drTemp[0]["RiskDescription"];
									dr["RiskRawValue"] = param;
									dr["RiskKey"]=i;
									dtRiskDetail.Rows.Add(dr);
									parsed += drTemp[0]["RiskDescription"].ToString().ToLower()+"/";
								}
								else
								{
									drTemp = oDB.GetRiskOptionByParameter(param.Substring(0,1));
									if (drTemp.Length !=0)
									{
										dr = dtRiskDetail.NewRow();
										dr["RiskName"] = "Source Value Parameter";
										dr["RiskValue"] = drTemp[0]["RiskDescription"];
										dr["RiskRawValue"] = param;
										dr["RiskKey"]=i;
										dtRiskDetail.Rows.Add(dr);
										if(param.Length>1)
										{
											parsed += drTemp[0]["RiskDescription"].ToString().ToLower()+"="+param.Substring(1)+"/";
										}
										else
										{
											parsed += drTemp[0]["RiskDescription"].ToString().ToLower()+"/";
										}
									}
								}
							}
						}
						// Drops the trailing "/"; if nothing was added this cuts the "(" instead.
						parsed = parsed.Substring(0,parsed.Length-1) + ") ";

						//The operator...
						dr = dtRiskDetail.NewRow();
						dr["RiskName"] = "Operator";
						drTemp = oDB.getRiskOptions(9).Select("Parameter='"+oRisk.Operator+"'");
						dr["RiskValue"] = drTemp[0]["RiskDescription"];
						dr["RiskRawValue"] = oRisk.Operator;
						dr["RiskKey"]=i;
						dtRiskDetail.Rows.Add(dr);


						//the operator value
						dr = dtRiskDetail.NewRow();
						dr["RiskName"] = "Source Value";
						dr["RiskValue"] = oRisk.Value.ToString();
						dr["RiskRawValue"] = oRisk.Value.ToString();
						dr["RiskKey"]=i;
						dtRiskDetail.Rows.Add(dr);

                        //the operator value
						dr = dtRiskDetail.NewRow();
						dr["RiskName"] = "Source Second Value";
						dr["RiskValue"] = oRisk.SecondValue.ToString();
						dr["RiskRawValue"] = oRisk.SecondValue.ToString();
						dr["RiskKey"]=i;
						dtRiskDetail.Rows.Add(dr);


                        // Only these two operators use the second value, giving "between 1 and 5".
                        if (oRisk.Operator == Constants.BetweenOperator || oRisk.Operator == Constants.OutsideOperator)
                        {
                            parsed = parsed +
                                drTemp[0]["RiskDescription"].ToString().ToLower() + " "
                                + oRisk.Value.ToString() + " and " + oRisk.SecondValue.ToString()
                                + " then ";
                        }
                        else
                        {
                            parsed = parsed +
                                drTemp[0]["RiskDescription"].ToString().ToLower() + " "
                                + oRisk.Value.ToString() + " then ";
                        }
						//the Action
						dr = dtRiskDetail.NewRow();
						dr["RiskName"] = "Action";
						drTemp = oDB.getRiskOptions(3).Select("Parameter='"+oRisk.Action+"'");
						dr["RiskValue"] = drTemp[0]["RiskDescription"];
						dr["RiskRawValue"] = oRisk.Action;
						dr["RiskKey"]=i;
						dtRiskDetail.Rows.Add(dr);

						//The Action Value
						dr = dtRiskDetail.NewRow();
						dr["RiskName"] = "Action Value";
						// ValueGroup -1 means the action value is free text shown in quotes; any
						// other number is the option group where the value is looked up.
						if(Convert.ToInt16(drTemp[0]["ValueGroup"])==-1) //the valuegroup is -1 if it's just a numeric value of some sort--NOT AN ALERT TITLE
						{
							parsed = parsed + drTemp[0]["RiskDescription"].ToString().ToLower() +" \"" + oRisk.ActionValue +"\"";
							dr["RiskValue"] = oRisk.ActionValue;
						}
						else
						{
							parsed = parsed + "set " + drTemp[0]["RiskDescription"].ToString();
							// Reads ValueGroup before drTemp is overwritten with the looked-up
							// value row.
							drTemp = oDB.getRiskOptions(Convert.ToInt16(drTemp[0]["ValueGroup"])).Select("Parameter='"+oRisk.ActionValue+"'");
							dr["RiskValue"] = drTemp[0]["RiskDescription"];
							parsed = parsed + " to " + drTemp[0]["RiskDescription"].ToString();
						}
						dr["RiskRawValue"] = oRisk.ActionValue;
						dr["RiskKey"]=i;
						dtRiskDetail.Rows.Add(dr);

						#endregion
						//Lastly, create a 'parsed' row for the user to read
						dr = dtRiskParsed.NewRow();
						dr["RiskValue"]=parsed;
						dr["RiskKey"]=i;
						dtRiskParsed.Rows.Add(dr);
						parsed="";
						i++;
					}
					catch
					{
						//Undo our oDS addition
						dtRisks.Rows.Remove (dtRisks.Rows[dtRisks.Rows.Count-1]);
						foreach (DataRow drDetail in dtRiskDetail.Select("RiskKey="+i.ToString()))
						{
							dtRiskDetail.Rows.Remove(drDetail);
						}
						parsed="";
					}
				}
				catch (Exception){}
			}
			#endregion

			//Now, add all of our tables to the DataSet
			oRiskDS.Tables.Add(dtRisks);
			oRiskDS.Tables.Add(dtRiskDetail);
			oRiskDS.Tables.Add(dtRiskParsed);
		}
		/// <summary>
		/// Resets the risk index to '0'--since this class has no concept of the risk being deleted, 
		///   we neeed to undelete them when the user clicks the save
		/// </summary>
		public void resetChangedRisks()
		{
			// Walks backwards because rows are removed inside the loop.
			for (int i=oRiskDS.Tables["Risks"].Rows.Count-1;i>-1;i--)
			{
				//If the risks changed then assign lastDBRisk to the biggest RiskID
				//This saves us from deleting a RiskID that already exists in the DB
				//Instead, we just re-use it.
				if(Convert.ToInt32(oRiskDS.Tables["Risks"].Rows[i]["RiskChanged"].ToString())==1 &&
					Convert.ToInt32(oRiskDS.Tables["Risks"].Rows[i]["RiskID"].ToString())>lastDBRisk)
				{
					lastDBRisk = Convert.ToInt32(oRiskDS.Tables["Risks"].Rows[i]["RiskID"].ToString());
				}
				//If the risk value is empty then it's been deleted
				//We deal with that by not saving it and removing it from the dataset
				if(oRiskDS.Tables["Risks"].Rows[i]["RiskValue"].ToString()=="")
				{
					oRiskDS.Tables["Risks"].Rows.Remove(oRiskDS.Tables["Risks"].Rows[i]);
				}
				else
				{
					oRiskDS.Tables["Risks"].Rows[i]["RiskChanged"]=0;
				}
			}
		}
		/// <summary>
		/// Detail and parsed rows are removed at once; the Risks row is only emptied so a save can
		/// still send the empty value for ids already in the database.
		/// </summary>
		public void deleteRisk(int riskKey)
		{
			#region delete the risk details associated with this key
			foreach(DataRow dr in oRiskDS.Tables["RiskParsed"].Select("RiskKey="+riskKey.ToString()))
			{
					oRiskDS.Tables["RiskParsed"].Rows.Remove(dr);
			}
			foreach(DataRow dr in oRiskDS.Tables["RiskDetail"].Select("RiskKey="+riskKey.ToString()))
			{
					oRiskDS.Tables["RiskDetail"].Rows.Remove(dr);
			}
			
			#endregion

			//Used to be an actual delete, but now it's empty and we filter it out later when it
			//is time to save it
			foreach (DataRow drTemp in oRiskDS.Tables["Risks"].Select("RiskKey="+riskKey.ToString()))
			{
				//If the risk ID is greater than the max DB key, then we haven't written the key to
				//the DB yet.  So we just use it next time.
				if((Convert.ToInt32(drTemp["RiskID"].ToString()))>lastDBRisk)
				{
					drTemp["RiskChanged"]=0; //mark it unchanged
				}
				else //mark it as changed--and we will sort out the deleted stuff later
				{
					drTemp["RiskChanged"]=1;
				}
				drTemp["RiskValue"]="";
			}
		}
            
            
		public int getNewRiskID()
		{
			return nextRiskID;
		}

		public int getRiskId(int riskKey)
		{
			return Convert.ToInt32(oRiskDS.Tables["Risks"].Select("RiskKey="+riskKey.ToString())[0]["RiskId"]);
		}

		/// <summary>
		/// Copies every row of the rule in all three tables under a new key and a new RiskId marked
		/// changed; any failure is swallowed.
		/// </summary>
		public void pasteUserRisk(int riskKey)
		{
			try
			{
				//First, generate a new risk key
				//Take the max key currently available and add one
				int newRiskKey = Convert.ToInt32(oRiskDS.Tables["Risks"].Rows[oRiskDS.Tables["Risks"].Rows.Count-1]["RiskKey"].ToString())+1;
				int newRiskID = getNewRiskID(); //id hasn't been assigned yet--get the eventual id
				//Now we've used it--increment it
				nextRiskID++;
				//Because we are copying the rows of the tables, we may experience longs, unformatted datatables
				//This takes care of those issues
				object[] copiedRow;
				//Ok, now we are going to loop through all three tables.
				foreach (DataTable dt in oRiskDS.Tables)
				{
					foreach (DataRow dr in dt.Select("RiskKey="+riskKey.ToString()))
					{
						// ItemArray gives a fresh array, so changing its key does not touch the
						// source row.
						copiedRow = dr.ItemArray;
						copiedRow[dt.Columns["RiskKey"].Ordinal]=newRiskKey;
						dt.Rows.Add(copiedRow);
					}
				}
				//All three tables have been updated--now we must fix the id
				DataRow[] drRiskRow =  oRiskDS.Tables["Risks"].Select("RiskKey="+newRiskKey.ToString());
				drRiskRow[0]["RiskChanged"]=1;
				drRiskRow[0]["RiskId"]=newRiskID;
				// An empty original marks the pasted rule as new for the save.
				drRiskRow[0]["RiskOriginal"]="";
            
			}
			catch{}
		}
		/// <summary>
		/// A riskId below nextRiskID edits an existing rule in place; any other id adds a new row
		/// and moves nextRiskID on by one.
		/// </summary>
		public void addUserRisk(string[] param, string source, string[] sourceparam, string oper, float sourceval,float sourceSecondValue, string action, string actionval, int riskId)
		{
			DataRow[] drTemp;
			DataRow dr;
			int riskKey;
			string parsed=String.Empty;
			if(riskId<nextRiskID)
			{
				// Assumes the row exists; an unknown id below nextRiskID throws.
				drTemp = oRiskDS.Tables["Risks"].Select("RiskId='"+riskId.ToString()+"'");
				drTemp[0]["RiskChanged"]=1;
				drTemp[0]["RiskValue"]=getRawRisk(param, source, sourceparam, oper, sourceval, sourceSecondValue, action, actionval);
				riskKey = Convert.ToInt32(drTemp[0]["RiskKey"].ToString());
				//These get regenerated later, so remove them
				drTemp = oRiskDS.Tables["RiskDetail"].Select("RiskKey="+riskKey.ToString());
				foreach (DataRow dr2 in drTemp)
				{
					oRiskDS.Tables["RiskDetail"].Rows.Remove(dr2);
				}
				drTemp = oRiskDS.Tables["RiskParsed"].Select("RiskKey="+riskKey.ToString());
				foreach (DataRow dr2 in drTemp)
				{
					oRiskDS.Tables["RiskParsed"].Rows.Remove(dr2);
				}
			}
			else
			{
				//Generate new Key
				dr = oRiskDS.Tables["Risks"].NewRow();
				dr["RiskID"]=riskId.ToString();
				dr["RiskChanged"]=1;
				dr["RiskValue"] = getRawRisk(param, source, sourceparam, oper, sourceval, sourceSecondValue, action, actionval);
				// An empty original marks the rule as new for the save.
				dr["RiskOriginal"] = "";
				//if the table is empty, then there is no maximum risk key--so use '0';
				if (oRiskDS.Tables["Risks"].Rows.Count == 0)
				{
					riskKey=0;
				}
				else
				{
					riskKey = Convert.ToInt32(oRiskDS.Tables["Risks"].Rows[oRiskDS.Tables["Risks"].Rows.Count-1]["RiskKey"].ToString())+1;
				}
				dr["RiskKey"]=riskKey;
				oRiskDS.Tables["Risks"].Rows.Add(dr);
				nextRiskID++;
			}
			if(param.Length!=0)
			{
				parsed="(";
				foreach (string sParam in param)
				{
					dr = oRiskDS.Tables["RiskDetail"].NewRow();
					dr["RiskName"] = "Parameter";
					drTemp = oDB.getRiskOptions(0).Select("Parameter='"+sParam+"'");
					dr["RiskValue"] = drTemp[0]["RiskDescription"];
					dr["RiskRawValue"] = sParam;
					dr["RiskKey"]=riskKey;
					oRiskDS.Tables["RiskDetail"].Rows.Add(dr);
					parsed=parsed+drTemp[0]["RiskDescription"].ToString()+"/";
				}
				//We have to chop off the last "/' and add a closing paren--don't need it if we don't have parameters
				parsed = parsed.Substring(0,parsed.Length-1) + ") ";
			}

			parsed += "If ";

			dr = oRiskDS.Tables["RiskDetail"].NewRow();
			dr["RiskName"] = "Source";
			drTemp = oDB.getRiskOptions(1).Select("Parameter='"+source+"'");
			dr["RiskValue"] = drTemp[0]["RiskDescription"];
			dr["RiskRawValue"] = source;
			dr["RiskKey"]=riskKey;
			oRiskDS.Tables["RiskDetail"].Rows.Add(dr);
			parsed += drTemp[0]["RiskDescription"].ToString().ToLower().Replace("&","&&");
			parsed += " (applies to ";


			//For each parameter, add a .
			if(sourceparam.Length==0)
			{
				foreach (DataRow dRowTemp in oDB.getRiskOptions(2).Rows)
				{
					dr = oRiskDS.Tables["RiskDetail"].NewRow();
					dr["RiskName"] = "Source Parameter";
					dr["RiskValue"] = dRowTemp["RiskDescription"];
					dr["RiskRawValue"] = dRowTemp["Parameter"];
					dr["RiskKey"]=riskKey;
					oRiskDS.Tables["RiskDetail"].Rows.Add(dr);
					parsed = parsed+dRowTemp["RiskDescription"].ToString().ToLower()+"/";
				}
			}
			else
			{
				foreach (string srcParam in sourceparam)
				{
					dr = oRiskDS.Tables["RiskDetail"].NewRow();
                    //We must first see if we've selected a structural sourceparameter
					drTemp = oDB.getRiskOptions(2).Select("Parameter='"+srcParam+"'");
                    
					if(drTemp.GetLength(0) > 0)
					{
						dr["RiskName"] = "Source Parameter";
						dr["RiskValue"] = drTemp[0]["RiskDescription"];
						dr["RiskRawValue"] = srcParam;
						dr["RiskKey"]=riskKey;
						oRiskDS.Tables["RiskDetail"].Rows.Add(dr);
						parsed = parsed+drTemp[0]["RiskDescription"].ToString().ToLower()+"/";
					}
						//Otherwise, verify it's a parameter based one and deal with it accordingly
					else
					{
						drTemp=oDB.GetRiskOptionByParameter(srcParam.Substring(0,1));
						if(drTemp.Length!=0) 
						{
							dr["RiskName"] = "Source Value Parameter";
							dr["RiskValue"] = drTemp[0]["RiskDescription"];
							dr["RiskRawValue"] = srcParam;
							dr["RiskKey"]=riskKey;
							oRiskDS.Tables["RiskDetail"].Rows.Add(dr);
							if(srcParam.Length>1)
							{
								parsed += drTemp[0]["RiskDescription"].ToString().ToLower()+"="+srcParam.Substring(1)+"/";
							}
							else
							{
								parsed += drTemp[0]["RiskDescription"].ToString().ToLower()+"/";
							}
						}
					}
				}
			}
			parsed = parsed.Substring(0,parsed.Length-1) + ") ";

			//The operator...
			dr = oRiskDS.Tables["RiskDetail"].NewRow();
			dr["RiskName"] = "Operator";
			drTemp = oDB.getRiskOptions(9).Select("Parameter='"+oper+"'");
			dr["RiskValue"] = drTemp[0]["RiskDescription"];
			dr["RiskRawValue"] = oper;
			dr["RiskKey"]=riskKey;
			oRiskDS.Tables["RiskDetail"].Rows.Add(dr);


			//the operator value (general value)
			dr = oRiskDS.Tables["RiskDetail"].NewRow();
			dr["RiskName"] = "Source Value";
			dr["RiskValue"] = sourceval;
			dr["RiskRawValue"] = sourceval;
			dr["RiskKey"]=riskKey;
			oRiskDS.Tables["RiskDetail"].Rows.Add(dr);

			//the operator value (general second value)
			dr = oRiskDS.Tables["RiskDetail"].NewRow();
			dr["RiskName"] = "Source Second Value";
			dr["RiskValue"] = sourceSecondValue;
			dr["RiskRawValue"] = sourceSecondValue;
			dr["RiskKey"]=riskKey;
			oRiskDS.Tables["RiskDetail"].Rows.Add(dr);

            if(oper == Constants.BetweenOperator || oper == Constants.OutsideOperator)
            {
                parsed = parsed + drTemp[0]["RiskDescription"].ToString().ToLower() + " " +
                    sourceval + " and " + sourceSecondValue + " then ";
            }
            else
            {
                parsed = parsed + drTemp[0]["RiskDescription"].ToString().ToLower() + " " + sourceval + " then ";
            }
			//the Action
			dr = oRiskDS.Tables["RiskDetail"].NewRow();
			dr["RiskName"] = "Action";
			drTemp = oDB.getRiskOptions(3).Select("Parameter='"+action+"'");
			dr["RiskValue"] = drTemp[0]["RiskDescription"];
			dr["RiskRawValue"] = action;
			dr["RiskKey"]=riskKey;
			oRiskDS.Tables["RiskDetail"].Rows.Add(dr);
          
			//The Action Value
			dr = oRiskDS.Tables["RiskDetail"].NewRow();
			dr["RiskName"] = "Action Value";
			if(Convert.ToInt16(drTemp[0]["ValueGroup"])==-1) //the valuegroup is -1 if it's just a numeric value of some sort
			{
				parsed = parsed + drTemp[0]["RiskDescription"].ToString().ToLower()+" \"" +actionval+"\"";
				dr["RiskValue"] = actionval;
			}
			else
			{
				parsed = parsed + "set " + drTemp[0]["RiskDescription"].ToString();
				drTemp = oDB.getRiskOptions(Convert.ToInt16(drTemp[0]["ValueGroup"])).Select("Parameter='"+actionval+"'");
				dr["RiskValue"] = drTemp[0]["RiskDescription"];
				parsed = parsed + " to " + drTemp[0]["RiskDescription"].ToString();
			}
			dr["RiskRawValue"] = actionval;
			dr["RiskKey"]=riskKey;
			oRiskDS.Tables["RiskDetail"].Rows.Add(dr);
          
			//Lastly, create a 'parsed' row for the user to read
			dr = oRiskDS.Tables["RiskParsed"].NewRow();
			dr["RiskValue"]=parsed;
			dr["RiskKey"]=riskKey;
			oRiskDS.Tables["RiskParsed"].Rows.Add(dr);
		}
		/// <summary>
		/// Builds the stored form
		/// "CMP[.p1,p2]-source[.sp1,sp2]&lt;op&gt;&lt;value&gt;[,second]:action:actionvalue", e.g.
		/// "CMP.A-S.X5&gt;10:B:C".
		/// </summary>
		private string getRawRisk(string[] param, string source, string[] sourceparam, string oper, float sourceval, float sourceSecondValue, string action, string actionval)
		{
			string rawRisk = "CMP";

			//Get the parameters
			if(param.Length != 0)
			{
				rawRisk+=".";
				foreach (string sPar in param)
				{
					rawRisk = rawRisk + sPar + ",";
				}
				rawRisk = rawRisk.Substring(0,rawRisk.Length-1);
			}
			rawRisk+="-";

			rawRisk+=source;

			if(sourceparam.Length != 0)
			{
				rawRisk+=".";
				foreach (string sPar in sourceparam)
				{
					rawRisk = rawRisk + sPar + ",";
				}
				rawRisk = rawRisk.Substring(0,rawRisk.Length-1);
			}
			rawRisk+=oper;
			// Thresholds are stored with a decimal point, whatever the machine's culture.
			rawRisk+=sourceval.ToString(CultureInfo.InvariantCulture);
            if (oper == Constants.BetweenOperator || oper == Constants.OutsideOperator)
            {
                rawRisk += String.Format(CultureInfo.InvariantCulture, ",{0}", sourceSecondValue);
            }
			rawRisk = rawRisk+":"+action;
			rawRisk = rawRisk+":"+actionval;

			return rawRisk;

		}
		/// <summary>
		/// True only if the same keys and values are in the same order; QueryAll keeps Risks row
		/// order, so order changes count as differences.
		/// </summary>
		public bool Compare(DataTable compareValues)
		{
			DataTable oDT = QueryAll();
			if(oDT.Rows.Count != compareValues.Rows.Count)
			{
				oDT = null;
				compareValues=null;
				return false;
			}
			for(int i=0;i<oDT.Rows.Count;i++)
			{
				if(oDT.Rows[i]["Key"].ToString()!=compareValues.Rows[i]["Key"].ToString() ||
					oDT.Rows[i]["Value"].ToString()!=compareValues.Rows[i]["Value"].ToString())
				{
					oDT = null;
					compareValues=null;
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Returns a normal datatable version of the risks--needed for the 'save' process
		/// </summary>
		/// <returns>A datatable containing all the risks--baisc version</returns>
		public DataTable QueryAll()
		{
			DataTable retVal = new DataTable();

			retVal.Columns.Add("Key", Type.GetType("System.String"));
			retVal.Columns.Add("Value", Type.GetType("System.String"));
			retVal.Columns.Add("Original", Type.GetType("System.String"));

			DataRow drAssign;
			//Add all items from the Risks slicing of the DS--this contains all of the raw data
			foreach (DataRow drTemp in oRiskDS.Tables["Risks"].Rows)
			{
				drAssign = retVal.NewRow();
				// The "Risk|" prefix matches the key format read back in loadUserRisks.
				drAssign["Key"]="Risk|"+drTemp["RiskId"].ToString(); //Insert the identifier before inserting--RISKID is used by another dataset (account)
				drAssign["Value"]=drTemp["RiskValue"].ToString();
				drAssign["Original"]=drTemp["RiskOriginal"].ToString();
				retVal.Rows.Add(drAssign);
			}

			
			return retVal;
		}


		/// <summary>
		/// Only rows flagged changed, including emptied ones, which a save writes as deletions.
		/// </summary>
		public DataTable QueryChanged()
		{
			DataTable retVal = new DataTable();

			retVal.Columns.Add("Key", Type.GetType("System.String"));
			retVal.Columns.Add("Value", Type.GetType("System.String"));
			retVal.Columns.Add("Original", Type.GetType("System.String"));

			DataRow drAssign;
			//Add all items from the Risks slicing of the DS--this contains all of the raw data
			foreach (DataRow drTemp in oRiskDS.Tables["Risks"].Rows)
			{
				if(Convert.ToInt32(drTemp["RiskChanged"].ToString())==1)
				{
					drAssign = retVal.NewRow();
					drAssign["Key"]="Risk|"+drTemp["RiskId"].ToString(); //Insert the identifier before inserting--RISKID is used by another dataset (account)
					drAssign["Value"]=drTemp["RiskValue"].ToString();
					drAssign["Original"]=drTemp["RiskOriginal"].ToString();
					retVal.Rows.Add(drAssign);
				}
			}

			
			return retVal;
		}
	}
}
