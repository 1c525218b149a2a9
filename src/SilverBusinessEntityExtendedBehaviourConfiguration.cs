/*
 * Reads the synchMode attribute of an extended behaviour element into a property and records a
 * failure in Errors instead of throwing.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration
{
    [Serializable]
    public class SilverBusinessEntityExtendedBehaviourConfiguration
    {
        private string synchMode;

        private Errors errors = new Errors();

        public SilverBusinessEntityExtendedBehaviourConfiguration() { }

        public SilverBusinessEntityExtendedBehaviourConfiguration (XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // A missing synchMode attribute throws here; the catch records it in Errors,
                    // and SynchMode stays null.
                    synchMode = nodConfig.Attributes["synchMode"].Value;
                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading ExtendedBehaviour attribute: " + ex.Message));
                }
            }
        }

        public string SynchMode
        {
            get { return synchMode; }
            set { synchMode = value; }
        }

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }
    }
}
