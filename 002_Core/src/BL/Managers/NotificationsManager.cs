/*
 * Keeps an in-memory list of the signed-in user's notifications in step with a data-layer service.
 * Fetching merges in items not already held and raises NotificationsChanged once if any were
 * added. Marking one as read removes it locally, then tells the server. Signing out clears the
 * list and notifies listeners. Both calls return a BL error without reaching the data layer when
 * not authorized.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;

namespace Core.BL.Managers
{
    public static class NotificationsManager
    {
        public delegate void NotificationsChangedHandler();
        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check when nothing has
        /// subscribed.
        /// </summary>
        public static event NotificationsChangedHandler NotificationsChanged = delegate { };

        public static ObservableCollection<Notification> Notifications;

        /// <summary>
        /// Thirty minutes in milliseconds: 30 × 60 × 1000 = 1,800,000.
        /// </summary>
        public const long UpdateNotificationsInterval = 30 * 60 * 1000;

        static NotificationsManager()
        {
            Notifications = new ObservableCollection<Notification>();

            // The list is static and shared, so it is cleared on sign-out to stop one user's
            // notifications outliving the session.
            AuthorizationManager.AuthorizationChanged += auth =>
            {
                if (!auth)
                {
                    Notifications.Clear();
                    NotificationsChanged();
                }
            };
        }

        public class GetNotificationsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public List<Notification> Notifications;
            public GetNotificationsCompletedEventArgs(List<Notification> notifications, CallError error)
                : base(error)
            {
                Notifications = notifications;
            }
        }

        public static async Task<GetNotificationsCompletedEventArgs> GetNotificationsTaskAsync(CancellationToken token, string LangIso3)
        {
            if (!AuthorizationManager.IsAuthorized)
                 return new GetNotificationsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL));

            GetNotificationsCompletedEventArgs result =
                await DAL.NotificationsManager.GetNotificationsTaskAsync(
                    token, AuthorizationManager.AuthorizationToken, LangIso3);

            // Authorization is checked again because it may have ended during the await; results
            // arriving after sign-out are dropped.
            if (AuthorizationManager.IsAuthorized && result.Error == null)
            {
                bool change = false;

                foreach (Notification notification in result.Notifications)
                {
                    // Contains uses Notification's equality (reference equality unless
                    // overridden), which decides whether an item already held from an earlier
                    // fetch is skipped.
                    if (!Notifications.Contains(notification))
                    {
                        Notifications.Add(notification);
                        change = true;
                    }
                }

                if (change)
                    NotificationsChanged();
            }
            else
                AuthorizationManager.CheckAuthorizationError(result.Error);

            return result;
        }


        public class NotificationReadedCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public NotificationReadedCompletedEventArgs(CallError error)
                : base(error)
            {
            }
        }

        public static async Task<NotificationReadedCompletedEventArgs> NotificationReadedTaskAsync(
            CancellationToken token, long id)
        {
            if (!AuthorizationManager.IsAuthorized)
                return new NotificationReadedCompletedEventArgs(new CallError(CallError.ErrorTypes.BL));

            // The local removal happens before the server call and is not undone if that call
            // returns an error.
            Notification notification = Notifications.Where(a => a.Id == id).FirstOrDefault();

            if (notification != null)
            {
                Notifications.Remove(notification);
                NotificationsChanged();
            }

            NotificationReadedCompletedEventArgs result =
                await DAL.NotificationsManager.NotificationReadedTaskAsync(token, AuthorizationManager.AuthorizationToken, id);

            if (result.Error != null)
                AuthorizationManager.CheckAuthorizationError(result.Error);

            return result;
        }
    }
}
