// Stand-in for the Lorvoro banner ad service, not rebuilt: no ad is fetched or shown. A banner that is
// asked for arrives at once.
namespace Lorvoro
{
    public class BANNER
    {
    }

    public class BannerManager
    {
        static BannerManager _instance;

        public static BannerManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new BannerManager();
                return _instance;
            }
        }

        public BANNER lastBanner;

        public void GetNextBanner()
        {
            lastBanner = new BANNER();
        }
    }
}
