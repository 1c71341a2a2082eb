/*
 * Defines the result objects that CartManager's cart calls hand back: each stores the returned
 * live cart, line cart or other reply data and passes a CallError to
 * BaseApiCallCompletedEventArgs. Checkout results derive from CommonCheckoutCompletedEventArgs,
 * which adds the successful CommonCart and a RequestInfo map. CheckoutProgress pairs one of those
 * with a later checkout status result. Most results carry an ActionStatus enum; several of these
 * give second names to existing numbers, so two names can compare equal. The same number means
 * different things in different enums, so a code should only be cast to the enum of the result it
 * came from.
 */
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
	public static partial class CartManager
	{

		/// <summary>
		/// Pairs the result of the first checkout stage with a later status result; both fields are
		/// readonly, so recording a newer status needs a new instance.
		/// </summary>
		[Serializable]
		public class CheckoutProgress
		{
			public readonly GetCheckoutStatusCompletedEventArgs CheckoutStatus;
			public readonly CommonCheckoutCompletedEventArgs InitialStageStatus;

			public CheckoutProgress( CommonCheckoutCompletedEventArgs initialStageStatus, GetCheckoutStatusCompletedEventArgs checkoutStatus )
			{
				InitialStageStatus = initialStageStatus;
				CheckoutStatus = checkoutStatus;
			}
		}

		public class LiveCartAddItemCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public LiveCart Cart;
			public ActionStatus Status;

			public LiveCartAddItemCompletedEventArgs( LiveCart cart, ActionStatus status, CallError error ) : base( error )
			{
				this.Cart = cart;
				Status = status;
			}

			/// <summary>
			/// Success, Succeed and OK are all 0, so a reply of 0 compares equal to each, and
			/// Enum.ToString may print any of them; the bet limit codes take 6, 7 and 8, after the
			/// last original code 5.
			/// </summary>
			public enum ActionStatus : int
			{
				GeneralError = -1,
				OK = 0,
				BettingIsSuspended = 1,
				BetIsCancelled = 2,
				BetIsReplaced = 3,
				OnlyOrdinarIsAllowed = 4,
				OnlyOrdinarIsAllowed2 = 5,
				// The names BL and the app use; a limit of bets reached has its own value.
				Success = OK,
				Succeed = OK,
				VerificationFailed = OnlyOrdinarIsAllowed,
				BetExpired = BetIsCancelled,
				AllMaxBetsReached = 6,
				DayMaxBetsReached = 7,
				BetMaxBetsReached = 8,
			}
		}

		/// <summary>
		/// Stores the cart passed in as Reply and gives the error to the base; the remove and list
		/// results below follow the same shape.
		/// </summary>
		public class LiveCartClearItemsCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public LiveCart Reply;

			public LiveCartClearItemsCompletedEventArgs( LiveCart cart, CallError error ) : base( error )
			{
				Reply = cart;
			}
		}

		public class LiveCartRemoveItemCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public LiveCart Reply;

			public LiveCartRemoveItemCompletedEventArgs( LiveCart cart, CallError error ) : base( error )
			{
				Reply = cart;
			}
		}

		public class CartItemSymbolsEventArgs : BaseApiCallCompletedEventArgs
		{
			public Dictionary<string, string> SymbolElements { get; set; }

			/// <summary>
			/// The parameter has the property's name, so this. is what makes the assignment reach
			/// the property instead of the parameter itself.
			/// </summary>
			public CartItemSymbolsEventArgs( Dictionary<string, string> SymbolElements, CallError error ) : base( error )
			{
				this.SymbolElements = SymbolElements;
			}
		}

		[Serializable]
		public class LiveCartCheckoutCompletedEventArgs : CommonCheckoutCompletedEventArgs
		{
			public LiveCart Cart;
			public ActionStatus Status;

			/// <summary>
			/// Cart keeps the live cart the call returned, while successCart goes to the base
			/// SuccessCart; they are separate arguments and may differ.
			/// </summary>
			public LiveCartCheckoutCompletedEventArgs( LiveCart cart, CommonCart successCart, ActionStatus status, CallError error ) : base( successCart, error )
			{
				this.Cart = cart;
				Status = status;
			}

			/// <summary>
			/// Codes run from -2 to 13, then 22 and 24; aliases reuse them, e.g. PriceChange is 5
			/// and InsufficientFunction is 22, while SendByBettingFund and NotAuthorized take 25
			/// and 26.
			/// </summary>
			public enum ActionStatus : int
			{
				ParamsError = -2,
				GeneralError = -1,
				OK = 0,
				NoSum = 1,
				BalanceExeeded = 2,
				SumUnderflow = 3,
				LineChanges = 4,
				LineChanges2 = 5,
				SumOverflow = 6,
				SumOverflow2 = 7,
				OrdinarOnly = 8,
				BetIsNotAllowedDueToPassportInfo = 9,
				BetActionsIsUnavailable = 10,
				TimestampMismatch = 11,
				TimestampMismatch2 = 12,
				CartIsOutdated = 13,
				NotEnoughtBunuses = 22,
				BetsAreUnawailable = 24,
				// The names BL and the app use; a state with no counterpart above has its own value.
				Success = OK,
				WrongParameter = ParamsError,
				ServerError = GeneralError,
				ValidationError = OrdinarOnly,
				EventChange = LineChanges,
				PriceChange = LineChanges2,
				MinimumBet = NoSum,
				MinimumStake = SumUnderflow,
				MaximumStake = SumOverflow,
				InsufficientFunds = BalanceExeeded,
				InsufficientFunction = NotEnoughtBunuses,
				SendByBettingFund = 25,
				NotAuthorized = 26,
			}

			/// <summary>
			/// Per-item states, separate from ActionStatus: 11 here is WAITING_STATUS, but
			/// ActionStatus 11 is TimestampMismatch. EventFinished resolves to 13, the same value
			/// as CLOSED_STATUS.
			/// </summary>
			public enum CartItemStatus : int
			{
				OK = 0,
				NoSum = 1,
				BalanceExeeded = 2,
				SumUnderflow = 3,
				LineChanges = 4,
				LineChanges2 = 5,
				SumOverflow = 6,
				SumOverflow2 = 7,
				OrdinarOnly = 8,
				BetIsNotAllowedDueToPassportInfo = 9,
				BetActionsIsUnavailable = 10,
				// The names the app uses: the states of an item the live line reports.
				WAITING_STATUS = 11,
				BLOCKED_STATUS = 12,
				CLOSED_STATUS = 13,
				CLOSED_STATUS_MODIFIED = 14,
				NOT_AVAILABLE_STATUS = 15,
				HIDDEN_STATUS = 16,
				DIFFERENT_COEFFICIENT = LineChanges2,
				DIFFERENT_BET_STATUS = LineChanges,
				CoeffIncreased = 17,
				CoeffReduced = 18,
				EventFinished = CLOSED_STATUS,
				EventBlocked = BLOCKED_STATUS,
				OutcomeStopped = NOT_AVAILABLE_STATUS,
				OutcomeSuspended = 19,
				OutcomeBlocked = 20,
				OSomethingWentWrong = 21,
			}
		}

		/// <summary>
		/// Has no cart field of its own: the LiveCart given to the constructor is kept only as the
		/// base SuccessCart, so readers get it back typed as a CommonCart.
		/// </summary>
		[Serializable]
		public class LiveCartMakeQuickBetCompletedEventArgs : CommonCheckoutCompletedEventArgs
		{
			public ActionStatus Status;

			public LiveCartMakeQuickBetCompletedEventArgs( LiveCart cart, ActionStatus status, CallError error ) : base( cart, error )
			{
				Status = status;
			}

			/// <summary>
			/// The suspension and ordinar names that the live add-item enum numbers 1 to 5 are 11
			/// to 15 here. MaintenanceMode is 24 but MaintanceMode is 19, so the two spellings do
			/// not compare equal.
			/// </summary>
			public enum ActionStatus : int
			{
				ParamsError = -2,
				GeneralError = -1,
				OK = 0,
				NoSum = 1,
				BalanceExeeded = 2,
				SumUnderflow = 3,
				LineChanges = 4,
				LineChanges2 = 5,
				SumOverflow = 6,
				SumOverflow2 = 7,
				OrdinarOnly = 8,
				BetIsNotAllowedDueToPassportInfo = 9,
				BetActionsIsUnavailable = 10,
				BettingIsSuspended = 11,
				BetIsCancelled = 12,
				BetIsReplaced = 13,
				OnlyOrdinarIsAllowed = 14,
				OnlyOrdinarIsAllowed2 = 15,
				BetsAreUnawailable = 24,
				// The names BL and the app use; a state with no counterpart above has its own value.
				Success = OK,
				ServerError = GeneralError,
				ValidationError = OrdinarOnly,
				PriceChange = LineChanges2,
				MinimumBet = NoSum,
				MinimumStake = SumUnderflow,
				MaximumStake = SumOverflow,
				InsufficientFunds = BalanceExeeded,
				BetClosed = BetIsCancelled,
				MaintenanceMode = BetsAreUnawailable,
				InsufficientFunction = 16,
				EventLimitOver = 17,
				LimitationsOver = 18,
				MaintanceMode = 19,
			}

			/// <summary>
			/// MaintanceMode here is 10, the same as BetActionsIsUnavailable, unlike its 19 in
			/// ActionStatus; 11 to 13 belong only to the names that follow.
			/// </summary>
			public enum CartItemStatus : int
			{
				OK = 0,
				NoSum = 1,
				BalanceExeeded = 2,
				SumUnderflow = 3,
				LineChanges = 4,
				LineChanges2 = 5,
				SumOverflow = 6,
				SumOverflow2 = 7,
				OrdinarOnly = 8,
				BetIsNotAllowedDueToPassportInfo = 9,
				BetActionsIsUnavailable = 10,
				// The names the app uses; a state with no counterpart above has its own value.
				EventChange = LineChanges,
				PriceChange = LineChanges2,
				MinimumBet = NoSum,
				MinimumStake = SumUnderflow,
				MaximumStake = SumOverflow,
				InsufficientFunds = BalanceExeeded,
				MaintanceMode = BetActionsIsUnavailable,
				InsufficientFunction = 11,
				EventLimitationOver = 12,
				LimitationsOver = 13,
			}
		}

		public class LiveCartListItemsCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public LiveCart Reply;

			public LiveCartListItemsCompletedEventArgs( LiveCart cart, CallError error ) : base( error )
			{
				Reply = cart;
			}
		}

		public class CommonCartItemSymbCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public string Symb;

			/// <summary>
			/// As with CartItemSymbolsEventArgs, the parameter shares the field's name, so this. is
			/// needed to store it.
			/// </summary>
			public CommonCartItemSymbCompletedEventArgs( string Symb, CallError error ) : base( error )
			{
				this.Symb = Symb;
			}
		}

		public class CartAddItemCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public Cart Reply;
			public ActionStatus Status;

			public CartAddItemCompletedEventArgs( Cart reply, ActionStatus status, CallError error ) : base( error )
			{
				Reply = reply;
				Status = status;
			}

			/// <summary>
			/// Codes jump from 4 to NotFoundData at 10; a reply of 5 to 9 casts to an unnamed value
			/// that ToString prints as the bare number.
			/// </summary>
			public enum ActionStatus : int
			{
				GeneralError = -1,
				OK = 0,
				EventHasBegan = 1,
				EventIsInCartAlready = 2,
				EventIsInCartAlready2 = 3,
				OdinarsOnly = 4,
				NotFoundData = 10,
			}
		}

		public class CartClearItemsCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public Cart Reply;

			public CartClearItemsCompletedEventArgs( Cart reply, CallError error ) : base( error )
			{
				Reply = reply;
			}
		}

		public class CartRemoveItemCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public Cart Reply;

			public CartRemoveItemCompletedEventArgs( Cart reply, CallError error ) : base( error )
			{
				Reply = reply;
			}
		}

		/// <summary>
		/// Common base of the live, quick-bet and line checkout results, and the type
		/// CheckoutProgress keeps for the first stage.
		/// </summary>
		[Serializable]
		public class CommonCheckoutCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			/// <summary>
			/// The constructor does not set it, so it stays null until a caller assigns it.
			/// </summary>
			public RequestInfo Request;
			public CommonCart SuccessCart;

			public CommonCheckoutCompletedEventArgs( CommonCart successCart, CallError error ) : base( error )
			{
				SuccessCart = successCart;
			}

			/// <summary>
			/// Declaring the deserialization constructor removes the implicit parameterless one,
			/// which is why an empty constructor is written out next to it.
			/// </summary>
			[Serializable]
			public class RequestInfo : Dictionary<string, long>
			{
				public RequestInfo()
				{
				}

				/// <summary>
				/// Passes the serialized state to Dictionary's protected constructor; binary
				/// deserialization of this [Serializable] subclass looks for this signature.
				/// </summary>
				public RequestInfo( SerializationInfo info, StreamingContext context ) : base( info, context )
				{
				}
			}
		}

		[Serializable]
		public class CartCheckoutCompletedEventArgs : CommonCheckoutCompletedEventArgs
		{
			public Cart cart;
			/// <summary>
			/// Hides the base SuccessCart; the constructor writes the same successCart to both, so
			/// reads through either type agree until one field is reassigned.
			/// </summary>
			public CommonCart SuccessCart;
			public ActionStatus Status;

			public CartCheckoutCompletedEventArgs( Cart cart, CommonCart successCart, ActionStatus status, CallError error ) : base( successCart, error )
			{
				this.cart = cart;
				SuccessCart = successCart;
				Status = status;
			}

			/// <summary>
			/// Line checkout numbers differ from the live ones: here 4 is BalanceExeeded and 6
			/// LineChanged. NotAuthorized aliases AccountIsBlocked (2), and 24 to 27 belong to new
			/// names.
			/// </summary>
			public enum ActionStatus : int
			{
				GeneralError = -1,
				OK = 0,
				EmptyCart = 1,
				AccountIsBlocked = 2,
				BetFromAccountIsImpossible = 3,
				BalanceExeeded = 4,
				OnlyOrdinarExpressOrSystem = 5,
				LineChanged = 6,
				EmptyCart2 = 7,
				SystemSummOverflow = 8,
				SummOverflow = 9,
				HasOnlyOrdinarEvent = 10,
				NotMoreMaxVip = 11,
				IncorrectSystem = 12,
				BetActionsIsUnavailable = 13,
				HasOnlyOrdinarSimp = 14,
				HasDependentEvents = 15,
				TimestampMismatch = 16,
				CartIsOutdated = 17,
				BetIsNotAllowedDueToPassportInfo = 18,
				NotEnoughtBunuses = 21,
				BetsAreUnawailable = 23,
				// The names BL and the app use; a state with no counterpart above has its own value.
				Accepted = OK,
				Success = OK,
				ServerError = GeneralError,
				PriceChange = LineChanged,
				ValidationError = IncorrectSystem,
				InsufficientFunds = BalanceExeeded,
				MaximumStake = SummOverflow,
				MaintenanceMode = BetsAreUnawailable,
				NotAuthorized = AccountIsBlocked,
				SendByBettingFund = 24,
				WrongParameter = 25,
				MinimumStake = 26,
				EventLimitOver = 27,
			}

			/// <summary>
			/// Reason a single item or system was not placed; 4 and 7 to 16 have no name.
			/// NotCompleted equals GeneralError (3), and the names after it take 18 to 20.
			/// </summary>
			public enum CartSystemStatus : int
			{
				OK = 0,
				SumUnderflow = 1,
				SumOverflow = 2,
				GeneralError = 3,
				IncorrectSystemVariant = 5,
				BettingIsSuspended = 6,
				WaitForPreviousReqCompletion = 17,
				// The names the app uses for the reason a line cart item or system was not placed.
				NotCompleted = GeneralError,
				Unregistered = 18,
				NotEnoughMoneyOnAccount = 19,
				CoefficientChanged = 20,
			}
		}

		/// <summary>
		/// The line cart counterpart of LiveCartListItemsCompletedEventArgs, holding a Cart rather
		/// than a LiveCart.
		/// </summary>
		public class CartListItemsCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public Cart Reply;

			public CartListItemsCompletedEventArgs( Cart reply, CallError error ) : base( error )
			{
				Reply = reply;
			}
		}

		public class CartCheckListCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public Cart Reply;

			public CartCheckListCompletedEventArgs( Cart reply, CallError error ) : base( error )
			{
				Reply = reply;
			}
		}

		[Serializable]
		public partial class GetCheckoutStatusCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			/// <summary>
			/// State of the checkout, which CheckoutProgress keeps beside the initial stage result.
			/// </summary>
			public CheckoutStates Status;
		}
	}
}
