/*
 * Holds one alert's display and notification settings (a color, a font, an optional sound file,
 * and on/off flags for a tray icon, email and a popup window) and converts them to and from an XML
 * element. Settings come either straight from the first constructor or from an XML node read by
 * convertXmlToClass. convertClasstoXml writes them back out under an alertsetting root that
 * carries a name attribute. The fields are set only during construction and exposed through
 * read-only properties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace RiskMgmtEditor {
    public class AlertMessageOption {
        #region "Class Members"
        private Color oColor;
        private Font oFont;
        private string wavFile;
        private bool notifyIcon;
        private bool playSound;
        private bool emailAlert;
        private bool popupWindow;
        #endregion

        #region "Constructor"
        public AlertMessageOption(Color alertColor, Font alertFont, string wavFile, bool notify, bool soundAlert,bool emailAlert,bool popupWindow) {
            oColor = alertColor;
            oFont = alertFont;
            this.wavFile = wavFile;
            this.notifyIcon = notify;
            this.playSound = soundAlert;
            this.emailAlert = emailAlert;
            this.popupWindow=popupWindow;
        }
        /// <summary>
        /// Flags start false, so any flag element missing from the node leaves that option off,
        /// while an absent color, font or wavefile element leaves those fields at their defaults. A
        /// parse failure surfaces as a plain Exception, and the underlying error is not passed on.
        /// </summary>
        public AlertMessageOption(XmlNode oNode) {
            this.playSound = false;
            this.notifyIcon = false;
            this.emailAlert = false;
            this.popupWindow = false;
            if (convertXmlToClass(oNode) < 0) {
                throw new Exception("Unable to parse XML");
            }
        }
        //        Alert message color
        public Color myColor {
            get {
                return oColor;
            }
        }
        //        Alert message Font
        public Font myFont {
            get {
                return oFont;
            }
        }
        //        Wave file to play
        public string myWave {
            get {
                return wavFile;
            }
        }
        //        Notification icon
        public bool myNotify {
            get {
                return notifyIcon;
            }
        }
        //        Sound alert
        public bool mySound {
            get {
                return playSound;
            }
        }
        //        Email alert
        public bool myEmail {
            get {
                return emailAlert;
            }
        }
        public bool PopupWindow {
            get { return popupWindow; }
        }
        #endregion

        #region "Utility Functions"
        /// <summary>
        /// Walks only the direct children of the node and matches their names case-sensitively, so
        /// "popupWindow" must keep its mixed case. Unknown names are ignored, and a repeated
        /// element overwrites the earlier one. Returns 0 on success, or -1 if any conversion or the
        /// Font constructor throws.
        /// </summary>
        private int convertXmlToClass(XmlNode oNode) {
            string fonttype;
            float fontsize;
            FontStyle fontstyle;
            try {
                // These defaults apply when a font element lacks some of its children; a missing
                // size stays 0, which the Font constructor rejects, so the parse returns -1.
                fontsize = 0;
                fontstyle = 0;
                fonttype = "";
                for (int i = 0; i < oNode.ChildNodes.Count; i++) {
                    string nodeName = oNode.ChildNodes[i].Name;
                    switch (nodeName) {
                        case "color":
                            oColor = Color.FromArgb(Convert.ToInt32(oNode.ChildNodes[i].InnerText.Trim()));
                            break;
                        case "notifyicon":
                            // Any integer above zero turns the option on, for example "2" gives
                            // true and "-1" gives false. Non-numeric text throws and fails the
                            // whole parse.
                            if (Convert.ToInt32(oNode.ChildNodes[i].InnerText.Trim()) <= 0)
                                this.notifyIcon = false;
                            else
                                this.notifyIcon = true;
                            break;
                        case "email":
                            if (Convert.ToInt32(oNode.ChildNodes[i].InnerText.Trim()) <= 0)
                                this.emailAlert = false;
                            else
                                this.emailAlert = true;
                            break;
                        case "popupWindow":
                            if (Convert.ToInt32(oNode.ChildNodes[i].InnerText.Trim()) <= 0)
                                this.popupWindow=false;
                            else
                                this.popupWindow=true;
                            break;
                        case "wavefile":
                            // The presence of a wavefile element alone turns sound on, even when
                            // its text is empty.
                            this.playSound = true;
                            this.wavFile = oNode.ChildNodes[i].InnerText.Trim();
                            break;
                        case "font":
                            // Unlike the outer loop, child names are trimmed here before they are
                            // compared.
                            for (int j = 0; j < oNode.ChildNodes[i].ChildNodes.Count; j++) {
                                if (oNode.ChildNodes[i].ChildNodes[j].Name.Trim() == "family")
                                    fonttype = oNode.ChildNodes[i].ChildNodes[j].InnerText.Trim();
                                if (oNode.ChildNodes[i].ChildNodes[j].Name.Trim() == "style")
                                    fontstyle = (FontStyle)Convert.ToInt32(oNode.ChildNodes[i].ChildNodes[j].InnerText.Trim());
                                if (oNode.ChildNodes[i].ChildNodes[j].Name.Trim() == "size")
                                    fontsize = Convert.ToSingle(oNode.ChildNodes[i].ChildNodes[j].InnerText.Trim());
                            }
                            oFont = new Font(fonttype, fontsize, fontstyle);
                            break;
                    }
                }
                return 0;
            }
            catch {
                return -1;
            }
        }
        /// <summary>
        /// Builds a new XmlDocument on each call, so the returned element belongs to that document
        /// and must be imported before it is added to another one. Returns null on any failure, for
        /// example when the font is null.
        /// </summary>
        public System.Xml.XmlNode convertClasstoXml(string alertName) {
            try {
                //create the xml element
                System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
                xd.LoadXml("<alertsetting/>");
                System.Xml.XmlNode node = xd.DocumentElement;

                //need to add attibute
                System.Xml.XmlAttribute at = xd.CreateAttribute("name");
                at.Value = alertName;
                node.Attributes.Append(at);

                System.Xml.XmlNode child = xd.CreateElement("color");
                // ToArgb yields a signed integer, so opaque red is written as -65536, which
                // FromArgb reads back.
                child.InnerText = Convert.ToString(oColor.ToArgb());
                node.AppendChild(child);

                child = xd.CreateElement("notifyicon");
                if (notifyIcon == true)
                    child.InnerText = "1";
                else
                    child.InnerText = "0";
                node.AppendChild(child);

                child = xd.CreateElement("email");
                if (emailAlert == true)
                    child.InnerText = "1";
                else
                    child.InnerText = "0";
                node.AppendChild(child);

                child = xd.CreateElement("popupWindow");
                if (popupWindow == true)
                    child.InnerText = "1";
                else
                    child.InnerText = "0";
                node.AppendChild(child);

                // The wavefile element is written only when sound is on, matching the parse, which
                // turns sound on only when that element is present.
                if (playSound == true) {
                    child = xd.CreateElement("wavefile");
                    child.InnerText = wavFile;
                    node.AppendChild(child);
                }

                child = xd.CreateElement("font");
                // The variable node now points at the font element, so the next three children
                // nest under font, and the root is returned through DocumentElement instead.
                node = node.AppendChild(child);

                child = xd.CreateElement("family");
                child.InnerText = oFont.FontFamily.Name;
                node.AppendChild(child);

                child = xd.CreateElement("style");
                child.InnerText = Convert.ToString((int)oFont.Style);
                node.AppendChild(child);

                child = xd.CreateElement("size");
                // Size is formatted with the current culture, and the parse reads it back with the
                // current culture as well.
                child.InnerText = Convert.ToString(oFont.Size);
                node.AppendChild(child);

                return xd.DocumentElement; 

            }
            catch {
                return null;
            }
        }

        #endregion
    }
}
