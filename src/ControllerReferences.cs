/*
 * Collects the controller links listed under a node's Controllers/Controller children, plus a flag
 * from the required show attribute. EnrichConfiguration forwards the enricher to each
 * ControllerReference in list order.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    public class ControllerReferences : IEnrichConfiguration
    {
        #region Members
        private bool show;
        /// <summary>
        /// Never null: it starts empty, has no setter and stays empty for a null node, though
        /// callers can add to it through the getter.
        /// </summary>
        private System.Collections.Generic.List<ControllerReference> controllers = new System.Collections.Generic.List<ControllerReference>();
        #endregion

        public ControllerReferences() { }

        public ControllerReferences(System.Xml.XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                show = nodConfig.Attributes["show"].Value.ToLower() == "true";

                // The path is relative to nodConfig, so only Controller elements under its
                // Controllers child are collected, in document order.
                foreach (XmlNode nodController in nodConfig.SelectNodes("Controllers/Controller"))
                {
                    controllers.Add(new ControllerReference(nodController));
                }
            }
        }

        #region EnrichConfiguration

        public void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            foreach (ControllerReference controller in controllers)
            {
                controller.EnrichConfiguration(configurationEnricher);
            }
        }

        #endregion

        #region Properties

        public bool Show
        {
            get { return show; }
            set { show = value; }
        }

        public System.Collections.Generic.List<ControllerReference> Controllers
        {
            get { return controllers; }
        }

        #endregion
    }
}
