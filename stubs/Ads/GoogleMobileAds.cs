// Stand-in for the Google Mobile Ads plugin's namespaces, which GameManager imports but does not use.
namespace GoogleMobileAds
{
}

namespace GoogleMobileAds.Api
{
}
