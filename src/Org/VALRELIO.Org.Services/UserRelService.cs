/*
 * Manages users and their posts in the shared OrgStore lists. AddUserRel brings a user in together
 * with a first post and gives both new ids. AddUserRelsToDepts adds further posts and skips any
 * user and department pair that already has one. Updates replace stored objects by id.
 * Main-department changes and removals act on posts chosen by their ids.
 */
using System.Linq;
using VALRELIO.Org.Entities;

namespace VALRELIO.Org.Services
{
    public class UserRelService : IUserRelService
    {
        public void AddUserRel(UserRel userRel, int option)
        {
            userRel.User.UserId = OrgStore.NextId();
            OrgStore.Users.Add(userRel.User);
            userRel.UserRelId = OrgStore.NextId();
            OrgStore.UserRels.Add(userRel);
        }

        public void AddUserRelsToDepts(long[] userIds, long[] deptIds)
        {
            foreach (long userId in userIds)
            {
                foreach (long deptId in deptIds)
                {
                    if (GetUserRelByUserIdAndDeptId(userId, deptId) == null)
                    {
                        // If either id is unknown, Find gives null and the post is stored with a
                        // null User or Dept.
                        User user = OrgStore.Users.Find(u => u.UserId == userId);
                        Dept dept = OrgStore.Depts.Find(d => d.DeptId == deptId);
                        OrgStore.UserRels.Add(new UserRel { UserRelId = OrgStore.NextId(), User = user, Dept = dept });
                    }
                }
            }
        }

        public UserRel GetUserRelByUserIdAndDeptId(long userId, long deptId)
        {
            // A post whose Dept is null never matches, because the null result is not equal to any
            // deptId.
            return OrgStore.UserRels.Find(r => r.User.UserId == userId && r.Dept?.DeptId == deptId);
        }

        public void UpdateUserRel(UserRel userRel)
        {
            OrgStore.Replace(OrgStore.UserRels, r => r.UserRelId == userRel.UserRelId, userRel);
            // The user is replaced separately by its own id, so it is stored even when no post
            // matched.
            OrgStore.Replace(OrgStore.Users, u => u.UserId == userRel.User.UserId, userRel.User);
        }

        public void SetUserRelMainDept(long[] userRelIds)
        {
            foreach (UserRel userRel in OrgStore.UserRels.Where(r => userRelIds.Contains(r.UserRelId)))
            {
                userRel.User.Dept = userRel.Dept;
            }
        }

        public void RemoveUserRel(long[] userRelIds, bool onlyDelPost)
        {
            OrgStore.RemoveUserRels(OrgStore.UserRels.FindAll(r => userRelIds.Contains(r.UserRelId)), !onlyDelPost);
        }

        public void RemoveUser(long userId)
        {
            OrgStore.RemoveUser(userId);
        }
    }
}
