/*
 * Modal page kinds; ChatPage is the only one defined.
 */
namespace BraroVan
{
    public enum ModalPageType
    {
        ChatPage
    }
}
