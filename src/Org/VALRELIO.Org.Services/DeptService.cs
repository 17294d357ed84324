/*
 * Reads and writes departments in the shared OrgStore list, taking each new id from the store's
 * single counter. CreateDeptRoot and AddChildDept add a department in the same way, so the parent
 * link is whatever ParentNodeId the caller set beforehand. Removal walks the tree down from one
 * id, then drops the collected departments and their posts.
 */
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Org.Entities;

namespace VALRELIO.Org.Services
{
    public class DeptService : IDeptService
    {
        public Dept GetDeptByDeptCode(string code)
        {
            return OrgStore.Depts.Find(d => d.Code == code);
        }

        public void CreateDeptRoot(Dept dept)
        {
            AddChildDept(dept);
        }

        public void AddChildDept(Dept dept)
        {
            dept.DeptId = OrgStore.NextId();
            OrgStore.Depts.Add(dept);
        }

        public void UpdateDept(Dept dept)
        {
            OrgStore.Replace(OrgStore.Depts, d => d.DeptId == dept.DeptId, dept);
        }

        public void ChangeParentDept(long deptId, long parentDeptId)
        {
            OrgStore.Depts.Find(d => d.DeptId == deptId).ParentNodeId = parentDeptId;
        }

        public void RemoveChildDept(long deptId, bool isDelUser)
        {
            List<long> deptIds = new List<long> { deptId };
            for (int i = 0; i < deptIds.Count; i++)
            {
                // This is a breadth-first walk: the list grows while the loop runs, so the
                // children of each newly added id are collected too. For example, D4, then D4-1,
                // then D4-1-1 are gathered on three successive passes.
                deptIds.AddRange(OrgStore.Depts.Where(d => d.ParentNodeId == deptIds[i]).Select(d => d.DeptId));
            }
            OrgStore.Depts.RemoveAll(d => deptIds.Contains(d.DeptId));
            OrgStore.RemoveUserRels(OrgStore.UserRels.FindAll(r => r.Dept != null && deptIds.Contains(r.Dept.DeptId)), isDelUser);
        }
    }
}
