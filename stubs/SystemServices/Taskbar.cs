// Stand-in for the system-services library's Taskbar (progress and overlay icon of the taskbar
// button): the calls change nothing, as the desktops under mono here have no such button.
namespace daldenia.SystemServices
{
	public class Taskbar
	{
		static Taskbar instance_ = new Taskbar();

		public static Taskbar Instance
		{
			get { return instance_; }
		}

		public static void Initialize(string appId)
		{
		}

		public void StartProgress(int maximum)
		{
		}

		public void SetProgress(int current, int maximum)
		{
		}

		public void EndProgress()
		{
		}

		public void ClearOverlayIcon(string id)
		{
		}
	}
}
