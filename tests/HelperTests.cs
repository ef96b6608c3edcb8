/*
 * Drives the channel helper alone through its signals, checking the page count, clamped paging and
 * how a window on the current page maps to an absolute screen channel.
 */
using UserModule_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00;
using Crestron.Logos.SplusObjects;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class HelperTests
    {
        [Fact]
        public void PagesTheLayoutThroughTheWindows()
        {
            SplusObject helper = new UserModuleClass_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00("helper", "3", CrestronStringEncoding.eEncodingASCII);
            helper.Start();
            Assert.Equal("64", Get(helper, "MAX_PAGES#"));
            Assert.Equal("1", Get(helper, "CURRENT_PAGE#"));
            Set(helper, "WINDOWS_PER_PAGE#", "4");
            Assert.Equal("16", Get(helper, "MAX_PAGES#"));

            Pulse(helper, "PAGE_DOWN");
            Assert.Equal("1", Get(helper, "CURRENT_PAGE#"));
            Pulse(helper, "PAGE_UP");
            Assert.Equal("2", Get(helper, "CURRENT_PAGE#"));
            Set(helper, "PAGE_WINDOW[2]", "5");
            Assert.Equal("5", Get(helper, "PAGE_WINDOW_OUT[2]"));
            // On page 2 with 4 windows per page, window 2 is screen channel (2-1)*4+2 = 6.
            Assert.Equal("5", Get(helper, "SCREENCHANNEL[6]"));
            Set(helper, "PAGE_WINDOW[5]", "7");
            // Window 5 is past the 4 windows of a page, so it is dropped and screen channel 9
            // stays 0.
            Assert.Equal("0", Get(helper, "PAGE_WINDOW_OUT[5]"));
            Assert.Equal("0", Get(helper, "SCREENCHANNEL[9]"));

            Pulse(helper, "PAGE_DOWN");
            Assert.Equal("0", Get(helper, "PAGE_WINDOW_OUT[2]"));
            Pulse(helper, "PAGE_UP");
            Assert.Equal("5", Get(helper, "PAGE_WINDOW_OUT[2]"));

            for (int i = 0; i < 20; i++)
            {
                Pulse(helper, "PAGE_UP");
            }
            // Twenty pushes up stop at the last page, 64/4 = 16.
            Assert.Equal("16", Get(helper, "CURRENT_PAGE#"));
            Set(helper, "WINDOWS_PER_PAGE#", "16");
            Assert.Equal("4", Get(helper, "MAX_PAGES#"));
            // With 16 windows per page there are 4 pages, and the current page is pulled down to
            // 4.
            Assert.Equal("4", Get(helper, "CURRENT_PAGE#"));
            Set(helper, "PAGE_WINDOW[16]", "9");
            // Window 16 on page 4 is (4-1)*16+16 = 64.
            Assert.Equal("9", Get(helper, "SCREENCHANNEL[64]"));
        }
    }
}
