/*
 * Contract for finding a user by code; UserService implements it.
 */
using VALRELIO.Org.Entities;

namespace VALRELIO.Org.Services
{
    public interface IUserService
    {
        /// <summary>
        /// 按Code取人员,没有时返回null
        /// </summary>
        User GetUserByCode(string code);
    }
}
