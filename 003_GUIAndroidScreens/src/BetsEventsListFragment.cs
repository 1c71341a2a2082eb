/*
 * Shows the offline bet events of a fixed set of championship ids in an expandable list, one group
 * per championship. On resume it redraws from memory if the last network fetch is recent;
 * otherwise it first shows any cached copy that covers these ids and then fetches from
 * BetsManager. A successful fetch is timestamped and written back to the cache on stop. showData
 * keeps only the chosen championships and, when a begin-time filter is set, only events starting
 * before a cutoff. Collapsed group ids and championship ids survive recreation through the
 * saved-instance bundle, and cart changes update a badge menu item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GUIAndroid.Screens;
using Java.Util;

namespace GUIAndroid.Screens
{
  public class BetsEventsListFragment : RefreshableFragment
  {
    /// <summary>
    /// Full sport tree keyed by sport id, taken from the cache or the last successful fetch;
    /// showData filters from it and never edits it.
    /// </summary>
    Dictionary<long, SportType> dctSourceSports = new Dictionary<long, SportType>();
    /// <summary>
    /// What the adapter shows. Child clicks map GroupPosition onto this dictionary with ElementAt,
    /// so its enumeration order must match the adapter's group order.
    /// </summary>
    Dictionary<long, Championship> dctFilteredSource = new Dictionary<long, Championship>();
    /// <summary>
    /// Ids of groups the user collapsed. showData expands every other group after each redraw, so a
    /// collapsed group stays collapsed across refreshes.
    /// </summary>
    List<long> lstCollapsedGroups = new List<long>();
    long[] lChampionshipIds = new long[] { };
    /// <summary>
    /// Set only by a successful fetch and cleared after each cache load or save; a value means
    /// fetched data not yet written to the cache.
    /// </summary>
    DateTime? lastCachingDate;
    /// <summary>
    /// Time of the last successful network fetch; OnResume uses it to decide whether to reload.
    /// </summary>
    DateTime? lastFetchDate;
    /// <summary>
    /// Rebuilt by OnEventsReceived from the reply, keeping only championships in lChampionshipIds;
    /// the adapter is constructed over this dictionary.
    /// </summary>
    Dictionary<long, Championship> championships = new Dictionary<long, Championship>();
    /// <summary>
    /// Position in the filter entries: 0 means no begin-time filter, and 1 to 7 select the cutoffs
    /// in showData. OnResume reads it from local settings.
    /// </summary>
    int iFilterDateBeginIndex;
    #region ViewControls
    OfflineBetsChampionshipsExpandableListAdapter adapter;
    IMenuItem iFilterByBegindate, iExpandAll, iCollapseAll;
    IMenuItem cartMenuItem;
    ExpandableListView dayExpeditionTableExpListView;
    private const string CHAMPIONSHIP_IDS = "CHAMPIONSHIP_IDS";
    private const string COLLAPSED_GROUPS = "COLLAPSED_GROUPS";
    /// <summary>
    /// In seconds. It bounds both the cache age passed to GetData and the in-memory age checked in
    /// OnResume.
    /// </summary>
    private const long dataExpirationTime = 600;
    #endregion
    public static BetsEventsListFragment NewInstance(long[] championshipIds)
    {
      var f = new BetsEventsListFragment { Arguments = new Bundle() };
      // The literal key equals CHAMPIONSHIP_IDS, which OnCreateView reads back.
      f.Arguments.PutLongArray("CHAMPIONSHIP_IDS", championshipIds);
      return f;
    }
    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      // Without this flag Android does not call OnCreateOptionsMenu for the fragment.
      HasOptionsMenu = true;
    }
    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
      inflater.Inflate(Resource.Menu.main, menu);
      iFilterByBegindate = menu.FindItem(Resource.Id.mnuFilterByDate);
      refreshMenuItem = menu.FindItem(Resource.Id.actionRefresh);
      iExpandAll = menu.FindItem(Resource.Id.mnuExpandAll);
      iCollapseAll = menu.FindItem(Resource.Id.mnuCollapseAll);
      cartMenuItem = menu.FindItem(Resource.Id.action_bet_cart_t);
      // The cart item shows a badge layout as its action view. Taps on an action view do not reach
      // OnOptionsItemSelected, so the click is handled on the badge itself.
      cartMenuItem.SetActionView(Resource.Layout.Badge);
      RelativeLayout badge = (RelativeLayout)cartMenuItem.ActionView;
      badge.FindViewById<ImageView>(Resource.Id.view_alert_light_frame).SetImageResource(Resource.Drawable.shopping_cart_white);
      badge.Click += (a, q) =>
      {
        Activity.StartActivity(typeof(CartListItems));
        Activity.OverridePendingTransition(Resource.Animation.SlideInRight, Resource.Animation.SlideOutLeft);
      };
      // Before the menu exists these calls do nothing because their menu fields are null, so they
      // run again here to sync the badge, the refresh item and the filter icon.
      handleCartChanged();
      AdjustRefreshMenuItem();
      ApplyFiltering();
      base.OnCreateOptionsMenu(menu, inflater);
    }
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      switch (item.ItemId)
      {
        case Resource.Id.actionRefresh:
          Activity.RunOnUiThread(async () => await refreshEvents());
          return true;
        case Resource.Id.mnuFilterByDate:
          ApplyDateFilter();
          return true;
        case Resource.Id.mnuCollapseAll:
          // Records every current group id, so the next showData leaves them all collapsed.
          lstCollapsedGroups.Clear();
          int i = 0;
          while (i < dayExpeditionTableExpListView.ExpandableListAdapter.GroupCount)
          {
            lstCollapsedGroups.Add(adapter.GetGroupId(i));
            dayExpeditionTableExpListView.CollapseGroup(i);
            i++;
          }
          return true;
        case Resource.Id.mnuExpandAll:
          // Clearing the list makes showData expand every group after the next redraw.
          lstCollapsedGroups.Clear();
          int iGroup = 0;
          while (iGroup < dayExpeditionTableExpListView.ExpandableListAdapter.GroupCount)
          {
            dayExpeditionTableExpListView.ExpandGroup(iGroup);
            iGroup++;
          }
          return true;
      }
      return base.OnOptionsItemSelected(item);
    }
    async protected override void HandleRefresh(object sender, EventArgs e)
    {
      // Refreshes only when the refresher is not clickable, but always stops the pull-to-refresh
      // spinner.
      if (!refresher.Clickable)
        await refreshEvents();
      refresher.Refreshing = false;
    }
    private async Task loadBetsSources()
    {
      try
      {
        // The second argument is the time ten minutes ago. A null result or an exception leaves an
        // empty dictionary; the exception is logged.
        var res = await Core.BL.Managers.CachingManager.GetData<Dictionary<long, SportType>>("BetEventsList", DateTime.UtcNow.AddSeconds(-dataExpirationTime));
        dctSourceSports = res ?? new Dictionary<long, SportType>();
      }
      catch (Exception ex) { dctSourceSports = new Dictionary<long, SportType>(); LogAnalyticsException(ex); }
      // Data just read from the cache must not be written back, so saveBetsSources finds nothing
      // to save.
      lastCachingDate = null;
    }
    private async Task saveBetsSources()
    {
      try
      {
        // Writes only when a fetch stamped lastCachingDate after the last load or save, and stores
        // the fetch time with the data.
        if (lastCachingDate.HasValue)
          await CachingManager.PutData(dctSourceSports, "BetEventsList", lastCachingDate.Value);
        lastCachingDate = null;
      }
      catch (Exception ex) { LogAnalyticsException(ex); }
    }
    public async Task refreshEvents()
    {
      try
      {
        if (ClearAsyncOperations()) return;
        var cts = new CancellationTokenSource();
        var token = cts.Token;
        // The token source is registered in the shared ctsList before the request starts.
        ctsList.Add(cts);
        AdjustRefreshMenuItem();
        try
        {
          ShowLoading();
          var task = BetsManager.GetOfflineEventsByChampTaskAsync(token, lChampionshipIds, false, LanguageMapper.CurrentLanguage);
          var eventsChampsTaskResult = await task;
          HideLoading();
          // If the fragment detached during the await, it stops here before touching any view.
          if (Activity is null) return;
          if (!token.IsCancellationRequested)
            ctsList.Remove(cts);
          // Only an error-free reply replaces the source and stamps both dates; on error the old
          // data stays and OnEventsReceived shows the error.
          if (eventsChampsTaskResult.Error is null)
          {
            dctSourceSports = eventsChampsTaskResult.Reply;
            lastCachingDate = DateTime.UtcNow;
            lastFetchDate = lastCachingDate;
          }
          AdjustRefreshMenuItem();
          if (!token.IsCancellationRequested)
            OnEventsReceived(eventsChampsTaskResult.Reply, eventsChampsTaskResult.Error);
          refresher.Refreshing = false;
          // Keeps the refresh item locked for three seconds after each fetch. The finally block
          // unlocks it even after an exception, if the fragment is still attached.
          LockRefreshItem(true);
          await Task.Delay(3000);
        }
        finally
        {
          if (!(Activity is null)) LockRefreshItem(false);
        }
        cts = null;
        token = new CancellationToken();
      } catch (Exception ex) { LogAnalyticsException(ex); }
    }
    public void OnEventsReceived(Dictionary<long, SportType> res, CallError error)
    {
      if (error != null)
      {
        (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.bets_failed, error, async () => await refreshEvents());
        return;
      }
      championships.Clear();
      foreach (SportType sport in res.Values)
        foreach (Championship championship in sport.Championships.Values)
          if (!lChampionshipIds.Contains(championship.Id)) continue; else
            championships.Add(championship.Id, championship);
      showData();
    }
    private void showData()
    {
      Dictionary<long, SportType> tmp = new Dictionary<long, SportType>();
      // The cutoff uses local time. For index 3 at 10:00, the cutoff is 14:00, so only events
      // beginning before then are kept.
      DateTime beginTimeRestriction = DateTime.Now;
      switch (iFilterDateBeginIndex)
      {
        case 1: beginTimeRestriction = beginTimeRestriction.AddHours(1); break;
        case 2: beginTimeRestriction = beginTimeRestriction.AddHours(2); break;
        case 3: beginTimeRestriction = beginTimeRestriction.AddHours(4); break;
        case 4: beginTimeRestriction = beginTimeRestriction.AddHours(6); break;
        case 5: beginTimeRestriction = beginTimeRestriction.AddHours(12); break;
        case 6: beginTimeRestriction = beginTimeRestriction.AddDays(1); break;
        case 7: beginTimeRestriction = beginTimeRestriction.AddDays(2); break;
      }
      ApplyFiltering();
      dctFilteredSource.Clear();
      foreach (SportType sport in dctSourceSports.Values)
      {
        SportType sportType = (SportType)sport.Clone();
        if (iFilterDateBeginIndex > 0)
        {
          // With a filter, keeps championships in the id list that have at least one event before
          // the cutoff. Each is cloned, its parent is set to the cloned sport, and it is given
          // only the early events, so the source championship keeps its own Events.
          Dictionary<long, Championship> championshipsBeforeCutoff = sport.Championships
             .Where(c => lChampionshipIds.Contains(c.Value.Id) && c.Value.Events.Count(champEvent =>
             champEvent.Value.BeginTime < beginTimeRestriction) > 0)
             .ToDictionary(c => c.Value.Id, c => c.Value);
          foreach (Championship championship in championshipsBeforeCutoff.Values)
          {
            var c = championship;
            var lChampionship = (Championship)c.Clone();
            lChampionship.Parent = sportType;
            lChampionship.Events = c.Events.Values
            .Where(@event => @event.BeginTime < beginTimeRestriction).ToDictionary(e => e.Id, e => e);
            if (lChampionship.Events.Count > 0) dctFilteredSource.Add((lChampionship).Id, lChampionship);
          }
        }
        else
        {
          // Without a filter, matching source championships are added as they are, without
          // cloning.
          foreach (var championship in sport.Championships)
            if (lChampionshipIds.Contains(championship.Value.Id))
              dctFilteredSource.Add(championship.Key, championship.Value);
        }
        if (sportType.Championships.Count > 0) tmp.Add(sportType.Id, sportType);
      }
      adapter.SetData(dctFilteredSource);
      adapter.NotifyDataSetChanged();
      int groupPos = 0;
      if (dctFilteredSource.Count > 0)
        while (groupPos < adapter.GroupCount)
        {
          if (lstCollapsedGroups.Contains(adapter.GetGroupId(groupPos)) == false)
            dayExpeditionTableExpListView.ExpandGroup(groupPos);
          groupPos++;
        }
      // With no rows after filtering, the hint says whether the filter removed everything or there
      // was no data at all.
      if (dctFilteredSource.Count >= 1) HideHint();
      else if (dctSourceSports.Count > 0)
        ShowHint(Resource.String.bets_filter_empty);
      else ShowHint(Resource.String.bets_empty_list_text);
    }
    void ApplyFiltering()
    {
      // The menu may not be created yet; OnCreateOptionsMenu calls this again once it is.
      if (iFilterByBegindate is null) return;
      if (iFilterDateBeginIndex > 0)
        iFilterByBegindate.SetIcon(Resource.Drawable.filter_exp);
      else
        iFilterByBegindate.SetIcon(Resource.Drawable.filter);
    }
    public override View OnCreateView(LayoutInflater inflater,
        ViewGroup container, Bundle savedInstanceState)
    {
      View v = inflater.Inflate(Resource.Layout.OfflineBetsChampionshipsExpandable,
          container, false);
      // After recreation the saved state takes priority over the creation arguments.
      lChampionshipIds = savedInstanceState != null ? savedInstanceState.GetLongArray(CHAMPIONSHIP_IDS)
                : Arguments.GetLongArray(CHAMPIONSHIP_IDS);
      var list = savedInstanceState?.GetLongArray(COLLAPSED_GROUPS);
      lstCollapsedGroups = list != null ? list.ToList() : new List<long>();
      adapter = new OfflineBetsChampionshipsExpandableListAdapter(Activity, championships);
      dayExpeditionTableExpListView = v.FindViewById<ExpandableListView>(Resource.Id.betsChampionshipsList);
      dayExpeditionTableExpListView.SetAdapter(adapter);
      dayExpeditionTableExpListView.ChildClick += OnCurrentBetGroupItemClick;
      dayExpeditionTableExpListView.GroupCollapse += dayExpeditionTableExpListView_GroupCollapse;
      dayExpeditionTableExpListView.GroupExpand += dayExpeditionTableExpListView_GroupExpand;
      // Wires the child-click and group collapse/expand events that keep lstCollapsedGroups in
      // step with the list.
      dayExpeditionTableExpListView.SetRecyclerListener(new ChampionshipsExpandableListAdapter.RecyclerListener());
      return v;
    }
    void OnCurrentBetGroupItemClick(object a, ExpandableListView.ChildClickEventArgs q)
    {
      try
      {
        // Relies on the adapter listing groups and children in the same order as the dictionaries
        // enumerate. A failed lookup is logged, not thrown.
        var championship = dctFilteredSource.ElementAt(q.GroupPosition).Value;
        var champEvent = (championship.Events.ElementAt(q.ChildPosition)).Value;
        ((IEventSelectionListener)Activity).EventSelected(champEvent);
      }
      catch (Exception ex) { LogAnalyticsException(ex); }
    }
    void dayExpeditionTableExpListView_GroupCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
    {
      // Each collapsed id is added once; the expand handler removes it, so the list holds only
      // groups currently collapsed by the user.
      long l = adapter.GetGroupId(e.GroupPosition);
      bool contains = lstCollapsedGroups.Contains(l);
      if (contains == false) lstCollapsedGroups.Add(l);
    }
    void dayExpeditionTableExpListView_GroupExpand(object sender, ExpandableListView.GroupExpandEventArgs e)
    {
      long l = adapter.GetGroupId(e.GroupPosition);
      bool contains = lstCollapsedGroups.Contains(l);
      if (contains == true) lstCollapsedGroups.RemoveAll(id => id == l);
    }
    public override void OnSaveInstanceState(Bundle outState)
    {
      base.OnSaveInstanceState(outState);
      outState.PutLongArray(CHAMPIONSHIP_IDS, lChampionshipIds);
      outState.PutLongArray(COLLAPSED_GROUPS, lstCollapsedGroups.ToArray());
    }
    async public override void OnResume()
    {
      base.OnResume();
      SetAnalyticsScreen("Bets");
      // Read on every resume, so a filter chosen elsewhere applies at the next showData.
      iFilterDateBeginIndex = (int)SettingsManager.localSettings.GetLong("Events.FilterIndex", 0);
      // Subscribing here and unsubscribing in OnPause keeps the handler attached only while the
      // fragment is resumed.
      CartManager.CartChanged += handleCartChanged;
      handleCartChanged();
      // Data is reloaded when nothing is in memory, when no network fetch is recorded, or when the
      // last network fetch is older than dataExpirationTime seconds (600 s, ten minutes).
      if (dctSourceSports.Count < 1 ||
          (!lastFetchDate.HasValue || lastFetchDate.Value < DateTime.UtcNow.AddSeconds(-dataExpirationTime)))
      {
        // Cached data is shown at once if any championship in it belongs to this fragment, and a
        // network refresh follows in either case.
        await loadBetsSources();
        if (dctSourceSports.Count > 0)
        {
          bool hasChampionships = false;
          foreach (SportType sport in dctSourceSports.Values)
          {
            foreach (Championship championship in sport.Championships.Values)
              if (lChampionshipIds.Contains(championship.Id))
              {
                hasChampionships = true;
                break;
              }
            if (hasChampionships) break;
          }
          if (hasChampionships) OnEventsReceived(dctSourceSports, null);
        }
        await refreshEvents();
      }
      else
      {
        // Data in memory is still fresh, so the list is redrawn without a fetch.
        OnEventsReceived(dctSourceSports, null);
        HideLoading();
      }
    }
    public override void OnPause()
    {
      base.OnPause();
      CartManager.CartChanged -= handleCartChanged;
    }
    async public override void OnStop()
    {
      base.OnStop();
      // Persists a fetch made since the last cache load, if any.
      await saveBetsSources();
    }
    void handleCartChanged()
    {
      // Skips the update when the fragment is not attached and posts it to the UI thread through
      // RunOnUiThread.
      if (IsAdded)
        Activity.RunOnUiThread(UpdateCartButton);
    }
    void ApplyDateFilter()
    {
      ((IFilterableByBeginDate)Activity).ShowFilterRequested(Resources.GetStringArray(Resource.Array.filterByDateTimeEntries), iFilterDateBeginIndex);
    }
    void UpdateCartButton()
    {
      if (!(cartMenuItem is null))
        try
        {
          (cartMenuItem.ActionView as RelativeLayout).
           FindViewById<TextView>(Resource.Id.view_alert_count_textview).Text =
           CartManager.cart.Items.Count + "";
          // The badge count shows the number of cart items, and the item is hidden while the cart
          // is empty.
          if (CartManager.cart.Items.Count > 0) cartMenuItem.SetVisible(true); else
            cartMenuItem.SetVisible(false);
        }
        catch (Exception ex) { LogAnalyticsException(ex); }
    }
    public override void OnAttach(Android.Content.Context context)
    {
      base.OnAttach(context);
      // The casts in ApplyDateFilter and OnCurrentBetGroupItemClick depend on the host activity
      // implementing both interfaces, so a host missing either one fails here at attach time.
      if (!(context is IFilterableByBeginDate))
        throw new NotImplementedException("Is not implement Progress.Gaming.Pagination.IFilterableByBeginDate");
      if (!(context is IEventSelectionListener))
        throw new NotImplementedException("Is not implement IEventSelectionListener");
    }
  }
}
