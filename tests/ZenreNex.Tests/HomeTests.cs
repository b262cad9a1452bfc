/*
 * Covers the home screen: switching product line with the swap icon and keeping that choice across
 * restarts, and returning to home from a deep navigation stack. It also checks that tiles are
 * ordered by how often they were opened, and that carousel views show the image of whichever
 * announcement they are bound to.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;
using ZenreNex.Data.BL;

namespace ZenreNex.Tests
{
    public class HomeTests
    {
        [Fact]
        public void ChosenLineSwitchesAndTheSwitchIsKept()
        {
            var phone = TestHost.Start();
            string home = phone.Do("tap Mini-Splits");
            Assert.Contains("image: ms_logo.png", home);
            Assert.Contains("Tap here to swap", home);
            TestHost.WaitSynced(phone);
            // Closing the hint must remove the "Tap here to swap" text. The Mini-Splits carousel
            // then has two items.
            home = phone.Do("tap close_icon.png");
            Assert.DoesNotContain("Tap here to swap", home);
            Assert.StartsWith("0\n", home);
            Assert.Contains("carousel 1/2:", home);
            Assert.Contains("Single zone unit SZ-9 launched", home);

            // Swapping back to VRF brings its logo and three-item carousel, and tapping a carousel
            // item opens its link in the web view.
            home = phone.Do("tap swap_dark_gray.png");
            Assert.Contains("image: vrf_logo.png", home);
            Assert.Contains("carousel 1/3:", home);
            Assert.Contains("Outdoor unit ODU-A now available", home);
            Assert.Contains("web: https://example.com/news/odu-a", phone.Do("tap Outdoor unit ODU-A"));
            phone.Stop();

            var again = TestHost.Start(phone.Folder);
            home = again.Settle();
            // After a restart the light gray swap icon shows and the hint stays closed, so both
            // the dismissal and the last chosen line were kept.
            Assert.Contains("image: swap_light_gray.png", home);
            Assert.DoesNotContain("Tap here to swap", home);
            Assert.Contains("image: ms_logo.png", again.Do("tap swap_light_gray.png"));
            again.Stop();
        }

        [Fact]
        public void BackToTheRootFromADeepStackLandsOnHome()
        {
            var phone = TestHost.StartOn(true);
            var navigation = Xamarin.Forms.Application.Current.MainPage.Navigation;
            // Pushes three plain pages above home, then a page whose CustomTitleStackLayout is
            // built with true as its last argument. Its back icon must pop straight to the root,
            // leaving only home on the stack.
            foreach (string title in new[] { "A", "B", "C" })
                navigation.PushAsync(new Xamarin.Forms.ContentPage { Title = title });
            var top = new Xamarin.Forms.ContentPage();
            top.Content = new CustomTitleStackLayout(top, "Error codes", true);
            navigation.PushAsync(top);
            phone.Settle();
            Assert.Contains("Technical Publications", phone.Do("tap back_icon.png"));
            Assert.Single(navigation.NavigationStack);
            phone.Stop();
        }

        [Fact]
        public void MostUsedTileComesFirstOnTheNextHome()
        {
            var phone = TestHost.StartOn(true);
            // Contact us is opened twice, Videos once and Announcements never. The next start must
            // order the tiles Contact us, Videos, Announcements.
            phone.Do("tap Contact us");
            phone.Do("back");
            phone.Do("tap Contact us");
            phone.Do("back");
            phone.Do("tap Videos");
            phone.Do("back");
            phone.Do("wait 0.3");
            phone.Stop();

            var again = TestHost.Start(phone.Folder);
            string home = again.Settle();
            again.Stop();
            int contact = home.IndexOf("Contact us"), videos = home.IndexOf("Videos"), announcements = home.IndexOf("Announcements");
            Assert.True(contact < videos && videos < announcements, home);
        }

        [Fact]
        public void CarouselViewsShowTheImageOfTheItemBoundToThem()
        {
            var phone = TestHost.StartOn(true);
            var carousel = Application.Current.MainPage.Navigation.NavigationStack.Last().Descendants().OfType<Xamarin.Forms.CarouselView>().First();
            var items = carousel.ItemsSource.Cast<AnnouncementTable>().ToList();
            Image Image(View view) => view.Descendants().OfType<Image>().Single();
            // A looping carousel makes more views than items, in any order, and binds a view again to another item.
            var views = items.Concat(items).Select(item => (View)carousel.ItemTemplate.CreateContent()).ToList();
            for (int i = 0; i < views.Count; i++)
            {
                views[i].BindingContext = items[i % items.Count];
                Assert.Equal("File: vrf_logo.png", Image(views[i]).Source.ToString());
            }
            // Rebinding to an item with an image address must switch the view to that address with
            // Fill aspect, so a reused view never keeps its earlier image.
            views[0].BindingContext = new AnnouncementTable { AnnouncementImage = "https://example.com/images/odu-a.png" };
            Assert.Equal("Uri: https://example.com/images/odu-a.png", Image(views[0]).Source.ToString());
            Assert.Equal(Aspect.Fill, Image(views[0]).Aspect);
            phone.Stop();
        }
    }
}
