/*
 * Wraps a notification action so it can be rebuilt as a Java object. FromExtendedAction copies the
 * shared fields from a plain ExtendedAction. ToNativeAction creates an instance of the named Java
 * class and pushes each field through its setters.
 */
using UnityEngine;
using System;


namespace DRARITEC.ExtendedNotifications.Android
{
	public class ExtendedAndroidAction : ExtendedAction
	{
		/// <summary>
		/// Left null by FromExtendedAction, so both handler fields must be set before
		/// ToNativeAction, which reads handlerObject.name and handlerMethod.Method.Name.
		/// </summary>
		public GameObject handlerObject;
		public Action<string> handlerMethod;

		public AndroidJavaObject ToNativeAction(string androidNativeActionClass)
		{
			var nativeAction = new AndroidJavaObject(androidNativeActionClass);

			nativeAction.Call("setIdentifier", id.ToString());
			nativeAction.Call("setTitle", title);
			nativeAction.Call("setIcon", icon);
			nativeAction.Call("setForeground", foreGround);
			nativeAction.Call("setGameObject", handlerObject.name);
			// Only the method's name crosses to Java, not the delegate, so the handler is found by
			// GameObject name plus method name.
			nativeAction.Call("setHandlerMethod", handlerMethod.Method.Name);
			return nativeAction;
		}

		public static ExtendedAndroidAction FromExtendedAction
			(ExtendedAction extendedAction)
		{
			return new ExtendedAndroidAction()
			{
				id = extendedAction.id,
				foreGround = extendedAction.foreGround,
				handlerMethod = null,
				handlerObject = null,
				icon = extendedAction.icon,
				notification = extendedAction.notification,
				onAction = extendedAction.onAction,
				onDispose = extendedAction.onDispose,
				title = extendedAction.title
			};
		}
	}
}
