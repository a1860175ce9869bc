using System;
using System.Collections;
using System.Data;

namespace RiskMgmtLogic
{
	/// <summary>
	/// Holds one user's conditions as two linked tables: ConditionTable has one row per condition,
	/// and ConditionDetailTable has one row per value/permission pair, joined by ConditionKey.
	/// </summary>
	public class UserConditions
	{
		private string mUser;
		private ArrayList oConditions;
		private DataSet oConditionDS;
		private DBSettings oDB;
		private int groupID;
		private string defaultCondition;

		/// <summary>
		/// Loading order matters: PopulateConditionDS reads the oConditions list that
		/// PopulateUserConditions fills, so the two calls must stay in this order.
		/// </summary>
		public UserConditions(string sUser, int conditionsGroupID, string defaultCondition, DBSettings oDBSettings)
		{
			groupID = conditionsGroupID;
			this.defaultCondition = defaultCondition;

			oConditionDS = new DataSet();
			oConditions = new ArrayList();
			mUser = sUser;
			oDB = oDBSettings;
			
			//Populate ArrayList with Trading Conditions:
			PopulateUserConditions(groupID);
			//Populate the DataSet with values from DB:
			PopulateConditionDS();

		}
		~UserConditions()
		{
			oConditionDS = null;
			oConditions = null;
			oDB = null;
		}
		public DataSet oDS
		{
			get { return oConditionDS;}
		}

		public string User
		{
			get{return mUser;}
		}

		public DBSettings oDBSettings
		{
			get{return oDB;}
		}

		//Reads conditions from Database:
		private void PopulateUserConditions(int groupID)
		{
			//Get the list of conditions (restrictions):
			DataTable ConditionTable = oDB.GetConditions(groupID);

			//Grab the conditions (restrictions) from the user:
			ConditionTable = oDB.getUserConditions(mUser, ConditionTable);

			// A condition is only in use when its Value is neither blank nor the literal "EMPTY";
			// all other rows are skipped and never show up in the tables.
			foreach (DataRow dr in ConditionTable.Rows)
			{
				//This condition is in use:
				if (dr["Value"].ToString() != "" && dr["Value"].ToString() != "EMPTY")
				{
					oConditions.Add(new Condition(dr["Key"].ToString(),dr["Value"].ToString()));
				}
					
			}
		}

		public void ResetChangedConditions()
		{
			// Walks backwards so that removing a row does not shift the index of rows not yet
			// visited.
			for (int i = oConditionDS.Tables["ConditionTable"].Rows.Count - 1; i > -1; i--)
			{
				//This row was added as empty and we're not saving empty rows:
				if (oConditionDS.Tables["ConditionTable"].Rows[i]["ConditionValue"].ToString() == "EMPTY")
				{
					oConditionDS.Tables["ConditionTable"].Rows.Remove(oConditionDS.Tables["ConditionTable"].Rows[i]);
				}
				else
				{
					oConditionDS.Tables["ConditionTable"].Rows[i]["ConditionChanged"] = false;
				}

			}
		}

		/// <summary>
		/// Builds both tables from oConditions. ConditionKey is the position of the condition in
		/// this loop, starting at 0, so the first three conditions get keys 0, 1 and 2.
		/// </summary>
		private void PopulateConditionDS()
		{
			DataTable dtCondition, dtValues;
			int conditionKey = 0;

			//Initialize new DataTables:
			dtCondition = new DataTable("ConditionTable");
			dtValues = new DataTable("ConditionDetailTable");
			
			//Create DataTable Collumns:

			dtCondition.Columns.Add("ConditionName", System.Type.GetType("System.String"));
			dtCondition.Columns.Add("ConditionFullName", System.Type.GetType("System.String"));
			dtCondition.Columns.Add("ConditionValue", System.Type.GetType("System.String"));
			dtCondition.Columns.Add("ConditionChanged", System.Type.GetType("System.Boolean"));
			dtCondition.Columns.Add("CanDelete", System.Type.GetType("System.Boolean"));
			dtCondition.Columns.Add("ConditionKey", System.Type.GetType("System.Int32"));
			dtCondition.Columns.Add("ConditionOriginal", System.Type.GetType("System.String"));
			
			dtValues.Columns.Add("ConditionValue", System.Type.GetType("System.String"));
			dtValues.Columns.Add("ConditionPermission", System.Type.GetType("System.String"));
			dtValues.Columns.Add("ConditionRawValue", System.Type.GetType("System.String"));
			dtValues.Columns.Add("ConditionRawPermission", System.Type.GetType("System.String"));
			dtValues.Columns.Add("ConditionKey", System.Type.GetType("System.Int32"));


			//Account have NO conditions:
			if (oConditions.Count == 0)
			{
				// The tables are added to the DataSet before CreateTradingCondition runs because
				// that method selects from them by name.
				oConditionDS.Tables.Add(dtCondition);
				oConditionDS.Tables.Add(dtValues);
				dtCondition = null;
				dtValues = null;
				
				//Create a default EMPTY condition:
                CreateTradingCondition(defaultCondition, false);

				return;
			}

			//Update controlled conditions:
			foreach (Condition selected in oConditions)
			{
				// A condition that throws here is left as far as it was built, silently. Rows
				// already added for it stay in the tables, so the catch still consumes its key
				// for them alone.
				try
				{
					//Create new Condition row:
					DataRow row = dtCondition.NewRow();
					row["ConditionName"] = selected.conditionName;
					row["ConditionFullName"] = oDB.GetConditionDescriptionByName(selected.conditionName);
					row["ConditionValue"] = selected.conditionValue;
					row["ConditionOriginal"] = selected.conditionValue;

                    DataSet oPermissions = oDB.GetConditionValues(selected.conditionName);
					//This is a condition CONTROLED (i.e. It has no VALUES)
					if (!oPermissions.Tables.Contains("Values") || oPermissions.Tables["Values"].Rows.Count > 0)
					{
						row["CanDelete"] = false;
					}
					else
					{
						row["CanDelete"] = true;
					}
					row["ConditionChanged"] = false;
					row["ConditionKey"] = conditionKey;
					dtCondition.Rows.Add(row);

					//This condition is a EMPTY Condition:
					if (!oPermissions.Tables.Contains("Values"))
					{
						row = dtValues.NewRow();
				        row["ConditionKey"] = conditionKey;
						row["ConditionValue"] = "";
				        row["ConditionRawValue"] = "";
				        row["ConditionRawPermission"] = selected.conditionValue;
				        DataRow[] foundPermission = oPermissions.Tables["Permission"].Select("Parameter='" + selected.conditionValue + "'");
				        if (foundPermission.GetUpperBound(0) > -1)
				        {
					        row["ConditionPermission"] = foundPermission[0]["RiskDescription"];
				        }
				        else
				        {
					        row["ConditionPermission"] = selected.conditionValue;
				        }
						dtValues.Rows.Add(row);
					}
					else
					{
						//Populate associated Values table: 
						foreach (string key in selected.valueMap.AllKeys)
						{
							row = dtValues.NewRow();
							row["ConditionKey"] = conditionKey;
							row["ConditionRawValue"] = key;
							row["ConditionRawPermission"] = selected.valueMap.Get(key);
					    
							//We're dealing with FORMULAS:
							//The values are all hard coded in this particular case
							//also the condition will have a Default Permission:
							if (oPermissions.Tables["Values"].Rows.Count == 0)
							{
								string formula = selected.valueMap.Get(key);
								string[] cutFormula = formula.Split(new char[]{','});
                                DataRow[] foundPermission = oPermissions.Tables["Permission"].Select("Parameter='" + cutFormula[0] + "'");
                                if (foundPermission.GetUpperBound(0) > -1)
                                {
                                    //This formula has params (i.e. BP per Time) otherwise only one parameter will exist (i.e. BP):
                                    if (cutFormula.Length > 1)
                                    {
                                        string permissionDescr = Convert.ToString(foundPermission[0]["RiskDescription"]);
                                        string permissionGroup = Convert.ToString(foundPermission[0]["ValueGroup"]);
                                        //Fix permission:
                                        if (permissionGroup != "-1")
                                        {
                                            foundPermission = oPermissions.Tables["Restrictions"].Select("GroupID=" + permissionGroup + " AND Parameter='" + cutFormula[1] + "'");
                                            if (foundPermission.Length == 1)
                                            {
                                                // A formula of two parts has no third to show.
                                                row["ConditionPermission"] = string.Format("{0}, {1} {2}",
                                                    permissionDescr, foundPermission[0]["RiskDescription"], cutFormula.Length > 2 ? cutFormula[2] : "").TrimEnd();
                                            }
                                            else
                                            {
                                                // If Restrictions matches zero rows, the stored
                                                // formula is shown as it is.
                                                row["ConditionPermission"] = foundPermission.Length > 0 ? foundPermission[0]["RiskDescription"] : selected.valueMap.Get(key);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        row["ConditionPermission"] = foundPermission[0]["RiskDescription"];
                                    }
                                }
                                else
                                {
                                    row["ConditionPermission"] = selected.valueMap.Get(key);
                                }
								//Fix Values:
								DataRow[] foundValue = oPermissions.Tables["Values"].Select("Parameter='" + key + "'");
								if (foundValue.GetUpperBound(0) > -1)
								{
									row["ConditionValue"] = foundValue[0]["RiskDescription"];
								}
								else
								{
									row["ConditionValue"] = key;
								}
							}
							else
							{
                                DataRow[] foundPermission = oPermissions.Tables["Permission"].Select("Parameter='" + selected.valueMap.Get(key) + "'");
								if (foundPermission.GetUpperBound(0) > -1)
								{
									row["ConditionPermission"] = foundPermission[0]["RiskDescription"];
								}
								else
								{
									row["ConditionPermission"] = selected.valueMap.Get(key);
								}
								//Fix Values:
								DataRow[] foundValue = oPermissions.Tables["Values"].Select("Parameter='" + key + "'");
								if (foundValue.GetUpperBound(0) > -1)
								{
									row["ConditionValue"] = foundValue[0]["RiskDescription"];
								}
								else
								{
									row["ConditionValue"] = key;
								}
							}
						    
							dtValues.Rows.Add(row);
						}
					}
					conditionKey++;
				}
				catch
				{
					conditionKey++;
				}
			}

			oConditionDS.Tables.Add(dtCondition);
			oConditionDS.Tables.Add(dtValues);
		}

		//Create a new empty trading condition or values:
		public int CreateTradingCondition(string conditionName, bool canDelete)
		{

            DataRow[] foundRows;
			int conditionKey;

            DataSet oPermissions = oDB.GetConditionValues(conditionName);
			
			//It's already added
			foundRows = oConditionDS.Tables["ConditionTable"].Select("ConditionName='" + conditionName + "'");
			if (foundRows.GetLength(0) > 0)
			{
				return Convert.ToInt32(foundRows[0]["ConditionKey"]);
			}
			//Conditions that have VALUES such as Position, Sector, etc:
			if (oPermissions.Tables.Contains("Values") && oPermissions.Tables["Values"].Rows.Count > 0)
			{
				//Add a Condition of this type (without Values):
				AddTradingCondition(conditionName);
				return -1;
			}
			//Conditions that do not have VALUES:
			else
			{
				if (oConditionDS.Tables["ConditionTable"].Rows.Count == 0)
				{
					conditionKey = 0;
				}
				else
				{
					// The new key is the last row's key plus one, which assumes the last row holds
					// the largest key. For example, keys 0, 1, 2 produce 3.
					conditionKey = (Convert.ToInt32(oConditionDS.Tables["ConditionTable"].Rows[oConditionDS.Tables["ConditionTable"].Rows.Count - 1]["ConditionKey"].ToString()) + 1);
				}
				//Create Empty Condition:
				DataRow row = oConditionDS.Tables["ConditionTable"].NewRow();
				row["ConditionName"] = conditionName;
				row["ConditionFullName"] = oDB.GetConditionDescriptionByName(conditionName);
				// "EMPTY" marks a row that has not been filled in. ResetChangedConditions removes
				// such rows, and ParseTradingCondition returns the same marker when a key has no
				// details.
				row["ConditionValue"] = "EMPTY";
				row["ConditionOriginal"] = "";
				row["ConditionKey"] = conditionKey;
				row["ConditionChanged"] = true;
				//Values don't have their own VALUES, so they're not deletable:
				if (!oPermissions.Tables.Contains("Values"))
				{
					row["CanDelete"] = false;
				}
				else
				{
					row["CanDelete"] = canDelete;
				}
				oConditionDS.Tables["ConditionTable"].Rows.Add(row);

				//Create Empty Value: (This condition does not have VALUES):
				//Just create EMPTY condition, Parsed against:
				//Default value for this Permission (if any)
				//or First item in Permission list
				if (!oPermissions.Tables.Contains("Values"))
				{
					if (oPermissions.Tables["Permission"].Select("DefaultValue=1").GetLength(0) > 0)
					{
						foundRows = oPermissions.Tables["Permission"].Select("DefaultValue=1");
						AddTradingConditionValue(conditionKey, "", foundRows[0]["Parameter"].ToString(), null);
					}
					else
					{
						//This should never happen, but just in case some dummy 
						//Permission don't have their Default Values set:
						AddTradingConditionValue(conditionKey, "", oPermissions.Tables["Permission"].Rows[0]["Parameter"].ToString(), null);
					}
				}

				return conditionKey;
			}
		}

		//Create a new empty trading condition or values:
		public bool AddTradingCondition(string conditionName)
        {
            DataSet oPermissions;
			DataRow[] foundRows;
			int conditionKey;

			//This conditions has already been added, is one only condition per type allowed:
			foundRows = oConditionDS.Tables["ConditionTable"].Select("ConditionName='" + conditionName + "'");
			if (foundRows.GetUpperBound(0) > -1)
			{
				return false;
			}

            oPermissions = oDB.GetConditionValues(conditionName);
			//This is not a multi-value Condition, AddCondition only accepts these:
			if (!oPermissions.Tables.Contains("Values") || oPermissions.Tables["Values"].Rows.Count == 0)
			{
				oPermissions = null;
				return false;
			}
			else
			{
				//ConditionKey might not exist:
				if (oConditionDS.Tables["ConditionTable"].Rows.Count == 0)
				{
					conditionKey = 0;
				}
				else
				{
					conditionKey = (Convert.ToInt32(oConditionDS.Tables["ConditionTable"].Rows[oConditionDS.Tables["ConditionTable"].Rows.Count - 1]["ConditionKey"].ToString()) + 1);
				}
				//Create Empty Condition: (Only valid for multi-value Conditions)
				DataRow row = oConditionDS.Tables["ConditionTable"].NewRow();
				row["ConditionName"] = conditionName;
				row["ConditionFullName"] = oDB.GetConditionDescriptionByName(conditionName);
				//Values don't have their own VALUES, so they're not deletable:
				row["CanDelete"] = false;
				row["ConditionValue"] = "EMPTY";
				row["ConditionOriginal"] = "";
				row["ConditionChanged"] = true;
				row["ConditionKey"] = conditionKey;
				oConditionDS.Tables["ConditionTable"].Rows.Add(row);

				// Adds one detail row for every value the condition allows, each given the default
				// permission. Every call re-parses ConditionValue through MarkAsChanged.
				foreach (DataRow dr in oPermissions.Tables["Values"].Rows)
				{
					if (oPermissions.Tables["Permission"].Select("DefaultValue=1").GetLength(0) > 0)
					{
						foundRows = oPermissions.Tables["Permission"].Select("DefaultValue=1");
						AddTradingConditionValue(conditionKey, dr["Parameter"].ToString(), foundRows[0]["Parameter"].ToString(), null);
					}
					else
					{
						AddTradingConditionValue(conditionKey, dr["Parameter"].ToString(), oPermissions.Tables["Permission"].Rows[0]["Parameter"].ToString(), null);
					}
				}

				oPermissions = null;
			}
			return true;
		}

		//Add New Condition Value
		public void AddTradingConditionValue(int conditionKey, string rawValue, string rawPermission, string parsedPermission)
		{
            DataSet oPermissions;
			DataRow[] foundRow;
			string ConditionName;

			//Locate this condition based on conditionKey and grab the Name:
			foundRow = oConditionDS.Tables["ConditionTable"].Select("ConditionKey=" + conditionKey.ToString());
			ConditionName = foundRow[0]["ConditionName"].ToString();
			oPermissions = oDB.GetConditionValues(ConditionName);

			//Modify the ConditionDetailTable:
			DataRow row = oConditionDS.Tables["ConditionDetailTable"].NewRow();
			row["ConditionKey"] = conditionKey;
			row["ConditionRawValue"] = rawValue;
			row["ConditionRawPermission"] = rawPermission;
			if (oPermissions.Tables.Contains("Values"))
			{
				foundRow = oPermissions.Tables["Values"].Select("Parameter='" + rawValue + "'");
				if (foundRow.GetUpperBound(0) > -1)
				{
					row["ConditionValue"] = foundRow[0]["RiskDescription"];
				}
				else
				{
					row["ConditionValue"] = rawValue;
				}
			}
			else
			{
				//Don't get this condition VALUE from DB, it's internal CONSTANT
				//In the permissions.
                row["ConditionValue"] = rawValue;
			}


			//If we do not have parsedpersmission we need a useable version:
			if (parsedPermission == null)
			{
				foundRow = oPermissions.Tables["Permission"].Select("Parameter='" + rawPermission + "'");
				if (foundRow.GetUpperBound(0) > -1)
				{
					row["ConditionPermission"] = foundRow[0]["RiskDescription"];
				}
				else
				{
					row["ConditionPermission"] = rawPermission;
				}
			}
			else
			{
				row["ConditionPermission"] = parsedPermission;
			}
			oConditionDS.Tables["ConditionDetailTable"].Rows.Add(row);

			MarkAsChanged(conditionKey);
		}

		/// <summary>
		/// Rebuilds the stored string from the detail rows. Pairs become "value:permission" and
		/// bare permissions stand alone, joined by "*". For example, details (X,P1) and ("",P2)
		/// give "X:P1*P2", and no details gives "EMPTY".
		/// </summary>
		public string ParseTradingCondition(int conditionKey)
		{
			DataRow[] foundRows;
			string conditionValue = "";

			foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + conditionKey.ToString());
			
			if (foundRows.GetLength(0) == 0)
			{
				return "EMPTY";
			}

			foreach (DataRow dr in foundRows)
			{
				if (dr["ConditionRawValue"].ToString() == "")
				{
					conditionValue = conditionValue + dr["ConditionRawPermission"].ToString();
			
				}
				else
				{
					conditionValue = conditionValue + dr["ConditionRawValue"].ToString() + ":" + dr["ConditionRawPermission"].ToString();
				}
				conditionValue += "*";
			}
			
			// Drops the trailing "*" added after the last item. There is always at least one item
			// here, so the length is at least 1.
			return conditionValue.Substring(0, conditionValue.Length - 1);
		}

		//Delete ConditionValue from ConditionDetailTable:
		public void DeleteTradingConditionValue(int conditionKey, string rawValue, string parsedPermission)
		{
			DataRow[] foundRows;

			// Rows are matched by their display permission text, not the raw permission. An empty
			// rawValue matches every row under that key with that permission, whatever its value.
			if (rawValue != string.Empty)
			{
				foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + conditionKey.ToString() + " AND ConditionRawValue='" + rawValue + "' AND ConditionPermission='" + parsedPermission + "'");
			}
			else
			{
				foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + conditionKey.ToString() + " AND ConditionPermission='" + parsedPermission + "'");
			}
			foreach (DataRow dr in foundRows)
			{
				oConditionDS.Tables["ConditionDetailTable"].Rows.Remove(dr);
			}
			MarkAsChanged(conditionKey);
		}

		/// <summary>
		/// Only the detail rows are removed. The ConditionTable row stays and its ConditionValue
		/// becomes "EMPTY", so the change still appears in QueryChanged.
		/// </summary>
		public void DeleteTradingCondition(int conditionKey)
		{
			//Remove all the Values from this condition (if any):
			foreach (DataRow dr in oConditionDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + conditionKey.ToString()))
			{
				oConditionDS.Tables["ConditionDetailTable"].Rows.Remove(dr);
			}
			MarkAsChanged(conditionKey);
		}

		/// <summary>
		/// Keeps ConditionValue in sync with the detail rows, which Compare and QueryAll read. An
		/// unknown key is ignored by the empty catch.
		/// </summary>
		private void MarkAsChanged(int conditionKey)
		{
			DataRow[] foundRows = oConditionDS.Tables["ConditionTable"].Select("ConditionKey=" + conditionKey);
			try
			{
				foundRows[0]["ConditionChanged"] = true;

				foundRows[0]["ConditionValue"] = ParseTradingCondition(conditionKey);
			}
			catch
			{
			}
		}


		//Update values within ConditionValue - Does not change Condition Permission Type!
		//
		//If value = "Option", Remove all Option symbols IDX, IDXC, OPT, etc...
		//If value = "Industry", Remove all Industry Symbols that belong to industry
		//If value = "RatioType", Remove all new RatioTypes to Overall Ratio and add classes
		//			-----> Also when removing a class, make sure it's the last one in the Overall, else remove Overall.
		//If value = "Symbol", Remove just that symbol.
		public void UpdateTradingConditionValue(int conditionKey, string oldValue, string parsedValue, string newParsedPermission, string newRawPermission)
		{
			//Modify the ConditionDetailTable: (Value side)
			DataRow[] foundRows;
			foreach (DataTable table in oConditionDS.Tables)
			{
				Console.WriteLine("Table name: " + table.ToString ());
				foreach (DataColumn dc in table.Columns)
				{      
					Console.Write(dc + ", ");
				}
				Console.WriteLine();
				foreach (DataRow dtRow in table.Rows)
				{
					foreach (DataColumn dc in table.Columns)
					{
						Console.Write(dtRow[dc] + ", ");
					}
					Console.WriteLine();
				}
			}
			//Not a permission type condition, but a value type condition:
			if (parsedValue != "")
			{
				foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionValue='" + parsedValue + "' AND ConditionKey=" + conditionKey.ToString());
			}
			else
			{
				foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + conditionKey.ToString());
			}

			if (foundRows.Length != 0)
			{
				foundRows[0]["ConditionPermission"] = newParsedPermission;
				foundRows[0]["ConditionRawPermission"] = newRawPermission;
				MarkAsChanged(conditionKey);
				return;
			}

            // Fallback used when parsedValue matched no row: the row found by oldValue has its
            // value replaced by parsedValue, in both raw and display form.
            foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionValue='" + oldValue + "' AND ConditionKey=" + conditionKey.ToString());
            if (foundRows.Length != 0)
            {
                foundRows[0]["ConditionRawValue"] = parsedValue;
                foundRows[0]["ConditionValue"] = parsedValue;
                foundRows[0]["ConditionPermission"] = newParsedPermission;
                foundRows[0]["ConditionRawPermission"] = newRawPermission;
                MarkAsChanged(conditionKey);
            }
		}

		//Update values within ConditionValue - Does not change Condition Permission Type!
		//
		//If value = "Option", Remove all Option symbols IDX, IDXC, OPT, etc...
		//If value = "Industry", Remove all Industry Symbols that belong to industry
		//If value = "RatioType", Remove all new RatioTypes to Overall Ratio and add classes
		//			-----> Also when removing a class, make sure it's the last one in the Overall, else remove Overall.
		//If value = "Symbol", Remove just that symbol.
		public void UpdateTradingConditionValue(int conditionKey, string parsedValue, string newParsedPermission, string newRawPermission)
		{
			//Modify the ConditionDetailTable: (Value side)
			DataRow[] foundRows;
			foreach (DataTable table in oConditionDS.Tables)
			{
				Console.WriteLine("Table name: " + table.ToString ());
				foreach (DataColumn dc in table.Columns)
				{      
					Console.Write(dc + ", ");
				}
				Console.WriteLine();
				foreach (DataRow dtRow in table.Rows)
				{
					foreach (DataColumn dc in table.Columns)
					{
						Console.Write(dtRow[dc] + ", ");
					}
					Console.WriteLine();
				}
			}
			//Not a permission type condition, but a value type condition:
			if (parsedValue != "")
			{
				foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionValue='" + parsedValue + "' AND ConditionKey=" + conditionKey.ToString());
			}
			else
			{
				foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + conditionKey.ToString());
			}

			if (foundRows.Length != 0)
			{
				foundRows[0]["ConditionPermission"] = newParsedPermission;
				foundRows[0]["ConditionRawPermission"] = newRawPermission;
				MarkAsChanged(conditionKey);
			}
		}

		/// <summary>
		/// Gives every detail row under the key the same permission, then re-serialises the
		/// condition once.
		/// </summary>
		public void UpdateTradingConditionValue(int conditionKey, string newParsedPermission, string newRawPermission)
		{
			DataRow[] foundRows;
			foundRows = oConditionDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + conditionKey.ToString());			
		
			for (int i=0; i < foundRows.Length; i++)
			{
				foundRows[i]["ConditionPermission"] = newParsedPermission;
				foundRows[i]["ConditionRawPermission"] = newRawPermission;
			}
			MarkAsChanged(conditionKey);
		}

		/// <summary>
		/// This method Compares the result from QueryAll w/ the @param compareValues.  If they are equal return true
		/// otherwise return false.
		/// </summary>
		/// <param name="compareValues">Table representing old Values.  The table must contain all the rows of Key-Value that were in the
		/// ConditionTable when the calling method (i.e. Save()) was invoked on the UserConditions instance, when the values match.</param>
		public bool Compare(DataTable compareValues)
		{
			DataTable returnTable = QueryAll();

			if (returnTable.Rows.Count != compareValues.Rows.Count)
			{
				returnTable = null;
				compareValues = null;
				return false;
			}
			else
			{
				for(int rowCount = 0; rowCount < returnTable.Rows.Count; rowCount++)
				{
					if (returnTable.Rows[rowCount]["Key"].ToString() != compareValues.Rows[rowCount]["Key"].ToString()
						|| returnTable.Rows[rowCount]["Value"].ToString() != compareValues.Rows[rowCount]["Value"].ToString())
					{
						returnTable = null;
						compareValues = null;
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns all conditions data in three collumns: Condition Name, Condition values, Original values.
		/// </summary>
		public DataTable QueryAll()
		{
			DataTable returnTable = new DataTable();
			
			returnTable.Columns.Add("Key", System.Type.GetType("System.String"));
			returnTable.Columns.Add("Value", System.Type.GetType("System.String"));
			returnTable.Columns.Add("Original", System.Type.GetType("System.String"));

			DataRow returnRow;
			foreach (DataRow dr in oConditionDS.Tables["ConditionTable"].Rows)
			{
				returnRow = returnTable.NewRow();
				returnRow["Key"] = dr["ConditionName"].ToString();
				returnRow["Value"] = dr["ConditionValue"].ToString();
				returnRow["Original"] = dr["ConditionOriginal"].ToString();
				returnTable.Rows.Add(returnRow);
			}
			return returnTable;
		}

		/// <summary>
		/// Returns all conditions data in three collumns: Condition Name, Condition values, Original values that were changed by the user!
		/// </summary>
		public DataTable QueryChanged()
		{
			DataTable returnTable = new DataTable();
			
			returnTable.Columns.Add("Key", System.Type.GetType("System.String"));
			returnTable.Columns.Add("Value", System.Type.GetType("System.String"));
			returnTable.Columns.Add("Original", System.Type.GetType("System.String"));

			DataRow returnRow;
			foreach (DataRow dr in oConditionDS.Tables["ConditionTable"].Rows)
			{
				if (Convert.ToBoolean(dr["ConditionChanged"]))
				{
					returnRow = returnTable.NewRow();
					returnRow["Key"] = dr["ConditionName"].ToString();
					returnRow["Value"] = dr["ConditionValue"].ToString();
					returnRow["Original"] = dr["ConditionOriginal"].ToString();
					returnTable.Rows.Add(returnRow);
				}
			}
			return returnTable;
		}
	}
}
