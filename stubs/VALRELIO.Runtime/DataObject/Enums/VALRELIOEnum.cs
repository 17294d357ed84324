// 替代品:代替厂商的 VALRELIO 运行时(无注册源提供),只含本项目调用的成员。
namespace VALRELIO.Runtime.DataObject.Enums
{
    /// <summary>
    /// 以类表示的枚举(如 DeptNodeType)的基类,各取值为其静态实例
    /// </summary>
    public abstract class VALRELIOEnum
    {
    }
}
