using VALRELIO.Org.Entities;
using VALRELIO.Org.ObjectUpdateInterface;
using VALRELIO.Org.Services;
using VALRELIO.Runtime.Biz.Service;
using Xunit;

namespace VALRELIO.Org.Synchronize.Tests
{
    // 各测试共用内存存储,因此每个测试使用自己的Code
    public class SyncToT6Tests
    {
        private static void Send(OperationType op, string code, string parentCode = null, string oldCode = null, string oldParentCode = null)
        {
            OrgUnitUpdateInfo info = new OrgUnitUpdateInfo { OrgUnitCode = code, OrgUnitName = code + " name", ParentCode = parentCode, OldCode = oldCode, OldParentIdCode = oldParentCode };
            SyncToT6.Instance.UpdateOrgUnit(info, op);
        }

        private static Dept Dept(string code)
        {
            return ServiceFactory.GetService<IDeptService>().GetDeptByDeptCode(code);
        }

        [Fact]
        public void InsertOrguntInfo_AddsRootAndChildWithNodeType()
        {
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
            SyncToT6.Instance.UpdateOrgUnit(new OrgUnitUpdateInfo { OrgUnitCode = "D2", OrgUnitName = "edited" }, OperationType.InsertOrguntInfo);
            Assert.Equal(id, Dept("D2").DeptId);
            Assert.Equal("edited", Dept("D2").Name);
        }

        [Fact]
        public void UpdateOrguntInfo_RenamesAndRecodesDept()
        {
            Send(OperationType.InsertOrguntInfo, "D3");
            long id = Dept("D3").DeptId;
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
            Send(OperationType.DeleteOrguntInfo, "D4");
            Assert.Null(Dept("D4"));
            Assert.Null(Dept("D4-1"));
            Assert.Null(Dept("D4-1-1"));
        }

        [Fact]
        public void ChangeOrgUnitParent_MovesDeptUnderParentCode()
        {
            Send(OperationType.InsertOrguntInfo, "D5-X");
            Send(OperationType.InsertOrguntInfo, "D5-Y");
            Send(OperationType.InsertOrguntInfo, "D5-C", "D5-X");
            Send(OperationType.ChangeOrgUnitParent, "D5-C", "D5-Y", oldParentCode: "D5-X");
            Assert.Equal(Dept("D5-Y").DeptId, Dept("D5-C").ParentNodeId);
        }

        [Fact]
        public void DeleteDeptByDeptCode_RemovesEachDept()
        {
            Send(OperationType.InsertOrguntInfo, "D6-A");
            Send(OperationType.InsertOrguntInfo, "D6-B");
            SyncToT6.Instance.DeleteDeptByDeptCode(new[] { "D6-A", "D6-B" });
            Assert.Null(Dept("D6-A"));
            Assert.Null(Dept("D6-B"));
        }
    }
}
