/*
 * Keeps one registry of MonoBehaviour modules keyed by module name, each on its own child
 * GameObject under one persistent root object. Initialize must run before any module is added,
 * because AddModule and the messaging methods use Inst without checking it. The typed properties
 * look modules up by their concrete class name and return them through interfaces. Each message is
 * delivered by starting a coroutine per target that calls that module's MessageHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using Object = UnityEngine.Object;


/// <summary>
/// 模块管理器
/// </summary>
public class TeldatiaModuleManager {
	/// <summary>
	/// Static root shared by every manager instance. After Destroy it still refers to a destroyed
	/// object, which Unity's null comparison reports as null, so Initialize then rebuilds the
	/// manager.
	/// </summary>
	static GameObject moduleManagerGameObject;

	/// <summary>所有使用到的模块集合</summary>
	 IDictionary<string, TeldatiaModule>	modules		= new Dictionary<string, TeldatiaModule>();
	

	private TeldatiaModuleManager() {
		string name	= typeof(TeldatiaModuleManager).Name;
		// Reusing a root found by name lets a recreated manager keep the module children of an
		// earlier one.
		moduleManagerGameObject	= GameObject.Find(name);
		if(moduleManagerGameObject == null) {
			moduleManagerGameObject		= new GameObject(name);	
		}
		Global.DontDestroyOnLoad(moduleManagerGameObject);
	}
		
	/// <summary>单例模式</summary>
	public static TeldatiaModuleManager Inst { get; private set; }

    public static IAssetModule assetModule {
        get {
            // Each accessor returns null until the module has been added, or while Inst is null.
            return FindModule<AssetModule>();
        }
    }
    public static INetworkModule networkModule {
        get {
            return FindModule<NetworkModule>();
        }
    }
    public static ISaveModule saveModule {
        get {
            return FindModule<SaveModule>();
        }   
    }
    public static ITeldatiaEventModule eventModule {
        get {
            return FindModule<TeldatiaEventModule>();
        }
    }
    public static ITimeModule timeModule {
        get {
            return FindModule<TimeModule>();
        }
    }
    public static IGUIModule guiModule {
        get {
            return FindModule<GUIModule>();
        }
    }
    public static IPlayerPrefsModule playerPrefsModule {
        get {
            return FindModule<PlayerPrefsModule>();
        }
    }
    public static IAudioModule audioMoule {
        get {
            return FindModule<AudioModule>();
        }
    }
    public static FingerGesturesModule fingerGesturesModule {
        get {
            return FindModule<FingerGesturesModule>();
        }
    }
    public static DataModule dataModule {
        get {
            return FindModule<DataModule>();
        }
    }
    public static IEtceteraModule etceteraModule {
        get {
            return FindModule<EtceteraModule>();
        }
    }
    public static IMarqueeModule marqueeModule {
        get {
            return FindModule<MarqueeModule>();
        }
    }
    public static ICounterModule counterModule {
        get {
            return FindModule<CounterModule>();
        }
    }
    public static IApRecoverModule apRecoverModule {
        get {
            return FindModule<ApRecoverModule>();
        }
    }
    public static IIapSdkModule iapSdkModule {
        get {
            return FindModule<IapSdkModule>();
        }
    }
    public static ChatroomModule chatroomModule {
        get {
            return FindModule<ChatroomModule>();
        }
    }

	public static void Destroy() {
		if(Inst != null) {
			Inst			= null;	
		}
		
		if(moduleManagerGameObject != null) GameObject.Destroy(moduleManagerGameObject);
	}
	
	/// <summary> 在游戏启动时初始化一次 </summary>
	public static void Initialize() {
		// A new instance starts with an empty registry, even when the root and its children
		// survived.
		if (Inst == null || moduleManagerGameObject == null)
		{
			Inst				= new TeldatiaModuleManager();
		}
	}



    /// <summary>添加依存 具体模块类型，返回AuerModule基础类型</summary>
    /// <returns>如果子类继承关系过多则使用AddModule&lt;T&gt;方法较为安全</returns>
    public static TeldatiaModule AddModule(Type type) {
        // The component is created before the lookup because its key comes from GetModuleName,
        // which a subclass may override. Unity runs its Awake on AddComponent even if the object
        // is thrown away below.
        GameObject moduleObj = new GameObject();
         
        var module = moduleObj.AddComponent(type) as TeldatiaModule;

        var name        = module.GetModuleName();

        // A child that already has this name, such as one left under a reused root, is adopted
        // into the registry.
        var hasModuelGo = moduleManagerGameObject.transform.FindChild(name);
        if (hasModuelGo != null)
        {
            if (!Inst.modules.ContainsKey(name))
            {
                Inst.modules.Add(name, hasModuelGo.GetComponent<TeldatiaModule>());
            }
        }

        // Adding a name that is already registered destroys the new object and returns the first
        // instance, so repeated calls for one type yield one module.
        if (Inst.modules.ContainsKey(name))
        {
            GameObject.Destroy(moduleObj);
            return Inst.modules[name];
        }
        else
        {
            moduleObj.name              = name;
            moduleObj.transform.parent  = moduleManagerGameObject.transform;
            GameObject.DontDestroyOnLoad(moduleObj);
            Inst.modules.Add(name, module);
            return module;
        }
    }//end AddModule
	
    /// <summary>添加依存 具体模块类型,返回具体类型</summary>
	/// <returns>推荐用此方法传入子类型，这样可直接返回子类型，</returns>
	public static T AddModule<T>() where T : TeldatiaModule {
		// The cast throws if the entry under that name is of another type.
		return (T)AddModule(typeof(T));
	}
	
	/// <summary>查找依存，返回基础类型，可用于所有模块</summary>
	public static TeldatiaModule FindModule(string name) {
		if(Inst == null) return null;
		if(Inst.modules.ContainsKey(name)) {
			return Inst.modules[name];	
		}
		
		return null;
	}
	
	/// <summary>查找依存，返回T类型，只可用于T继承AuerModule的类型</summary>
	public static T FindModule<T>() where T : TeldatiaModule {
		// Finds only modules whose GetModuleName still equals the class name.
		string name	= typeof(T).Name;
	    return FindModule(name) as T;
	}
	
	/// <summary>移除依存，返回是否成功</summary>
	public static bool RemoveModule(string name) {
		if(Inst == null) return false;
		if(!Inst.modules.ContainsKey(name)) {
			return false;
		} else {
			TeldatiaModule module	= Inst.modules[name];	
			// The entry is removed before destruction, so lookups fail at once even though Unity
			// destroys the objects only after the current update.
			Inst.modules.Remove(name);
			
			GameObject.Destroy(module);
			GameObject.Destroy(module.gameObject);
			
			return true;	
		}
	}
	
	/// <summary>移除依存，返回是否成功,只可用于T继承AuerModule的类型</summary>
	public static bool RemoveModule<T>() {
		string name		= typeof(T).Name;
		return RemoveModule(name);
	}
	
	/// <summary>得到所有的模块，返回字典类型</summary>
	public static IDictionary<string, TeldatiaModule> GetAllModule() {
		// Returns the live dictionary, so any change made through it changes the registry.
		return Inst.modules;	
	}
	
	/// <summary>发送异步消息，变长参数args将以配置符打包发向另一frame，只可用于模块发送</summary>
	public static void 
	SendMessage(string moduleName, string sender, int msgCode, params object[] args) {	
		TeldatiaThread.Start(Inst.DispatchCoroutine(moduleName, sender, msgCode, args));
	}
	
	/// <summary>广播发送异步消息，调用后所有已注册的模块都将转调</summary>
	public static void BoardcastMessage(string sender, int msgCode, params object[] args) {
		// Each registered module, the sender included, gets its own dispatch coroutine.
		foreach(string key in Inst.modules.Keys) {
			TeldatiaModuleManager.SendMessage(key.ToString(), sender, msgCode, args);
		}
	}
	
	/// <summary>异步调用协程分发消息，并没有使用ConcreteMessage类型</summary>
	private IEnumerator DispatchCoroutine(string moduleName, string sender, int msgCode, params object[] args) {
		// The module is looked up only when the coroutine runs, so a target that was removed or
		// never added is skipped silently.
		if (modules.ContainsKey(moduleName))
		{
            modules[moduleName].MessageHandler(msgCode, sender, args);
		}
		yield return null;
	}

}//end
