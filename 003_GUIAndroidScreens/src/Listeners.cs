/*
 * Declares host callbacks as interfaces that hold only method signatures, and carries filter
 * choices, sport and championship picks, sign-in steps and helpdesk events from a fragment to its
 * activity.
 */
using System;

namespace GUIAndroid.Screens
{
	// Callbacks from the fragments to the activity that hosts them. Each fragment checks in
	// OnAttach that its host implements the interface it calls.

	public interface IFilterableByBeginDate
	{
		void ShowFilterRequested(string[] filterItems, int selectedItem);
		void OnFilterChanged(int filterCode);
		void OnFilterCanceled();
	}

	/// <summary>
	/// A host implementing both filter interfaces needs one OnFilterCanceled for both, unless it
	/// implements one explicitly, because the two signatures are identical.
	/// </summary>
	public interface IFilterableByDate
	{
		/// <summary>
		/// These overload the begin-date methods by parameter type, so they can share one host
		/// class.
		/// </summary>
		void ShowFilterRequested(DateTime initialDate, DateTime maxDate);
		void OnFilterChanged(DateTime initialDate);
		void OnFilterCanceled();
	}

	public interface ISportSelectionListener
	{
		void SportTypeSelected(long[] sportTypeIds);
	}

	public interface IChampionshipSelectionListener
	{
		void ChampionshipSelected(long[] championshipsIds);
	}

	public interface IPasswordRecovering
	{
		void OnRecoverNeeded();
	}

	public interface IRegistration
	{
		void OnRegistrationNeeded();
		void RegistrationDone();
	}

	public interface IOperatorsCheckListener
	{
		void CallForOperatorsCompleted(bool isOperatorsAvailable);
	}

	public interface IHelpdeskAuthorizationListener
	{
		void AuthorizationCompleted();
	}

	public interface IOnlineChatListener
	{
		void CloseDialogRequested();
	}

	public interface IHelpdeskOfflineMessageListener
	{
		void MessageHasBeenSent();
	}
}
