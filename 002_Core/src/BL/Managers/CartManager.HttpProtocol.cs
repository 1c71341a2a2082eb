using System;
using System.Threading;
using Core.DL;
using System.Threading.Tasks;

using Core.BL;
using fastJSON;
using Core.BL.Managers;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Net.Http;

namespace Core.BL.Managers
{
	/// <summary>
	/// The cart calls of piece .CompletedEventArgs, moved here: their bodies run on an HTTP API that exists nowhere (LoginManager,
	/// ApiHelper, HttpHelper, Api, JSON.Instance, TaskRun). The calls are built under these names in pieces .RemoveAndLiveCheckoutCalls, .LineCheckoutCalls and
	/// .LineAddAndListCalls (CartAddItemTaskAsync as .LineAddAndListCalls's CartAddItemAsync, GetCheckoutStatus as .LineAddAndListCalls's GetCheckoutStatusAsync).
	/// </summary>
	public static partial class CartManager
	{
		/// <summary>
		/// Sends a live bet slip and returns a task that completes once with the typed result. On
		/// some statuses it completes only after server-side processing finishes.
		/// </summary>
		public static Task<LiveCartCheckoutCompletedEventArgs> LiveCartCheckoutTaskAsync( CancellationToken token, CommonCartItem[] cartItems, CommonBetSystem[] systemItems, int clearCart, string LangIso3, long? CheckoutType = null, IProgress<CheckoutProgress> progress = null)
		{
			var completionSource = new TaskCompletionSource<LiveCartCheckoutCompletedEventArgs>();

			var loginReply = LoginManager.LoginReply;

			// When the token check fails, the task is returned already completed with TokenError
			// and GeneralError, and nothing is sent.
			if( !LoginManager.LoginReply.access.CheckToken() )
			{
				completionSource.SetResult( new LiveCartCheckoutCompletedEventArgs(
					null,
					null,
					LiveCartCheckoutCompletedEventArgs.ActionStatus.GeneralError,
					new CallError( ErrorType.TokenError )
				) );

				return completionSource.Task;
			}

			var reqObj = CreateTempLiveCartCheckoutData( cartItems, systemItems, clearCart, LangIso3, CheckoutType );

			bool IsMixed = reqObj.Cart.IsMixed;

			var req = ApiHelper.CreateAuthorizedRequest( Api.POST, "LiveCartCheckout", reqObj );
			// Timeout is 10,000,000 in the units req.Timeout uses. The request is sent through
			// HttpClient, which has its own timeout settings.
			req.Timeout = 10000000;

			var httpClient = HttpHelper.Client;

			var request = new HttpRequestMessage( new HttpMethod( req.Method ), req.Url );
			request.Headers.Add( "Accept", "application/json" );
			request.Headers.Add( "Authorization", req.Auth );

			if( req.Method == Api.POST )
			{
				// Every body in this file is encoded as ISO-8859-1. Characters outside Latin-1
				// cannot be carried as themselves.
				var stringContent = new StringContent( JSON.Instance.ToJSON( reqObj ), System.Text.Encoding.GetEncoding( "iso-8859-1" ), "application/json" );

				request.Content = stringContent;
			}

			request.TaskRun( token, httpClient.SendAsync( request, HttpCompletionOption.ResponseContentRead, token ),
				( msg =>
					{
						// .Result blocks inside the continuation. The body is already buffered
						// because SendAsync uses ResponseContentRead.
						var content = msg.Content.ReadAsStringAsync().Result;

						var cart = JSON.Instance.ToObject<LiveCartExtern>( content );

						CommonCart successCart = new CommonCart();
						int status = (int)LiveCartCheckoutCompletedEventArgs.ActionStatus.GeneralError;

						// Progress gets an empty initial stage before any status is known, even
						// when the call ends at once with an error.
						if( progress != null )
						{
							var initialStageStatus = new CommonCheckoutCompletedEventArgs( null, null );

							progress.Report( new CheckoutProgress( initialStageStatus, null ) );
						}

						// A missing body, or a body with no cart list, keeps status at
						// GeneralError (-1) and leaves successCart empty.
						if( cart != null && cart.cart != null )
						{
							status = cart.Status;

							// With a CheckoutType on a non-mixed slip, each returned item is added
							// to successCart on its own. Otherwise all items are wrapped into one
							// nested CommonCart, and it is added only when non-empty.
							if( CheckoutType != null )
							{

								if( !IsMixed )
								{
									foreach( var cartItem in cart.cart )
									{
										successCart.Add( cartItem );
									}
								}
								else
								{
									var cartItem = new CommonCart();

									foreach( var item in cart.cart )
									{
										cartItem.Add( item );
									}

									if( cartItem.Count > 0 )
									{
										successCart.Add( cartItem );
									}
								}
							}
							else
							{
								var cartItem = new CommonCart();

								foreach( var item in cart.cart )
								{
									cartItem.Add( item );
								}

								if( cartItem.Count > 0 )
								{
									successCart.Add( cartItem );
								}
							}
						}

						// The transport or server error is read after the body has been parsed. A
						// non-success reply still yields a cart and status if the body parsed.
						var callError = ApiHelper.GetError( msg );

						//if has real error - then return with error
						if( callError.ErrorType != ErrorType.No )
						{
							completionSource.SetResult( new LiveCartCheckoutCompletedEventArgs( cart, successCart, (LiveCartCheckoutCompletedEventArgs.ActionStatus)status, callError ) );
						}
						else if( status == 0 || clearCart != (int)ClearCartVariant.SinglePlusSystemsWithClear || status == (int)CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.TimestampMismatch || status == (int)CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.LineChanges || status == (int)CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.LineChanges2 )
						{
							completionSource.SetResult( new LiveCartCheckoutCompletedEventArgs( cart, successCart, (LiveCartCheckoutCompletedEventArgs.ActionStatus)status, callError ) );
						}
						else
							if( status == (int)CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.NotEnoughtBunuses )
							{
								completionSource.SetResult( new LiveCartCheckoutCompletedEventArgs( cart, successCart, (LiveCartCheckoutCompletedEventArgs.ActionStatus)status, new CallError( ErrorType.NotEnoughtBunuses, "NotEnoughtBunuses" ) ) );
							}
							else
								if( status == (int)CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.BetsAreUnawailable )
								{
									completionSource.SetResult( new LiveCartCheckoutCompletedEventArgs( cart, successCart, (LiveCartCheckoutCompletedEventArgs.ActionStatus)status, new CallError( ErrorType.BetsAreUnawailable, "BetsAreUnawailable" ) ) );
								}
								else
								{
									// Status is non-zero and not a line or timestamp change, and
									// the clear-cart variant is SinglePlusSystemsWithClear. The
									// result comes only after polling the checkout stage until it
									// leaves InProgress, so the returned task stays pending until
									// then.
									var initStatus = new CommonCheckoutCompletedEventArgs( null, null );


									Task.Run( async () =>
										{
											// Polling uses the live flag (true) and the current
											// login token, read again on each call rather than
											// taken from loginReply.
											var getSatusTask = await GetCheckoutStatus( token, LoginManager.LoginReply.access.token, true, null );

											while( getSatusTask?.Status == GetCheckoutStatusCompletedEventArgs.CheckoutStates.InProgress )
											{
												// Sleep blocks a thread-pool thread for half a
												// second between polls. The pre-match loop waits
												// 1000 ms instead.
												Thread.Sleep( 500 );

												Console.WriteLine( "Report checkoutStatus" );
												if( progress != null )
													progress.Report( new CheckoutProgress( initStatus, getSatusTask ) );

												getSatusTask = await GetCheckoutStatus( token, LoginManager.LoginReply.access.token, true, null );
											}

											// The result carries the original checkout status and
											// callError. Whatever final stage the polling reached
											// is not passed back to the caller.
											completionSource.SetResult( new LiveCartCheckoutCompletedEventArgs( cart, successCart, (LiveCartCheckoutCompletedEventArgs.ActionStatus)status, callError ) );
										} );
								}

						return true;
					} ) );

			return completionSource.Task;
		}

		/// <summary>
		/// Fetches display labels for the given coefficients. It fails at once with TokenError when
		/// the token check rejects the login.
		/// </summary>
		public static Task<CartItemSymbolsEventArgs> CartItemSymbolsTaskAsync( CancellationToken token, List<BetCoefficient> data, bool IsLive, string LangIso3 )
		{
			var completionSource = new TaskCompletionSource<CartItemSymbolsEventArgs>();

			var loginReply = LoginManager.LoginReply;

			if( !LoginManager.LoginReply.access.CheckToken() )
			{
				completionSource.SetResult( new CartItemSymbolsEventArgs(
					null,
					new CallError( ErrorType.TokenError )
				) );

				return completionSource.Task;
			}

			var reqObj = new
			{
				data  = data,
				isLive = IsLive,
				userAgent = BL.GlobalManager.UserAgent,
				lang_iso3 = LangIso3?? BL.GlobalManager.LanguageIso3,
				auth = new { access_token = loginReply.access.token }
			}; 

			var req = ApiHelper.CreateAuthorizedRequest( Api.POST, "GetLineSymbols", reqObj );

			var httpClient = HttpHelper.Client;

			var request = new HttpRequestMessage( new HttpMethod( req.Method ), req.Url );
			request.Headers.Add( "Accept", "application/json" );
			request.Headers.Add( "Authorization", req.Auth );

			if( req.Method == Api.POST )
			{                                                 
				var stringContent = new StringContent( JSON.Instance.ToJSON( reqObj ), System.Text.Encoding.GetEncoding( "iso-8859-1" ), "application/json" );

				request.Content = stringContent;
			}

			request.TaskRun( token, httpClient.SendAsync( request, HttpCompletionOption.ResponseContentRead, token ),
				( msg =>
					{
						var content = msg.Content.ReadAsStringAsync().Result;

						// The reply is mapped as a flat string-to-string dictionary of bet labels.
						// A body that does not parse gives null alongside callError.
						var reply = JSON.Instance.ToObject<Dictionary<string, string>>( content );

						var callError = ApiHelper.GetError( msg );

						completionSource.SetResult( new CartItemSymbolsEventArgs( reply, callError ) );

						return true;
					} ) );

			return completionSource.Task;
	
		}


		/// <summary>
		/// Sends a pre-match slip with its systems, VIP flag and clear-cart variant. Each path
		/// completes the task exactly once, either directly or after polling.
		/// </summary>
		public static Task<CartCheckoutCompletedEventArgs> CartCheckoutTaskAsync(
			CancellationToken token
			, CommonCartItem[] bets
			, CommonBetSystem[] systems
			, int vip
			, int clearCart
			, string LangIso3
			, long? CheckoutType = null
			, IProgress<CheckoutProgress> progress = null )
		{
			var completionSource = new TaskCompletionSource<CartCheckoutCompletedEventArgs>();

			var loginReply = LoginManager.LoginReply;
           
			if( !LoginManager.LoginReply.access.CheckToken() )
			{
				completionSource.SetResult( new CartCheckoutCompletedEventArgs(
					null,
					null,
					CartCheckoutCompletedEventArgs.ActionStatus.GeneralError,
					new CallError( ErrorType.TokenError )
				) );

				return completionSource.Task;
			}

			var reqObj = new
			{
				bets = bets,
				systems = systems,
				vip = vip,
				clear_cart = clearCart,
				lang_iso3 = LangIso3?? BL.GlobalManager.LanguageIso3,
				userAgent = BL.GlobalManager.UserAgent,
				CheckoutType = CheckoutType,
				auth = new { access_token = loginReply.access.token, lang_iso3 = LangIso3?? BL.GlobalManager.LanguageIso3 }
			};

			var req = ApiHelper.CreateAuthorizedRequest( Api.POST, "CartCheckout", reqObj );

			var httpClient = HttpHelper.Client;

			var request = new HttpRequestMessage( new HttpMethod( req.Method ), req.Url );
			request.Headers.Add( "Accept", "application/json" );
			request.Headers.Add( "Authorization", req.Auth );

			if( req.Method== Api.POST )
			{
				var stringContent = new StringContent( JSON.Instance.ToJSON( reqObj ), System.Text.Encoding.GetEncoding( "iso-8859-1" ), "application/json" );

				request.Content = stringContent;
			}

			request.TaskRun( token, httpClient.SendAsync( request, HttpCompletionOption.ResponseContentRead, token ),
				( msg =>
					{
						var content = msg.Content.ReadAsStringAsync().Result;

						var cart = JSON.Instance.ToObject<Cart>( content );

						CommonCart successCart = new CommonCart();

						var status = (int)CartCheckoutCompletedEventArgs.ActionStatus.GeneralError;

						// The event items come first in successCart, then the system items. A null
						// list is skipped.
						if( cart != null )
						{
							status = cart.cart_status;

							if( cart.cart_event_items != null )
							{
								foreach( var cartItem in cart.cart_event_items )
								{
									successCart.Add( cartItem );
								}
							}

							if( cart.cart_system_items != null )
							{
								foreach( var systemItem in cart.cart_system_items )
								{
									successCart.Add( systemItem );
								}
							}
						}

						var callError = ApiHelper.GetError( msg );

						//if has real error - then return with error
						if( callError.ErrorType != ErrorType.No )
						{
							completionSource.SetResult( new CartCheckoutCompletedEventArgs( cart, successCart, (CartCheckoutCompletedEventArgs.ActionStatus)status, callError ) );
						}
						else if( status == (int)CartCheckoutCompletedEventArgs.ActionStatus.TimestampMismatch || status == (int)CartCheckoutCompletedEventArgs.ActionStatus.LineChanged )
						{
							completionSource.SetResult( new CartCheckoutCompletedEventArgs( cart, successCart, (CartCheckoutCompletedEventArgs.ActionStatus)status, callError ) );
						}
						else
							if( ( status == 0 && clearCart != (int)ClearCartVariant.SinglePlusSystemsWithClear )
								|| clearCart == (int)ClearCartVariant.SinglePlusSystemsWithClear )
						{
							if( status == (int)CartCheckoutCompletedEventArgs.ActionStatus.NotEnoughtBunuses )
							{
								completionSource.SetResult( new CartCheckoutCompletedEventArgs( cart, successCart, (CartCheckoutCompletedEventArgs.ActionStatus)status, new CallError( ErrorType.NotEnoughtBunuses, "NotEnoughtBunuses" ) ) );
							}
							else
								if( status == (int)CartCheckoutCompletedEventArgs.ActionStatus.BetsAreUnawailable )
								{
									completionSource.SetResult( new CartCheckoutCompletedEventArgs( cart, successCart, (CartCheckoutCompletedEventArgs.ActionStatus)status, new CallError( ErrorType.BetsAreUnawailable, "BetsAreUnawailable" ) ) );
								}
								else
								{
									// Progress reports here carry successCart as the initial
									// stage. The live path reports a null cart instead.
									var initStatus = new CommonCheckoutCompletedEventArgs( successCart, null );

									Task.Run( async () =>
										{
											var getSatusTask = await GetCheckoutStatus( token, LoginManager.LoginReply.access.token, false, null );


											while( getSatusTask?.Status == GetCheckoutStatusCompletedEventArgs.CheckoutStates.InProgress )
											{
												// Pre-match polling waits one second between stage
												// requests and passes false as the live flag.
												Thread.Sleep( 1000 );

												Console.WriteLine( "Report checkoutStatus" );
												if( progress != null )
													progress.Report( new CheckoutProgress( initStatus, getSatusTask ) );

												getSatusTask = await GetCheckoutStatus( token, LoginManager.LoginReply.access.token, false, null );
											}

											completionSource.SetResult( new CartCheckoutCompletedEventArgs( cart, successCart, (CartCheckoutCompletedEventArgs.ActionStatus)status, callError ) );
										} );
								}
						}
						else
						{
							if( progress != null )
							{
								var initialStageStatus = new CommonCheckoutCompletedEventArgs( null, null );

								Console.WriteLine( "Report CartCheckoutCompletedEventArgs" );
								progress.Report( new CheckoutProgress( initialStageStatus, null ) );
							}

							Task.Run( async () =>
								{
									var getSatusTask = await GetCheckoutStatus( token, LoginManager.LoginReply.access.token, false, null );

									var initStatus = new CommonCheckoutCompletedEventArgs( successCart, null );


									while( getSatusTask?.Status == GetCheckoutStatusCompletedEventArgs.CheckoutStates.InProgress )
									{
										Thread.Sleep( 1000 );

										Console.WriteLine( "Report checkoutStatus" );
										if( progress != null )
											progress.Report( new CheckoutProgress( initStatus, getSatusTask ) );

										getSatusTask = await GetCheckoutStatus( token, LoginManager.LoginReply.access.token, false, null );
									}

									completionSource.SetResult( new CartCheckoutCompletedEventArgs( cart, successCart, (CartCheckoutCompletedEventArgs.ActionStatus)status, callError ) );
								} );

						}
						return true;
                    
					} ) );

			return completionSource.Task;
		}

		/// <summary>
		/// Unlike the checkout calls, this has no token check before sending.
		/// loginReply.access.token is read directly.
		/// </summary>
		public static Task<CartAddItemCompletedEventArgs> CartAddItemTaskAsync( CancellationToken token,
			long id, long pos, long EventId, double k,
			double? linkedValue, string LangIso3 )
		{
			var completionSource = new TaskCompletionSource<CartAddItemCompletedEventArgs>();

			var loginReply = LoginManager.LoginReply;

			var reqObj = new 
			{
				id = id,
				event_id = EventId,
				pos = pos,
				k = k,
				linkedValue = linkedValue,
				lang_iso3 = LangIso3?? BL.GlobalManager.LanguageIso3,
				auth = new { access_token = loginReply.access.token }
			}; 

			var req = ApiHelper.CreateAuthorizedRequest( Api.POST, "CartAddItem", reqObj );

			var request = new HttpRequestMessage( new HttpMethod( req.Method ), req.Url );
			request.Headers.Add( "Accept", "application/json" );
			request.Headers.Add( "Authorization", req.Auth );

			if( req.Method == Api.POST )
			{
				var stringContent = new StringContent( JSON.Instance.ToJSON( reqObj ), System.Text.Encoding.GetEncoding( "iso-8859-1" ), "application/json" );

				request.Content = stringContent;
			}

			var httpClient = HttpHelper.Client;

			request.TaskRun( token, httpClient.SendAsync( request, HttpCompletionOption.ResponseContentRead, token ),
				( msg =>
					{
						var content = msg.Content.ReadAsStringAsync().Result;

						var cart = JSON.Instance.ToObject<Cart>( content );

						// A body that fails to parse gives GeneralError (-1). Otherwise the server
						// cart_status is cast to ActionStatus even if the enum has no such value.
						var status = cart == null ? (int)CartAddItemCompletedEventArgs.ActionStatus.GeneralError : cart.cart_status;

						var callError = ApiHelper.GetError( msg );

						completionSource.SetResult( new CartAddItemCompletedEventArgs( cart, (CartAddItemCompletedEventArgs.ActionStatus)status, callError ) );

						return true;
					} ) );

			return completionSource.Task;
		}

		public static Task<CartListItemsCompletedEventArgs> CartListItemsTaskAsync(
			CancellationToken token,
			string LangIso3 )
		{
			var completionSource = new TaskCompletionSource<CartListItemsCompletedEventArgs>();

			var loginReply = LoginManager.LoginReply;

			// A null language falls back to the global ISO3 code. An empty string is sent as it
			// is.
			var langIso3OrDefault = LangIso3 == null ? BL.GlobalManager.LanguageIso3 : LangIso3;
        
			var reqObj = new { auth = new { access_token = loginReply.access.token, lang_iso3 = langIso3OrDefault } };

			var req = ApiHelper.CreateAuthorizedRequest( Api.POST, "CartlistItems", reqObj );

			var request = new HttpRequestMessage( new HttpMethod( req.Method ), req.Url );
			request.Headers.Add( "Accept", "application/json" );
			request.Headers.Add( "Authorization", req.Auth );

			if( req.Method== Api.POST )
			{
				var stringContent = new StringContent( JSON.Instance.ToJSON( reqObj ), System.Text.Encoding.GetEncoding( "iso-8859-1" ), "application/json" );

				request.Content = stringContent;
			}

			var httpClient = HttpHelper.Client;

			request.TaskRun( token, httpClient.SendAsync( request, HttpCompletionOption.ResponseContentRead, token ),
				( msg =>
					{
						var content = msg.Content.ReadAsStringAsync().Result;

						var cart = JSON.Instance.ToObject<Cart>( content );

						var callError = ApiHelper.GetError( msg );

						completionSource.SetResult( new CartListItemsCompletedEventArgs( cart, callError ) );
					
						return true;
					} ) );

			return completionSource.Task;
		}

		public static Task<CartCheckListCompletedEventArgs> CartCheckListTaskAsync(
			CancellationToken token,
			string LangIso3 )
		{
			var completionSource = new TaskCompletionSource<CartCheckListCompletedEventArgs>();

			var loginReply = LoginManager.LoginReply;

			var langIso3OrDefault = LangIso3 == null ? BL.GlobalManager.LanguageIso3 : LangIso3;

			var reqObj = new { auth = new { access_token = loginReply.access.token, lang_iso3 = langIso3OrDefault } };

			var req = ApiHelper.CreateAuthorizedRequest( Api.POST, "CartCheckList", reqObj );

			var request = new HttpRequestMessage( new HttpMethod( req.Method ), req.Url );

			request.Headers.Add( "Accept", "application/json" );
			request.Headers.Add( "Authorization", req.Auth );

			if( req.Method == Api.POST )
			{
                       
				var stringContent = new StringContent( JSON.Instance.ToJSON( reqObj ), System.Text.Encoding.GetEncoding( "iso-8859-1" ), "application/json" );

				request.Content = stringContent;
			}

			var httpClient = HttpHelper.Client;

			request.TaskRun( token, httpClient.SendAsync( request, HttpCompletionOption.ResponseContentRead, token ),
				( msg =>
					{
						var content = msg.Content.ReadAsStringAsync().Result;

						var cart = JSON.Instance.ToObject<Cart>( content );

						var callError = ApiHelper.GetError( msg );

						completionSource.SetResult( new CartCheckListCompletedEventArgs( cart, callError ) );

						return true;
					} ) );

			return completionSource.Task;
		}

		public static Task<GetCheckoutStatusCompletedEventArgs> GetCheckoutStatus(
			CancellationToken token,
			string accessToken,
			bool isLiveCheckout,
			long[] idReq )
		{
			var completionSource = new TaskCompletionSource<GetCheckoutStatusCompletedEventArgs>();

			// The token comes from AuthorizationManager, not from the accessToken parameter. The
			// language is always the global one.
			var reqObj = new
            {
				access_token = BL.AuthorizationManager.LoginReply.access.token,
				isLive = isLiveCheckout,
				idReq = idReq,
				lang_iso3 = BL.GlobalManager.LanguageIso3,
				userAgent = BL.GlobalManager.UserAgent
			};

			var req = Core.BL.Managers.ApiHelper.CreateAuthorizedRequest( Core.BL.Managers.Api.POST, Core.BL.Managers.Api.GetCheckoutStage, reqObj );

			var httpClient = HttpHelper.Client;

			var request = new HttpRequestMessage( new HttpMethod( req.Method ), req.Url );
			request.Headers.Add( "Accept", "application/json" );
			request.Headers.Add( "Authorization", req.Auth );

			if( req.Method == Api.POST )
			{
				var stringContent = new StringContent( JSON.Instance.ToJSON( reqObj ), System.Text.Encoding.GetEncoding( "iso-8859-1" ), "application/json" );

				request.Content = stringContent;
			}

			request.TaskRun( token, httpClient.SendAsync( request, HttpCompletionOption.ResponseContentRead, token ),
				( msg =>
					{
						var content = msg.Content.ReadAsStringAsync().Result;

						// The reply body is parsed straight into the status args. callError is
						// computed but never attached, so a failed poll shows only what the body
						// held.
						var checkoutResult = JSON.Instance.ToObject<GetCheckoutStatusCompletedEventArgs>( content );

						var callError = ApiHelper.GetError( msg );

						// A body that does not parse completes with null. The polling loops then
						// stop as on any stage other than InProgress.
						completionSource.SetResult( checkoutResult );

						return true;
					} ) );

			return completionSource.Task;
		}
	}
}
