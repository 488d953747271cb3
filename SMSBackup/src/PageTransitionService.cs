using Microsoft.Phone.Controls;

namespace SMSBackup
{
    /// <summary>
    /// Page transitions of the Windows Phone toolkit; they play because App's root frame is a
    /// TransitionFrame.
    /// </summary>
    public static class PageTransitionService
    {
        public static void AddSlideTransition(PhoneApplicationPage page)
        {
            TransitionService.SetNavigationInTransition(page, new NavigationInTransition
            {
                Backward = new SlideTransition { Mode = SlideTransitionMode.SlideRightFadeIn },
                Forward = new SlideTransition { Mode = SlideTransitionMode.SlideLeftFadeIn }
            });
            TransitionService.SetNavigationOutTransition(page, new NavigationOutTransition
            {
                Backward = new SlideTransition { Mode = SlideTransitionMode.SlideRightFadeOut },
                Forward = new SlideTransition { Mode = SlideTransitionMode.SlideLeftFadeOut }
            });
        }
    }
}
