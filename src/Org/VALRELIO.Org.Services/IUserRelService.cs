using VALRELIO.Org.Entities;

namespace VALRELIO.Org.Services
{
    public interface IUserRelService
    {
        /// <summary>
        /// 新增人员及其岗位
        /// </summary>
        /// <param name="option">SyncToT6 传入 2,代码中未说明其含义,此处不使用</param>
        void AddUserRel(UserRel userRel, int option);

        /// <summary>
        /// This adds a post only for user-dept pairs that have none. Empty arrays add nothing.
        /// </summary>
        void AddUserRelsToDepts(long[] userIds, long[] deptIds);

        /// <summary>
        /// Returns null when there is no such post.
        /// </summary>
        UserRel GetUserRelByUserIdAndDeptId(long userId, long deptId);

        /// <summary>
        /// This replaces both the post and its user, matched by id.
        /// </summary>
        void UpdateUserRel(UserRel userRel);

        /// <summary>
        /// 把各岗位的部门设为其人员的主部门
        /// </summary>
        void SetUserRelMainDept(long[] userRelIds);

        /// <summary>
        /// 删除岗位;onlyDelPost 为 false 时连同其人员
        /// </summary>
        void RemoveUserRel(long[] userRelIds, bool onlyDelPost);

        /// <summary>
        /// 删除人员及其全部岗位
        /// </summary>
        void RemoveUser(long userId);
    }
}
