namespace BraroVan.ViewModels.Splash
{
    /// <summary>
    /// None is 0, so an unassigned field reads as None rather than EditProfile.
    /// </summary>
    public enum VerifyMobileFor
    {
        None, //dont use this for other than initialization
        EditProfile,
        SignUp
    }
}
