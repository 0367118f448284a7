/*
 * Base component for modules held by TeldatiaModuleManager. It lets each subclass look up other
 * modules, send queued messages and remove itself, all by handing off to the manager's static
 * methods. It identifies itself by its module name, which the manager also uses as its registry
 * key.
 */
using System.Collections;
using UnityEngine;

/// <summary>基础模块</summary>
public abstract class TeldatiaModule : MonoBehaviour
{
    /// <summary>初始化模块启动函数，只会在模块被对应创建时调用一次</summary>
    public virtual IEnumerator
        Initialize()
    {
        yield break;
    }

    /// <summary>查找相应名称的模块，返回基础类型，可用于所有模块</summary>
    protected TeldatiaModule FindModule(string moduleName)
    {
        return TeldatiaModuleManager.FindModule(moduleName);
    }

    /// <summary>查找相应类型的模块，只可用于T继承AuerModule的类型</summary>
    protected T FindModule<T>() where T : TeldatiaModule
    {
        return FindModule(typeof (T).ToString()) as T;
    }

    /// <summary>发送异步消息，即将消息抛向下帧发送，只可用于模块发送，通过反射获取到模块类型，转调string方法发送</summary>
    protected void
        SendMessage(System.Type module, int msgCode, params object[] args)
    {
        // Only the type's short Name is sent, so the target is found only if it is registered
        // under its class name.
        SendMessage(module.Name, msgCode, args);
    }

    /// <summary>发送异步消息，即将消息抛向下帧发送，变长参数args将以配置符打包发向另一frame，只可用于模块发送</summary>
    protected void
        SendMessage(string moduleName, int msgCode, params object[] args)
    {
        // The sender passed along is this module's class name, not GetModuleName, so overriding
        // that method does not change how receivers see the sender.
        TeldatiaModuleManager.SendMessage(moduleName, GetType().Name, msgCode, args);
    }

    /// <summary>广播发送异步消息，调用后所有已注册的模块都将转调</summary>
    protected void BoardcastMessage(int msgCode, params object[] args)
    {
        TeldatiaModuleManager.BoardcastMessage(GetType().Name, msgCode, args);
    }

    /// <summary>模块消息处理函数,sender为空字符串则为直接调用</summary>
    public virtual void
        MessageHandler(int msgCode, string sender, params object[] args)
    {
    }

    /// <summary>模块 名称，根据类名反射得到</summary>
    public virtual string
        GetModuleName()
    {
        return GetType().Name;
    }

    /// <summary>移除模块</summary>
    public virtual void
        Remove()
    {
        TeldatiaModuleManager.RemoveModule(GetModuleName());
    }
}
