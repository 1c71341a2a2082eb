using Xunit;

namespace GUI.Tests
{
	[Collection("phone")]
	public class StartTests
	{
		readonly PhoneFixture fixture;

		public StartTests(PhoneFixture fixture)
		{
			this.fixture = fixture;
		}

		[Fact]
		public void TheAppStartsOnTheDashboardWithItsTilesAndTheDrawerMenu()
		{
			// Nothing is tapped first, so this reads whatever screen the phone is on.
			string dashboard = fixture.Phone.Run("screen");

			Assert.StartsWith("== MainScreen", dashboard);
			Assert.Contains("menu_item_caption \"Pre-match\"", dashboard);
			Assert.Contains("menu_subitem_caption \"Results\"", dashboard);
			Assert.Contains("menu_item_caption \"Live\"", dashboard);
			Assert.Contains("menu_subitem_caption \"Live scores\"", dashboard);
			Assert.Contains("menu_subitem_caption \"Live calendar\"", dashboard);

			string drawer = fixture.Phone.Run("menu home");
			// Closing the drawer leaves the dashboard for the next test.
			fixture.Phone.Run("back");

			Assert.Contains("ExpandableListView listViewMenu [7 items]", drawer);
			Assert.Contains("titleTextView \"Helpdesk\"", drawer);
			Assert.Contains("titleTextView \"Exit\"", drawer);
			Assert.Contains("sliding_btn_authorize \"Log in\"", drawer);
		}

		[Fact]
		public void TheLanguageChoiceRestartsTheDashboardInThatLanguage()
		{
			var phone = fixture.Phone;
			try
			{
				phone.Run("menu home");
				phone.Run("tap ivLanguage");
				string screen = phone.Run("tap \"FR\"");

				Assert.StartsWith("== MainScreen", screen);
				// Choosing a language restarts the dashboard on top of one screen.
				Assert.Contains("[1 in back stack]", screen);
				Assert.Contains("toolbar_title \"Accueil\"", screen);
				Assert.Contains("menu_item_caption \"Avant-match\"", screen);
			}
			finally
			{
				// English is restored in finally, since other tests match English captions.
				phone.Run("menu home");
				phone.Run("tap ivLanguage");
				phone.Run("tap \"GB\"");
			}
		}
	}
}
