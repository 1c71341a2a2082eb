using System.Threading;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
    /// <summary>
    /// The registration form call, moved here from piece .RenewTokenAndDocs: its reply type and parser are in PaymentSystemsManager
    /// (payment forms), so this piece is left out until that area is built.
    /// </summary>
    public static partial class AuthorizationManager
    {
        public static async Task<PaymentSystemsManager.CommonGetFormCompletedEventArgs> GetRegistrationFormTaskAsync(CancellationToken ct)
        {
            // Sign-up form loading needs no session, so there is no authorization check here.
            var result = await Core.DAL.AuthorizationManager.GetRegistrationFormTaskAsync(ct);
            return result;
        }
    }
}
