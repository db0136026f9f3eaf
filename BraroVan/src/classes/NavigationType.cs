/*
 * Names four navigation operations: NavigateAsync, PushAsync, PopAsync and Remove.
 */
namespace BraroVan.classes
{
    public enum NavigationType
    {
        NavigateAsync, 
        PushAsync,
        PopAsync,
        Remove
    }
}
