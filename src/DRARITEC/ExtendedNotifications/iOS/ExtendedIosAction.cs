/*
 * Builds the iOS form of an action from a shared ExtendedAction, with the id as a string, an empty
 * GameObject name and a fixed "OnAction" handler name.
 */
namespace DRARITEC.ExtendedNotifications.iOS
{
	public struct ExtendedIosAction
	{
		public string Identifier;
		public string Title;
		public bool Foreground;
		public string GameObject;
		public string HandlerMethod;

		public static ExtendedIosAction CreateFrom(ExtendedAction action)
		{
			return new ExtendedIosAction()
			{
				Identifier = action.id.ToString(),
				Title = action.title,
				Foreground = action.foreGround,
				GameObject = string.Empty,
				HandlerMethod = "OnAction"
			};
		}
	}
}
