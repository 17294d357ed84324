using System.Collections.Generic;

namespace VALRELIO.Org.ObjectUpdateInterface
{
    /// <summary>
    /// 组织变更消息:一个部门或人员
    /// </summary>
    public class OrgUnitUpdateInfo
    {
        /// <summary>
        /// This is a dept or user code, depending on the operation. When OldCode is set, it holds
        /// the new code.
        /// </summary>
        public string OrgUnitCode { get; set; }
        public string OrgUnitName { get; set; }
        /// <summary>
        /// 新的上级部门Code
        /// </summary>
        public string ParentCode { get; set; }
        /// <summary>
        /// Code变更时的原Code
        /// </summary>
        public string OldCode { get; set; }
        /// <summary>
        /// 原上级部门Code
        /// </summary>
        public string OldParentIdCode { get; set; }
        /// <summary>
        /// 部门:0 普通、1 岗位、2 虚拟;人员:0 男、其他 女
        /// </summary>
        public int OrgUnitType { get; set; }
        /// <summary>
        /// 人员的其他字段,如 F_EMAIL
        /// </summary>
        public Dictionary<string, string> OrgDetails { get; set; } = new Dictionary<string, string>();
    }
}
