/*
 * xUnit tests that drive SyncToT6.Instance with change messages, then check the resulting
 * departments, users and posts through the org services. The helpers Send, Dept, User and Rel keep
 * each test short. Rel looks up the user and department by code first, so it throws if either code
 * has no record. Because OrgStore is static and shared by all tests, each test works under its own
 * code prefix.
 */
using VALRELIO.Org.Entities;
using VALRELIO.Org.ObjectUpdateInterface;
using VALRELIO.Org.Services;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.DataObject.Enums;
using Xunit;

namespace VALRELIO.Org.Synchronize.Tests
{
    // 各测试共用内存存储,因此每个测试使用自己的Code
    public class SyncToT6Tests
    {
        /// <summary>
        /// The name is always the code plus " name", so tests can check a rename against that
        /// pattern; OrgUnitType stays 0 and OrgDetails stays empty.
        /// </summary>
        private static void Send(OperationType op, string code, string parentCode = null, string oldCode = null, string oldParentCode = null)
        {
            OrgUnitUpdateInfo info = new OrgUnitUpdateInfo { OrgUnitCode = code, OrgUnitName = code + " name", ParentCode = parentCode, OldCode = oldCode, OldParentIdCode = oldParentCode };
            SyncToT6.Instance.UpdateOrgUnit(info, op);
        }

        private static Dept Dept(string code)
        {
            return ServiceFactory.GetService<IDeptService>().GetDeptByDeptCode(code);
        }

        private static User User(string code)
        {
            return ServiceFactory.GetService<IUserService>().GetUserByCode(code);
        }

        private static UserRel Rel(string userCode, string deptCode)
        {
            return ServiceFactory.GetService<IUserRelService>().GetUserRelByUserIdAndDeptId(User(userCode).UserId, Dept(deptCode).DeptId);
        }

        // 部门 u-A、u-B,人员 u 属于 u-A,再经 op 得到 u-B 的岗位
        private static void AddUserWithTwoPosts(string u, OperationType op)
        {
            Send(OperationType.InsertOrguntInfo, u + "-A");
            Send(OperationType.InsertOrguntInfo, u + "-B");
            Send(OperationType.InsertUserInfo, u, u + "-A");
            // The post in -B can come only from op, so a test can check that op alone created it.
            Send(op, u, u + "-B");
        }

        [Fact]
        public void InsertOrguntInfo_AddsRootAndChildWithNodeType()
        {
            // D1 has no parent code, so the test expects a root with ParentNodeId 0. OrgUnitType 1
            // on D1-1 is expected to give Position, and the default 0 gives Common.
            Send(OperationType.InsertOrguntInfo, "D1");
            SyncToT6.Instance.UpdateOrgUnit(new OrgUnitUpdateInfo { OrgUnitCode = "D1-1", ParentCode = "D1", OrgUnitType = 1 }, OperationType.InsertOrguntInfo);
            Assert.Equal(0, Dept("D1").ParentNodeId);
            Assert.Same(DeptNodeType.Common, Dept("D1").NodeType);
            Assert.Equal(Dept("D1").DeptId, Dept("D1-1").ParentNodeId);
            Assert.Same(DeptNodeType.Position, Dept("D1-1").NodeType);
        }

        [Fact]
        public void InsertOrguntInfo_OnKnownCode_EditsThatDept()
        {
            Send(OperationType.InsertOrguntInfo, "D2");
            long id = Dept("D2").DeptId;
            // Sending the same code again with InsertOrguntInfo is expected to edit the existing
            // department and keep its id, not to add a second department.
            SyncToT6.Instance.UpdateOrgUnit(new OrgUnitUpdateInfo { OrgUnitCode = "D2", OrgUnitName = "edited" }, OperationType.InsertOrguntInfo);
            Assert.Equal(id, Dept("D2").DeptId);
            Assert.Equal("edited", Dept("D2").Name);
        }

        [Fact]
        public void UpdateOrguntInfo_RenamesAndRecodesDept()
        {
            Send(OperationType.InsertOrguntInfo, "D3");
            long id = Dept("D3").DeptId;
            // OldCode names the department to change and the new code replaces it; the name
            // follows Send's pattern, giving "D3-new name".
            Send(OperationType.UpdateOrguntInfo, "D3-new", oldCode: "D3");
            Assert.Null(Dept("D3"));
            Assert.Equal(id, Dept("D3-new").DeptId);
            Assert.Equal("D3-new name", Dept("D3-new").Name);
        }

        [Fact]
        public void DeleteOrguntInfo_RemovesDeptAndDeptsBelow()
        {
            Send(OperationType.InsertOrguntInfo, "D4");
            Send(OperationType.InsertOrguntInfo, "D4-1", "D4");
            Send(OperationType.InsertOrguntInfo, "D4-1-1", "D4-1");
            Send(OperationType.InsertUserInfo, "D4-U", "D4-1-1");
            // The chain is three levels deep with a user posted at the bottom. Deleting D4 is
            // expected to remove all three departments and the user as well.
            Send(OperationType.DeleteOrguntInfo, "D4");
            Assert.Null(Dept("D4"));
            Assert.Null(Dept("D4-1"));
            Assert.Null(Dept("D4-1-1"));
            Assert.Null(User("D4-U"));
        }

        [Fact]
        public void ChangeOrgUnitParent_MovesDeptUnderParentCode()
        {
            Send(OperationType.InsertOrguntInfo, "D5-X");
            Send(OperationType.InsertOrguntInfo, "D5-Y");
            Send(OperationType.InsertOrguntInfo, "D5-C", "D5-X");
            // ParentCode gives the new parent. The check compares ids, so D5-C must end up with
            // D5-Y's DeptId as its ParentNodeId.
            Send(OperationType.ChangeOrgUnitParent, "D5-C", "D5-Y", oldParentCode: "D5-X");
            Assert.Equal(Dept("D5-Y").DeptId, Dept("D5-C").ParentNodeId);
        }

        [Fact]
        public void DeleteDeptByDeptCode_RemovesEachDept()
        {
            Send(OperationType.InsertOrguntInfo, "D6-A");
            Send(OperationType.InsertOrguntInfo, "D6-B");
            // DeleteDeptByDeptCode takes several codes in one call.
            SyncToT6.Instance.DeleteDeptByDeptCode(new[] { "D6-A", "D6-B" });
            Assert.Null(Dept("D6-A"));
            Assert.Null(Dept("D6-B"));
        }

        [Fact]
        public void InsertUserInfo_AddsUserInMainDept()
        {
            Send(OperationType.InsertOrguntInfo, "U1-D");
            // OrgUnitType 1 on a user is expected to mean female. The details map carries extra
            // fields; F_SOURCE_PLATFORM_ID "7" is expected to arrive as the number 7.
            OrgUnitUpdateInfo info = new OrgUnitUpdateInfo { OrgUnitCode = "U1", OrgUnitName = "Ann", ParentCode = "U1-D", OrgUnitType = 1 };
            info.OrgDetails["F_EMAIL"] = "ann@example.com";
            info.OrgDetails["F_SOURCE_PLATFORM_ID"] = "7";
            SyncToT6.Instance.UpdateOrgUnit(info, OperationType.InsertUserInfo);
            Assert.Equal("Ann", User("U1").Name);
            Assert.Equal(Gender.Female, User("U1").Sex);
            Assert.Equal("ann@example.com", User("U1").Email);
            Assert.True(User("U1").IsMapUser);
            Assert.Equal(7, User("U1").SourcePlatformId);
            // This uses Same, not Equal: the main department must be the very object held in the
            // department list.
            Assert.Same(Dept("U1-D"), User("U1").Dept);
            Assert.NotNull(Rel("U1", "U1-D"));
        }

        [Fact]
        public void UpdateUserInfo_EditsUserAndMovesPost()
        {
            Send(OperationType.InsertOrguntInfo, "U2-A");
            Send(OperationType.InsertOrguntInfo, "U2-B");
            Send(OperationType.InsertUserInfo, "U2", "U2-A");
            long id = User("U2").UserId;
            // The positional arguments are new code U2-new, new parent U2-B, old code U2 and old
            // parent U2-A. The id must survive, and the post must move from U2-A to U2-B.
            Send(OperationType.UpdateUserInfo, "U2-new", "U2-B", "U2", "U2-A");
            Assert.Null(User("U2"));
            Assert.Equal(id, User("U2-new").UserId);
            Assert.Equal("U2-new name", User("U2-new").Name);
            Assert.Null(Rel("U2-new", "U2-A"));
            Assert.NotNull(Rel("U2-new", "U2-B"));
            // 人员在上级部门没有岗位或其Code未知时,不抛异常,也不新增岗位和人员
            SyncToT6.Instance.UpdateOrgUnit(new OrgUnitUpdateInfo { OrgUnitCode = "U2-new", OrgUnitName = "edited", ParentCode = "U2-A" }, OperationType.UpdateUserInfo);
            Send(OperationType.UpdateUserInfo, "U2-unknown", "U2-B");
            // The name edit still applies, even though U2-A holds no post of U2-new.
            Assert.Equal("edited", User("U2-new").Name);
            Assert.Null(Rel("U2-new", "U2-A"));
            Assert.NotNull(Rel("U2-new", "U2-B"));
            Assert.Null(User("U2-unknown"));
        }

        [Theory]
        [InlineData(OperationType.InsertUserRel)]
        [InlineData(OperationType.InsertUserToORG)]
        public void InsertUserRel_AddsPostInParentCode(OperationType op)
        {
            // op becomes part of the prefix, for example "U3InsertUserRel", so each theory case
            // gets its own codes in the shared store.
            string u = "U3" + op;
            AddUserWithTwoPosts(u, op);
            Assert.NotNull(Rel(u, u + "-A"));
            Assert.NotNull(Rel(u, u + "-B"));
        }

        [Fact]
        public void ChangeUserMainOrgUnit_SetsMainDept()
        {
            AddUserWithTwoPosts("U4", OperationType.InsertUserRel);
            // Both posts exist after the helper runs; the main department, expected to start as
            // U4-A, should become U4-B.
            Send(OperationType.ChangeUserMainOrgUnit, "U4", "U4-B");
            Assert.Same(Dept("U4-B"), User("U4").Dept);
        }

        [Theory]
        [InlineData(OperationType.DeleteUser)]
        [InlineData(OperationType.RemoveAllUserDeptRel)]
        public void DeleteUserDeptRel_RemovesOnlyThatPost_DeleteUser_RemovesUser(OperationType op)
        {
            string u = "U5" + op;
            AddUserWithTwoPosts(u, OperationType.InsertUserRel);
            // DeleteUserDeptRel removes only the named post. Then op, either DeleteUser or
            // RemoveAllUserDeptRel, is expected to remove the user outright.
            Send(OperationType.DeleteUserDeptRel, u, u + "-B");
            Assert.Null(Rel(u, u + "-B"));
            Assert.NotNull(Rel(u, u + "-A"));
            // The id is saved first because Rel needs the user by code, and that lookup fails once
            // the user is deleted.
            long id = User(u).UserId;
            Send(op, u, u + "-A");
            Assert.Null(User(u));
            Assert.Null(ServiceFactory.GetService<IUserRelService>().GetUserRelByUserIdAndDeptId(id, Dept(u + "-A").DeptId));
        }

        [Fact]
        public void InsertUserInfo_OnKnownCode_EditsThatUser()
        {
            Send(OperationType.InsertOrguntInfo, "U6-D");
            Send(OperationType.InsertUserInfo, "U6", "U6-D");
            long id = User("U6").UserId;
            // Repeating InsertUserInfo for a known code is expected to edit that user and keep its
            // id.
            SyncToT6.Instance.UpdateOrgUnit(new OrgUnitUpdateInfo { OrgUnitCode = "U6", OrgUnitName = "edited", ParentCode = "U6-D" }, OperationType.InsertUserInfo);
            Assert.Equal(id, User("U6").UserId);
            Assert.Equal("edited", User("U6").Name);
        }

        [Fact]
        public void InsertUserInfo_TakesPwdMd5OnlyWithoutPassword()
        {
            // When both password fields are given, the plain password wins and PwdMd5 stays null.
            // PwdMd5 is taken only when no plain password is present.
            OrgUnitUpdateInfo both = new OrgUnitUpdateInfo { OrgUnitCode = "U7-A" };
            both.OrgDetails["F_PASSWORD"] = "secret";
            both.OrgDetails["F_PWD_MD5"] = "md5";
            OrgUnitUpdateInfo md5Only = new OrgUnitUpdateInfo { OrgUnitCode = "U7-B" };
            md5Only.OrgDetails["F_PWD_MD5"] = "md5";
            SyncToT6.Instance.UpdateOrgUnit(both, OperationType.InsertUserInfo);
            SyncToT6.Instance.UpdateOrgUnit(md5Only, OperationType.InsertUserInfo);
            Assert.Equal("secret", User("U7-A").PassWord);
            Assert.Null(User("U7-A").PwdMd5);
            Assert.Equal("md5", User("U7-B").PwdMd5);
        }

        [Fact]
        public void DeleteUser_WithEmptyParentCode_RemovesUser()
        {
            Send(OperationType.InsertOrguntInfo, "U8-D");
            Send(OperationType.InsertUserInfo, "U8", "U8-D");
            // The message has no parent code at all, and DeleteUser must still remove the user.
            Send(OperationType.DeleteUser, "U8");
            Assert.Null(User("U8"));
        }
    }
}
