using System.Collections.Generic;
using VALRELIO.Org.Entities;

namespace VALRELIO.Org.Services
{
    /// <summary>
    /// 组织服务共用的内存存储,Id 出自同一计数器
    /// </summary>
    internal static class OrgStore
    {
        public static readonly List<Dept> Depts = new List<Dept>();
        public static readonly List<User> Users = new List<User>();
        public static readonly List<UserRel> UserRels = new List<UserRel>();
        private static long lastId = 0;

        public static long NextId()
        {
            return ++lastId;
        }

        public static void RemoveUser(long userId)
        {
            Users.RemoveAll(u => u.UserId == userId);
            UserRels.RemoveAll(r => r.User.UserId == userId);
        }

        /// <summary>
        /// 删除这些岗位;withUsers 为 true 时连同其人员及人员的全部岗位
        /// </summary>
        public static void RemoveUserRels(List<UserRel> userRels, bool withUsers)
        {
            UserRels.RemoveAll(userRels.Contains);
            if (withUsers)
            {
                userRels.ForEach(r => RemoveUser(r.User.UserId));
            }
        }
    }
}
