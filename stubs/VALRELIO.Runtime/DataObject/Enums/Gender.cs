// 替代品:代替厂商的 VALRELIO 运行时(无注册源提供),只含本项目调用的成员。
namespace VALRELIO.Runtime.DataObject.Enums
{
    public enum Gender
    {
        Male,
        Female
    }
}
