/*
 * Shows the transaction rules HTML in a WebView, fetched through HtmlContentManager. OnResume
 * shows the HTML already held by the fragment, or calls LoadHtmlText when there is none. The
 * refresh menu item also calls LoadHtmlText. The HTML is written to the saved-state bundle under
 * PAGE_CONTENT, so a recreated fragment can show it without fetching again.
 */
using Android.OS;
using Android.Views;

using System;
using System.Threading.Tasks;
using System.Threading;
using Core.BL.Managers;
using Android.App;
using Android.Webkit;

namespace GUIAndroid.Screens
{
	public class TransactionRulesFragment : RefreshableFragment
	{
		public const string TAG = "TransactionRulesFragment";

		private string mHtmlText = "";
		private WebView mWebView;

		const string PAGE_CONTENT = "PAGE_CONTENT";

		public static TransactionRulesFragment NewInstance()
		{
			return new TransactionRulesFragment
			{
				Arguments = new Bundle()
			};
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			HasOptionsMenu = true;

			// The bundle is null on a fresh creation. Otherwise the stored HTML is restored, so
			// OnResume can skip the request.
			if (savedInstanceState != null)
			{
				mHtmlText = savedInstanceState.GetString(PAGE_CONTENT);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(2130903237, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			mWebView = view.FindViewById<WebView>(Resource.Id.mWebView);
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutString(PAGE_CONTENT, mHtmlText);
		}

		async Task LoadHtmlText()
		{
			try
			{
				// A true result from ClearAsyncOperations ends the method before a new request is
				// started.
				if (ClearAsyncOperations())
					return;

				CancellationTokenSource cts = new CancellationTokenSource();
				ctsList.Add(cts);

				AdjustRefreshMenuItem();

				try
				{
					ShowLoading();
					HtmlContentManager.GetHtmlContentCompletedEventArgs response = await HtmlContentManager.GetHtmlContentTaskAsync(cts.Token, Constants.ScreenId.TransactionRulesScreenId);

					// A null Activity means the fragment was detached during the await, so every
					// UI step is skipped and only the finally block runs.
					if (Activity != null)
					{
						HideLoading();

						// The source is removed from ctsList only when it was not cancelled.
						if (!cts.Token.IsCancellationRequested)
							ctsList.Remove(cts);

						AdjustRefreshMenuItem();

						if (!cts.Token.IsCancellationRequested)
						{
							if (response.Error != null)
								(Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.login_error_title, response.Error);
							else
							{
								mHtmlText = response.Html;
								ShowData(mHtmlText);
							}
						}

						// After a successful response, the refresh item stays locked for 3000 ms.
						// Cancelling the token ends the wait early, and the exception is
						// swallowed, so the finally block unlocks the item in either case.
						if (response.Error == null)
						{
							LockRefreshItem(true);

							try
							{
								if (!cts.Token.IsCancellationRequested)
									await Task.Delay(3000, cts.Token);
							} 
							catch (OperationCanceledException)
							{}
						}
					}
				}
				finally
				{
					LockRefreshItem(false);
				}
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.events_refresh_menu, menu);
			refreshMenuItem = menu.FindItem(Resource.Id.EventsRefreshMenuItem);
			AdjustRefreshMenuItem();
			base.OnCreateOptionsMenu(menu, inflater);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int id = item.ItemId;

			if (id == Resource.Id.EventsRefreshMenuItem)
			{
				if (Activity != null)
					Activity.RunOnUiThread(async () => await LoadHtmlText());
				return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		protected void ShowData(string pageContent)
		{
			// The HTML is loaded as UTF-8 text, with no base URL and no history URL.
			mWebView.LoadDataWithBaseURL(null, pageContent, "text/html", "utf-8", null);
		}
	
		public override async void OnResume()
		{
			base.OnResume();

			SetAnalyticsScreen(Constants.AnalyticsScreenId.TransactionRulesScreenAnalyticsScreenId);

			// An empty or null string sends control to a fresh load. Otherwise the held HTML is
			// redrawn and the loading indicator is hidden.
			if (!string.IsNullOrEmpty(mHtmlText))
			{
				ShowData(mHtmlText);
				HideLoading();
			}
			else
				await LoadHtmlText();
		}
	}
}
