/*
 * Carries two settings of a department: a map flag and a view type.
 */
using VALRELIO.Runtime.DataObject.Entity;

namespace VALRELIO.Org.Entities
{
    public class DeptGroup
    {
        public bool IsMapOrg { get; set; }
        public ViewType ViewType { get; set; }
    }
}
