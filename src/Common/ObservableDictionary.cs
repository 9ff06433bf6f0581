using System.Collections.Generic;

namespace eyeofdrone.Common
{
    /// <summary>
    /// A page's view model: values by name.
    /// </summary>
    public class ObservableDictionary : Dictionary<string, object>
    {
    }
}
