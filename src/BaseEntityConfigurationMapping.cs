/*
 * Plain data holders that pair an entity configuration with a group name, behaviour, name,
 * version, CRUD position and add/delete modes, plus a list type for them.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    public class BaseEntityConfigurationMapping
    {
        public BaseEntityConfiguration BaseEntity { get; set; }
        public string GroupName { get; set; }
        public string Behaviour { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public int CrudPosition { get; set; }
        /// <summary>
        /// These are case-sensitive exact matches: only "Main" or "Synched" gives true. Any other
        /// value, including null, makes both properties false.
        /// </summary>
        public bool BehaviourIsMain { get { return this.Behaviour == "Main"; } }
        public bool BehaviourIsSynced { get { return this.Behaviour == "Synched"; } }
        public AddNewModes AddNewMode { get; set; }
        public DeleteModes DeleteMode { get; set; }

        public BaseEntityConfigurationMapping() 
        {

        }
    }

    public class BaseEntityConfigurationMappings : System.Collections.Generic.List<BaseEntityConfigurationMapping>
    {
        public BaseEntityConfigurationMappings()
        {

        }
    }
}
