/*
 * Class-based enum of department kinds: the private constructor allows only the three static
 * instances, so values compare by reference.
 */
using VALRELIO.Runtime.DataObject.Enums;

namespace VALRELIO.Org.Entities
{
    public sealed class DeptNodeType : VALRELIOEnum
    {
        public static readonly DeptNodeType Common = new DeptNodeType();
        public static readonly DeptNodeType Position = new DeptNodeType();
        public static readonly DeptNodeType Dummy = new DeptNodeType();

        private DeptNodeType()
        {
        }
    }
}
