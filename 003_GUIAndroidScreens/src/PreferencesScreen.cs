/*
 * Shows the app's preference list, loaded from XML on a white background, with the segments
 * category removed. It applies the keep-screen-on setting each time the screen resumes.
 * SetSegmentsList fills a list preference from the segments manager.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Preferences;
using Android.Views;
using Android.OS;
using Core.BL.Managers;

namespace GUIAndroid.Screens
{
    [Activity(
        Label = "",
        ConfigurationChanges =
            ConfigChanges.KeyboardHidden
            | ConfigChanges.Orientation
            | ConfigChanges.ScreenSize
    )]
    public class PreferencesScreen : PreferenceActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ListView.SetBackgroundColor(Color.White);
            Title = GetString(Resource.String.Preferences);
            AddPreferencesFromResource(Resource.Xml.Screen_Preferences);
            var segmentsListKey = (PreferenceCategory)FindPreference("KEY_SEGMENTS_LIST");
            // The category is removed right after loading, so it never appears on this screen.
            PreferenceScreen.RemovePreference(segmentsListKey);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            OverridePendingTransition(Resource.Animation.abc_slide_in_bottom, Resource.Animation.slide_out_bottom);
        }

        protected static void SetSegmentsList(ListPreference lp)
        {
            // Entries and values are built from the same sequence, so entry i shows segment i's
            // name and stores its id.
            lp.SetEntries(
                SegmentsManager.Segments
                    .Select(x => x.Name)
                    .ToArray());
            lp.SetEntryValues(
                SegmentsManager.Segments
                    .Select(x => x.Id.ToString())
                    .ToArray());
            int selectedSegmentIndex =  SegmentsManager.Segments.IndexOf(SegmentsManager.ActiveSegment);
            // ActiveSegment must not be null, as its Id is read before the index check; a segment
            // missing from the list leaves only the default value set.
            lp.SetDefaultValue(SegmentsManager.ActiveSegment.Id.ToString());
            if (selectedSegmentIndex >= 0)
                lp.SetValueIndex(selectedSegmentIndex);  
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The preference is read on every resume, and the flag stays off when the setting is
            // unset.
            if (PreferenceManager.GetDefaultSharedPreferences(this).GetBoolean("KEY_SCREEN_ON_STATUS", false)){
              Window.AddFlags (WindowManagerFlags.KeepScreenOn);
            }
            else{
              Window.ClearFlags (WindowManagerFlags.KeepScreenOn);
            }
        }



    }
}
