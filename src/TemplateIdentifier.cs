/*
 * Holds one named connection identifier with its type, optional subtype, auto-connect flag and a
 * dictionary of name-value settings. It maps these to and from an Identifier element with nested
 * Settings/Setting children. The template configuration creates one per Identifiers/Identifier
 * element and calls CreateNode to write it back. Attributes and settings are read inside one try
 * block, so an error keeps whatever was read before it.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Silver.Configuration
{
    /// <summary>
    /// Identifier used to connect to Silver services.
    /// </summary>
	public class TemplateIdentifier
    {
        // Name used to find the connection setting in code.
        private string name = "";
        
        // Type of connection, like Remote, Local
        private string type = "";
        
        // SubType of Identifier for a specific type like Local, Exchange
        private string subType = "";
        
        // define if a connection will be created or not.
        private bool autoConnect = true;
        
        /// <summary>
        /// Keys are setting names, and each must be unique, since Add rejects a duplicate key.
        /// </summary>
        private Dictionary<string, string> settings = new Dictionary<string, string>();

        public TemplateIdentifier()
        {
        }

        public TemplateIdentifier(XmlNode nodTemplateIdentifier)
        {
            if (nodTemplateIdentifier != null)
            {
                try
                {
                    // name and type are required; if one is missing, reading stops and everything
                    // after it keeps its default.
                    name = nodTemplateIdentifier.Attributes["name"].Value;
                    type = nodTemplateIdentifier.Attributes["type"].Value;
                    if (nodTemplateIdentifier.Attributes["subType"] != null) subType = nodTemplateIdentifier.Attributes["subType"].Value;
                    
                    // The comparison is case-sensitive: only exactly "true" keeps auto-connect on,
                    // so "True" turns it off. When the attribute is absent, the default of true
                    // stays.
                    if (nodTemplateIdentifier.Attributes["autoConnect"] != null) autoConnect = (nodTemplateIdentifier.Attributes["autoConnect"].Value == "true");
                    

                    // Process each Setting
                    XmlNodeList nodSettings = nodTemplateIdentifier.SelectNodes("Settings/Setting");
                    foreach (XmlNode nodSetting in nodSettings)
                    {
                        // Each Setting must carry both attributes. A repeated settingName makes
                        // Add throw, and the catch swallows it. That setting and all later ones
                        // are dropped, while earlier ones stay.
                        settings.Add(nodSetting.Attributes["settingName"].Value, nodSetting.Attributes["settingValue"].Value);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // Creates an identifier element to be added to the Template element.
        public XmlElement CreateNode(XmlDocument docConfig)
        {
            XmlElement nodTemplateIdentifier = docConfig.CreateElement("Identifier");
            XmlHelper xmlHelper = new XmlHelper(nodTemplateIdentifier);
            xmlHelper.CreateAttribute("name", name);
            xmlHelper.CreateAttribute("type", type);
            if (subType.Length > 0) xmlHelper.CreateAttribute("subType", subType);
            // autoConnect is written only when false; since a missing attribute reads back as
            // true, the value survives a round trip.
            if (autoConnect == false) xmlHelper.CreateAttribute("autoConnect", "false");
            
            // Process Settings.
            if (settings.Count > 0)
            {
                // A Settings wrapper appears only when there are settings. Each entry becomes a
                // Setting element with settingName and settingValue attributes, the same shape the
                // constructor reads.
                XmlElement nodSettings = xmlHelper.CreateElement("Settings");
                foreach (KeyValuePair<string, string> setting in settings)
                {
                    XmlElement nodSetting = docConfig.CreateElement("Setting");

                    XmlAttribute xmlSettingName = docConfig.CreateAttribute("settingName");;
                    xmlSettingName.Value = setting.Key;
                    nodSetting.Attributes.Append(xmlSettingName);

                    XmlAttribute xmlSettingValue = docConfig.CreateAttribute("settingValue");;
                    xmlSettingValue.Value = setting.Value;
                    nodSetting.Attributes.Append(xmlSettingValue);

                    nodSettings.AppendChild(nodSetting);
                }
            }
            
            return nodTemplateIdentifier;
        }

        // Properties
        public string Name
        {
            get{ return name;}
            set{name = value;}
        }

        public string Type
        {
            get{ return type;}
            set{type = value;}
        }

        public string SubType
        {
            get{ return subType;}
            set{subType = value;}
        }

        public bool AutoConnect
        {
            get { return autoConnect; }
            set { autoConnect = value; }
        }

        public Dictionary<string, string> Settings
        {
            // Returns the live dictionary, so callers change settings directly.
            get{ return settings;}
        }

	}
}
