// Stand-in for AndroidX.Work.NetworkType: the network a work request needs.
namespace AndroidX.Work
{
    public enum NetworkType
    {
        NotRequired = 0,
        Connected = 1,
    }
}
