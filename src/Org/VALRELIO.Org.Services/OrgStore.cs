/*
 * Keeps departments, users and posts in three static lists that all three org services read and
 * write, so every service instance sees one shared state for the life of the process. Ids for all
 * three kinds come from one counter, so an id handed out here is not handed out again during the
 * run. Removing posts can cascade to their users and to all of those users' other posts.
 */
using System;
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

        /// <summary>
        /// 以 item 替换列表中符合 match 的项;没有时不变,如同数据库的更新
        /// </summary>
        public static void Replace<T>(List<T> items, Predicate<T> match, T item)
        {
            int index = items.FindIndex(match);
            if (index >= 0)
            {
                items[index] = item;
            }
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
            // Matching here is by reference, so only these exact UserRel objects are removed.
            UserRels.RemoveAll(userRels.Contains);
            if (withUsers)
            {
                userRels.ForEach(r => RemoveUser(r.User.UserId));
            }
        }
    }
}
