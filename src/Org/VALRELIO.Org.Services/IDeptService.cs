/*
 * Contract for department lookup, insertion, edit, reparenting and subtree removal. ServiceFactory
 * supplies the first class in this assembly that implements it.
 */
using VALRELIO.Org.Entities;

namespace VALRELIO.Org.Services
{
    public interface IDeptService
    {
        /// <summary>
        /// 按Code取部门,没有时返回null
        /// </summary>
        Dept GetDeptByDeptCode(string code);

        void CreateDeptRoot(Dept dept);

        void AddChildDept(Dept dept);

        void UpdateDept(Dept dept);

        void ChangeParentDept(long deptId, long parentDeptId);

        /// <summary>
        /// 删除部门及其下级部门和它们的岗位;isDelUser 为 true 时连同这些人员
        /// </summary>
        void RemoveChildDept(long deptId, bool isDelUser);
    }
}
