/*
 * Builds a path for a file name inside the folder reported by Environment.SpecialFolder.Personal.
 * It neither creates nor checks the file.
 */
using System;
using System.IO;
using BraroVan.Services;

[assembly: Xamarin.Forms.Dependency(typeof(ObmeNix.Droid.Services.FileHelper))]
namespace ObmeNix.Droid.Services
{
    public class FileHelper : IFileHelper
    {
        public string GetLocalFilePath(string filename)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string path1 = System.IO.Path.Combine(path, filename);
            return path1;

		}
    }
}
