/*
 * Turns a semicolon-separated parameter string into one parameter object per segment; the
 * parameter class has no fields, so each object carries no data.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    public class BaseEntityDomainParameter
    {
        public BaseEntityDomainParameter()
        {
        }

        public BaseEntityDomainParameter(string parameter)
        {
            if (parameter.StartsWith("BusinessEntity:") == true) 
            {
            }
            if (parameter.StartsWith("Constant:") == true)
            {
            }
        }
    }

    public class BaseEntityDomainParameters : System.Collections.Generic.List<BaseEntityDomainParameter>
    {
        public BaseEntityDomainParameters()
        {
        }

        /// <summary>
        /// Segments are not trimmed. "A;B" gives two entries, "A;" also gives two with the last one
        /// empty, and whitespace alone gives none. A null string throws at Trim.
        /// </summary>
        public BaseEntityDomainParameters(string parameterString)
        {
            if (parameterString.Trim().Length > 0) 
            {
                string[] parameterStrings = parameterString.Split(new char[] { ';' });

                foreach (string parameter in parameterStrings) 
                {
                    this.Add(new BaseEntityDomainParameter(parameter));
                }
            }
        }

    }
}
