/*
 * Holds one named condition and its raw value text, and at construction splits a value such as
 * "A:1*B:2" into a name/value map.
 */
using System;
using System.Collections.Specialized;

namespace RiskMgmtLogic
{
	public class Condition
	{
		private string mConditionName;
		private string mConditionValue;
		private NameValueCollection mValueMap;

		public Condition(string conditionName, string conditionValue)
		{
			mConditionName=conditionName;
			mConditionValue=conditionValue;
			parseValueMap();
		}

		#region Destructor
		~Condition(){
			mValueMap=null;
			mConditionValue="";
			mConditionName="";
		}
		#endregion

		/// <summary>
		/// Splits only when a colon appears after the first character; a piece without a colon
		/// throws, and the catch keeps the pairs added before it.
		/// </summary>
		private void parseValueMap(){
			try{
				mValueMap=new NameValueCollection();
				if (mConditionValue.IndexOf(":")>0){
					foreach(string s in mConditionValue.Split('*')){
						string[] sx=s.Split(':');
						mValueMap.Add(sx[0],sx[1]);
					}
				}
			}
			catch (Exception){
			}
		}

		public string conditionName{
			get{ 
				return mConditionName;
			}
		}
		
		public string conditionValue{
			get{
				return mConditionValue;
			}
		}

		public NameValueCollection valueMap{
			get{
				return mValueMap;
			}
		}

	}
}
