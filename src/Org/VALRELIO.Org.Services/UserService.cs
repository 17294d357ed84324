/*
 * Finds a user by code in the shared OrgStore user list; the first match wins.
 */
using VALRELIO.Org.Entities;

namespace VALRELIO.Org.Services
{
    public class UserService : IUserService
    {
        public User GetUserByCode(string code)
        {
            return OrgStore.Users.Find(u => u.Code == code);
        }
    }
}
