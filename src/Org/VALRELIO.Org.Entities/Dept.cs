/*
 * Holds one department as the org services store it; the link to its parent is the ParentNodeId
 * number, not a reference.
 */
namespace VALRELIO.Org.Entities
{
    public class Dept
    {
        public long DeptId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 上级部门Id,根部门为0
        /// </summary>
        public long ParentNodeId { get; set; }
        public DeptNodeType NodeType { get; set; }
        public DeptGroup DeptGroup { get; set; }
    }
}
