namespace BraroVan.Services
{
    /// <summary>
    /// Declares the mapping of a file name to a local file path string.
    /// </summary>
    public interface IFileHelper
    {
        string GetLocalFilePath(string filename);
    }
}
