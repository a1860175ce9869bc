/*
 * Splits a risk string into its parts as soon as a Risk is built: optional parameters, a source
 * with optional source parameters, an operator, one or two float thresholds, and an action with
 * its raw value. The constructor calls parseRisk, and the read-only properties return what it
 * stored. Any parsing failure is thrown as an Exception that wraps the original error.
 */
using System;
using System.Globalization;
namespace RiskMgmtLogic
{
	public class Risk 
	{
		private int mRiskId;
		private string mSource;
		private string mOper;
		private float mValue;
		private float mSecondValue;
		private string mAction;
        private string mActionRawValue;
		/// <summary>
		/// These start as empty arrays, so a string without a parameter or source-parameter section
		/// leaves a zero-length array here instead of null.
		/// </summary>
		private string[]  mParam = new string[]{};
		private string[]  mSourceParam = new string[]{};
		private string rawRiskValue;


		public Risk(int riskId, string riskString)
		{
			mRiskId = riskId;
			rawRiskValue = riskString;
			parseRisk();
		}

		public int riskId
		{
			get
			{
				return mRiskId;
			}
		}
		
		public string[] Parameter
		{
			get
			{
				return mParam;
			}
		}

		public string Source
		{
			get
			{
				return mSource;
			}
		}
		public string[] SourceParameter
		{
			get
			{
				return mSourceParam;
			}
		}
		
		public string Operator
		{
			get
			{
				return mOper;
			}
		}
		
		public float Value
		{
			get
			{
				return mValue;
			}
		}
		public float SecondValue
		{
			get
			{
				return mSecondValue;
			}
		}
		
		public string Action
		{
			get
			{
				return mAction;
			}
		}
		public string ActionValue
		{
			get
			{
				return mActionRawValue;
			}
		}
		public string RawRisk
		{
			get
			{
				return rawRiskValue;
			}
		}


		private void parseRisk()
		{
			string[] value;
			int CutPoint;
			string riskString;

			char[] OPERS = new char[]{'=', '>', '<', '!'};
			try
			{

				// The first three characters are skipped. Any parameters begin one character into
				// the rest and end before its first "-".
				riskString = rawRiskValue.Substring(3);

				//No Params?
				if (!riskString.StartsWith("-"))
				{
					mParam = riskString.Substring(1, riskString.IndexOf("-") - 1).Split(new char[]{','});
				}

				//Strip Param
				riskString = riskString.Substring(riskString.IndexOf("-") + 1);

				//If the source part holds a ".", we have SourceParameters, otherwise it's just Source:

				CutPoint = riskString.IndexOfAny(OPERS);

				// A dot at index 0 is not counted, so that source keeps its dot and gets no source
				// parameters.
				if (riskString.Substring(0,CutPoint).IndexOf(".") > 0)
				{
					mSourceParam = riskString.Substring(riskString.Substring(0, CutPoint).IndexOf(".") + 1, CutPoint - (riskString.Substring(0, CutPoint).IndexOf(".") + 1)).Split(new char[]{','});
					mSource = riskString.Substring(0,riskString.Substring(0,CutPoint).IndexOf("."));
				}
				else
				{
					mSource = riskString.Substring(0,CutPoint);
				}

				// The operator takes two characters when its second one is "=", ">" or "<". An
				// operator at the very end of the string makes this Substring throw.
				string nextOperChar = riskString.Substring(CutPoint+1, 1);
				if (nextOperChar != "=" && nextOperChar != ">" && nextOperChar != "<")
				{
					mOper = riskString.Substring(CutPoint, 1);
				}
				else
				{
					mOper = riskString.Substring(CutPoint, 2);
				}

				//Strip Source and Operators:
				riskString = riskString.Substring(CutPoint + mOper.Length);
				
				// With a limit of 3, the last part keeps any later colons. For example,
				// "S.A,B>=100:X:Y:Z" gives Source "S", SourceParameter A and B, Operator ">=",
				// Value 100, Action "X" and ActionValue "Y:Z".
				value = riskString.Split(new char[]{':'}, 3);
			

				// The between and outside operators take "low,high" as their thresholds, for
				// example "1.5,3" gives Value 1.5 and SecondValue 3. Thresholds are stored with a
				// decimal point, so they are read in the invariant culture.
				if (mOper == Constants.BetweenOperator || mOper == Constants.OutsideOperator)
				{
					string[] vals = value[0].Split( new char[]{','}); 
					mValue = Convert.ToSingle(vals[0], CultureInfo.InvariantCulture);
					mSecondValue = Convert.ToSingle(vals[1], CultureInfo.InvariantCulture);
				}
				else
				{
					mValue = Convert.ToSingle(value[0], CultureInfo.InvariantCulture);
				}

                mAction = value[1];
                mActionRawValue = value[2];
            }
			catch(Exception e)
			{
				throw new Exception("Cannot parse the risk", e );
			}
		}
	}
}
