/*
 * Holds one person: identity and contact fields, credentials, a reference to the main department,
 * and the source platform and user ids. Posts in departments are kept as separate UserRel records,
 * and Dept marks only the main one.
 */
using VALRELIO.Runtime.DataObject.Enums;

namespace VALRELIO.Org.Entities
{
    public class User
    {
        public long UserId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 主部门
        /// </summary>
        public Dept Dept { get; set; }
        public Gender Sex { get; set; }
        public string PassWord { get; set; }
        public string PwdMd5 { get; set; }
        public string MobilePhone { get; set; }
        public string IdNumber { get; set; }
        public string Email { get; set; }
        public string WorkPhone { get; set; }
        public string DocumentsType { get; set; }
        public bool IsMapUser { get; set; }
        public long SourcePlatformId { get; set; }
        public long SourceUserId { get; set; }
    }
}
