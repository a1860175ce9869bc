/*
 * Nested helper types for the main form that carry condition, rule and office data between editing
 * steps. ConditionDataList gathers ConditionData entries, serializes them into one stored string
 * plus a readable multi-line summary, finds entries by raw value, and makes deep copies.
 * ConditionTagObject pairs condition text with a ConditionData instance, while RuleTagObject,
 * RestrictionDetail and OfficeData are simple holders keyed by strings or integers.
 */
namespace RiskMgmtEditor
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    #endregion

    public partial class frmMain : Form
    {
        #region Private Classes

        /// <summary>
        /// Base holder for a string key. The derived classes add a rule value or condition data
        /// next to that key.
        /// </summary>
        private class TagObject
        {
            #region Private Properties

            private string _key;

            #endregion Private Properties

            #region Public Properties

            public string Key
            {
                set
                {
                    _key = value;
                }

                get
                {
                    return _key;
                }
            }

            #endregion Public Properties
        }

        private class RuleTagObject : TagObject
        {
            #region Private Properties

            private string _ruleValue;

            #endregion Private Properties

            #region Public Properties

            public string RuleValue
            {
                get
                {
                    return _ruleValue;
                }
                set
                {
                    _ruleValue = value;
                }
            }

            #endregion Public Properties
        }

        private class ConditionTagObject : TagObject
        {
            #region Private Properties

            private string _condition;
            /// <summary>
            /// Stored by reference, so changes made through another reference to the same instance
            /// show here too. ConditionData.Clone gives an independent copy.
            /// </summary>
            private ConditionData _conditionData;
            #endregion Private Properties

            #region Public Properties

            public string Condition
            {
                get
                {
                    return _condition;
                }
                set
                {
                    _condition = value;
                }
            }

            public ConditionData ConditionData
            {
                get
                {
                    return _conditionData;
                }
                set
                {
                    _conditionData = value;
                }
            }
            #endregion Public Properties
        }

        private class ConditionData
        {
            private string _rawValue;
            private string _rawPermission;
            private string _parsedValue;
            /// <summary>
            /// When true, ToDBValue writes RawValue alone, with no permission and no separator, and
            /// the summary line reads "Set to" rather than "Adding".
            /// </summary>
            private bool _bRawValueIsThePermissionValue;

            public string RawValue
            {
                set
                {
                    _rawValue = value;
                }

                get
                {
                    return _rawValue;
                }
            }

            public string RawPermission
            {
                set
                {
                    _rawPermission = value;
                }

                get
                {
                    return _rawPermission;
                }
            }

            public string ParsedValue
            {
                set
                {
                    _parsedValue = value;
                }

                get
                {
                    return _parsedValue;
                }
            }

            public bool RawValueIsThePermissionValue
            {
                set
                {
                    _bRawValueIsThePermissionValue = value;
                }

                get
                {
                    return _bRawValueIsThePermissionValue;
                }
            }

            /// <summary>
            /// Copies all four members. Strings are immutable and the bool is a value, so later
            /// edits to either object do not affect the other.
            /// </summary>
            public ConditionData Clone()
            {
                ConditionData copy = new ConditionData() { RawValue = this.RawValue, RawPermission = this.RawPermission, RawValueIsThePermissionValue = this.RawValueIsThePermissionValue, ParsedValue = this.ParsedValue };
                return copy;
            }
        }

        private class ConditionDataList : List<ConditionData>
        {
            /// <summary>
            /// Builds both outputs in one pass over the list. For example, entries A with
            /// permission p1 and B with permission p2, neither flagged as the permission value,
            /// give "A:p1*B:p2", and the summary has one indented "Adding" line per entry, each
            /// ending in a newline. An empty list returns an empty string, and UIValue is also
            /// empty.
            /// </summary>
            public string ToDBValue(out string UIValue)
            {
                // An out parameter must be assigned on every path. This value is replaced by the
                // built summary at the end.
                UIValue = string.Empty;
                var sbRet = new StringBuilder();
                var sbUIValue = new StringBuilder();

                for (int i = 0; i < this.Count; i++)
                {
                    ConditionData condData = this[i];

                    if (condData.RawValueIsThePermissionValue)
                    {
                        sbRet.Append(condData.RawValue);
                        sbUIValue.Append(string.Format("    Set to {0}{1}", condData.ParsedValue, Environment.NewLine));
                    }
                    else
                    {
                        sbRet.Append(string.Format("{0}:{1}", condData.RawValue, condData.RawPermission));

                        // The separator depends only on position, so the last entry gets none. A
                        // flagged entry appended bare never adds one after itself.
                        if (i < this.Count - 1)
                            sbRet.Append("*");

                        sbUIValue.Append(string.Format("    Adding {0}{1}", condData.ParsedValue, Environment.NewLine));
                    }
                }

                UIValue = sbUIValue.ToString();

                return sbRet.ToString();
            }

            /// <summary>
            /// Linear scan using ordinal string equality that returns the first matching index, or
            /// -1 when nothing matches. A null argument matches an entry whose RawValue is null.
            /// </summary>
            public int FindByRawValue(string rawValue)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].RawValue == rawValue)
                        return i;
                }

                return -1;
            }
            
            /// <summary>
            /// Deep copy: each element is cloned. Editing entries in the copy leaves the original
            /// list's entries unchanged.
            /// </summary>
            public ConditionDataList Clone()
            {
                ConditionDataList copy = new ConditionDataList();
                for (int i = 0; i < this.Count; i++)
                {
                    copy.Add(this[i].Clone());
                }

                return copy;
            }
        }

        /// <summary>
        /// Immutable in intent only: the public fields can still be reassigned after construction.
        /// </summary>
        private class RestrictionDetail
        {
            public RestrictionDetail(int condKey, string param, string riskDesc)
            {
                ConditionKey = condKey;
                Parameter = param;
                RiskDescription = riskDesc;
            }
            public int ConditionKey;
            public string Parameter;
            public string RiskDescription;
        }

        // Used to hold office data
        private class OfficeData
        {
            private int officeId;
            /// <summary>
            /// Used as a set of trader names. Keys are all that matter, and every value stored is
            /// null.
            /// </summary>
            private Dictionary<string, string> oTraders = new Dictionary<string, string>();

            public OfficeData(int id)
            {
                officeId = id;
            }

            public int OfficeId { get { return officeId; } }

            public bool HasTrader(string trader)
            {
                // Dictionary.ContainsKey throws ArgumentNullException for a null trader.
                return oTraders.ContainsKey(trader);
            }

            public void AddTrader(string trader)
            {
                // Dictionary.Add throws ArgumentException if the trader is already present, and
                // ArgumentNullException for null. Call HasTrader first to avoid adding a
                // duplicate.
                oTraders.Add(trader, null);
            }
        }

        #endregion
    }
}
