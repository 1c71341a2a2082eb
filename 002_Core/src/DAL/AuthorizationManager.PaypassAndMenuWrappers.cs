/*
 * Exposes five static async wrappers that each await a task-returning call on _me.ri, passing the
 * caller's cancellation token and authorization string, then hand the awaited result to a
 * conversion method on _me that builds the matching completed-event-args type. No state is kept
 * between calls, and every wrapper needs _me to be set beforehand.
 */
namespace Core.DAL
{
	public partial class AuthorizationManager
	{
		static async System.Threading.Tasks.Task<Core.BL.Managers.AuthorizationManager.ResetPaypassCompletedEventArgs> ResetPaypassAsync(global::System.Threading.CancellationToken cancellationToken, string headerAuthorization, string phoneNumber)
		{
			// _me is read into manager before the await, so the conversion after the await runs on
			// the instance the call started with; the other four wrappers follow the same pattern.
			var manager = _me;
			// A fault or cancellation in the awaited task propagates to the caller, so no
			// conversion runs.
			var i = await _me.ri.ResetPaypassTask(cancellationToken, headerAuthorization, phoneNumber);
			return manager.ToResetPaypassEventArgs(i);
		}
		static async System.Threading.Tasks.Task<Core.BL.Managers.AuthorizationManager.GetPaypassCompletedEventArgs> GetPaypassAsync(global::System.Threading.CancellationToken cancellationToken, string headerAuthorization, string phoneNumber)
		{
			var manager = _me;
			var i = await _me.ri.GetPaypassTask(cancellationToken, headerAuthorization, phoneNumber);
			return manager.ToGetPaypassEventArgs(i);
		}
		static async System.Threading.Tasks.Task<Core.BL.Managers.AuthorizationManager.CheckPaypassStatusCompletedEventArgs> CheckPaypassStatusAsync(global::System.Threading.CancellationToken cancellationToken, string authorizationHeader, string phoneNumber)
		{
			var manager = _me;
			var i = await _me.ri.CheckPaypassStatusTask(cancellationToken, authorizationHeader, phoneNumber);
			return manager.ToCheckPaypassStatusEventArgs(i);
		}
		static async System.Threading.Tasks.Task<Core.BL.Managers.AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs> GetAdditionalMenuContentAsync(global::System.Threading.CancellationToken cancellationToken, string authorization)
		{
			var manager = _me;
			var i = await _me.ri.GetAdditionalMenuContentTask(cancellationToken, authorization);
			return manager.ToGetAdditionalMenuContentCompletedEventArgs(i);
		}
		static async System.Threading.Tasks.Task<Core.BL.Managers.AuthorizationManager.GetAdditionalMenuPageCompletedEventArgs> GetAdditionalMenuPageAsync(global::System.Threading.CancellationToken cancellationToken, string authorization, string path)
		{
			var manager = _me;
			var i = await _me.ri.GetAdditionaMenuPageTask(cancellationToken, authorization, path);
			return manager.ToGetAdditionalMenuPageCompletedEventArgs(i);
		}
	}
}
