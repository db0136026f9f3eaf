/*
 * Site is numbered implicitly from 0, while MainCategory gives each category a fixed explicit
 * number.
 */
namespace MzNotificationsModels
{
    public enum Site
    {
        None,
        Zennolin,
        Bratevio
    }

    /// <summary>
    /// Values are explicit and not consecutive, so a category is matched by its number, not by
    /// position. None stays 0, the default.
    /// </summary>
    public enum MainCategory
    {
        None,

        Spirituality = 10006,
        Health = 11215,

        ProfessionalCounseling = 11228,
        BusinessAndFinance = 11235,
        LegalServices = 11255,
        EducationAndTutoring = 11256,
        CoachingAndPersonalDevelopment = 11257,
        ArtsAndCreativeServices = 11258,
        ComputersAndProgramming = 11259,
        HomeAndLeisure = 11260,
        ShoppingAndStyle = 11261,
        SocialMedia = 11262
    }
}
