/*
 * Attaches continuations to service tasks. HandleError runs only when the task faults: it hides
 * the screen's progress dialog and shows the error in an alert. OnSucess runs only when the task
 * completes and passes the finished task on. Both switch to the UI thread when the screen is an
 * Activity, and otherwise run on the continuation's own thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Melvalio.Poco.Exceptions;
using TaskExtensions;

namespace Melvalio.Android
{
	/// <summary>
	/// Continuations of a service call on the screen that made it: an error is shown in a dialog, a result is handed on the UI thread.
	/// </summary>
	public static class TaskHandlerExtensions
	{
		const string ContactSupportText = "If the problem persists, please contact support.";

		public static void HandleError(this Task task, IActivityProgresDialog screen, bool showContactSupport = false, Action onError = null)
		{
			task.ContinueWith(t => OnUiThread(screen, () =>
			{
				screen?.HideProgressDialog();
				// GetBaseException unwraps the AggregateException, so the message comes from the
				// innermost error.
				var message = ErrorMessage(t.Exception.GetBaseException());
				if (showContactSupport)
					message += "\n\n" + ContactSupportText;
				// No alert is shown once the activity is finishing, or when the screen is not an
				// Activity; onError still runs in both cases.
				if (screen is Activity activity && !activity.IsFinishing)
				{
					new AlertDialog.Builder(activity)
						.SetTitle("Error")
						.SetMessage(message)
						.SetPositiveButton("Ok", (sender, e) => { })
						.Show();
				}
				onError?.Invoke();
			}), TaskContinuationOptions.OnlyOnFaulted);
		}

		public static void HandleError<T>(this Task<T> task, IActivityProgresDialog screen, bool showContactSupport = false, Action onError = null)
		{
			((Task)task).HandleError(screen, showContactSupport, onError);
		}

		public static void OnSucess<T>(this Task<T> task, IActivityProgresDialog screen, Action<Task<T>> onSuccess)
		{
			task.ContinueWith(t => OnUiThread(screen, () => onSuccess(t)), TaskContinuationOptions.OnlyOnRanToCompletion);
		}

		static string ErrorMessage(Exception ex)
		{
			if (ex is MelvalioException melvalioException)
			{
				// Field errors from the server take precedence, one value per line; otherwise the
				// exception's readable message is used.
				return melvalioException.HttpErrorKeyVals?.Any() == true
					? string.Join("\n", melvalioException.HttpErrorKeyVals.Values)
					: melvalioException.HumanReadableMessage;
			}
			return ex.Message;
		}

		static void OnUiThread(IActivityProgresDialog screen, Action action)
		{
			if (screen is Activity activity)
				activity.RunOnUiThread(action);
			else
				action();
		}
	}
}
