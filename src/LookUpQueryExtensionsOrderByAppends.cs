/*
 * A named list type for order-by Append entries, kept in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsOrderByAppends : List<LookUpQueryExtensionsOrderByAppend>
    {

    }
}
