/*
 * Holds a list of filters, initialized empty so AndItems starts non-null.
 */
using System.Collections.Generic;

namespace DalmeDor.Model.ProjectData
{
    public class SearchFilterGroupModel
    {
        public List<SearchFilterModel> AndItems { get; set; } = new List<SearchFilterModel>();
    }

}
