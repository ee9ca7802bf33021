/*
 * Locates a tab by comparing each tab indicator's GetIdentity value with a tag, then selects it.
 * SelectTabByTag relies on the -1 that GetTabIndexByTag returns for a null host, a missing widget
 * or no match.
 */
using Android.Widget;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    public static class TabHostExtension
    {
        public static int GetTabIndexByTag(this TabHost host, string tag)
        {
            int result = -1;
            if (host?.TabWidget == null) return result;
            for(int i = 0; i < host.TabWidget.TabCount; i++)
            {
                if (host.TabWidget.GetChildAt(i).GetIdentity() == tag)
                {
                    result = i;
                    // When several tabs share a tag, the first one wins.
                    break;
                }
            }

            return result;
        }

        public static void SelectTabByTag(this TabHost host, string tag)
        {
            var index = host.GetTabIndexByTag(tag);
            // On -1, the current tab stays unchanged.
            if (index >= 0)
            {
                host.CurrentTab = index;
            }
        }
    }
}
