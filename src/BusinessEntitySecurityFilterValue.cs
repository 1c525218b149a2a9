/*
 * Holds one trimmed entry of a security filter's values attribute as a plain string.
 */
using Silver.Core;
using System;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityFilterValue
    {
        public BusinessEntitySecurityFilterValue() { }
        /// <summary>
        /// Stores the given string unchanged; trimming is done by the caller in
        /// BusinessEntitySecurityFilter.
        /// </summary>
        public BusinessEntitySecurityFilterValue(string value)
        {
            this.filterValue = value;
        }

        #region ConfigMembers
        private string filterValue;

        #endregion

        #region Members

        public string Value
        {
            get { return filterValue; }
            set { filterValue = value; }
        }

        #endregion
    }
}
