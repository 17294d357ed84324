/*
 * Links one user to one department; each such link is one post.
 */
namespace VALRELIO.Org.Entities
{
    /// <summary>
    /// 人员在一个部门中的岗位
    /// </summary>
    public class UserRel
    {
        public long UserRelId { get; set; }
        public User User { get; set; }
        public Dept Dept { get; set; }
    }
}
