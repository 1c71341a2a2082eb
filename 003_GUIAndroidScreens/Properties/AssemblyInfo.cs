// As in Xamarin.Android: names the app's Resource class, whose ids the platform uses and whose UpdateIdValues()
// gives the libraries' Resource classes the app's ids.
[assembly: Android.Runtime.ResourceDesigner("GUIAndroid.Resource", IsApplication = true)]
