namespace TaskExtensions
{
	/// <summary>
	/// A screen that shows a modal progress dialog while work runs (BaseActivity).
	/// </summary>
	public interface IActivityProgresDialog
	{
		void ShowProgressDialog(bool cancelable = true);
		void HideProgressDialog();
	}
}
