/*
 * Holds one set of condition settings as values in a single hashtable keyed by XML element names,
 * and converts that table to and from XML. Every property reads and writes its hashtable entry
 * directly. ConvertXmlToClass fills the table from an element's children, and ConvertClassToXml
 * writes each entry back as a child of a new Group element named "Conditions". The XmlNode
 * constructor throws if parsing fails.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace RiskMgmtEditor
{
	public class ConditionSettings
	{
		/// <summary>
		/// Keys are the XML element names, which differ from some property names (OperatorVal is
		/// stored as "OperatorValue", ActionText as "ActionSecondValue"). A key that was never set
		/// reads back as null.
		/// </summary>
		private Hashtable oConditionHT;

		public ConditionSettings()
		{
			oConditionHT = new Hashtable();
		}

		public ConditionSettings(XmlNode oNode)
		{
			oConditionHT = new Hashtable();
			// The table may already hold the entries parsed before the failing child when this
			// throws.
			if(!this.ConvertXmlToClass(oNode))
			{
				throw new Exception("Unable to parse XML");
			}
		}

		public string Parameter
		{
			get {return (string)oConditionHT["Parameter"];}
			set {oConditionHT["Parameter"] = value;}
		}

		public string Source
		{
			get {return (string)oConditionHT["Source"];}
			set {oConditionHT["Source"] = value;}
		}

		public string ListSourceValue
		{
			get {return (string)oConditionHT["ListSourceValue"];}
			set {oConditionHT["ListSourceValue"] = value;}
		}

		public string TextSourceValue
		{
			get {return (string)oConditionHT["TextSourceValue"];}
			set {oConditionHT["TextSourceValue"] = value;}
		}

		public string SourceParameters
		{
			get {return (string)oConditionHT["SourceParameters"];}
			set {oConditionHT["SourceParameters"] = value;}
		}

		public string Operator
		{
			get {return (string)oConditionHT["Operator"];}
			set {oConditionHT["Operator"] = value;}
		}

		public string OperatorVal
		{
			get {return (string)oConditionHT["OperatorValue"];}
			set {oConditionHT["OperatorValue"] = value;}
		}

		public string OperatorValSec
		{
			get {return (string)oConditionHT["OperatorSecondValue"];}
			set {oConditionHT["OperatorSecondValue"] = value;}
		}


		public string Action
		{
			get {return (string)oConditionHT["Action"];}
			set {oConditionHT["Action"] = value;}
		}

		public string ActionVal
		{
			get {return (string)oConditionHT["ActionValue"];}
			set {oConditionHT["ActionValue"] = value;}
		}

		public string ActionText
		{
			get {return (string)oConditionHT["ActionSecondValue"];}
			set {oConditionHT["ActionSecondValue"] = value;}
		}

		public string Operator2
		{
			get {return (string)oConditionHT["Operator2"];}
			set {oConditionHT["Operator2"] = value;}
		}

		public string OperatorVal2
		{
			get {return (string)oConditionHT["OperatorValue2"];}
			set {oConditionHT["OperatorValue2"] = value;}
		}

		public string OperatorValSec2
		{
			get {return (string)oConditionHT["OperatorSecondValue2"];}
			set {oConditionHT["OperatorSecondValue2"] = value;}
		}


		public string Action2
		{
			get {return (string)oConditionHT["Action2"];}
			set {oConditionHT["Action2"] = value;}
		}

		public string ActionVal2
		{
			get {return (string)oConditionHT["ActionValue2"];}
			set {oConditionHT["ActionValue2"] = value;}
		}

		public string ActionText2
		{
			get {return (string)oConditionHT["ActionSecondValue2"];}
			set {oConditionHT["ActionSecondValue2"] = value;}
		}

		public bool ResetOvernight
		{
			// Reading this before a value is set throws, because a missing entry is null and
			// cannot be unboxed to bool.
			get {return (bool)oConditionHT["OvernightReset"];}
			set {oConditionHT["OvernightReset"] = value;}
		}


		/// <summary>
		/// This function converts the current Conditions Class into an Xml Node
		/// </summary>
		public XmlNode ConvertClassToXml()
		{
			try
			{
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<Group/>");
                XmlNode rootNode = doc.DocumentElement;

                XmlAttribute nameAttr = doc.CreateAttribute("name");
                nameAttr.Value = "Conditions";
                rootNode.Attributes.Append(nameAttr);

				XmlNode newNode;
				// Hashtable enumeration order is unspecified, so child elements may come out in a
				// different order than they were read.
				foreach(DictionaryEntry dictEntry in oConditionHT)
				{
                    newNode = doc.CreateElement(dictEntry.Key.ToString());
					// A bool is written as "True" or "False", which Convert.ToBoolean reads back.
					// A null value makes ToString throw, and the method then returns null.
					newNode.InnerText = dictEntry.Value.ToString();
                    rootNode.AppendChild(newNode);
				}
                // The element belongs to a new XmlDocument, so a caller must import it before
                // appending it to another document.
                return doc.DocumentElement;
			}
			catch(Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// This function converts an Xml node into a Condition Settings Object
		/// </summary>
		public bool ConvertXmlToClass(XmlNode oNode)
		{
			try
			{
				// Each child's name becomes a key as it stands. A duplicate name overwrites the
				// earlier value. Non-element children such as text are keyed by names like
				// "#text".
				foreach(XmlNode oSubNode in oNode.ChildNodes)
				{
					string sName = oSubNode.Name;
					if(sName == "OvernightReset")
					{
						// Text is parsed case-insensitively, so "true" gives true. Text such as
						// "yes" throws, and the method returns false.
						oConditionHT[oSubNode.Name] = Convert.ToBoolean(oSubNode.InnerText);
					}
					else
					{
						oConditionHT[oSubNode.Name] = oSubNode.InnerText;
					}
				}
				return true;
			}
			catch(Exception ex)
			{
				return false;
			}
		}

	}
}
