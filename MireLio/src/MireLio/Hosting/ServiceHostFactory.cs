using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace MireLio.Hosting
{
    /// <summary>
    /// 服务宿主工厂: Mono 的 ServiceHost 不收集服务类上的 IServiceBehavior 特性
    /// (如 ExceptionBehaviour), 此处补上; .NET 已收集的不重复添加
    /// </summary>
    public class ServiceHostFactory : System.ServiceModel.Activation.ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(System.Web.Compilation.BuildManager.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            ServiceHost host = base.CreateServiceHost(serviceType, baseAddresses);
            foreach (IServiceBehavior behavior in serviceType.GetCustomAttributes(typeof(IServiceBehavior), true))
            {
                // 框架自身的特性(AspNetCompatibilityRequirements 等)由框架处理
                if (behavior.GetType().Assembly != typeof(ServiceHost).Assembly
                    && !host.Description.Behaviors.Contains(behavior.GetType()))
                {
                    host.Description.Behaviors.Add(behavior);
                }
            }
            return host;
        }
    }
}
