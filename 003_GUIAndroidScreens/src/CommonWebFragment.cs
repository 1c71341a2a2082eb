/*
 * Shows an HTML page for an API section in a WebView and offers a refresh menu action. The section
 * and analytics names come from the Arguments bundle built by NewInstance on first creation. After
 * recreation they come from the saved state, along with the last fetched HTML, so a recreated view
 * can show cached HTML without fetching again. GetContent registers a CancellationTokenSource in
 * ctsList, fetches through HtmlContentManager, shows the HTML or an error, and briefly locks the
 * refresh item. Exceptions from the fetch are logged to analytics, not rethrown, which matters
 * because OnViewCreated and the refresh handler await it from async void code.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using System.Threading.Tasks;
using System.Threading;
using Core.BL.Managers;
using Core;

namespace GUIAndroid.Screens
{
	public class CommonWebFragment : RefreshableFragment
	{
		/// <summary>
		/// Bundle keys shared by NewInstance, OnCreate and OnSaveInstanceState, so Arguments and
		/// saved state use the same names.
		/// </summary>
		public const string PAGE_CONTENT_EXTRA = "PAGE_CONTENT";
		public const string API_SECTION_EXTRA = "API_SECTION";
		public const string ANALYTICS_SECTION_EXTRA = "ANALYTICS_SECTION";

		string pageContent = "";
		string apiSection = "";
		string analyticsSection = "";
		WebView webView;

		public static CommonWebFragment NewInstance(string apiSection, string analyticsSection)
		{
			var fragment = new CommonWebFragment();
			fragment.Arguments = new Bundle();
			fragment.Arguments.PutString(API_SECTION_EXTRA, apiSection);
			fragment.Arguments.PutString(ANALYTICS_SECTION_EXTRA, analyticsSection);
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			this.HasOptionsMenu = true;
			// Arguments are read only on first creation; otherwise the saved bundle also restores
			// pageContent, letting OnViewCreated skip the network call.
			if (savedInstanceState == null)
			{
				this.apiSection = this.Arguments.GetString(API_SECTION_EXTRA);
				this.analyticsSection = this.Arguments.GetString(ANALYTICS_SECTION_EXTRA);
			}
			else
			{
				this.pageContent = savedInstanceState.GetString(PAGE_CONTENT_EXTRA);
				this.apiSection = savedInstanceState.GetString(API_SECTION_EXTRA);
				this.analyticsSection = savedInstanceState.GetString(ANALYTICS_SECTION_EXTRA);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.common_web_fragment, container, false);
			return view;
		}

		public async override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			this.webView = view.FindViewById<WebView>(Resource.Id.webView);

			// Empty content means nothing was fetched yet (or the last fetch failed), so it loads;
			// otherwise it redraws the cached HTML and hides the loading indicator itself, since
			// GetContent is not called.
			if (string.IsNullOrEmpty(this.pageContent))
			{
				await this.GetContent();
			}
			else
			{
				this.ShowData(this.pageContent);
				HideLoading();
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutString(PAGE_CONTENT_EXTRA, this.pageContent);
			outState.PutString(API_SECTION_EXTRA, this.apiSection);
			outState.PutString(ANALYTICS_SECTION_EXTRA, this.analyticsSection);
		}

		async Task GetContent()
		{
			try
			{
				CancellationTokenSource cts;
				// When ClearAsyncOperations returns true, no fetch starts and nothing is added to
				// ctsList.
				if (!ClearAsyncOperations())
				{
					cts = new CancellationTokenSource();
					this.ctsList.Add(cts);

					AdjustRefreshMenuItem();
				}
				else
				{
					return;
				}

				try
				{
					this.ShowLoading();
					HtmlContentManager.GetHtmlContentCompletedEventArgs result = await HtmlContentManager.GetHtmlContentTaskAsync(cts.Token, this.apiSection);

					// A null Activity means the fragment was detached during the await; then the
					// UI is left alone and cts is not removed from ctsList.
					if (this.Activity != null)
					{
						HideLoading();
						// The source is removed from ctsList only when it was not cancelled.
						if (!cts.IsCancellationRequested)
						{
							this.ctsList.Remove(cts);
						}
						AdjustRefreshMenuItem();

						if (!cts.IsCancellationRequested)
						{
							if (result.Error != null)
							{
								(this.Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.common_common_error, result.Error, null);
							}
							else
							{
								pageContent = result.Html;
								ShowData(this.pageContent);
							}
						}

						// Successful fetches keep the refresh item locked for up to three seconds,
						// or less if the token is cancelled; the finally unlocks it on every path.
						if (result.Error == null)
						{
							LockRefreshItem(true);
							try
							{
								if (!cts.IsCancellationRequested)
								{
									await Task.Delay(TimeSpan.FromSeconds(3), cts.Token);
								}
							}
							catch (OperationCanceledException)
							{ }
						}
					}
				}
				finally
				{
					LockRefreshItem(false);
				}
				cts = null;
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.refresh, menu);
			base.OnCreateOptionsMenu(menu, inflater);
			// Kept so AdjustRefreshMenuItem can update the item after fetches start and finish.
			refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);
			AdjustRefreshMenuItem();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Resource.Id.action_refresh)
			{
				// The refresh runs GetContent on the UI thread, and the selection counts as
				// handled even when detached.
				if (this.Activity != null)
				{
					(this.Activity).RunOnUiThread(new Action(async () => { await this.GetContent(); }));
				}
				return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		protected void ShowData(string pageContent)
		{
			// The HTML is passed as a UTF-8 string with no base URL and no history URL.
			webView.LoadDataWithBaseURL(null, pageContent, "text/html", "UTF-8", null);
		}

		public override void OnResume()
		{
			base.OnResume();
			// The analytics screen is set on every resume, not only on creation.
			SetAnalyticsScreen(this.analyticsSection);
		}
	}
}
