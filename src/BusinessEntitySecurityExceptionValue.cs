/*
 * Holds one entry of a security exception's values list as a plain string, exactly as split from
 * the attribute, with no trimming.
 */
using Silver.Core;
using System;

namespace Silver.Configuration
{ 
    [Serializable()]
    public class BusinessEntitySecurityExceptionValue
    {
        public BusinessEntitySecurityExceptionValue() { }
        /// <summary>
        /// The string is stored as given, so empty entries are kept.
        /// </summary>
        public BusinessEntitySecurityExceptionValue(string exceptionValue)
        {
            this.exceptionValue = exceptionValue;
        }
          
        #region ConfigMembers
        private string exceptionValue;

        #endregion

        #region Members
        public string Value
        {
            get { return exceptionValue; }
            set { exceptionValue = value; }
        }

        #endregion
    }
}
