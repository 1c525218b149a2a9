/*
 * A named list type for where conditions.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsWhereAppends : List<LookUpQueryExtensionsWhereAppend>
    {
        /// <summary>
        /// Returns this same list, not a copy, so changes made through the result affect the
        /// collection itself.
        /// </summary>
        public List<LookUpQueryExtensionsWhereAppend> GetWhereAppends()
        {
            return this;
        }
    }
}
