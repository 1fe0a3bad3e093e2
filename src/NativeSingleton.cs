/*
 * Puts up text widgets, each a new object with a UILabel, under nativeUIContainer or under this
 * object when that is unset. At most one loader is tracked: opening one closes the last. After
 * timeout seconds, a loader that is still current is closed and timeoutMessage is sent to target.
 * Confirm widgets hand target and okMessage to a ConfirmWidget.
 */
using UnityEngine;
using System.Collections;

public class NativeSingleton : MonoSingleton<NativeSingleton>
{
	public GameObject nativeUIContainer;
	public GoogleAnalyticsV4 googleAnalytics;
	private GameObject loader;
	
	private GameObject CreateWidget(string widgetName, string text)
	{
		GameObject widget = new GameObject(widgetName);
		widget.transform.parent = nativeUIContainer != null ? nativeUIContainer.transform : transform;
		widget.AddComponent<UILabel>().text = text;
		return widget;
	}
	
	public void CreateLoaderInSceneWidget(string text, GameObject target, float timeout, string timeoutMessage)
	{
		CloseLoaderInSceneWidget();
		loader = CreateWidget("LoaderWidget", text);
		StartCoroutine(LoaderTimeOut(loader, target, timeout, timeoutMessage));
	}
	
	private IEnumerator LoaderTimeOut(GameObject widget, GameObject target, float timeout, string timeoutMessage)
	{
		yield return new WaitForSeconds(timeout);
		// A loader that was closed or replaced before the wait ended no longer equals loader, so
		// its timeout does nothing.
		if(widget != null && widget == loader)
		{
			CloseLoaderInSceneWidget();
			if(target != null)
			{
				target.SendMessage(timeoutMessage);
			}
		}
	}
	
	public void CloseLoaderInSceneWidget()
	{
		if(loader != null)
		{
			Destroy(loader);
		}
		loader = null;
	}
	
	public void CreateConfirmWidget(string text, GameObject target, string okMessage)
	{
		ConfirmWidget confirm = CreateWidget("ConfirmWidget", text).AddComponent<ConfirmWidget>();
		confirm.target = target;
		confirm.okMessage = okMessage;
	}
	
	public void UpdateUserProfileWidget()
	{
		// no user profile widget in this build
	}
}
