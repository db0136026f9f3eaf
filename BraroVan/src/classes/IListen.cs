/*
 * The empty non-generic IListen lets listeners for different payload types be held in one
 * collection; IListen<T> adds Handle for a T.
 */
namespace  BraroVan.classes
{
    public interface IListen<T> : IListen
    {
        void Handle(T obj);

    }

    public interface IListen
    {
    }
}
