/*
 * Feeds a fixed sequence of organisation change messages, one at a time, to SyncToT6.Instance, and
 * after each one prints the operation and the state of a fixed set of department and user codes.
 * Send builds each message from only a code, a name and a parent code, so OldCode stays null,
 * OrgUnitType stays 0 and OrgDetails stays empty. The order of the steps matters: the three
 * departments are inserted before any user is placed in them, and SALES is moved under BRANCH
 * before it is deleted.
 */
using System;
using VALRELIO.Org.Entities;
using VALRELIO.Org.ObjectUpdateInterface;
using VALRELIO.Org.Services;
using VALRELIO.Org.Synchronize;
using VALRELIO.Runtime.Biz.Service;

namespace SyncToT6Example
{
    /// <summary>
    /// 像消息队列一侧那样,逐条把组织变更消息交给 SyncToT6,并打印之后的组织结构
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Send(OperationType.InsertOrguntInfo, "HQ", "Head office", null);
            Send(OperationType.InsertOrguntInfo, "BRANCH", "Branch", null);
            Send(OperationType.InsertOrguntInfo, "SALES", "Sales", "HQ");
            Send(OperationType.InsertUserInfo, "ZHANG", "Zhang San", "HQ");
            Send(OperationType.InsertUserInfo, "LI", "Li Si", "SALES");
            Send(OperationType.InsertUserRel, "ZHANG", "Zhang San", "SALES");
            Send(OperationType.ChangeUserMainOrgUnit, "ZHANG", "Zhang San", "SALES");
            Send(OperationType.ChangeOrgUnitParent, "SALES", "Sales", "BRANCH");
            Send(OperationType.DeleteUserDeptRel, "ZHANG", "Zhang San", "HQ");
            Send(OperationType.DeleteOrguntInfo, "SALES", "Sales", "BRANCH");
        }

        private static void Send(OperationType operationType, string code, string name, string parentCode)
        {
            OrgUnitUpdateInfo info = new OrgUnitUpdateInfo { OrgUnitCode = code, OrgUnitName = name, ParentCode = parentCode };
            SyncToT6.Instance.UpdateOrgUnit(info, operationType);
            Console.WriteLine(operationType + " " + code + " " + parentCode);
            // The services read the static OrgStore lists shared by all the org services, so each
            // printout shows the store as it stands after this message.
            foreach (string deptCode in new[] { "HQ", "BRANCH", "SALES" })
            {
                // A code with no department, for example one not yet inserted or already deleted,
                // gives null from List.Find and is skipped.
                Dept dept = ServiceFactory.GetService<IDeptService>().GetDeptByDeptCode(deptCode);
                if (dept != null)
                {
                    Console.WriteLine($"  dept {dept.Code} '{dept.Name}' id {dept.DeptId}, parent id {dept.ParentNodeId}");
                }
            }
            foreach (string userCode in new[] { "ZHANG", "LI" })
            {
                User user = ServiceFactory.GetService<IUserService>().GetUserByCode(userCode);
                if (user != null)
                {
                    Console.WriteLine($"  user {user.Code} '{user.Name}' id {user.UserId}, main dept {user.Dept.Code}");
                }
            }
        }
    }
}
