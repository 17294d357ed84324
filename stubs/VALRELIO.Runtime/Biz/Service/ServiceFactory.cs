// 替代品:代替厂商的 VALRELIO 运行时(无注册源提供),只含本项目调用的成员。
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace VALRELIO.Runtime.Biz.Service
{
    public static class ServiceFactory
    {
        private static readonly ConcurrentDictionary<Type, object> services = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// 返回 T 所在程序集中实现 T 的类的共享实例
        /// </summary>
        public static T GetService<T>()
        {
            return (T)services.GetOrAdd(typeof(T), type => Activator.CreateInstance(
                type.Assembly.GetTypes().First(t => t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t))));
        }
    }
}
