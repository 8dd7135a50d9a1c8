/*
 * Lists ad-targeting gender values, numbered implicitly: Unknown is 0, Male is 1 and Female is 2.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        /// <summary>
        /// An unknown ad gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// A Male ad gender.
        /// </summary>
        Male,

        /// <summary>
        /// A Female ad gender.
        /// </summary>
        Female,
    }
}
