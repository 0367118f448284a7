/*
 * Base for screens that hold a tree of child views, with a home object shown when no child is
 * open. Navigation goes through ViewManager.Inst.CurrentView as the root. OpenHome shows the
 * root's home and closes all children, and OpenChild hides the home and activates the child with
 * the given name anywhere in the tree. One static currentChildView, shared by all views, records
 * the open child, and each child's prevChildView points to its parent; Prev and PrevChildView use
 * these to step back. The class also wraps sending a packet with a loading animation and a
 * response handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class View : ViewAnchor
{
	/// <summary>
	/// Fetched from the module manager on first use and cached until OnViewDestroy.
	/// </summary>
	public DataModule dataModule
	{
		get
		{
			if (dataModuleCache == null)
			{
				dataModuleCache = TeldatiaModuleManager.dataModule;
			}
			return dataModuleCache;
		}
	}

	private DataModule dataModuleCache;

	[SerializeField]
	private List<View> children;

	[SerializeField]
	protected GameObject home;

	private static View currentChildView;
	private View prevChildView;
	private object param;

	/// <summary>
	/// Acts on the current root view, not on this one: it hides the root's home and closes all its
	/// children.
	/// </summary>
	public virtual IEnumerator Initialize(object param)
	{
		dataModuleCache = TeldatiaModuleManager.dataModule;

		if (ViewManager.Inst.CurrentView.home != null)
		{
			ViewManager.Inst.CurrentView.home.SetActive(false);
		}
		ViewManager.Inst.CurrentView.CloseChildView();
		yield return null;
	}

	protected virtual IEnumerator OnStart(object param)
	{
		yield break;
	}

	public virtual void OnBack()
	{
		PrevChildView();
	}

	//用來替Home物件沒有指派時使用(沒有指派會給最上層物件GameObject，但是最上層沒有關掉，所以只有用來替Home物件)
	public static void OpenHome(object param = null)
	{
		// The root becomes currentChildView, so Prev then calls the root's OnBack.
		currentChildView = ViewManager.Inst.CurrentView;
		ViewManager.Inst.CurrentView.param = param;

		if (ViewManager.Inst.CurrentView.home == null)
		{
			// A root with no home and no children uses its own GameObject as home.
			if (ViewManager.Inst.CurrentView.children == null || ViewManager.Inst.CurrentView.children.Count <= 0)
			{
				ViewManager.Inst.CurrentView.home = ViewManager.Inst.CurrentView.gameObject;
			}
		}
		else
		{
			ViewManager.Inst.CurrentView.home.SetActive(true);
		}

		ViewManager.Inst.CurrentView.CloseChildView();
		// Runs on ViewManager.Inst, so the coroutine does not depend on this view's GameObject
		// being active.
		ViewManager.Inst.StartCoroutine(ViewManager.Inst.CurrentView.OnStart(param));
	}

	//用來替Home物件有指派時使用，(有指派的話，只會assetRes指派的物件，這樣最上層物件GameObject如果沒有特別使用，會遮成一片白屏)，改名避免混淆
	public static void OpenChild(string childID, object param, System.Action endFunc = null)
	{
		if (string.IsNullOrEmpty(childID))
		{
			OpenHome(param);
			return;
		}

		if (ViewManager.Inst.CurrentView.home != null)
		{
			// Naming the home object opens home rather than a child.
			if (childID == ViewManager.Inst.CurrentView.home.name)
			{
				OpenHome(param);
				return;
			}

			ViewManager.Inst.CurrentView.home.SetActive(false);
		}
		else
		{
			TeldatiaDebug.LogWarning("View.OpenChild(): 有子場景時，請將主場景的物件全部裝到同一個物件(物件名稱 Ex:Home)底下");
		}

		ViewManager.Inst.CurrentView.SetActive(childID, param);

		// Called right after activation, while OnStart may still be running.
		if (endFunc != null)
		{
			endFunc();
		}
	}

	public bool IsCurrentChildView(View view)
	{
		return view == currentChildView;
	}

	/// <summary>
	/// Walks the whole child tree depth first. Each child is shown only if its name equals childID,
	/// gets this view as prevChildView and, if unset, its own GameObject as home. With duplicate
	/// names each match runs OnStart, and the last one visited becomes current.
	/// </summary>
	private void SetActive(string childID, object param)
	{
		foreach (View child in children)
		{
			child.prevChildView = this;

			child.gameObject.SetActive(child.name == childID);

			if (child.home == null)
			{
				child.home = child.gameObject;
			}

			if (child.name == childID)
			{
				currentChildView = child;

				// A null param keeps the value stored by an earlier open.
				if (param != null)
				{
					child.param = param;
				}

				ViewManager.Inst.StartCoroutine(child.OnStart(param));
			}

			child.SetActive(childID, param);
		}
	}

	private void CloseChildView()
	{
		// Hides every descendant, not only the direct children.
		foreach (View child in children)
		{
			child.gameObject.SetActive(false);
			child.CloseChildView();
		}
	}

	public void OnViewDestroy()
	{
		OverrideOnDestroy();
		currentChildView = null;
		dataModuleCache = null;
		Destroy(gameObject);
	}

	protected virtual void OverrideOnDestroy()
	{

	}

	protected static void PrevChildView(System.Action backAction = null)
	{
		// With no open child or no recorded parent, navigation leaves through the view manager;
		// backAction is only used there.
		if (currentChildView == null || currentChildView.prevChildView == null)
		{
			ViewManager.ChangeViewToPrevView(backAction);
			return;
		}

		// Stepping back to the root opens home with the root's stored param; otherwise the parent
		// is reopened by name with its own stored param.
		if (currentChildView.prevChildView == ViewManager.Inst.CurrentView)
		{
			OpenHome(ViewManager.Inst.CurrentView.param);
		}
		else
		{
			OpenChild(currentChildView.prevChildView.name, currentChildView.prevChildView.param);
		}
	}

	protected static void PrevChildView(object param)
	{
		// Works like the other overload, but falls back to the homepage and passes the given param
		// instead of the stored ones.
		if (currentChildView == null || currentChildView.prevChildView == null)
		{
			TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
			return;
		}

		if (currentChildView.prevChildView == ViewManager.Inst.CurrentView)
		{
			OpenHome(param);
		}
		else
		{
			OpenChild(currentChildView.prevChildView.name, param);
		}
	}

	public static void Prev()
	{
		if (currentChildView != null)
		{
			// Lets the open child override OnBack; the default steps to its parent.
			currentChildView.OnBack();
		}
		else
		{
			PrevChildView();
		}
	}

	//自動打開LoadingAnimtion是根據真上次UICancelDelegate沒有開啟，會直接阻擋到現有操作
	public static void SendPacketToServer<T>(object sendPacket, System.Action<T> responceEvent, bool isAutoOpenLoadingAnimation = true)
	{
		if (isAutoOpenLoadingAnimation)
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
		}

		var net = TeldatiaModuleManager.networkModule;

		// Closes the loading animation opened above before forwarding the packet; with a null
		// responceEvent it only closes the animation.
		System.Action<T> packetHandler = delegate(T packet)
		{
			if (isAutoOpenLoadingAnimation)
			{
				LoadingAnimation.Close();
			}

			if (responceEvent != null)
			{
				responceEvent(packet);
			}
		};

		net.AddPacketHandler<T>(packetHandler, 1);
		net.SendPacket(sendPacket, true);
	}

	//自動打開LoadingAnimtion是根據真上次UICancelDelegate沒有開啟，會直接阻擋到現有操作
	public static void SendPacketToServer<T>(object sendPacket, System.Action<T> responceEvent, PacketType packetType, bool isAutoOpenLoadingAnimation = true)
	{
		if (isAutoOpenLoadingAnimation)
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
		}

		var net = TeldatiaModuleManager.networkModule;

		System.Action<T> packetHandler = delegate(T packet)
		{
			if (isAutoOpenLoadingAnimation)
			{
				LoadingAnimation.Close();
			}

			if (responceEvent != null)
			{
				responceEvent(packet);
			}
		};

		net.AddPacketHandler<T>(packetHandler, 1);
		// Works like the other overload, but sends with the given PacketType.
		net.SendPacket(sendPacket, packetType);
	}

	public static void RemovePacketHandler<T>()
	{
		var net = TeldatiaModuleManager.networkModule;
		if (net != null)
		{
			net.RemovePacketHandler<T>();
		}
	}

	//在Scene開始刷新前，有覆寫的話當刷新時候會被自動呼叫
	public virtual void OnBeginRefresh()
	{

	}

	//在Scene刷新完畢時，有覆寫的話當刷新時候會被自動呼叫
	public virtual void OnEndRefresh()
	{

	}
}
