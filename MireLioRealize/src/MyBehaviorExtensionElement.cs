/*
 * Lets configuration files attach AttachUserNamePasswordBehavior to an endpoint, returning a fresh
 * instance whenever the behavior is built.
 */
using System;
using System.ServiceModel.Configuration;

namespace MireLio.Realize
{
    public class MyBehaviorExtensionElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(AttachUserNamePasswordBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new AttachUserNamePasswordBehavior();
        }
    }
}
