/*
 * Exposes the package name as a read-only string property.
 */
namespace BraroVan.Services
{
    public interface IPackageName
    {
        string PackageName { get; }
    }
}
