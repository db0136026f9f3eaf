/*
 * Declares an empty class that has only a parameterless constructor and no other members.
 */
namespace BraroVan.Enums
{
    class Enums
    {
        public Enums() { }
    }
}
